/*
 * Each test starts the game's menu on a data folder through `TestHost` and `HostLoop` and clicks
 * named objects on the map, store, daily-reward, settings and debug panels. After the clicks it
 * checks the save, `PlayerPrefs`, shown texts and the ad lines written to the loop's output.
 * `Start` must come first in every test, because it resets the loop and the game's statics and
 * loads the splash until the menu scene is active. `Save`, `Lm`, `Find` and `Click` are shared
 * statics, which is why the assembly runs its tests one at a time.
 */
using System;
using System.IO;
using System.Linq;
using Host;
using Nordatia;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static TestHost;

// Issue 6, one test a job: the host's menu and store scenes (ScenesMenu) run on the loop, driven by clicks.
public class MenuTests
{
    /// <summary>
    /// A start of the app on a data folder (a new one unless given): the loop and the game's statics as a new
    /// process has them, the host's scenes registered, the splash loaded, then the menu and map.
    /// </summary>
    static string Start(string folder = null, Action<SaveData> before = null)
    {
        // `Fresh` resets the loop and statics; a folder from an earlier `Start` keeps its files,
        // so a second call behaves as a restart of the app on the same data.
        Fresh(folder: folder);
        if (before != null)
        {
            // The callback edits the save in memory, and `SaveData` writes it before the splash
            // loads, so the started menu reads the edited progress.
            before(Save);
            SaveDataController.SaveData(Save);
        }
        // Build index 0 is the splash; half a second of loop lets it pass on to the menu, and the
        // assert fails a start that ended anywhere else.
        SceneManager.LoadScene(0);
        HostLoop.Run(0.5f);
        Assert.Equal(ScenesMenu.BuildIndex, SceneManager.GetActiveScene().buildIndex);
        return HostLoop.DataFolder;
    }

    static string Text(string name)
    {
        Graphic g = Find(name).GetComponent<Graphic>();
        // The named object must carry either a TextMeshPro text or a legacy UI `Text`; any other
        // `Graphic` fails the cast and throws.
        return g is TMP_Text t ? t.text : ((Text)g).text;
    }

    static bool Shown(string name) { return Find(name) != null; }

    /// <summary>
    /// Every level up to `levels` is marked won with 2 as the last argument, which is what the
    /// first test reads back as "2 of 3 stars".
    /// </summary>
    static void Won(SaveData save, int levels) { ScenesMenu.MarkWon(save, levels, 2); }

    [Fact]
    public void SplashLeadsToTheMapWhoseOpenButtonStartsItsLevelAndWhichShowsTheResult()
    {
        Start();
        Assert.True(Shown("Menu") && Shown("StoreManager"));
        Assert.True(Find("Level_1").GetComponent<Button>().interactable);
        Assert.False(Find("Level_2").GetComponent<Button>().interactable);
        Assert.False(Shown("L2Wins"));
        // Level 2 is still locked, so its click must leave the menu scene active.
        Click("Level_2");
        Assert.Equal(ScenesMenu.BuildIndex, SceneManager.GetActiveScene().buildIndex);

        Click("Level_1");
        Assert.Equal(ScenesPlay.Name, SceneManager.GetActiveScene().name);
        Assert.Equal(1, Save.selectedLevel);

        // The result a won level leaves in the save, then back to the map.
        Won(Save, 1);
        // The map scene is loaded again so that it reads the win now in the save: level 1 shows
        // its stars and level 2 opens with no wins yet.
        SceneManager.LoadScene(1);
        HostLoop.Run(0.2f);
        Assert.Equal("2 of 3 stars", Text("L1Stars"));
        Assert.True(Find("Level_2").GetComponent<Button>().interactable);
        Assert.Equal("0", Text("L2Wins"));
        Assert.Empty(HostLoop.Errors);
    }

