/*
 * Mini mission that reports completion from the shared package-thrown-properly flag in the level
 * stats; Setup writes one fixed objective line, and UpdateUI never reads the flag.
 */
namespace Nordatia
{
    public class MMThrowPackage : IMiniMission
    {

        public bool isCompleted()
        {
            bool temp = false;

            if (LevelStatsCounter.levelStatsCounter.isPackageThrownProperly)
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
            UIManager.uiManager.MiniObjectiveTextTM.text = "Propel package onto copter";
        }
    }
}
