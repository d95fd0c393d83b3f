/*
 * Mini mission that is complete only when exactly one power-up has been used; a count of zero, or
 * of two and more, fails the check.
 */
namespace Nordatia
{
    public class MMUseOnlyOnePowerUp : IMiniMission
    {

        public bool isCompleted()
        {
            bool temp = false;

            if (LevelStatsCounter.levelStatsCounter.powerUpCounter == 1)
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
            // The text shows failure only above one, so a count of zero still shows the rule even
            // though isCompleted is false.
            if (LevelStatsCounter.levelStatsCounter.powerUpCounter > 1)
                UIManager.uiManager.MiniObjectiveTextTM.text = "You failed";
            else
                UIManager.uiManager.MiniObjectiveTextTM.text = "Use Only One Power Up";
        }
    }
}
