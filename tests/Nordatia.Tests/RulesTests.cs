using System;
using System.IO;
using System.Linq;
using Nordatia;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static TestHost;

// The rules the jobs rest on, where the job tests do not reach: random picks, the save file, level data, the
// end-of-level result, near-miss charges and the settings panel reading back what was stored.
public class RulesTests
{
    /// <summary>The gameplay scene on the given level, ridden for a second.</summary>
    static LevelManager Play(int level) { return TestHost.Play(level, 1f); }

    static int Pref(string key) { return SaveDataController.GetPlayPrefValue(key); }

    [Theory]
    [InlineData(0, 3, 1)]   // the value left out is in the range: the others shift over it
    [InlineData(0, 3, 5)]   // outside the range: any value of the range
    [InlineData(0, 1, 0)]   // a pool of one prefab: its only index
    public void RandomIntExceptStaysInTheRangeAndNeverRepeatsTheValueLeftOut(int min, int max, int except)
    {
        int[] seen = new int[max + 1];
        for (int i = 0; i < 3000; i++)
        {
            int v = RandomNumber.randomIntExcept(min, max, except);
            Assert.InRange(v, min, max - 1);
            seen[v]++;
        }
        for (int v = min; v < max; v++)
            Assert.True((v == except && max - min > 1) == (seen[v] == 0), "value " + v + " seen " + seen[v] + " times");
    }

    [Fact]
    public void IntPicksLeaveTheUpperBoundOutAndWeightedPicksNeverTakeAZeroWeight()
    {
        int[] seen = new int[4];
        for (int i = 0; i < 4000; i++)
            seen[RandomNumber.probablityBased(new[] { 0, 5, 95, 0 })]++;
        Assert.Equal(0, seen[0]);
        Assert.Equal(0, seen[3]);
        Assert.InRange(seen[1], 100, 350);
        Assert.Equal(0, RandomNumber.probablityBased(new[] { 0, 0 }));
        int[] counts = new int[3];
        for (int i = 0; i < 3000; i++)
            counts[RandomNumber.provideRnd(0, 3)]++;
        Assert.All(counts, c => Assert.InRange(c, 800, 1200));
    }

    [Fact]
    public void AnUnknownLevelIsLockedAndLevelRecordsAndPrefsGoThroughTheSaveFile()
    {
        Fresh();
        LevelSavedProperties won = SaveDataController.GetGivenLevelData(3);
        Assert.True(won.isLevelLocked);
        won.isLevelLocked = false;
        won.isLevelWon = true;
        won.StarsEarned = 2;
        Save.SetLevelProperties(3, won);
        Assert.Equal(1, SaveDataController.GetPlayPrefValue(PlayerPrefStorage.isKTMLocked, 1));   // bikes start locked
        SaveDataController.SetPlayerPrefValue("Wins_Level_3", 4);

        SaveDataController.saveDataPersistent = null;
        LevelSavedProperties loaded = SaveDataController.GetGivenLevelData(3);
        Assert.True(loaded.isLevelWon && !loaded.isLevelLocked);
        Assert.Equal(2, loaded.StarsEarned);
        Assert.Equal(4, Pref("Wins_Level_3"));
    }

