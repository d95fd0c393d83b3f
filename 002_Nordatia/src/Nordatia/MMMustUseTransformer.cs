/*
 * Mini mission completed once the shared transformer-used flag is set; UpdateUI picks success or
 * the requirement from the same flag, so the text and the result agree whenever UpdateUI is
 * called.
 */
namespace Nordatia
{
    public class MMMustUseTransformer : IMiniMission
    {
        public bool isCompleted()
        {
            bool temp = false;

            if (LevelStatsCounter.levelStatsCounter.isTransformerIsUsed)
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
            if (LevelStatsCounter.levelStatsCounter.isTransformerIsUsed)
                UIManager.uiManager.MiniObjectiveTextTM.text = "Success";
            else
                UIManager.uiManager.MiniObjectiveTextTM.text = "Must use transformer";


        }
    }
}
