using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Host;
using Nordatia;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static TestHost;

// Issue 5, one test a job: static obstacles and street lights, the crazy driving girl and her tutorial, reverse controls
// with the lightning and their tutorial, and the story pages, in the scenes the host builds (ScenesPlay, ScenesMenu).
public class FeatureTests
{
    /// <summary>The gameplay scene on that level, loaded as the map loads it.</summary>
    static void Play(int level) { TestHost.Play(level, HostLoop.FixedStep); }

    static List<StaticObject> Obstacles() { return UnityEngine.Object.FindObjectsOfType<StaticObject>().ToList(); }

    static int Lane(StaticObject so) { return Array.FindIndex(so.whichLaneObjectToSpawn, g => g.activeSelf); }

    [Fact]
    public void ObstaclesComeInTheirLanesAndCrashTheRiderWhileStreetLightsFollowTheSetting()
    {
        Fresh(12);
        Play(5);
        // Night by default; lights stand beside the road, right or left (StreetLight's two places).
        Assert.True(Lm.isNightMode);
        List<StreetLight> lights = StreetLightManager.streetLightManager.allActiveStreetLights;
        Assert.True(lights.Count(l => !l.isTutsWithMarker) > 3);
        Assert.All(lights, l => Assert.Equal(13.7f, Math.Abs(l.transform.localPosition.x), 3));

        // The level data's wave (level 5: one, from 20 % of the ride): each obstacle shows one lane's pieces.
        Assert.True(Until(() => Obstacles().Count > 0, 40f), "no static wave");
        float start = LevelDataLoader.levelDataLoader.myLevelData.featuresData.startTimerOfStaticPatter;
        Assert.True(Lm.PercentageOfGamePlayCOmpleted() > start);
        HostLoop.Step();
        Assert.All(Obstacles(), so => Assert.InRange(Lane(so), 0, 2));
        Assert.All(Obstacles(), so => Assert.Equal(0f, so.transform.position.x));

        // Riding in the lane of the nearest one, the rider crashes into it (a crash clears the wave).
        StaticObject first = Obstacles().OrderBy(so => so.transform.position.z).First();
        Vector3 at = Pc.myTransform.position;
        Pc.myTransform.position = new Vector3(7.5f * (Lane(first) - 1), at.y, at.z);
        float z = first.transform.position.z;
        Assert.True(Until(() => Lm.IsPlayerCrash, 20f));
        Assert.InRange(Pc.myTransform.position.z, z - 12f, z);
        Assert.True(Until(() => !Lm.IsPlayerCrash, 5f));
        Assert.Empty(Obstacles());

        // Day, and the street-light setting off: only the tutorial's marker light shows.
        Fresh(12);
        PlayerPrefs.SetInt("isStreetLight", 1);
        PlayerPrefs.SetFloat("isNight", 0);
        Play(5);
        HostLoop.Run(5f);
        Assert.False(Lm.isNightMode);
        Assert.All(StreetLightManager.streetLightManager.allActiveStreetLights, l => Assert.True(l.isTutsWithMarker));
        Assert.All(UnityEngine.Object.FindObjectsOfType<StreetLight>().Where(l => !l.isTutsWithMarker), l => Assert.False(l.GetComponent<MeshRenderer>().enabled));
        Assert.Empty(HostLoop.Errors);
    }

    [Fact]
    public void LevelSixsSecondObstacleWaveComesAfterTheFirst()
    {
        Fresh(6);
        Play(6);
        HostLoop.Run(0.1f);
        // The level's mission holds the time until the first press.
        HostLoop.Touch = true;
        SteerTo(3.7f);
        // A wave's obstacles come together; level 6's data gives two waves. Passed ones go back to their pool 60 behind
        // the rider, out of the traffic's list.
        List<float> waves = new List<float>();
        HashSet<StaticObject> shown = new HashSet<StaticObject>();
        float behind = 0f;
        Assert.True(Until(() =>
        {
            List<StaticObject> now = Obstacles();
            if (now.Any(so => !shown.Contains(so)) && (waves.Count == 0 || Time.time > waves.Last() + 2f))
            {
                waves.Add(Time.time);
            }
            shown = new HashSet<StaticObject>(now);
            behind = Math.Max(behind, now.Select(so => Pc.myTransform.position.z - so.transform.position.z).DefaultIfEmpty(0f).Max());
            return Lm.isGameWon();
        }, 60f));
        Assert.Equal(2, waves.Count);
        Assert.InRange(behind, 0f, 70f);
        Assert.DoesNotContain(TrafficRedefined.trafficRedefined.allCars, t => t.GetComponent<StaticObject>() != null);
    }

