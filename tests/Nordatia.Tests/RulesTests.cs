using System.Linq;
using Nordatia;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static TestHost;

// The rules the jobs rest on, where the job tests do not reach: the level loaded and the level counted, the
// end-of-level result, the last level, the fade-out overlay, and the settings panel reading back what was stored.
public class RulesTests
{
    /// <summary>The gameplay scene on the given level, ridden for a second.</summary>
    static LevelManager Play(int level) { return TestHost.Play(level, 1f); }

    static int Pref(string key) { return SaveDataController.GetPlayPrefValue(key); }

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
    public void AFadeOutClearsTheOverlayOverItsDuration()
    {
        Fresh();
        GameObject overlay = new GameObject("Overlay");
        FadeOut fade = overlay.AddComponent<FadeOut>();
        fade.cg = overlay.AddComponent<CanvasGroup>();
        HostLoop.Run(2f);
        Assert.InRange(fade.cg.alpha, 0.45f, 0.55f);
        HostLoop.Run(2.5f);
        Assert.Equal(0f, fade.cg.alpha);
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
