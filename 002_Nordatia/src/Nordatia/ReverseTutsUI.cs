/*
 * Holds the reverse-control tutorial prompts that ReverseControlTutorials toggles, reachable
 * through a singleton set in Awake. FInishedTUtorial restores normal time and ends the level
 * through LevelManager with the ReverseTuts type.
 */
using UnityEngine;

namespace Nordatia
{
    public class ReverseTutsUI : MonoBehaviour
    {
        public static ReverseTutsUI reverseTutsUi;

        public GameObject step1;
        public GameObject step1Finish;
        public GameObject step1Restart;
        public GameObject FinishTutsUI;
        public GameObject step3UI;
        public GameObject step4UI;
        public GameObject step5UI;
        public GameObject UsualRestart;
        private void Awake()
        {
            reverseTutsUi = this;
        }

        /// <summary>
        /// Halts the slow-down, sets timeScale back to 1 and restores fixedDeltaTime from the
        /// previousScale saved before the last slow-down.
        /// </summary>
        public void ResetTimeScale()
        {
            ReverseControlTutorials.reverSeControlTutorials.stopLerpingScale = true;
            Time.timeScale = 1f;
            Time.fixedDeltaTime = ReverseControlTutorials.reverSeControlTutorials.previousScale;
        }

        public void FInishedTUtorial()
        {
            ResetTimeScale();
            LevelManager.levelManager.GameWonByFinishLine(LevelManager.GameOverTypes.ReverseTuts);
        }
    }
}