    [Fact]
    public void LevelEightsStarGateCountsTheStarsMissingUpToEighteenWhereItOpens()
    {
        // Seven levels won at 2 stars each make 14 stars, and level 8 opens at 18, so the gate
        // reports 18 - 14 = 4 missing and the menu stays.
        Start(before: save => Won(save, 7));
        Click("Level_8");
        Assert.Equal(ScenesMenu.BuildIndex, SceneManager.GetActiveScene().buildIndex);
        Assert.Equal("You need 4 more to unlock this level", Text("NeedStarsText"));

        // Three stars on levels 1-4 make 18 in all: the level loads.
        Start(before: save =>
        {
            Won(save, 7);
            // Levels 1 to 4 raised to 3 stars give 4 × 3 + 3 × 2 = 18, exactly the gate.
            for (int n = 1; n <= 4; n++) SaveDataController.GetGivenLevelData(n).StarsEarned = 3;
        });
        Click("Level_8");
        Assert.Equal(8, Lm.GetCurrentLevelNumber());
    }

    [Fact]
    public void AnOpenLevelOtherThanTheSelectedOneLoadsThatLevel()
    {
        Start(before: save => Won(save, 3));
        // Three levels won leave the next level, 4, selected; the click then picks another open
        // level.
        Assert.Equal(4, Save.selectedLevel);
        Click("Level_2");
        Assert.Equal(2, Lm.GetCurrentLevelNumber());
        Assert.Equal(2, LevelDataLoader.levelDataLoader.myLevelData.LevelNumber);
    }

    [Fact]
    public void ProgressIsSavedAndLoadedOnTheNextStart()
    {
        string folder = Start();
        // The first free-box coin offer pays 1500 and the traffic switch is turned on, so both the
        // save file and `PlayerPrefs` have something to carry into the restart.
        Click("FreeBox");
        Click("CoinsReward0", 0.1f);
        Click("Settings");
        Click("Traffic");
        Assert.Equal(1500, Save.totalCoins);

        // A restart on the same folder must read the coins back from `Saves/PlayerStats.gd` and
        // show them in the coin label.
        Start(folder);
        Assert.Equal(1500, Save.totalCoins);
        Assert.Equal("1500", Text("Coins"));
        Assert.Equal(1, SaveDataController.GetPlayPrefValue("Coins_Reward_0"));
        Assert.Equal(1, PlayerPrefs.GetInt("isActivateTraffic"));
        Assert.True(File.Exists(Path.Combine(folder, "Saves", "PlayerStats.gd")));
    }

    [Fact]
    public void DailyRewardShowsTheDaysAndPaysAClaimableDayOnce()
    {
        Start();
        // The player comes back the next day: the first slot is 24..48 hours after the day of the last login.
        DailyRewardAdaptor drs = DailyRewardAdaptor.dailyRewardAdaptor;
        // The reward state is set by hand and `CheckStatusInHours` recomputes the slots from it:
        // slot 0 becomes claimable and day 2 shows an h:m:s countdown.
        drs.DRS.userLastLogin = DateTime.Today.AddDays(-1);
        drs.DRS.CurrentRewardSlotIndex = 0;
        drs.CheckStatusInHours();
        Click("Daily", 0.1f);
        Assert.Equal("Claim!", Text("Day1Text"));
        Assert.Matches(@"^\d+:\d+:\d+$", Text("Day2Text"));

        // A claim pays 250 once; the second click on the same day leaves the coins unchanged.
        Click("Day1");
        Assert.Equal(250, Save.totalCoins);
        Assert.Equal("Claimed", Text("Day1Text"));
        Assert.True(drs.DRS.isRewardForDayClaimed[0]);
        Click("Day1", 0.1f);
        Assert.Equal(250, Save.totalCoins);

        // The doubler pays the claimed amount again (250 + 250 = 500) and closes its panel.
        Click("DoubleReward", 0.1f);
        Assert.Equal(500, Save.totalCoins);
        Assert.False(Shown("DrsDoublerPanel"));
        Assert.Empty(HostLoop.Errors);
    }

