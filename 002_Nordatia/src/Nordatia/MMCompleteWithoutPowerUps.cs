/*
 * Mini mission that reports completion only while the shared level stats power-up counter reads
 * zero, so a single use makes the check false; Setup writes a fixed objective line and no frequent
 * UI refresh is requested.
 */
namespace Nordatia
{
    public class MMCompleteWithoutPowerUps : IMiniMission
    {
        public bool isCompleted()
        {
            bool temp = false;

            if (LevelStatsCounter.levelStatsCounter.powerUpCounter == 0)
                temp = true;

            return temp;
        }
        public void isDeactive()
        {
        }

		public bool isUpdateUIFrequently()
		{
			return false;
		}

        public void Setup()
        {
            UpdateUI();
        }

        public void UpdateUI()
        {
            UIManager.uiManager.MiniObjectiveTextTM.text = "Do not use any powerups";
        }
    }
}
