using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Nordatia
{

    public class SHieldPowerUp : MonoBehaviour
    {
        IEnumerator shieldRoutine;
        public void ActivateSHield()
        {
            if (shieldRoutine != null)
            {
                StopCoroutine(shieldRoutine);
            }
            shieldRoutine = startShield();
            StartCoroutine(shieldRoutine);
        }
        IEnumerator startShield()
        {
            // Time.time follows timeScale, so a paused game stretches the ten seconds. A new pickup
            // stops the running timer and starts ten seconds afresh.
            float timer = Time.time + 10f;
            PlayerController.playerController.activateSHield();
            while (timer > Time.time)
            {
                yield return 0;
            }
            PlayerController.playerController.disableSHield();
        }
    }
}
