using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Nordatia
{

    public class SHieldPowerUp : MonoBehaviour
    {
        public void ActivateSHield()
        {
            StartCoroutine(startShield());
        }
        IEnumerator startShield()
        {
            // Time.time follows timeScale, so a paused game stretches the ten seconds. Each call
            // runs its own timer.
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
