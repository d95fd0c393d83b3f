/*
 * Mini mission that stays complete only while the shared dog-chase count is zero; its text shows
 * the rule until the first chase and a failure line after it.
 */
namespace Nordatia
{
    public class MMDoNotLetDogChaseYou : IMiniMission
    {
        public bool isCompleted()
        {
            bool temp = false;
            if (LevelStatsCounter.levelStatsCounter.numberOfTimesDogChased == 0)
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
            // A count of one or more switches to the failure text, and zero keeps the rule shown.
            if (LevelStatsCounter.levelStatsCounter.numberOfTimesDogChased > 0)
                UIManager.uiManager.MiniObjectiveTextTM.text = "You failed to complete";
            else
                UIManager.uiManager.MiniObjectiveTextTM.text = "Do not let dog Chase you";
        }
    }
}
