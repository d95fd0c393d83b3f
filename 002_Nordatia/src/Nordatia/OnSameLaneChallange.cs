/*
 * Runs a "stay in one lane" mission. Over 10 seconds in the same lane completes it, and any lane
 * change resets the timer. The mission text hides 2 seconds after Start and is shown again on
 * completion, after which Update does nothing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Nordatia
{
    public class OnSameLaneChallange : MonoBehaviour
    {

        #region Private Fields

        float maxTimer = 10;

        public Text gamePlayTImer;
        public GameObject currentMissionText;
        public bool isCompleted;

        public float timer;

        bool isHidden;

        int currentLane = -1;

        #endregion
        // Use this for initialization
        void Start()
        {
            isCompleted = false;
            // Records the starting lane that the timer compares against.
            currentLane = PlayerController.playerController.getPlayerLane();
            StartCoroutine(disableMe());
        }

        IEnumerator disableMe()
        {

            yield return new WaitForSeconds(2f);
            currentMissionText.SetActive(false);
        }


        void Update()
        {

            if (isCompleted) return;

            // Shows the timer value from the previous frame, formatted with two digits on each
            // side of the point.
            gamePlayTImer.text = timer.ToString("00.00");

            if(currentLane == PlayerController.playerController.getPlayerLane())
                timer += Time.deltaTime;
            else
            {
                // A lane change restarts the count and makes the new lane the one to hold.
                timer = 0;
                currentLane = PlayerController.playerController.getPlayerLane();
            }

            if (timer >= maxTimer)
            {
                currentMissionText.SetActive(true);
                isCompleted = true;
            }

        }


    }
}
