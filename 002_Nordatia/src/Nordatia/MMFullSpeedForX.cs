/*
 * Timed no-brake mission. Setup pauses the game with timeScale 0 and subscribes to the static
 * GameInput.userPressed event; the first press resumes play, and any later release marks the brake
 * as used. UpdateUI is meant for frequent refresh: it turns the remaining window into a countdown
 * and then settles into success or failure. isDeactive has to run to remove the handler that Setup
 * added.
 */
using UnityEngine;
namespace Nordatia
{
    public class MMFullSpeedForX : IMiniMission
    {
        private bool isBreakActivated = false;
        private bool isFirstTimeSpeed = false;
        private float givenTime;
        private float diffrenceBetweenTimer;
        private bool isCompletedInGivenTime;

        public bool isCompleted()
        {
            bool temp = false;

            if (isCompletedInGivenTime)
                temp = true;

            return temp;
        }


		public bool isUpdateUIFrequently()
		{
			return true;
		}

        void GameInput_userPressed(bool isPressed)
        {
            if (isPressed)
            {
                // Only the first press resumes time and clears any brake state left by releases
                // before it; later presses change nothing.
                if (!isFirstTimeSpeed && !isCompletedInGivenTime)
                {

                    Time.timeScale = 1;
                    UIManager.uiManager.middleOfScreenNotifcationstxtTM.enabled = false;
                    UIManager.uiManager.MiniObjectiveTextTM.text = "Do not use breaks";
                    isFirstTimeSpeed = true;
                    isBreakActivated = false;
                }
            }
            else
            {
                if(!isBreakActivated)
                isBreakActivated = true;
            }

        }

        public void Setup()
        {
            GameInput.userPressed += GameInput_userPressed;


            UIManager.uiManager.middleOfScreenNotifcationstxtTM.enabled = true;
            UIManager.uiManager.middleOfScreenNotifcationstxtTM.text = "Press finger over screen";

            givenTime = LevelDataLoader.levelDataLoader.myLevelData.miniObjectivesList.fullSpeedTimer;
            // Offset used by UpdateUI. A clock reading of 100 at Setup with givenTime 20 stores
            // 80; a later reading of 90 gives 10, and a reading of 80 or less gives zero or below,
            // which closes the window.
            diffrenceBetweenTimer = LevelManager.levelManager.getTimeOfGamePlay() - givenTime;


            UpdateUI();
            // The game pauses only after the UI is set; the press handler restores timeScale 1.
            Time.timeScale = 0;
        }

        public void UpdateUI()
        {
            float tempDiffrence = LevelManager.levelManager.getTimeOfGamePlay() - diffrenceBetweenTimer;
            // If the window closes with no release, the last branch marks success. Once that flag
            // is true, later releases fall through to the same branch and keep the success.
            if (!isBreakActivated && tempDiffrence > 0)
                UIManager.uiManager.MiniObjectiveTextTM.text = "Don't use breaks <color=red>" + Mathf.RoundToInt(tempDiffrence) + " Seconds</color>";
            else if (isBreakActivated && !isCompletedInGivenTime)
            {
                isCompletedInGivenTime = false;
                UIManager.uiManager.MiniObjectiveTextTM.text = "You have fail to complete"; } else
            { isCompletedInGivenTime = true; UIManager.uiManager.MiniObjectiveTextTM.text = "You have Succesfully completed"; }
        }
        public void isDeactive()
        {
            GameInput.userPressed -= GameInput_userPressed;
        }
    }
}
