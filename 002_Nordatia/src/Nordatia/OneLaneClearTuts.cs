/*
 * Holds the tutorial prompts that OneLaneCLearTutorials shows and hides, exposed through a
 * singleton set in Awake. FInishedTUtorial restores normal time and then ends the level through
 * LevelManager.
 */
using UnityEngine;


namespace Nordatia
{
    public class OneLaneClearTuts : MonoBehaviour
    {
        public static OneLaneClearTuts oneLaneClearTuts;

        public GameObject step1;

        public GameObject step1NearMissOccured;

        public GameObject clickTransofmrerButton;

        public GameObject step2;
        public GameObject keepGoingObj;
        public GameObject finishTutorials;

        public GameObject slowSpeedNoti;
        public GameObject doNearMissNoti;
        public GameObject showRestartNoti;

        private void Awake()
        {
            oneLaneClearTuts = this;
        }

        /// <summary>
        /// Halts the slow-down, sets timeScale back to 1 and restores fixedDeltaTime from the
        /// previousScale saved before the last slow-down.
        /// </summary>
        public void ResetTimeScale()
        {
            OneLaneCLearTutorials.oneLaneClearTutorials.stopLerpingScale = true;
            Time.timeScale = 1f;
            Time.fixedDeltaTime = OneLaneCLearTutorials.oneLaneClearTutorials.previousScale;
        }

        public void FInishedTUtorial()
        {
            ResetTimeScale();
            LevelManager.levelManager.GameWonByFinishLine(LevelManager.GameOverTypes.OneLaneCLearTuts);
        }
    }
}