    [Fact]
    public void EveryShippedLevelLoadsWithItsNumberASaneClockAndTheCurvesItsFeaturesRead()
    {
        Fresh();
        string[] files = Directory.GetFiles(Path.Combine(HostLoop.ResourcesFolder, "Data"), "Level_*.json");
        Assert.Equal(26, files.Length);
        for (int n = 1; n <= files.Length; n++)
        {
            LevelData d = Resources.Load("Data/Level_" + n, typeof(LevelData)) as LevelData;
            Assert.True(d != null, "Level_" + n);
            Assert.Equal(n, d.LevelNumber);
            Assert.InRange(d.GamePlayTimer, 30f, 300f);
            Assert.True(d.WaitBefore2Stars <= d.WaitBefore3Stars, "Level_" + n + " star waits");
            Assert.All(new[] { d.difficulty, d.patternDistanceCurve, d.minDistanceBetweenCars, d.carLaneChangeAdjuster,
                d.enviornmentSpawnner, d.speedOfCarsCurve }, c => Assert.NotNull(c));
            LevelData_features f = d.featuresData;
            Assert.True(f.staticPatternController != null || f.maxStaticPattern == 0 && (f.maxHeliCopters == 0 || d.isTutorial), "Level_" + n + " static");
            Assert.True(f.drivingGirlController != null || f.maxCrazyGirlPattern == 0, "Level_" + n + " girl");
            Assert.True(f.dogSpawnController != null || f.maxDogs == 0 && !d.tutorials.DogTutorial, "Level_" + n + " dog");
            Assert.True(f.reverseSpawnController != null || f.maxReverseControls == 0 && !d.tutorials.ReverseTutorial, "Level_" + n + " reverse");
        }
    }

    [Theory]
    [InlineData(0, -1, 1)]  // nothing saved yet: level 1
    [InlineData(5, -1, 5)]  // the level chosen on the map
    [InlineData(5, 8, 8)]   // a tester's override
    public void TheLevelLoadedAndTheLevelCountedAreTheSame(int selected, int forced, int expected)
    {
        Fresh();
        Save.selectedLevel = selected;
        GameObject level = new GameObject("Level");
        level.AddComponent<TestScript>().whichLevelToLoad = forced;
        LevelManager lm = level.AddComponent<LevelManager>();
        LevelDataLoader loader = new GameObject("Loader").AddComponent<LevelDataLoader>();
        Assert.Equal(expected, loader.myLevelData.LevelNumber);
        Assert.Equal(expected, lm.GetCurrentLevelNumber());
    }

    [Fact]
    public void ALossCountsARetryAndAWinPaysOpensTheNextLevelAndAReplayPaysOnlyNewStars()
    {
        Fresh();
        LevelManager lm = Play(2);
        LevelStatsCounter stats = LevelStatsCounter.levelStatsCounter;
        stats.NearMissCounter = 1;
        stats.totalHighSpeed = 0.5f;
        lm.GameOver(LevelManager.GameOverTypes.Crash);
        Assert.Equal(5, Save.totalCoins);
        Assert.False(SaveDataController.GetGivenLevelData(2).isLevelWon);
        Assert.True(SaveDataController.GetGivenLevelData(3).isLevelLocked);
        Assert.Equal(2, Save.selectedLevel);
        Assert.Equal(1, PlayerPrefs.GetInt("Retries_Level_2"));
        Assert.Equal(1, Pref(PlayerPrefStorage.numberOfTimesLostSession));
        lm.GameWonByFinishLine(LevelManager.GameOverTypes.TimesUp);
        Assert.False(lm.isGameWon());

        // Won with 4 whole s at top speed but 2 of the mission's 5 near misses: 2 stars, the first-win bonus, 10 a second left.
        lm = Play(2);
        stats = LevelStatsCounter.levelStatsCounter;
        stats.NearMissCounter = 2;
        stats.totalHighSpeed = 4.5f;
        int left = Mathf.RoundToInt(lm.getTimeOfGamePlay() * 10f), score = Save.totalScore + (int)PlayerController.playerController.score;
        lm.GameWonByFinishLine(LevelManager.GameOverTypes.TimesUp);
        Assert.Equal(5 + 10 + 40 + left + 600 + 200, Save.totalCoins);
        Assert.Equal(score, Save.totalScore);
        Assert.Equal(2, SaveDataController.GetGivenLevelData(2).StarsEarned);
        Assert.Equal(2, PlayerPrefs.GetInt("Level_2_Stars"));
        Assert.Equal(1, Pref("Level_3_isLocked"));
        Assert.Equal(1, Pref("Wins_Level_2"));
        Assert.Equal(1, Pref(PlayerPrefStorage.isLastTimeWon));
        Assert.Equal(0, Save.totalBones);

        // Replayed with the mission done: one new star pays 100 and the bone bonus; no first-win bonus.
        lm = Play(2);
        stats = LevelStatsCounter.levelStatsCounter;
        stats.NearMissCounter = 5;
        stats.totalHighSpeed = 4f;
        int coins = Save.totalCoins;
        left = Mathf.RoundToInt(lm.getTimeOfGamePlay() * 10f);
        lm.GameWonByFinishLine(LevelManager.GameOverTypes.TimesUp);
        Assert.Equal(coins + 25 + 40 + left + 100, Save.totalCoins);
        Assert.Equal(3, SaveDataController.GetGivenLevelData(2).StarsEarned);
        Assert.Equal(1, Save.totalBones);
        Assert.Equal(2, Pref("Wins_Level_2"));
        coins = Save.totalCoins;
        SaveDataController.saveDataPersistent = null;   // the result is in the save file
        Assert.Equal(coins, Save.totalCoins);
        Assert.Equal(1, Save.totalBones);
        Assert.Empty(HostLoop.Errors);
    }