    [Fact]
    public void DayFiveCanBeClaimedAndACycleRestartedAfterAMissedDayIsSavedUnclaimed()
    {
        string folder = Start();
        // Days 1 to 4 claimed; the player is back on the fifth day.
        DailyRewardAdaptor drs = DailyRewardAdaptor.dailyRewardAdaptor;
        // Days 1 to 4 are marked claimed with slot 4 current, so day 5 is the claimable one and
        // pays 1500.
        for (int i = 0; i < 4; i++) drs.DRS.isRewardForDayClaimed[i] = true;
        drs.DRS.CurrentRewardSlotIndex = 4;
        drs.DRS.userLastLogin = DateTime.Today.AddDays(-5);
        drs.CheckStatusInHours();
        Click("Daily", 0.1f);
        Assert.Equal("Claim!", Text("Day5Text"));
        Click("Day5");
        Assert.Equal(1500, Save.totalCoins);

        // A day is missed: the cycle restarts, and the next start finds no day claimed.
        drs.DRS.userLastLogin = DateTime.Today.AddDays(-8);
        drs.CheckStatusInHours();
        Start(folder);
        Assert.DoesNotContain(true, DailyRewardAdaptor.dailyRewardAdaptor.DRS.isRewardForDayClaimed);
        Click("Daily", 0.1f);
        Assert.Matches(@"^\d+:\d+:\d+$", Text("Day1Text"));
    }

    [Fact]
    public void InMinutesTheSlotPaysDayOneAndTheCycleRestartsUnclaimedWhenItCloses()
    {
        Start();
        // The adaptor in minutes on a new reward file; the player is back 400 minutes after the last login.
        DailyRewardAdaptor drs = DailyRewardAdaptor.dailyRewardAdaptor;
        // Deleting the reward file and clearing `DRS` makes `LoadDRS` build a new state for the
        // minutes mode, on which the last login is then set.
        File.Delete(Application.persistentDataPath + drs.DRS_name);
        drs.myDrsState = DRS_State.Minutes;
        drs.DRS = null;
        drs.LoadDRS().userLastLogin = DateTime.Now.AddMinutes(-400);
        Click("Daily", 0.1f);
        Assert.Equal("Claim!", Text("Day1Text"));
        Click("Day1", 0.1f);
        Assert.Equal(250, Save.totalCoins);
        Assert.Equal("Claimed", Text("Day1Text"));

        // At 800 minutes the slot has closed; one loop run lets the adaptor notice, and day 1
        // falls back to an m:s countdown with nothing claimed.
        drs.DRS.userLastLogin = DateTime.Now.AddMinutes(-800);
        HostLoop.Run(0.1f);
        Assert.DoesNotContain(true, drs.DRS.isRewardForDayClaimed);
        Assert.Matches(@"^\d+:\d+$", Text("Day1Text"));
    }

    [Fact]
    public void AStoryPageTypesTheTextBetweenSizeMarkersInThatSizeAndSkipShowsItSized()
    {
        Start(before: save => Won(save, 3));
        // Story pages only appear when `isShowStory` is 1.
        PlayerPrefs.SetInt("isShowStory", 1);
        // Level 2's pages with size markers: ';' opens the bigger size and '`' closes it.
        TypeWritingEffect story = Find("Level_2").GetComponent<LevelStarsSetter>().story;
        story.myStory = ScriptableObject.CreateInstance<Sheet1>();
        // The sheet is replaced by one whose second entry holds the pages with size markers.
        story.myStory.dataArray = new[] { null, new Sheet1Data { Page_1 = "Go ;fast` now", Page_2 = "A ;long page` to skip", Page_3 = "~" } };
        Click("Level_2", 1f);
        // The text between ';' and '`' is wrapped in a size-24 tag, and the rest is typed
        // unchanged.
        Assert.Equal("Go <size=24>fast</size> now", Text("StoryText"));
        // Next moves to the second page, and Skip shows that page whole at once, with its size tag
        // still applied.
        Click("StoryNext", 0.1f);
        Click("StorySkip", 0.1f);
        Assert.Equal("A <size=24>long page</size> to skip", Text("StoryText"));
    }

