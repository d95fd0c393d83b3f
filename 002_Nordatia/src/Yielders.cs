using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Cached yield instructions for Unity coroutines, so waiting does not allocate each time. A
/// WaitForSeconds is reused for every wait of the same length.
/// </summary>
public static class Yielders
{
    public static readonly WaitForFixedUpdate FixedUpdate = new WaitForFixedUpdate();
    public static readonly WaitForEndOfFrame EndOfFrame = new WaitForEndOfFrame();

    static readonly Dictionary<float, WaitForSeconds> waits = new Dictionary<float, WaitForSeconds>();

    public static WaitForSeconds Get(float seconds)
    {
        WaitForSeconds wait;
        if (!waits.TryGetValue(seconds, out wait))
        {
            wait = new WaitForSeconds(seconds);
            waits.Add(seconds, wait);
        }
        return wait;
    }
}
