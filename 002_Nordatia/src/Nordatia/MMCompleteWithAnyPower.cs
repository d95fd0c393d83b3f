/*
 * Mini mission that counts as complete once the shared level stats record at least one power-up
 * use; Setup writes a fixed objective line and the mission asks for no frequent UI refresh.
 */
namespace Nordatia
{
    public class MMCompleteWithAnyPower : IMiniMission
    {
        public bool isCompleted()
        {
            bool temp = false;

            if (LevelStatsCounter.levelStatsCounter.powerUpCounter > 0)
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
            UIManager.uiManager.MiniObjectiveTextTM.text = "Use any power up";
        }
    }
}
