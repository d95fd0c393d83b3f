using System;
using System.IO;
using System.Linq;
using Host;
using Nordatia;
using PathologicalGames;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static TestHost;

// Issue 4, one test a job: the gameplay scene the host builds (ScenesPlay) runs on the loop (issue 5: HeliTests, PowerTests...).
public class PlayTests
{
    /// <summary>A level started on its own data folder (as from the map), with a fixed random seed.</summary>
    static void Play(int level)
    {
        Fresh(level);
        TestHost.Play(level, 0.1f, 0);
    }

    // ------------------------------------------------------------------ issue 4
    [Fact]
    public void RideThrottleBrakeSteerAndTheHud()
    {
        Play(2);
        Assert.Equal(160f, Pc.mSpeed);
        HostLoop.Touch = true;
        HostLoop.Run(3f);
        Assert.Equal(310f, Pc.mSpeed);
        HostLoop.Touch = false;
        HostLoop.Run(1f);
        Assert.InRange(Pc.mSpeed, 200f, 240f);
        HostLoop.Run(1f);
        Assert.Equal(Pc.mSpeedMin, Pc.mSpeed);
        float x = Pc.myTransform.position.x;
        HostLoop.Tilt = 0.2f;
        HostLoop.Run(0.2f);
        HostLoop.Tilt = 0f;
        Assert.True(Pc.myTransform.position.x > x + 3f);
        HostLoop.Run(0.2f);
        Assert.Equal(((int)Pc.mSpeed).ToString(), Ui.brkActImgTxtTM.text);
        Assert.InRange(int.Parse(Ui.scoreBoardTM.text), (int)Pc.score - 20, (int)Pc.score);
        Assert.True(Pc.score > 500f);
        Assert.Equal(((int)Lm.getTimeOfGamePlay()).ToString(), Ui.gamePlayTimerTM.text);
        Assert.InRange(Lm.getTimeOfGamePlay(), 38f, 39f);
    }

    [Fact]
    public void RoadPiecesAreLaidAheadAndTrafficWavesComeDriveChangeLanesAndGo()
    {
        // Level 9 reaches the medium difficulty, whose waves have lane changers (easy ones seldom do).
        Play(9);
        SteerTo(3.7f);
        HostLoop.Touch = true;
        var cars = new System.Collections.Generic.HashSet<CarController>();
        bool laneChange = false;
        for (int i = 0; i < 2000; i++)
        {
            HostLoop.Step();
            foreach (CarController c in UnityEngine.Object.FindObjectsOfType<CarController>())
            {
                cars.Add(c);
                laneChange |= c.iAmChangingLane;
            }
        }
        float z = Pc.myTransform.position.z;
        Assert.True(z > 3000f, "rider at z " + z);
        var roads = RoadSPawnner.roadSPawnner.ActiveRoads;
        Assert.InRange(roads.Count, 6, 10);
        Assert.All(roads, r => Assert.True(r.myTransform.position.z > z - 260f));
        Assert.Contains(roads, r => r.myTransform.position.z + r.end > z + 500f);
        Assert.True(cars.Count >= 6, "cars spawned: " + cars.Count);
        Assert.True(laneChange);
        // Passed cars went back to their pools: the live ones are ahead (or just behind).
        Assert.All(UnityEngine.Object.FindObjectsOfType<CarController>(), c => Assert.True(c.myTransform.position.z > z - 80f));
        Assert.True(cars.Count(c => !c.gameObject.activeSelf) > 0);
    }

    /// <summary>A car from that pool of the traffic (its first model), in a lane that far ahead, with a lane to go to (-1: none).</summary>
    static CarController Car(int pool, int lane, float ahead, int target = -1)
    {
        SpawnPool cars = TrafficRedefined.trafficRedefined.myCarPools[pool];
        Transform car = cars.Spawn(cars._perPrefabPoolOptions[0].prefab, Pc.myTransform.position + Vector3.forward * ahead, Quaternion.identity);
        car.GetComponent<CarController>().TrafficManager_carLaneSet(car, lane, target);
        return car.GetComponent<CarController>();
    }

