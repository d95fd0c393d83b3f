/*
 * Timed near-miss mission. Setup loads a target count and a window length from level data and
 * records a clock offset. UpdateUI, which asks for frequent refresh, counts down and is the only
 * place where completion is decided, so isCompleted reads false until an UpdateUI call sees the
 * target met inside the window.
 */
using UnityEngine;
namespace Nordatia
{
    public class MMNearMissesInGivenSeconds : IMiniMission
    {

        bool isCompletedInGivenTime;
        int targetedNearMiss;
        float givenTime;
        float diffrenceBetweenTimer;

        public bool isCompleted()
        {
            bool temp = false;

            if (isCompletedInGivenTime)
                temp = true;

            return temp;
        }

        public void Setup()
        {
            targetedNearMiss = LevelDataLoader.levelDataLoader.myLevelData.miniObjectivesList.TargetedNearMisses;
            givenTime = LevelDataLoader.levelDataLoader.myLevelData.miniObjectivesList.NearMissesTime;
            // A clock reading of 60 at Setup with 15 seconds given stores 45; a later reading of
            // 50 leaves 5 in UpdateUI.
            diffrenceBetweenTimer = LevelManager.levelManager.getTimeOfGamePlay() - givenTime;
            UpdateUI();


        }

        public void UpdateUI()
        {
            float tempDiffrence = LevelManager.levelManager.getTimeOfGamePlay() - diffrenceBetweenTimer;
            if (!isCompletedInGivenTime && tempDiffrence > 0)
            {
                if (LevelStatsCounter.levelStatsCounter.NearMissCounter < targetedNearMiss)
                    UIManager.uiManager.MiniObjectiveTextTM.text = "Do <color=red>" + (targetedNearMiss - LevelStatsCounter.levelStatsCounter.NearMissCounter) + "</color> near misses  in <color=red> " + Mathf.RoundToInt(tempDiffrence) + "</color>";
                else
                {
                    // Success sticks: with the flag set, neither branch runs again, so the text is
                    // left as it is.
                    isCompletedInGivenTime = true;
                    UIManager.uiManager.MiniObjectiveTextTM.text = "You have succesfully completed";
                }
            }
            else if (!isCompletedInGivenTime)
            {
                isCompletedInGivenTime = false;
                UIManager.uiManager.MiniObjectiveTextTM.text = "You have fail to complete";
            }
        }

		public bool isUpdateUIFrequently()
		{
			return true;
		}

        public void isDeactive()
        {
        }
    }
}
