using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using GameAnalyticsSDK;

namespace Nordatia
{
    /// <summary>
    /// Singleton kept across scene loads. Spends coins to skip the selected level and pays a
    /// 1000-coin bonus afterwards.
    /// </summary>
    public class SkipLevelManager : MonoBehaviour
    {
        const string SkippedLevelStr = "SkippedLevel";
        const string skippedEvtt = "LevelSkipped";
        const string clickedSkippedBtn = "LevelSkippedClk";
        public static event Action<int> SkipTheLevelEven;
        int timesSkipped;
        int costOfSkip = 15000;
        public static event Action<Boolean> FailSkip;

        public static SkipLevelManager skipLevelManager;


        void Awake()
        {
            // Destroy(this) removes only this component from a second instance. Its GameObject
            // stays, and the first instance remains the shared one.
            if (skipLevelManager != null)
            {
                Destroy(this);
            }
            else
            {
                skipLevelManager = this;
                DontDestroyOnLoad(this);
            }
        }

        public void ShowConfirmation()
        {
              // Only levels not yet won can be skipped. A won level shows the already-skipped
              // panel instead.
              if (!SaveDataController.GetGivenLevelData(SaveDataController.GetSaveData().selectedLevel).isLevelWon)
                {
                    int levelnumber = SaveDataController.GetSaveData().selectedLevel;
                    // These level numbers are training levels and are never offered a skip.
                    if (levelnumber == 3 || levelnumber == 4 || levelnumber == 7 || levelnumber == 10 || levelnumber == 13 || levelnumber == 20)
                    {
                        PersistentUI.persistentUI.levelIsTraining.SetActive(true);
                        
                    }
                    else
                    {
                        timesSkipped = SaveDataController.GetPlayPrefValue("timesSkippedUsed", 0);


                                             // SkipTheLevel deducts whatever this field holds.
                                             // Until this line runs, it holds the 15000 initial
                                             // value.
                                             costOfSkip = 30000;

                        // This only picks which panel to show. Coins are taken in SkipTheLevel.
                        if (SaveDataController.GetSaveData().totalCoins >= costOfSkip)
                        {
                            PersistentUI.persistentUI.skipBoxCOnfirmation.SetActive(true);
                            PersistentUI.persistentUI.skipboxTxtOfCoins.text = "It will cost " + costOfSkip + " coins to skip level";
                        }
                        else
                        {
                            PersistentUI.persistentUI.skipBoxNotENoughCoins.SetActive (true);
                            PersistentUI.persistentUI.skipboxTxtOfCoinsNotEnough.text = "You need " + costOfSkip + " coins to skip level." +
                            "\n You can earn quick coins via FREE BOX";
  
                        }
                    }
                // Sent for every level not yet won, training levels included.
                GameAnalytics.NewDesignEvent("Other:" + SkipLevelManager.clickedSkippedBtn);
            }
            else
            {
                PersistentUI.persistentUI.levelAlreadySkipped.SetActive(true);
            }
        }


