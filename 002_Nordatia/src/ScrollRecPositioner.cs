using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps the scroll view items that register themselves in Start. Global namespace, because
/// ScrollViewButton, which has no using for Nordatia, names it.
/// </summary>
public class ScrollRecPositioner : MonoBehaviour
{
    public static ScrollRecPositioner scrollRectPositioner;
    public List<ScrollViewButton> myScrollViews = new List<ScrollViewButton>();

    void Awake()
    {
        scrollRectPositioner = this;
    }
}
