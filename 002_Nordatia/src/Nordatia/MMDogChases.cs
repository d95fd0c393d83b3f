/*
 * Mini mission requiring at least a level-configured number of dog chases. Setup must run first to
 * load the target, because isCompleted and UpdateUI both compare the shared chase count against
 * it; before Setup the target is zero, so any count passes.
 */
using UnityEngine;
namespace Nordatia
{
    public class MMDogChases : IMiniMission
    {
        int TargetedDogChases;

        public bool isCompleted()
        {
            bool temp = false;

            if (LevelStatsCounter.levelStatsCounter.numberOfTimesDogChased >= TargetedDogChases)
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
            TargetedDogChases = LevelDataLoader.levelDataLoader.myLevelData.miniObjectivesList.DogChaseCounter;
            UpdateUI();
        }

        public void UpdateUI()
        {
            // The remaining number is the target minus the count: a target of 3 with 1 chase shows
            // 2. At or above the target, the text shows success.
            if (LevelStatsCounter.levelStatsCounter.numberOfTimesDogChased >= TargetedDogChases)
                UIManager.uiManager.MiniObjectiveTextTM.text = "Success";
            else
                UIManager.uiManager.MiniObjectiveTextTM.text = "Let atleast <color=red>" + (TargetedDogChases - LevelStatsCounter.levelStatsCounter.numberOfTimesDogChased) + "</color> Dog chase you";
        }

    }
}