    [Fact]
    public void TheDrivingGirlGoesCrazyAndSwervesAndHerTutorialIsWonByRidingItOut()
    {
        Fresh(13);
        Play(13);
        Assert.True(TutorialManager.tutorialManager.dgTUtorial.activeSelf);
        // The shield (its button) keeps the rider clear of the traffic around her.
        GameObject shield = UIManager.uiManager.shield;
        DrivingGirl girl = null;
        int armedLane = -1;
        float x = 0;
        HostLoop.Frame += Watch;
        void Watch()
        {
            if (girl != null || Lm == null) return;
            girl = Lm.DGList.FirstOrDefault(g => g != null && g.isDrivingGirlGoneCrazy);
            if (girl == null) { DrivingGirl armed = Lm.DGList.FirstOrDefault(g => g != null); if (armed != null) { armedLane = armed.GetComponent<CarController>().myLane; x = armed.actualChildTrans.localPosition.x; } }
        }
        try
        {
            for (int i = 0; i < 20 && !Lm.isGameWon(); i++)
            {
                if (!Pc.shieldGOing) Assert.True(HostLoop.Click(shield));
                Until(() => Lm.isGameWon(), 9f);
            }
        }
        finally { HostLoop.Frame -= Watch; }
        Assert.False(TutorialManager.tutorialManager.dgTUtorial.activeSelf);
        Assert.NotNull(girl);
        // Armed in her lane (her idle clip holds her there), then crazy: she skids and swerves into another lane.
        Assert.Equal(7f * (armedLane - 1), x);
        Assert.True(Until(() => girl.GetComponent<CarController>().myLane != armedLane || !girl.gameObject.activeInHierarchy, 1f));
        Assert.Equal(LevelManager.GameOverTypes.DGTuts, Lm.gameOverTypes);
        Assert.True(SaveDataController.GetGivenLevelData(13).isLevelWon);
        Assert.Empty(HostLoop.Errors);
    }

    [Fact]
    public void TheCrazyGirlsSkidMarkGoesWithItsSoundAndDoesNotComeBack()
    {
        Fresh(14);
        Play(14);
        SteerTo(3.7f);
        HostLoop.Touch = true;
        DrivingGirl girl = null;
        Assert.True(Until(() => (girl = Lm.DGList.FirstOrDefault(g => g != null && g.drivingGirlSkid.SkidMark.activeSelf)) != null, 60f));
        // Off the throttle the rider keeps her ahead: the mark goes with its 1 s sound and stays gone while she drives on.
        HostLoop.Touch = false;
        GameObject mark = girl.drivingGirlSkid.SkidMark;
        Assert.True(Until(() => !mark.activeSelf, 1.1f));
        Assert.False(Until(() => mark.activeSelf, 6f));
        Assert.True(girl.gameObject.activeInHierarchy && !girl.GetComponent<CarController>().isExploded);
    }

