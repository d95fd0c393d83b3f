/*
 * When enabled, runs a coroutine that moves this object from 25 to 400 units ahead of the player
 * over 0.6 seconds, then deactivates it.
 */
using UnityEngine;
using System.Collections;
using MovementEffects;

namespace Nordatia{
public class OneLaneClearEffect : MonoBehaviour
{
    private void OnEnable()
    {
        Timing.RunCoroutine(GoAheadPower());
    }

    System.Collections.Generic.IEnumerator<float> GoAheadPower()
    {
        float totalTime = 0.6f;
        float elapsTIme = 0;
        float cTime = 0;
        Vector3 currPos = PlayerController.playerController.myTransform.position;
        float z = PlayerController.playerController.myTransform.position.z + 1000;
        float Oldz = 400;
        while (cTime != 1)
        {
            // Clamping elapsTIme to totalTime below makes cTime land on exactly 1. That ends the
            // loop after one last frame at 400 ahead; halfway through, cTime 0.5 puts the object
            // 212.5 ahead.
            cTime = elapsTIme / totalTime;                     
                Vector3 pos = PlayerController.playerController.myTransform.position;
                pos.z += Mathf.Lerp(25, 400, cTime);
                pos.x = currPos.x;
                pos.y = currPos.y + 2;
                transform.position = pos;          
            elapsTIme += Time.deltaTime;
            if (elapsTIme > totalTime)
            {
                elapsTIme = totalTime;
            }

            yield return 0.0f;
        }
        gameObject.SetActive(false);
    }
}
}
