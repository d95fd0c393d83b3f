using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using MovementEffects;

public class TestingMEC : MonoBehaviour
{
    private CoroutineHandle dis;
    private CoroutineHandle first;
    void Start()
    {
        // Each loop waits for the 3-second inner run, then 1 second, so "this" logs about every 4
        // seconds.
        first = Timing.RunCoroutine(firstRUng());
    }

    private void OnDisable()
    {
        Debug.Log("here");
        // dis runs as its own coroutine, so it is stopped separately.
        Timing.KillCoroutines(first);
        Timing.KillCoroutines(dis);
    }

    IEnumerator<float> firstRUng()
    {
        while(true)
        {
            dis = Timing.RunCoroutine(runFromHoldUntil());
            yield return Timing.WaitUntilDone(dis);
            Debug.Log("this");
            yield return Timing.WaitForSeconds(1f);
        }
    }

    IEnumerator<float> runFromHoldUntil()
    {
        Debug.Log("waiting here");
        yield return Timing.WaitForSeconds(3f);
        Debug.Log("waiting pass");
    }
}