    [Fact]
    public void LightningReversesTheSteeringAndTheReverseTutorialRunsToItsFinish()
    {
        Fresh(20);
        Play(20);
        ReverseTutsUI ui = ReverseTutsUI.reverseTutsUi;
        // Tilted right all along: the right edge with normal steering, the left edge with reversed steering.
        HostLoop.Tilt = 1f;
        // The strike's three bolts come down on the rider: the tops (point 1) of the second and third at most 10 and 7
        // to his side.
        Vector3[] bolt = (Vector3[])typeof(LineRenderer).GetField("m_Positions", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(LightningStrike.lightningStrike.lightning);
        List<float> sides = new List<float>();
        bool drawn = false;
        HostLoop.Frame += Bolt;
        void Bolt()
        {
            if (bolt[1] != Vector3.zero && !drawn) sides.Add(0f);
            drawn = bolt[1] != Vector3.zero;
            if (drawn) sides[sides.Count - 1] = Math.Max(sides.Last(), Math.Abs(bolt[1].x - Pc.myTransform.position.x));
        }
        Assert.True(Until(() => Pc.isReverse, 5f));
        Assert.True(ReverseControlFeature.reverseControl.isReverCOntrol);
        Assert.True(Pc.lightning.activeSelf);
        Assert.True(LightningStrike.lightningStrike.myAudioSoruce.isPlaying);
        Assert.True(UIManager.uiManager.ReverseShockPanel.activeSelf);
        Assert.True(ui.step1.activeSelf);
        Assert.True(Time.timeScale < 1f);
        Click("ReverseStep1Ok");
        Assert.Equal(1f, Time.timeScale);
        HostLoop.Run(1f);
        Assert.Equal(-10f, Pc.myTransform.position.x);
        HostLoop.Run(2f);
        HostLoop.Frame -= Bolt;
        Assert.Equal(3, sides.Count);
        Assert.InRange(sides[1], 0f, 10f);
        Assert.InRange(sides[2], 0f, 7f);

        // Each period that ends completes a step; the hint panels' OK buttons are pressed as they come.
        int periods = 1;
        bool was = true;
        for (float t = 0; t < 150f && !ui.FinishTutsUI.activeSelf; t += 0.1f)
        {
            HostLoop.Run(0.1f);
            bool now = ReverseControlFeature.reverseControl.isReverCOntrol;
            if (now && !was) periods++;
            was = now;
            foreach (GameObject panel in new[] { ui.step1Finish, ui.step1, ui.step3UI, ui.step1Restart })
                if (panel.activeInHierarchy) HostLoop.Click(panel.GetComponentInChildren<Button>().gameObject);
        }
        Assert.True(ui.FinishTutsUI.activeSelf);
        Assert.Equal(3, periods);
        Assert.False(Pc.isReverse);
        Assert.Equal(10f, Pc.myTransform.position.x);
        Assert.False(Lm.isGameWon());
        Click("ReverseFinishOk");
        Assert.Equal(LevelManager.GameOverTypes.ReverseTuts, Lm.gameOverTypes);
        Assert.True(SaveDataController.GetGivenLevelData(20).isLevelWon);
        Assert.Empty(HostLoop.Errors);
    }

    [Fact]
    public void WithTheStorySettingOnALevelButtonOpensItsPagesWhichTypeOutBeforePlayStartsThatLevel()
    {
        Fresh(1);
        // Levels 1-3 won, level 4 selected; the story of level 2 is asked for.
        ScenesMenu.MarkWon(Save, 3, 3);
        PlayerPrefs.SetInt("isShowStory", 1);
        SceneManager.LoadScene(ScenesMenu.BuildIndex);
        HostLoop.Run(0.5f);
        Sheet1Data pages = Resources.Load<Sheet1>("Story/Sheet1").dataArray[1];

        Click("Level_2");
        Assert.Equal(ScenesMenu.BuildIndex, SceneManager.GetActiveScene().buildIndex);
        TextMeshProUGUI text = Find("StoryText").GetComponent<TextMeshProUGUI>();
        HostLoop.Run(0.4f);
        // Ten letters or so in 0.4 s (0.04 s each).
        Assert.InRange(text.text.Length, 5, 15);
        Assert.StartsWith(text.text, pages.Page_1);
        HostLoop.Run(5f);
        Assert.Equal(pages.Page_1.Replace("}", "<color=#25FFADFF>").Replace("_", "</color>"), text.text);
        Assert.Null(Find("StoryPlay"));

        // Next types page 2, Skip shows it whole; a "~" page 3 ends the story: Play replaces Next.
        Click("StoryNext");
        HostLoop.Run(0.2f);
        Assert.True(text.text.Length < pages.Page_2.Length);
        Click("StorySkip");
        Assert.Equal(pages.Page_2, text.text);
        Assert.NotNull(Find("StoryPlay"));
        Assert.Null(Find("StoryNext"));
        Click("StoryPlay");
        HostLoop.Step();
        Assert.Equal(ScenesPlay.Name, SceneManager.GetActiveScene().name);
        Assert.Equal(2, LevelManager.levelManager.GetCurrentLevelNumber());
        Assert.Empty(HostLoop.Errors);
    }
}