    [Fact]
    public void FreeBoxAndMapAdsPayWhatGiveRewardGivesAndInterstitialsShowAtTheirPoints()
    {
        // Loop output goes to a string writer, and interstitials are counted by the log lines that
        // start with the ad message; the `finally` restores the console for the tests that follow.
        StringWriter log = new StringWriter();
        Func<int> interstitials = () => log.ToString().Split('\n').Count(l => l.StartsWith("Appodeal: interstitial shown"));
        HostLoop.Output = log;
        try
        {
            // Online, with level 1 won: an interstitial at the start of the app.
            Start(before: save => Won(save, 7));
            Assert.Equal(1, interstitials());
            // Level 7 won and no bones: the low-bones notice shows on the map; its ad pays 2 bones.
            Assert.True(Shown("LowBonesMapPanel"));
            Click("LowBonesAd", 0.1f);
            Click("LowBonesClose");
            Assert.Equal(2, Save.totalBones);
            Click("MapInstaBones", 0.1f);
            Assert.Equal(4, Save.totalBones);
            Assert.Equal("4", Text("InstaBones"));

            Click("FreeBox");
            // Successive watches of offer 0 pay 1500, 1000, 950, 1100 and 1050, a total of 5600,
            // after which its button is disabled.
            foreach (int c in new[] { 1500, 1000, 950, 1100, 1050 })
            {
                int was = Save.totalCoins;
                Click("CoinsReward0", 0.1f);
                Assert.Equal(was + c, Save.totalCoins);
            }
            Assert.False(Find("CoinsReward0").GetComponent<Button>().interactable);
            // Two watches of offer 2 pay 2000 together, and the bones offer pays 2, which brings
            // coins to 8600 and bones to 6.
            Click("CoinsReward2", 0.1f);
            Click("CoinsReward2", 0.1f);
            Click("BonesReward1", 0.1f);
            Assert.Equal(5600 + 2000 + 1000, Save.totalCoins);
            Assert.Equal(4 + 2, Save.totalBones);
            // Watched before, offers 1 and 2 show what their next watch pays.
            Assert.Equal("500c", Text("CoinsReward2Text"));
            Assert.Equal("1", Text("BonesReward1Text"));
            Assert.Equal(Save.totalCoins.ToString(), Text("FreeBoxCoins"));
            Assert.Equal(Save.totalCoins.ToString(), Text("Coins"));
            // Ten rewarded videos were shown: the low-bones ad, the map bones button, five on
            // offer 0, two on offer 2 and one bones offer.
            Assert.Equal(10, log.ToString().Split('\n').Count(l => l.StartsWith("Appodeal: rewarded video shown")));

            // Back from the store, and a level button.
            Click("CloseFreeBox");
            Click("Store");
            Click("CloseStore");
            // Closing the store shows the second interstitial and a level button shows the third.
            Assert.Equal(2, interstitials());
            Click("Level_2");
            Assert.Equal(3, interstitials());
            Assert.Empty(HostLoop.Errors);
        }
        finally { HostLoop.Output = Console.Out; }
    }

    [Fact]
    public void OnTheOnlineDeviceInterstitialsShowAtTheAppStartAndAtTheEndOfALevel()
    {
        StringWriter log = new StringWriter();
        Func<int> interstitials = () => log.ToString().Split('\n').Count(l => l.StartsWith("Appodeal: interstitial shown"));
        HostLoop.Output = log;
        try
        {
            Start(before: save => Won(save, 1));
            Assert.Equal(1, interstitials());
            Click("Level_2", 0.5f);
            Assert.Equal(2, interstitials());
            // `Until` runs the loop up to 60 seconds for the level to be won with no input, and
            // the win shows the third interstitial.
            Assert.True(Until(() => Lm.isGameWon(), 60f));
            Assert.Equal(3, interstitials());
        }
        finally { HostLoop.Output = Console.Out; }
    }

