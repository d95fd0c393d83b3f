using UnityEngine;

namespace Nordatia
{
    /// <summary>
    /// This level's counters, and at its end the result: coins, stars and bones worked out and
    /// saved with the level's progress, which StatsUI and the map then show.
    /// </summary>
    public class LevelStatsCounter : MonoBehaviour
    {
        public static LevelStatsCounter levelStatsCounter;

        #region counted while playing
        public int powerUpCounter;
        public int laneClearUsedCtr;
        public bool isTransformerIsUsed;
        public bool isPackageThrownProperly;
        public int outByDog;
        public int totalBonesUsed;
        public int numberOfTimesDogChased;
        public int NearMissCounter;
        /// <summary>
        /// Seconds ridden within highSpeedMargin of top speed.
        /// </summary>
        public float totalHighSpeed;
        public float highSpeedMargin = 10f;
        #endregion

        #region result for StatsUI
        public bool isLevelWonFirstTime;
        public bool isLevelAlreadyFinish;
        public int starsEarned;
        public int newStarsEarnedThisLevel;
        public bool isBonesEarned;
        /// <summary>
        /// All coins of this level, already added to the saved total.
        /// </summary>
        public int currentCoinsEarned;
        public int coinsEarnedThroughStars;
        public int coinsPerNewStar = 100;
        /// <summary>
        /// Set once a result is saved: a skip paid after a loss then pays only what the win adds.
        /// </summary>
        bool isRunPaid;
        #endregion

        void Awake()
        {
            levelStatsCounter = this;
        }

        void Update()
        {
            LevelManager level = LevelManager.levelManager;
            if (level.isGameOver() || level.isGameWon() || level.IsPlayerCrash || level.isGamePause)
            {
                return;
            }
            PlayerController player = PlayerController.playerController;
            if (player.mSpeed >= player.mSpeedMax - highSpeedMargin)
            {
                totalHighSpeed += Time.deltaTime;
            }
        }

        public int GetScoreEarned()
        {
            return (int)PlayerController.playerController.score;
        }