    [Fact]
    public void ACarKeepsItsLaneWhileTheLaneBesideItIsTakenAndAReusedCarChangesLaneBesideAClearedOne()
    {
        // An empty road: the cars are laid by hand. The rider keeps to the right lane.
        Fresh(2);
        PlayerPrefs.SetInt("isActivateTraffic", 1);
        TestHost.Play(2, 1f, 0);
        SteerTo(7f);
        // A nano in the left lane bound for the middle one, where a bmw drives beside it: it stays in its lane.
        CarController nano = Car(1, 0, 250f, 1);
        CarController bmw = Car(2, 1, 256f);
        Assert.True(Until(() => nano.myTransform.position.z - Pc.myTransform.position.z < 60f, 10f));
        Assert.Equal(-7.5f, nano.myChild.localPosition.x);
        Assert.Equal(0, nano.myLane);
        Assert.Equal(0f, bmw.myChild.localPosition.x);

        // A blue truck from the middle lane to the left one, passed and back in the pool; the rider clears the left lane
        // and the same truck comes again, bound from the right lane to the middle one: it goes.
        CarController truck = Car(0, 1, 250f, 0);
        Assert.True(Until(() => !truck.gameObject.activeSelf, 20f));
        Assert.Equal(0, truck.myLane);
        SteerTo(-7f);
        OneLaneClear.oneLaneClear.OneLaneC();
        Assert.Equal(0, TrafficRedefined.trafficRedefined.clearLane);
        Assert.Same(truck, Car(0, 2, 250f, 1));
        Assert.True(Until(() => truck.myTransform.position.z - Pc.myTransform.position.z < 60f, 10f));
        Assert.Equal(1, truck.myLane);
        Assert.Equal(0f, truck.myChild.localPosition.x);
        Assert.False(Lm.IsPlayerCrash);
        Assert.Empty(HostLoop.Errors);
    }

    [Fact]
    public void ALevelResetWhileAWaveIsLaidLaysTheNextWavesAsBefore()
    {
        // The reset the dog tutorial makes when the dog catches the rider, here on level 6 while a wave of obstacles is on
        // the road and its places are still listed.
        Play(6);
        HostLoop.Touch = true;
        TrafficRedefined tr = TrafficRedefined.trafficRedefined;
        Assert.True(Until(() => UnityEngine.Object.FindObjectsOfType<StaticObject>().Length > 0 && tr.listOfAllPlaces.Count > 0, 40f));
        Lm.ResetForDogWrong();
        HostLoop.Step();
        Assert.InRange(Pc.myTransform.position.z, 0f, 50f);
        Assert.Empty(UnityEngine.Object.FindObjectsOfType<CarController>());
        Assert.Empty(UnityEngine.Object.FindObjectsOfType<StaticObject>());
        // The waves come again, the first within seconds, as at the level's start.
        SteerTo(3.7f);
        Assert.True(Until(() => tr.allCars.Any(t => t.gameObject.activeSelf), 10f));
        HostLoop.Run(10f);
        Assert.Empty(HostLoop.Errors);
    }

    [Fact]
    public void WithTrafficSwitchedOffInTheSettingsALevelSpawnsNoCars()
    {
        Fresh(2);
        PlayerPrefs.SetInt("isActivateTraffic", 1);
        TestHost.Play(2, 8f, 0);
        Assert.Empty(UnityEngine.Object.FindObjectsOfType<CarController>());
    }

    [Fact]
    public void ACarHitCrashesTheRiderWhoRespawnsInPlace()
    {
        Play(2);
        HostLoop.Run(1.5f);
        TrafficRedefined.trafficRedefined.SpawnCars(1, 40f);
        Assert.True(Until(() => Lm.IsPlayerCrash, 2f));
        float crashZ = Pc.myTransform.position.z;
        Assert.False(Lm.isGameOver());
        Assert.True(Until(() => !Lm.IsPlayerCrash, 4f));
        Assert.InRange(Pc.myTransform.position.z, crashZ - 20f, crashZ + 1f);
        Assert.Equal(Pc.mSpeedMin, Pc.mSpeed);
        HostLoop.Run(1f);
        Assert.True(Pc.myTransform.position.z > crashZ + 100f);
    }

    [Fact]
    public void TimeRunningOutEndsTheHelicopterLevelWithTheTimesUpStamp()
    {
        Play(11);
        SteerTo(3.7f);
        Assert.True(Until(() => Lm.isGameOver(), 120f));
        Assert.Equal(LevelManager.GameOverTypes.TimesUp, Lm.gameOverTypes);
        HostLoop.Run(2.5f);
        Assert.True(Lm.gameOverPanel.activeInHierarchy);
        Assert.Equal("stamp_times_up", Lm.gameOverPanel.GetComponent<GameOverStamp>().gameOverStamp.sprite.name);
        Assert.Equal(1, SaveDataController.GetPlayPrefValue("Retries_Level_11"));
    }