    [Fact]
    public void SkipTakesCoinsAndWinsTheLevelOrRefusesWhenShort()
    {
        Start(before: save => save.totalCoins = 40000);
        // A skip costs 30000 and wins the selected level 1 with 3 stars, unlocks level 2 and adds
        // a 1000 bonus: 40000 - 30000 + 1000 = 11000.
        Click("Skip");
        Assert.Equal("It will cost 30000 coins to skip level", Text("SkipCost"));
        Click("SkipYes");
        LevelSavedProperties level1 = SaveDataController.GetGivenLevelData(1);
        Assert.True(level1.isLevelWon);
        Assert.Equal(3, level1.StarsEarned);
        Assert.False(SaveDataController.GetGivenLevelData(2).isLevelLocked);
        Assert.Equal(2, Save.selectedLevel);
        Assert.Equal(40000 - 30000 + 1000, Save.totalCoins);
        Assert.Equal("11000", Text("Coins"));

        // 11000 is short of 30000, so the no-coins panel shows and neither the level nor the coins
        // change.
        Click("Skip");
        Assert.True(Shown("SkipNoCoinsPanel"));
        Assert.False(SaveDataController.GetGivenLevelData(2).isLevelWon);
        Assert.Equal(11000, Save.totalCoins);
    }

    [Fact]
    public void ASkipPaidOnTheGameOverPanelWinsTheLostLevel()
    {
        Start(before: save => { Won(save, 10); save.totalCoins = 40000; });
        Click("Level_11", 0.5f);
        // Level 11 is left untouched until its time runs out, and 2.5 seconds more let the
        // game-over panel appear before the coins are read.
        Assert.True(Until(() => Lm.isGameOver(), 120f), "no throw: time runs out");
        HostLoop.Run(2.5f);
        int coinsAfterTheLoss = Save.totalCoins;
        Click("SkipLevelBtn");
        Click("SkipYes", 2.5f);
        Assert.True(Lm.isGameWon());
        // The run's coins were paid with the loss; the win adds its bonus and three new stars (no time is left).
        Assert.Equal(coinsAfterTheLoss - 30000 + LevelDataLoader.levelDataLoader.myLevelData.LevelCompleteBonus + 300, Save.totalCoins);
        Assert.True(Ui.GameWon.activeInHierarchy);
        Assert.False(Lm.gameOverPanel.activeInHierarchy);
        Assert.Equal(3, SaveDataController.GetGivenLevelData(11).StarsEarned);
        Assert.False(SaveDataController.GetGivenLevelData(12).isLevelLocked);
    }

    [Fact]
    public void StoreChoosesCharacterAndColourAndSellsBikesWithTheAdDiscount()
    {
        Start(before: save => save.totalCoins = 40000);
        Click("Store");
        // The bike costs 45000 and 40000 coins are held, so the purchase is refused with a
        // shortfall of 5000.
        Assert.Equal("45000c", Text("KtmPrice"));
        Click("ShowZara", 1.2f);
        Assert.Equal(Find("ZaraView").transform.position, StoreCamera.storeCamera.transform.position);

        Click("BuyKtm");
        Assert.Equal("You need 5000 more coins to unlock Zara with Firebird bike", Text("StoreMessage"));
        // Two discount ads bring the price down to 36000, which leaves 4000 coins after the
        // purchase, and the price label turns into a select button.
        Click("KtmDiscountAd", 0.1f);
        Click("KtmDiscountAd", 0.1f);
        Assert.Equal(36000, Save.KTM_PRICE);
        Click("BuyKtm");
        Assert.Equal(0, SaveDataController.GetPlayPrefValue(PlayerPrefStorage.isKTMLocked));
        Assert.Equal(4000, Save.totalCoins);
        Assert.Equal("Select", Text("KtmPrice"));

        // Choosing the girl stores 4 as the chosen player, and choosing the boy stores 0; his
        // black variant's image is shown after the change.
        Click("ChangeGirl");
        Click("SelectGirl");
        Assert.Equal(4, SaveDataController.GetPlayPrefValue(PlayerPrefStorage.ChoosePlayer));
        Click("ChangeBoy");
        Assert.True(Find("BoyBlack").GetComponent<Image>().enabled);
        Click("SelectBoy");
        Assert.Equal(0, SaveDataController.GetPlayPrefValue(PlayerPrefStorage.ChoosePlayer));
        Click("CloseStore");
        Assert.False(Shown("StorePanel"));
        Assert.Empty(HostLoop.Errors);
    }

