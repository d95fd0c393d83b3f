using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Nordatia
{
    /// <summary>
    /// State of the level being played (gameplay scene only): the chosen rider, the countdown, crashes and respawns,
    /// pause, the level's mini missions, the end of the level with its panels, and the way back
    /// to the map.
    /// </summary>
    public class LevelManager : MonoBehaviour
    {
        public enum GameOverTypes
        {
            Crash, Dog, Heli, TimesUp, SkippedLevel, ReverseTuts, OneLaneCLearTuts, DogTuts, DGTuts, TransformerTuts
        }

        public static LevelManager levelManager;

        /// <summary>
        /// Why the level ended; set before the end panel shows (GameOverStamp reads it).
        /// </summary>
        public GameOverTypes gameOverTypes;
        public List<IRestartGame> RestartGameObjects = new List<IRestartGame>();
        public List<DrivingGirl> DGList = new List<DrivingGirl>();
        /// <summary>
        /// What the back key does now; overlays replace it and hand it back through
        /// GamePauseTOggleBackBtn.
        /// </summary>
        public System.Action backPress;
        public bool isGamePause;
        public bool isNightMode;
        public bool isTutorials;
        /// <summary>
        /// True between the end of the level and its end panel.
        /// </summary>
        public bool gameoverWait;
        /// <summary>
        /// True while the rider is put back where he crashed.
        /// </summary>
        public bool RestartInPlace;

        public GameObject gameOverPanel;
        public StatsUI gameWonStats;
        public StatsUI gameOverStats;
        public float crashRespawnWait = 3f;
        public float endPanelWait = 2f;
        public float timerLowAt = 10f;

        bool isOver;
        bool isWon;
        bool isHeliGoing;
        bool isPlayerCrash;
        bool timerSet;
        float timeLeft;
        int levelNumber;
        float timeScaleBeforePause = 1f;
        float nextMissionUpdate;
        List<IMiniMission> miniMissions = new List<IMiniMission>();

        /// <summary>
        /// Set by PlayerController on a crash that does not end the level. The rider is respawned
        /// where he crashed after crashRespawnWait seconds; then it drops back to false.
        /// </summary>
        public bool IsPlayerCrash
        {
            get { return isPlayerCrash; }
            set
            {
                bool isNewCrash = value && !isPlayerCrash;
                isPlayerCrash = value;
                if (isNewCrash)
                {
                    StartCoroutine(RespawnAfterCrash());
                }
            }
        }

        void Awake()
        {
            levelManager = this;
            // Night unless day was chosen, as ToggleOfDayNight stores it.
            isNightMode = !PlayerPrefs.HasKey("isNight") || PlayerPrefs.GetFloat("isNight") == 1;
            // The rider chosen in the store (ChoosePlayer 0-1 the boy, 2-3 Jimmy, 4-5 Zara), each on their own bike.
            int rider = SaveDataController.GetPlayPrefValue(PlayerPrefStorage.ChoosePlayer, 0);
            string riderPath = PlayerPrefStorage.pathToMainPlayer;
            if (rider >= 4)
            {
                riderPath = PlayerPrefStorage.pathToGirlPlayer;
            }
            else if (rider >= 2)
            {
                riderPath = PlayerPrefStorage.pathToBlackPlayer;
            }
            Instantiate(Resources.Load(riderPath));
        }

        void Start()
        {
            isTutorials = LevelDataLoader.levelDataLoader.myLevelData.isTutorial;
            backPress = DefaultBack;
            StartCoroutine(SetupMiniMissions());
        }

        void Update()
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                OnBackPressed();
            }
            if (isOver || isWon)
            {
                return;
            }
            // The clock stands while the helicopter is over the road (its panel hides the timer).
            if (!isHeliGoing)
            {
                timeLeft = Mathf.Max(0f, getTimeOfGamePlay() - Time.deltaTime);
            }

            UIManager ui = UIManager.uiManager;
            float done = PercentageOfGamePlayCOmpleted();
            ui.GamePercentageSlider.value = done;
            ui.percentageComplTxt.text = (int)(done * 100f) + PlayerPrefStorage.percentage;
            ui.timerPanelAnim.SetBool(AnimatorString.isTimerLowAnim, timeLeft <= timerLowAt);

            bool isSlowTick = Time.unscaledTime >= nextMissionUpdate;
            if (isSlowTick)
            {
                nextMissionUpdate = Time.unscaledTime + 0.5f;
            }
            for (int i = 0; i < miniMissions.Count; i++)
            {
                if (isSlowTick || miniMissions[i].isUpdateUIFrequently())
                {
                    miniMissions[i].UpdateUI();
                }
            }

            // Tutorials end through their own finish buttons, never by the clock.
            if (timeLeft <= 0f && !isTutorials)
            {
                TimeIsUp();
            }
        }

        #region state
        public bool isGameOver()
        {
            return isOver;
        }

        public bool isGameWon()
        {
            return isWon;
        }

        /// <summary>
        /// Seconds left, counting down from the level's GamePlayTimer.
        /// </summary>
        public float getTimeOfGamePlay()
        {
            if (!timerSet)
            {
                timeLeft = LevelDataLoader.levelDataLoader.myLevelData.GamePlayTimer;
                timerSet = true;
            }
            return timeLeft;
        }

        /// <summary>
        /// Share of the level's time gone, 0 to 1; the x of every LevelData curve.
        /// </summary>
        public float PercentageOfGamePlayCOmpleted()
        {
            float total = LevelDataLoader.levelDataLoader.myLevelData.GamePlayTimer;
            if (total <= 0f)
            {
                return 1f;
            }
            return Mathf.Clamp01((total - getTimeOfGamePlay()) / total);
        }

        /// <summary>
        /// The level being played, by the rule LevelDataLoader loads it with.
        /// </summary>
        public int GetCurrentLevelNumber()
        {
            if (levelNumber == 0)
            {
                levelNumber = SaveDataController.GetSaveData().selectedLevel;
                if (levelNumber == 0)
                {
                    levelNumber = 1;
                }
                if (TestScript.testSript.whichLevelToLoad != -1)
                {
                    levelNumber = TestScript.testSript.whichLevelToLoad;
                }
            }
            return levelNumber;
        }

        public void setHeliCOpterState(bool isGoing)
        {
            isHeliGoing = isGoing;
        }
        #endregion

        #region crash
        IEnumerator RespawnAfterCrash()
        {
            Debug.Log("Crash");
            // Holds the next traffic wave and brings it in closer once the rider is back.
            TrafficRedefined.trafficRedefined.playerCrashedWait = true;
            yield return new WaitForSeconds(crashRespawnWait);
            if (!isOver && !isWon)
            {
                RestartInPlace = true;
                PlayerController.playerController.ResetPlayer();
                yield return null;
                RestartInPlace = false;
                SimpleFollow.simpleFOllow.ActivateShadow();
                Debug.Log("Respawned");
            }
            TrafficRedefined.trafficRedefined.playerCrashedWait = false;
            isPlayerCrash = false;
        }

        /// <summary>
        /// Dog tutorial, caught by the dog: the level is reset, everything that registered in
        /// RestartGameObjects starts over (rider back at the start, traffic, package, road).
        /// </summary>
        public void ResetForDogWrong()
        {
            IRestartGame[] restartables = RestartGameObjects.ToArray();
            for (int i = 0; i < restartables.Length; i++)
            {
                restartables[i].Restart();
            }
        }
        #endregion

        #region mini missions
        /// <summary>
        /// Waits one frame so every Start has run (PlayerController.Start resets the time scale,
        /// and the speed missions freeze it in Setup). One text field shows them, so a level sets
        /// one flag.
        /// </summary>
        IEnumerator SetupMiniMissions()
        {
            yield return null;
            ListOfMiniObjectives flags = LevelDataLoader.levelDataLoader.myLevelData.miniObjectivesList;
            if (flags.CompleteWithoutPowerUp)
            {
                miniMissions.Add(new MMCompleteWithoutPowerUps());
            }
            if (flags.CompleteWithOnlyOnePowerUp)
            {
                miniMissions.Add(new MMUseOnlyOnePowerUp());
            }
            if (flags.MustUseTransformer)
            {
                miniMissions.Add(new MMMustUseTransformer());
            }
            if (flags.MuseUseTransformerInX)
            {
                miniMissions.Add(new MMUseTransformerBeforeX());
            }
            if (flags.NearMisses)
            {
                miniMissions.Add(new MMNearMiss());
            }
            if (flags.NearMissesInGivenTime)
            {
                miniMissions.Add(new MMNearMissesInGivenSeconds());
            }
            if (flags.ThrowPackageOverCopter)
            {
                miniMissions.Add(new MMThrowPackage());
            }
            if (flags.DoNotLetDogChases)
            {
                miniMissions.Add(new MMDoNotLetDogChaseYou());
            }
            if (flags.LetDogChase)
            {
                miniMissions.Add(new MMDogChases());
            }
            if (flags.FullTimeSpeed)
            {
                miniMissions.Add(new MMFullTimeSpeed());
            }
            if (flags.FullSpeedForX)
            {
                miniMissions.Add(new MMFullSpeedForX());
            }
            if (flags.FinishInTime)
            {
                miniMissions.Add(new MMDeleiverGoods());
            }
            for (int i = 0; i < miniMissions.Count; i++)
            {
                miniMissions[i].Setup();
                Debug.Log("Mini mission: " + UIManager.uiManager.MiniObjectiveTextTM.text);
            }
        }

        bool JudgeMiniMissions()
        {
            bool isDone = true;
            for (int i = 0; i < miniMissions.Count; i++)
            {
                miniMissions[i].UpdateUI();
                isDone &= miniMissions[i].isCompleted();
            }
            if (miniMissions.Count > 0)
            {
                Debug.Log("Mini mission " + (isDone ? "completed" : "failed") + ": " + UIManager.uiManager.MiniObjectiveTextTM.text);
            }
            DeactivateMiniMissions();
            return isDone;
        }

        void DeactivateMiniMissions()
        {
            for (int i = 0; i < miniMissions.Count; i++)
            {
                miniMissions[i].isDeactive();
            }
            miniMissions.Clear();
        }
        #endregion

        #region end of level
        /// <summary>
        /// With a helicopter to meet, time up means the package was not delivered: lost. Otherwise
        /// the rider has seen the level's time through: won.
        /// </summary>
        void TimeIsUp()
        {
            if (LevelDataLoader.levelDataLoader.myLevelData.featuresData.maxHeliCopters > 0)
            {
                GameOver(GameOverTypes.TimesUp);
            }
            else
            {
                GameWonByFinishLine(GameOverTypes.TimesUp);
            }
        }

        public void GameOver(GameOverTypes type)
        {
            if (isOver || isWon)
            {
                return;
            }
            gameOverTypes = type;
            isOver = true;
            myFollowCam.MyFollow.GameOver();
            Debug.Log("Game over: " + type);
            EndLevel(false);
        }

        public void GameOverByHeli()
        {
            GameOver(GameOverTypes.Heli);
        }

        /// <summary>
        /// Ends the level as won; later calls are ignored, but a skip paid on the game-over panel
        /// wins the lost level.
        /// </summary>
        public void GameWonByFinishLine(GameOverTypes type)
        {
            if (isWon || (isOver && type != GameOverTypes.SkippedLevel))
            {
                return;
            }
            gameOverTypes = type;
            isOver = false;
            isWon = true;
            Debug.Log("Level won: " + type);
            EndLevel(true);
        }

        void EndLevel(bool won)
        {
            bool isMissionDone = JudgeMiniMissions();
            bool isFullStars = gameOverTypes == GameOverTypes.SkippedLevel || isTutorials;
            LevelStatsCounter.levelStatsCounter.SaveResult(won, isMissionDone, isFullStars);
            StartCoroutine(ShowEndPanel(won));
            AdsMonentization.adsMonetization.RunAdAffterGameOver();
        }

        IEnumerator ShowEndPanel(bool won)
        {
            gameoverWait = true;
            yield return new WaitForSecondsRealtime(endPanelWait);
            gameoverWait = false;
            isGamePause = false;
            Time.timeScale = 1f;
            UIManager ui = UIManager.uiManager;
            ui.updateCoinnAndBones();
            ui.gamePausePanel.SetActive(false);
            ui.gamePlayPanel.SetActive(false);
            backPress = DefaultBack;
            if (won)
            {
                gameOverPanel.SetActive(false);
                ui.GameWon.SetActive(true);
                if (gameWonStats)
                {
                    gameWonStats.RunStatsUI();
                }
            }
            else
            {
                gameOverPanel.SetActive(true);
                if (gameOverStats)
                {
                    gameOverStats.RunStatsUI();
                }
            }
        }

        /// <summary>
        /// Button: back to the level map (build index 1).
        /// </summary>
        public void BackToMap()
        {
            DeactivateMiniMissions();
            Time.timeScale = 1f;
            UIManager.uiManager.LoadingPanel.SetActive(true);
            SceneManager.LoadScene(1);
        }

        /// <summary>
        /// Button: play the level again from the start.
        /// </summary>
        public void RestartLevel()
        {
            DeactivateMiniMissions();
            Time.timeScale = 1f;
            SceneManager.LoadScene("main_screen_level_1");
        }
        #endregion

        #region pause and back
        public void GamePause()
        {
            if (isGamePause || isOver || isWon)
            {
                return;
            }
            isGamePause = true;
            timeScaleBeforePause = Time.timeScale;
            Time.timeScale = 0f;
            UIManager.uiManager.updateCoinnAndBones();
            UIManager.uiManager.gamePausePanel.SetActive(true);
            UIManager.uiManager.gamePlayPause.interactable = false;
            backPress = GameResume;
            Debug.Log("Paused");
        }

        public void GameResume()
        {
            if (!isGamePause)
            {
                return;
            }
            isGamePause = false;
            Time.timeScale = timeScaleBeforePause;
            UIManager.uiManager.gamePausePanel.SetActive(false);
            UIManager.uiManager.gamePlayPause.interactable = true;
            GamePauseTOggleBackBtn();
            Debug.Log("Resumed");
        }

        /// <summary>
        /// Hands the back key back to the level once an overlay closes.
        /// </summary>
        public void GamePauseTOggleBackBtn()
        {
            backPress = DefaultBack;
        }

        /// <summary>
        /// Button and back key.
        /// </summary>
        public void OnBackPressed()
        {
            if (backPress != null)
            {
                backPress();
            }
        }

        void DefaultBack()
        {
            if (isOver || isWon)
            {
                BackToMap();
            }
            else if (isGamePause)
            {
                GameResume();
            }
            else
            {
                GamePause();
            }
        }
        #endregion
    }
}