    [Fact]
    public void ARideOfLevelTwoCountsNearMissesJudgesItsMissionAndShowsAndSavesTheResultsThenReturnsToTheMap()
    {
        Play(2);
        Assert.Contains("near misses", Ui.MiniObjectiveTextTM.text);
        SteerTo(3.7f);
        HostLoop.Touch = true;
        LevelStatsCounter stats = LevelStatsCounter.levelStatsCounter;
        Assert.True(Until(() => stats.NearMissCounter >= 3, 30f));
        Assert.Equal(stats.NearMissCounter.ToString(), Ui.nearMissTextTM.text);
        Assert.Equal(NearMissCalculator.nearMissCalculator.NearMisCacl, stats.NearMissCounter);
        Assert.True(Until(() => stats.NearMissCounter >= 5, 40f));
        HostLoop.Run(1f);
        Assert.Contains("succesfully", Ui.MiniObjectiveTextTM.text);
        Assert.True(Until(() => Lm.isGameWon(), 60f));
        HostLoop.Touch = false;
        // Mission done and the level's time at high speed: all three stars.
        Assert.Equal(3, stats.starsEarned);
        Assert.True(stats.currentCoinsEarned > 0);
        SaveData save = SaveDataController.GetSaveData();
        Assert.Equal(stats.currentCoinsEarned, save.totalCoins);
        Assert.True(SaveDataController.GetGivenLevelData(2).isLevelWon);
        Assert.Equal(stats.starsEarned, SaveDataController.GetGivenLevelData(2).StarsEarned);
        Assert.False(SaveDataController.GetGivenLevelData(3).isLevelLocked);
        Assert.Equal(3, save.selectedLevel);
        // The results count up, then the footer with the home button becomes usable.
        Assert.True(Until(() => Lm.gameWonStats.footerPanel.interactable, 10f));
        Assert.True(Ui.GameWon.activeInHierarchy);
        Assert.Equal(PlayerPrefStorage.TotalCoinsTxt + (stats.currentCoinsEarned), Lm.gameWonStats.totalCoinsTxt.text);
        Assert.Contains("Near Misses : " + stats.NearMissCounter, Lm.gameWonStats.nearMissesTxt.text);
        Click("WonHomeBtn");
        HostLoop.Step();
        Assert.Equal(ScenesMenu.BuildIndex, SceneManager.GetActiveScene().buildIndex);
    }

    [Theory]
    [InlineData(1, null, false, "completed")]              // finish in time
    [InlineData(5, "ClearLaneBtn", false, "failed")]       // no power-up: the lane clear used
    [InlineData(6, null, true, "failed")]                  // full speed all the time: the throttle let go once
    [InlineData(8, null, false, "failed")]                 // no dog chase: a fast rider is chased
    [InlineData(9, null, false, "completed")]              // two dog chases
    [InlineData(11, null, false, "failed")]                // the package onto the helicopter: no throw, time runs out
    [InlineData(12, "TransformerBtn", false, "completed")]  // the transformer used
    [InlineData(14, null, false, "completed")]             // 5 near misses in 25 s
    [InlineData(16, "ClearLaneBtn", false, "completed")]   // one power-up only
    [InlineData(17, null, false, "completed")]             // full speed for 15 s
    public void EachKindOfMiniMissionIsJudgedAtTheLevelsEnd(int level, string powerUp, bool letGoOnce, string verdict)
    {
        Play(level);
        StringWriter log = new StringWriter();
        HostLoop.Output = log;
        try
        {
            // Full throttle between the middle and right lanes (let go for one frame at frame 300 if asked); the power-up's
            // button pressed once, when it is charged.
            int frame = 0;
            bool used = false;
            Assert.True(RideSteeringTo(() => Lm.isGameOver() || Lm.isGameWon(), 150f, () => 3.7f, () =>
            {
                HostLoop.Touch = !(letGoOnce && frame++ == 300);
                if (powerUp != null && !used && Find(powerUp).GetComponent<Button>().interactable)
                {
                    used = HostLoop.Click(Find(powerUp));
                }
            }));
            Assert.Contains("Mini mission " + verdict + ": ", log.ToString());
        }
        finally { HostLoop.Output = Console.Out; }
    }