    [Fact]
    public void ARiderWhoseBikeIsNotBoughtIsNotChosenInTheStoreOrTheDebugPanelAndDoesNotRide()
    {
        // Coins are plenty, but the rider's bike is not bought, so neither the store choice nor
        // the debug panel's third rider makes the level use that bike.
        Start(before: save => save.totalCoins = 50000);
        Click("Store");
        Click("SelectBlackBoy");
        Click("SelectGirl");
        Click("CloseStore");
        Click("Debug");
        Click("NextPlayer");
        Click("NextPlayer");
        Click("NextPlayer");
        Assert.True(Shown("TestGirl"));
        Click("Level_1");
        Assert.Equal(BikeName.mainBike, Pc.myBikeName);

        // The KTM bought, the debug panel's Zara rides it.
        SceneManager.LoadScene(ScenesMenu.BuildIndex);
        HostLoop.Run(0.5f);
        Click("Store");
        Click("BuyKtm");
        Click("Debug");
        Click("NextPlayer");
        Click("NextPlayer");
        Click("NextPlayer");
        Click("Level_1");
        Assert.Equal(BikeName.ktmBike, Pc.myBikeName);
        Assert.Empty(HostLoop.Errors);
    }

    [Fact]
    public void SettingsSwitchSoundDayNightAndTheGameplayToggles()
    {
        Start();
        Click("Settings", 0.1f);
        // The label names the mode the button switches to: it reads Night at first and Day after
        // the click, which stores 0 in `isNight`.
        Assert.Equal("Night", Text("DayNightLabel"));
        // Muting stores 1 in `OverallVolume`, sets the listener volume to 0 and swaps in the
        // SoundOff button; that button restores volume 1.
        Click("SoundOn");
        Assert.Equal(1, SaveDataController.GetPlayPrefValue(PlayerPrefStorage.OverallVolume));
        Assert.Equal(0f, AudioListener.volume);
        Assert.True(Shown("SoundOff"));
        Click("SoundOff");
        Assert.Equal(1f, AudioListener.volume);

        Click("DayNight");
        Assert.Equal("Day", Text("DayNightLabel"));
        Assert.Equal(0f, PlayerPrefs.GetFloat("isNight"));
        // The four gameplay toggles start off, since one click each leaves all four keys at 1.
        foreach (string toggle in new[] { "Traffic", "StreetLight", "Packages", "Story" }) Click(toggle);
        Assert.Equal(1, PlayerPrefs.GetInt("isActivateTraffic"));
        Assert.Equal(1, PlayerPrefs.GetInt("isStreetLight"));
        Assert.Equal(1, PlayerPrefs.GetInt("isMultiPackage"));
        Assert.Equal(1, PlayerPrefs.GetInt("isShowStory"));
        Assert.Empty(HostLoop.Errors);
    }

    [Fact]
    public void PlayTimeCarriesAcrossStartsAndSignInFailsToTheLocalSave()
    {
        string folder = Start();
        // Not signed in: the loading bar closes, the failure shows and no sign-in is kept; the play time is saved on the
        // device, where the next start reads it.
        Click("LoginReward");
        Assert.False(Shown("LoginLoading"));
        Assert.True(Shown("SignInFailedPanel"));
        Assert.Equal(0, SaveDataController.GetPlayPrefValue(PlayerPrefStorage.isAlreadySigned));
        // `Quit` saves the play time; the range allows the loop time spent in `Start` on top of
        // the five seconds.
        HostLoop.Run(5f);
        HostLoop.Quit();
        double first = Save.totalGameTime;
        Assert.InRange(first, 5.0, 6.0);

        // The restarted timer starts from the saved time, and losing focus saves it again with the
        // time added since.
        Start(folder);
        Assert.InRange(TotalGameTime.totalGameTime.TotalGamePlayTime, first, first + 1.0);
        HostLoop.Focus(false);
        Assert.True(Save.totalGameTime > first);
    }