    [Fact]
    public void WinningTheLastLevelOpensNoLevelAfterIt()
    {
        Fresh();
        Play(26).GameWonByFinishLine(LevelManager.GameOverTypes.TimesUp);
        Assert.True(SaveDataController.GetGivenLevelData(26).isLevelWon);
        Assert.Equal(26, Save.selectedLevel);
        Assert.False(SaveDataController.IsGivenLevelAvail(27));
        Assert.Empty(HostLoop.Errors);
    }

    [Fact]
    public void NearMissesChargeTheLaneClearAtFiveAndTheTransformerAtTenAndAPowerUpSpendsThem()
    {
        Fresh();
        Play(2);
        NearMissCalculator nm = NearMissCalculator.nearMissCalculator;
        Nordatia.UIManager ui = Nordatia.UIManager.uiManager;
        Func<string> buttons = () => (ui.ClearLaneBtn.interactable ? "L" : "-") + (ui.TransformerBtn.interactable ? "T" : "-");
        foreach (var (n, shown) in new[] { (4, "--"), (5, "L-"), (9, "L-"), (10, "LT"), (15, "LT") })
        {
            nm.NearMisCacl = n;
            nm.UpdateUI();
            Assert.Equal(shown, buttons());
        }
        int used = LevelStatsCounter.levelStatsCounter.powerUpCounter;
        nm.UpdateCtr(true);
        Assert.Equal("--", buttons());
        Assert.Equal(used + 1, LevelStatsCounter.levelStatsCounter.powerUpCounter);
        nm.ReduceTransformer();
        Assert.Equal(5, nm.NearMisCacl);
        Assert.Equal("L-", buttons());
        nm.UpdateCtr(false);   // the lane clear counts itself
        Assert.Equal("--", buttons());
        Assert.Equal(used + 1, LevelStatsCounter.levelStatsCounter.powerUpCounter);
        nm.ReduceNEarMiss();
        nm.ReduceTransformer();   // never below none
        Assert.Equal(0, nm.NearMisCacl);
    }

    [Fact]
    public void TheSettingsPanelShowsTheStoredToggles()
    {
        Fresh();
        PlayerPrefs.SetInt("isActivateTraffic", 1);
        PlayerPrefs.SetInt("isMultiPackage", 1);
        SceneManager.LoadScene(0);
        HostLoop.Run(0.5f);
        Assert.True(HostLoop.Click(UnityEngine.Object.FindObjectsOfType<Button>().Single(b => b.name == "Settings").gameObject));
        HostLoop.Step();
        TrafficOnOff settings = UnityEngine.Object.FindObjectsOfType<TrafficOnOff>().Single();
        Assert.False(settings.toggleOfTraffic.isOn);
        Assert.True(settings.streetLight.isOn);
        Assert.True(settings.multiplePackages.isOn);
        Assert.False(settings.showStory.isOn);
        Assert.Equal(1, PlayerPrefs.GetInt("isActivateTraffic"));
    }
}