    [Theory]
    [InlineData(25f, "You have succesfully completed")]
    [InlineData(34f, "You have fail to complete")]
    public void TheTransformerMissionIsDoneInItsTimeAndStaysFailedAfterIt(float useAt, string result)
    {
        Play(15);
        Assert.Contains("Use transformer before", Ui.MiniObjectiveTextTM.text);
        SteerTo(3.5f);
        HostLoop.Touch = true;
        Assert.True(Until(() => 70f - Lm.getTimeOfGamePlay() >= useAt && Ui.TransformerBtn.interactable, 50f));
        Click(Ui.TransformerBtn.gameObject);
        Assert.True(Until(() => Lm.isGameWon(), 60f));
        Assert.Equal(result, Ui.MiniObjectiveTextTM.text);
    }

    [Fact]
    public void PauseResumeAndBack()
    {
        Play(2);
        Click("PauseBtn");
        Assert.True(Lm.isGamePause);
        Assert.Equal(0f, Time.timeScale);
        Assert.True(Ui.gamePausePanel.activeInHierarchy);
        float left = Lm.getTimeOfGamePlay(), z = Pc.myTransform.position.z;
        HostLoop.Run(2f);
        Assert.Equal(left, Lm.getTimeOfGamePlay());
        Assert.Equal(z, Pc.myTransform.position.z);
        Click("ResumeBtn");
        Assert.False(Lm.isGamePause);
        Assert.False(Ui.gamePausePanel.activeInHierarchy);
        HostLoop.Run(1f);
        Assert.True(Lm.getTimeOfGamePlay() < left);
        Click("BackBtn");
        Assert.True(Lm.isGamePause);
        Click("BackBtn");
        Assert.False(Lm.isGamePause);
        Click("PauseBtn");
        Click("PauseHomeBtn");
        HostLoop.Step();
        Assert.Equal(ScenesMenu.BuildIndex, SceneManager.GetActiveScene().buildIndex);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void RestartOnThePausePanelStartsTheLevelAgainFromItsStart()
    {
        Play(2);
        HostLoop.Touch = true;
        HostLoop.Run(5f);
        Click("PauseBtn");
        Click("PauseRestartBtn");
        HostLoop.Step();
        Assert.Equal(ScenesPlay.Name, SceneManager.GetActiveScene().name);
        Assert.Equal(2, Lm.GetCurrentLevelNumber());
        Assert.InRange(Lm.getTimeOfGamePlay(), 43.5f, 44f);
        Assert.False(Lm.isGamePause);
        Assert.Equal(1f, Time.timeScale);
        Assert.InRange(Pc.myTransform.position.z, 0f, 50f);
    }

    [Theory]
    [InlineData(1, "Player", BikeName.mainBike)]
    [InlineData(3, "Player_black_boy", BikeName.bull)]
    [InlineData(5, "Player_girl 1", BikeName.ktmBike)]
    public void TheLevelLoadsTheRiderChosenInTheSaveFromHisPrefabOnHisBike(int choosePlayer, string prefab, BikeName bike)
    {
        Fresh(1);
        TestHost.Play(1, HostLoop.FixedStep, choosePlayer);
        Assert.Equal(prefab + "(Clone)", Assert.Single(UnityEngine.Object.FindObjectsOfType<PlayerController>()).name);
        Assert.Equal(bike, Pc.myBikeName);
        Assert.Equal(Pc.transform, SimpleFollow.simpleFOllow.Target);
        Assert.Empty(HostLoop.Errors);
    }

    [Fact]
    public void OnAFirstWinBackClosesTheExtraBonusOfferAndStaysOnTheResults()
    {
        Fresh(2);
        ScenesMenu.MarkWon(Save, 1, 2);
        SceneManager.LoadScene(0);
        HostLoop.Run(0.5f);
        Click("Level_2", 0.5f);
        SteerTo(3.7f);
        HostLoop.Touch = true;
        Assert.True(Until(() => Lm.gameWonStats.levelWinExtraBonus.activeInHierarchy, 70f), "the offer on the results");
        Click("BackBtn");
        Assert.False(Lm.gameWonStats.levelWinExtraBonus.activeInHierarchy);
        Assert.Equal(ScenesPlay.Name, SceneManager.GetActiveScene().name);
    }
}