        /// <summary>
        /// Works out and saves the level's result. Coins as StatsUI counts them: 5 a near miss, 10
        /// a whole second at high speed, and on a win 10 a second left plus LevelCompleteBonus the
        /// first time. Stars on a win: 1, a 2nd after WaitBefore2Stars seconds at high speed, a
        /// 3rd after WaitBefore3Stars with the mini mission done (3 for a skip or a tutorial).
        /// Stars newly earned pay coinsPerNewStar each; a new 3rd star pays the bone bonus.
        /// </summary>
        public void SaveResult(bool won, bool isMissionDone, bool isFullStars)
        {
            int level = LevelManager.levelManager.GetCurrentLevelNumber();
            LevelData data = LevelDataLoader.levelDataLoader.myLevelData;
            SaveData save = SaveDataController.GetSaveData();
            LevelSavedProperties saved = SaveDataController.GetGivenLevelData(level);
            string levelKey = PlayerPrefStorage.LevelShortForm + level;

            totalHighSpeed = Mathf.Floor(totalHighSpeed);
            isLevelAlreadyFinish = saved.isLevelWon;
            isLevelWonFirstTime = won && !saved.isLevelWon;
            float coins = 0f;
            int score = 0;
            if (!isRunPaid)
            {
                coins = NearMissCounter * 5f + totalHighSpeed * 10f;
                score = GetScoreEarned();
            }
            isRunPaid = true;
            starsEarned = 0;
            newStarsEarnedThisLevel = 0;
            coinsEarnedThroughStars = 0;
            isBonesEarned = false;
            // The level was played, so it is open whatever the result.
            saved.LevelNumber = level;
            saved.isLevelLocked = false;

            if (won)
            {
                coins += LevelManager.levelManager.getTimeOfGamePlay() * 10f;
                if (!isLevelAlreadyFinish)
                {
                    coins += data.LevelCompleteBonus;
                }

                starsEarned = 1;
                if (isFullStars || totalHighSpeed >= data.WaitBefore2Stars)
                {
                    starsEarned++;
                }
                if (isFullStars || (totalHighSpeed >= data.WaitBefore3Stars && isMissionDone))
                {
                    starsEarned++;
                }
                int oldStars = saved.isLevelWon ? saved.StarsEarned : 0;
                newStarsEarnedThisLevel = Mathf.Max(0, starsEarned - oldStars);
                coinsEarnedThroughStars = newStarsEarnedThisLevel * coinsPerNewStar;
                isBonesEarned = starsEarned == 3 && newStarsEarnedThisLevel > 0 && data.LevelCompleteExtraBonusBone > 0;

                saved.isLevelWon = true;
                saved.isTutorialLvl = data.isTutorial;
                saved.StarsEarned = Mathf.Max(oldStars, starsEarned);
                saved.thisLevelScore = Mathf.Max(saved.thisLevelScore, GetScoreEarned());

                // The map reads these: stars per level, a level shown open when its isLocked
                // key is 1, the win counter, and the star animation on the level just won.
                SetCount(levelKey + PlayerPrefStorage.Stars, saved.StarsEarned);
                SetCount(levelKey + PlayerPrefStorage.isLocked, 1);
                SetCount(PlayerPrefStorage.LevelWinCounter + levelKey, SaveDataController.GetPlayPrefValue(PlayerPrefStorage.LevelWinCounter + levelKey, 0) + 1);
                SaveDataController.SetPlayerPrefValue(PlayerPrefStorage.toPlayStarsAnim, 1);
                SaveDataController.SetPlayerPrefValue(PlayerPrefStorage.isLastTimeWon, 1);

                // The next level opens and becomes the selected one, if the game has it.
                if (Resources.Load("Data/" + PlayerPrefStorage.LevelShortForm + (level + 1), typeof(LevelData)) != null)
                {
                    LevelSavedProperties next = SaveDataController.GetGivenLevelData(level + 1);
                    next.LevelNumber = level + 1;
                    next.isLevelLocked = false;
                    save.SetLevelProperties(level + 1, next);
                    SetCount(PlayerPrefStorage.LevelShortForm + (level + 1) + PlayerPrefStorage.isLocked, 1);
                    save.selectedLevel = level + 1;
                }
            }
            else
            {
                SetCount(PlayerPrefStorage.Retries + levelKey, SaveDataController.GetPlayPrefValue(PlayerPrefStorage.Retries + levelKey, 0) + 1);
                SaveDataController.SetPlayerPrefValue(PlayerPrefStorage.numberOfTimesLostSession, SaveDataController.GetPlayPrefValue(PlayerPrefStorage.numberOfTimesLostSession, 0) + 1);
                SaveDataController.SetPlayerPrefValue(PlayerPrefStorage.isLastTimeWon, 0);
            }

            save.SetLevelProperties(level, saved);
            currentCoinsEarned = Mathf.RoundToInt(coins) + coinsEarnedThroughStars;
            save.totalCoins += currentCoinsEarned;
            save.totalScore += score;
            if (isBonesEarned)
            {
                save.totalBones += data.LevelCompleteExtraBonusBone;
            }
            SaveDataController.SaveData(save);
            Debug.Log("Level " + level + (won ? " won: " : " lost: ") + currentCoinsEarned + " coins, " + starsEarned + " stars" + (isBonesEarned ? ", +" + data.LevelCompleteExtraBonusBone + " bones" : ""));
        }

        /// <summary>
        /// Counters the map shows are kept in both stores: the save's PlayPref values
        /// (LevelStarsSetter) and Unity's PlayerPrefs (UpdateStats).
        /// </summary>
        static void SetCount(string key, int value)
        {
            SaveDataController.SetPlayerPrefValue(key, value);
            PlayerPrefs.SetInt(key, value);
        }
    }
}
