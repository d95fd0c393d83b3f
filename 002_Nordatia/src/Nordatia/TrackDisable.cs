/*
 * Holds a TrackData reference; its enable and became-invisible handlers are empty.
 */
using UnityEngine;

namespace Nordatia{
public class TrackDisable : MonoBehaviour
{
    public TrackData trackData;
    void OnEnable()
    {

    }

    public void OnBecameInvisible()
    {
    }

   
}
}
