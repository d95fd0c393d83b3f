/*
 * Mini mission needing a level-configured number of near misses; Setup loads the target that
 * isCompleted and UpdateUI compare with the shared counter.
 */
using UnityEngine;
namespace Nordatia
{
    public class MMNearMiss : IMiniMission
    {
        int targetedNearMisses;

        public bool isCompleted()
        {

            bool temp = false;

            if (LevelStatsCounter.levelStatsCounter.NearMissCounter >= targetedNearMisses)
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
            targetedNearMisses = LevelDataLoader.levelDataLoader.myLevelData.miniObjectivesList.TargetedNearMisses;
            UpdateUI();
        }

        public void UpdateUI()
        {
            // The remaining count is the target minus the counter, so a target of 5 with 3 done
            // shows 2. Until Setup runs, the target is zero and isCompleted is true.
            if (!isCompleted())
            UIManager.uiManager.MiniObjectiveTextTM.text = "Do <color=red>" + (targetedNearMisses - LevelStatsCounter.levelStatsCounter.NearMissCounter) + "</color> near misses ";
            else
                UIManager.uiManager.MiniObjectiveTextTM.text = "You have succesfully completed";
        }
    }
}