    [Fact]
    public void DebugPanelsSetTheTestRiderSpeedsAndSwitches()
    {
        Start();
        Click("Debug");
        // Two steps of the debug panel's rider choice give index 2 and show only its test rider.
        Click("NextPlayer");
        Click("NextPlayer");
        Assert.Equal(2, PlayerPrefs.GetInt(PlayerPrefStorage.CurrentPlayerChoosen));
        Assert.True(Shown("TestBlackBoy") && !Shown("TestBoy"));
        Click("Speed");
        Assert.Equal(1f, PlayerPrefs.GetFloat("speedVarValue"));
        Click("MinSpeed");
        Assert.Equal(10f, PlayerPrefs.GetFloat("pSpeedMin"));
        Assert.Equal("10", Text("MinSpeedText"));
        Click("StreetCollider");
        Assert.Equal("Die", Text("StreetColliderText"));
        Assert.Equal(1, PlayerPrefs.GetInt("isStreetCollider"));
        Click("Dog");
        Click("Heli");
        Assert.Equal(1, PlayerPrefs.GetInt("isDog"));
        Assert.Equal(1, PlayerPrefs.GetInt("isHeli"));
    }

    [Fact]
    public void DebugPanelLoadsMusicFromAFileLinkAndRefusesAText()
    {
        string folder = Start();
        // 1.5 s of 16-bit stereo silence at 8000 Hz.
        string wav = Path.Combine(folder, "track.wav");
        // The header written below is the standard 44-byte WAV header: the byte rate is 4 × 8000
        // for 2 channels of 2 bytes, and 1.5 seconds come to 48000 data bytes.
        int dataBytes = 4 * 8000 * 3 / 2;
        using (BinaryWriter w = new BinaryWriter(File.Create(wav)))
        {
            w.Write("RIFF".ToCharArray());
            w.Write(36 + dataBytes);
            w.Write("WAVEfmt ".ToCharArray());
            w.Write(16);
            w.Write((short)1);
            w.Write((short)2);
            w.Write(8000);
            w.Write(4 * 8000);
            w.Write((short)4);
            w.Write((short)16);
            w.Write("data".ToCharArray());
            w.Write(dataBytes);
            w.Write(new byte[dataBytes]);
        }
        Click("Debug");
        TMP_InputField link = Find("Link").GetComponent<TMP_InputField>();
        // The loader is given a file URI; a plain text that is not a link is refused with the
        // failure status.
        link.text = new Uri(wav).AbsoluteUri;
        Click("Download", 0.1f);
        Assert.Equal("Loaded", Text("DownloadStatus"));
        Assert.Equal(1.5f, LoadAudioFromLink.musicTrack.length);
        link.text = "not a link";
        Click("Download", 0.1f);
        Assert.Equal("Not working", Text("DownloadStatus"));

        // A link that fails to load and a file that is not audio: no music is loaded, the track stays.
        string notes = Path.Combine(folder, "notes.txt");
        File.WriteAllText(notes, "no audio");
        // A missing file and a text file both fail, and the track loaded earlier keeps its
        // 1.5-second length.
        foreach (string failing in new[] { Path.Combine(folder, "missing.wav"), notes })
        {
            link.text = new Uri(failing).AbsoluteUri;
            Click("Download", 0.1f);
            Assert.Equal("Not working", Text("DownloadStatus"));
            Assert.Equal(1.5f, LoadAudioFromLink.musicTrack.length);
        }
    }
}
