/*
 * No-brake mission without a timer. Setup subscribes to the static GameInput.userPressed event,
 * shows a prompt and pauses with timeScale 0, and the first press resumes play. Any release
 * afterwards marks failure, and isDeactive removes the handler.
 */
using UnityEngine;
namespace Nordatia
{
    public class MMFullTimeSpeed : IMiniMission
    {
        private bool isBreakActivated = false;
        private bool isFirstTimeSpeed = false;

        public bool isCompleted()
        {
            bool temp = false;

            // Completion needs the first press to have happened and no release since; a release
            // before that press is cleared by it.
            if (isFirstTimeSpeed && !isBreakActivated)
                temp = true;

            return temp;
        }

        public void isDeactive()
        {
            GameInput.userPressed -= GameInput_userPressed;
        }

        void GameInput_userPressed(bool isPressed)
        {
            if (isPressed)
            {
                if (!isFirstTimeSpeed)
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
                // The failure text is written here at once, since UpdateUI only writes text before
                // the first press.
                UIManager.uiManager.MiniObjectiveTextTM.text = "<color=red>You failed</color>";
                isBreakActivated = true;
            }
        }

		public bool isUpdateUIFrequently()
		{
			return false;
		}

        public void Setup()
        {
            GameInput.userPressed += GameInput_userPressed;

            UIManager.uiManager.middleOfScreenNotifcationstxtTM.enabled = true;
            UIManager.uiManager.middleOfScreenNotifcationstxtTM.text = "Press finger over screen";

            UpdateUI();
            Time.timeScale = 0;
        }

        public void UpdateUI()
        {
            if (!isFirstTimeSpeed)
                UIManager.uiManager.MiniObjectiveTextTM.text = "Do not use breaks";
        }

    }
}