        void OnEnable()
        {
            SceneManager.sceneLoaded += SceneManager_sceneLoaded;
        }
        void OnDisable()
        {
            SceneManager.sceneLoaded -= SceneManager_sceneLoaded;
        }
        /// <summary>
        /// Runs after every scene load. The bonus is paid only when build index 1 loads and the
        /// isSkipLevel flag is 1.
        /// </summary>
        void SceneManager_sceneLoaded(Scene arg0, LoadSceneMode arg1)
        {
            if (arg0.buildIndex == 1)
            {
                if (SaveDataController.GetPlayPrefValue("isSkipLevel", 0) == 1)
                {
                    // The flag is cleared before paying, so each in-game skip pays its 1000 coins
                    // once.
                    SaveDataController.SetPlayerPrefValue("isSkipLevel", 0);
                    AnimationHandlerMainMenu.animationHandlerMainMenu.skipSuccessPanel.SetActive(true);
                    SaveDataController.saveDataPersistent.totalCoins += 1000;

                    GameAnalytics.NewResourceEvent(GAResourceFlowType.Source, "Coins", 1000, "Reward",
                        "Skip_Lvl");
                    SaveDataController.SaveData(SaveDataController.saveDataPersistent);
                }


            }

        }
        /// <summary>
        /// Takes the coins, counts the skip and saves first. Then it either hands the level to
        /// gameplay or marks it won from the map.
        /// </summary>
        public void SkipTheLevel()
        {

            GameAnalytics.NewDesignEvent("Other:" + SkipLevelManager.skippedEvtt);

            timesSkipped = SaveDataController.GetPlayPrefValue("timesSkippedUsed", 0);
            SaveDataController.saveDataPersistent.totalCoins -= costOfSkip;
            GameAnalytics.NewResourceEvent(GAResourceFlowType.Sink, "Coins", costOfSkip, "Spent",
                "Skip_Lvl");
            timesSkipped++;
            SaveDataController.SetPlayerPrefValue("timesSkippedUsed", timesSkipped);
            SaveDataController.SaveData(SaveDataController.saveDataPersistent);



            // Inside a level, the level manager ends it. The bonus then arrives through the
            // isSkipLevel flag on the next scene load.
            if (LevelManager.levelManager)
            {
                SkipGivenLevelFromGamePlay();
            }
            else
            {
                string skippingLevel = PlayerPrefStorage.LevelShortForm +
                    SaveDataController.GetSaveData().selectedLevel.ToString("00");

                GameAnalytics.NewProgressionEvent(GAProgressionStatus.Complete, skippingLevel,
                    SkipLevelManager.SkippedLevelStr);
                int levelNo = SaveDataController.GetSaveData().selectedLevel;
                LevelSavedProperties currLevelProperties = SaveDataController.GetGivenLevelData(SaveDataController.GetSaveData().selectedLevel);

                // A skipped level counts as won with the full 3 stars.
                currLevelProperties.isLevelWon = true;
                currLevelProperties.isLevelLocked = false;
                currLevelProperties.StarsEarned = 3;
                SaveDataController.saveDataPersistent.SetLevelProperties(SaveDataController.GetSaveData().selectedLevel, currLevelProperties);


                // Skipping level 5 marks it won just above, so this call always fires for level 5.
                // For level 6 it fires only if level 5 is already won.
                if (levelNo == 5 || levelNo == 6)
                {
                    if (SaveDataController.saveDataPersistent.GetLevelProperties(5).isLevelWon)
                    {
                        AdsMonentization.adsMonetization.SetLevel3Complete();
                    }
                }

                // Example: skipping level 8 unlocks level 9, moves the selection to 9 and passes 9
                // to the event.
                var nextLevelBtnProperties = SaveDataController.GetGivenLevelData(SaveDataController.GetSaveData().selectedLevel + 1);
                nextLevelBtnProperties.isLevelLocked = false;
                SaveDataController.saveDataPersistent.SetLevelProperties(SaveDataController.GetSaveData().selectedLevel + 1, nextLevelBtnProperties);

                SaveDataController.saveDataPersistent.selectedLevel += 1;
                levelNo += 1;
                // No scene reload follows on this path, so the bonus is paid here directly.
                SaveDataController.saveDataPersistent.totalCoins += 1000;

                SaveDataController.SaveData(SaveDataController.saveDataPersistent);

                // Invoking an event with no subscribers throws NullReferenceException, so a
                // listener must be registered first.
                SkipLevelManager.SkipTheLevelEven(levelNo);
            }
        }

        public void SkipGivenLevelFromGamePlay()
        {
            SaveDataController.SetPlayerPrefValue("isSkipLevel", 1);
            LevelManager.levelManager.GameWonByFinishLine(LevelManager.GameOverTypes.SkippedLevel);
            // Sets time back to normal speed after the level is ended.
            Time.timeScale = 1;
        }
    }
}
