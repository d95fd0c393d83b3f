/*
 * Timed transformer mission. Setup reads the allowed seconds from level data and stores a clock
 * offset, and UpdateUI, which asks for frequent refresh, compares the shared transformer flag with
 * the time left. Completion is only ever set by UpdateUI, so isCompleted stays false until a
 * refresh sees the flag inside the window.
 */
using UnityEngine;
namespace Nordatia
{
    public class MMUseTransformerBeforeX : IMiniMission
    {
        bool isCompletedInGivenTime;
        float givenTime;
        float diffrenceBetweenTimer;

        public bool isCompleted()
        {
            bool temp = false;
            if (isCompletedInGivenTime)
                temp = true;

            return temp;
        }


		public bool isUpdateUIFrequently()
		{
			return true;
		}

        public void Setup()
        {
            givenTime = LevelDataLoader.levelDataLoader.myLevelData.miniObjectivesList.TransformerUseInTimer;
            // A clock reading of 30 at Setup with 10 seconds allowed stores 20; a later reading of
            // 25 then gives 5 seconds in UpdateUI.
            diffrenceBetweenTimer = LevelManager.levelManager.getTimeOfGamePlay() - givenTime;
            UpdateUI();
        }

        public void UpdateUI()
        {
            // The countdown shows only while the transformer is unused. Once the flag is set in
            // time, the success branch runs on every refresh; once the time is out, it stays failed.
            float tempDiffrence = LevelManager.levelManager.getTimeOfGamePlay() - diffrenceBetweenTimer;
            if (!LevelStatsCounter.levelStatsCounter.isTransformerIsUsed && tempDiffrence > 0)
                UIManager.uiManager.MiniObjectiveTextTM.text = "Use transformer before <color=red>" + Mathf.RoundToInt(tempDiffrence) + " Seconds</color>";
            else if (LevelStatsCounter.levelStatsCounter.isTransformerIsUsed && (tempDiffrence > 0 || isCompletedInGivenTime))
            {
                isCompletedInGivenTime = true; UIManager.uiManager.MiniObjectiveTextTM.text = "You have succesfully completed";
            }
            else
            { isCompletedInGivenTime = false; UIManager.uiManager.MiniObjectiveTextTM.text = "You have fail to complete"; }
        }
        public void isDeactive()
        {
        }
    }
}
