/*
 * Starts a MEC loop at Start that runs a three-second inner coroutine, waits for it to end, logs,
 * pauses one second and repeats. OnDisable kills both handles.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using MovementEffects;

public class TestingMEC : MonoBehaviour
{
    /// <summary>
    /// Replaced on each pass of the loop, so it holds only the latest inner coroutine.
    /// </summary>
    private CoroutineHandle innerRun;
    private CoroutineHandle first;
    void Start()
    {
        first = Timing.RunCoroutine(firstRUng());
    }

    private void OnDisable()
    {
        Debug.Log("here");
        // innerRun runs as its own coroutine, so it is stopped separately.
        Timing.KillCoroutines(first);
        Timing.KillCoroutines(innerRun);
    }

    IEnumerator<float> firstRUng()
    {
        while(true)
        {
            innerRun = Timing.RunCoroutine(runFromHoldUntil());
            yield return Timing.WaitUntilDone(innerRun);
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
