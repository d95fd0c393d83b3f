using System;
using Nordatia;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;
using static TestHost;

// Issue 5, the helicopter drop (level 11 has one helicopter): the throw button held raises the slider; let go in the
// band from the helicopter's lane, the package lands on the helicopter and the level is won; let go out of the band,
// the level is lost. Level 10 is the helicopter tutorial.
public class HeliTests
{
    /// <summary>A new process on its own data folder with a fixed seed, then the gameplay scene on the level.</summary>
    static void Play(int level)
    {
        Fresh(level);
        TestHost.Play(level, 1f);
    }

    /// <summary>
    /// Frames until the condition holds, the rider steering into the helicopter's lane at its edge, clear of the cars
    /// (lane 0 from x -3.55, lane 2 from 3.55; 3.2 is still lane 1, between its cars and lane 2's).
    /// </summary>
    static bool RunUntil(Func<bool> done, float seconds)
    {
        return RideSteeringTo(done, seconds, () =>
        {
            int lane = HelicopterController.Helicopter.currentHeliLane;
            return lane == 0 ? -3.7f : lane == 2 ? 3.7f : 3.2f;
        });
    }

    static void Hold(bool down)
    {
        HostLoop.Touch = down;
        EventTrigger button = UIManager.uiManager.HeliThrowButton.GetComponent<EventTrigger>();
        if (down) button.OnPointerDown(new PointerEventData(null));
        else button.OnPointerUp(new PointerEventData(null));
    }

    static bool ButtonShown() { return UIManager.uiManager.HeliThrowButton.activeInHierarchy; }

    static bool InTheHelicoptersLane() { return PlayerController.playerController.getPlayerLane() == HelicopterController.Helicopter.currentHeliLane; }

    /// <summary>The throw button held until the slider is in the band, then let go.</summary>
    static void Throw()
    {
        Hold(true);
        Assert.True(RunUntil(() => UIManager.uiManager.activeSlider.value > 0.6f, 3f), "the slider rises");
        Hold(false);
    }

    [Fact]
    public void AGoodThrowLandsThePackageOnTheHelicopterAndWins()
    {
        Play(11);
        HelicopterController heli = HelicopterController.Helicopter;
        Assert.True(RunUntil(() => ButtonShown() && heli.myState == HelicopterController.HelicopterStates.GamePlay && InTheHelicoptersLane(), 40f));
        Throw();
        LevelManager lm = LevelManager.levelManager;
        Transform package = PackageActivator.packageActivator.currentActivePackage;
        Assert.True(RunUntil(() => heli.isHeliFinish || lm.isGameWon(), 10f));
        Assert.True(heli.isHeliFinish, "caught before the level ends");
        Assert.True(Vector3.Distance(package.position, heli.myChild.position) < 0.01f);
        Assert.True(RunUntil(() => lm.isGameWon(), 3f));
        Assert.Equal(LevelManager.GameOverTypes.Heli, lm.gameOverTypes);
        Assert.Equal(1f, Time.timeScale);
        Assert.Empty(HostLoop.Errors);
    }

    [Fact]
    public void TheHelicopterTutorialJudgesAThrowLetGoAtOnceAndIsWonAfterThreeCatches()
    {
        Play(10);
        Assert.True(RunUntil(ButtonShown, 40f));
        // Let go at once, out of the band: the tutorial shows its wrong-throw hint and the level goes on.
        Hold(true);
        HostLoop.Step();
        Hold(false);
        HostLoop.Step();
        Assert.True(HeliTutorials.heliTutorials.isWrongTHrow);
        Assert.True(HeliTutsUI.heliTutsUI.WRONGTHROWNOTIF.activeSelf);
        Assert.False(LevelManager.levelManager.isGameOver());
        // Then a good throw at each of its three helicopters, from its lane; the finish panel's OK wins the level.
        GameObject finish = HeliTutsUI.heliTutsUI.FinishTutorials;
        for (int i = 0; i < 3; i++)
        {
            Assert.True(RunUntil(() => ButtonShown() && InTheHelicoptersLane(), 40f), "helicopter " + (i + 1));
            Throw();
        }
        Assert.True(RunUntil(() => finish.activeInHierarchy, 15f));
        Assert.False(LevelManager.levelManager.isGameWon());
        Click(finish.GetComponentInChildren<UnityEngine.UI.Button>().gameObject);
        Assert.True(LevelManager.levelManager.isGameWon());
        Assert.Equal(LevelManager.GameOverTypes.Heli, LevelManager.levelManager.gameOverTypes);
        Assert.True(SaveDataController.GetGivenLevelData(10).isLevelWon);
        Assert.Empty(HostLoop.Errors);
    }

    /// <summary>
    /// A helicopter sent away (ExitMe) while the rider rides on: its exit, a second later, runs the camera back from the
    /// helicopter view (20 degrees, 15 high) to the rider's (12, 12).
    /// </summary>
    [Fact]
    public void AHelicopterSentAwayGivesTheCameraBack()
    {
        Play(11);
        HelicopterController heli = HelicopterController.Helicopter;
        myFollowCam cam = myFollowCam.MyFollow;
        Assert.True(RunUntil(() => heli.myState == HelicopterController.HelicopterStates.GamePlay, 40f));
        Assert.Equal(heli.camROtationalCUrve.Evaluate(1f), cam.myTransform.eulerAngles.x, 0.001f);
        heli.ExitMe();
        Assert.True(RunUntil(() => heli.myState == HelicopterController.HelicopterStates.Exit, 2f));
        RunUntil(() => false, 1.2f);
        Assert.Equal(heli.camROtationalCUrve.Evaluate(0f), cam.myTransform.eulerAngles.x, 0.001f);
        Assert.Equal(heli.cameraHeight.Evaluate(0f), cam.yAway, 0.001f);
        Assert.Empty(HostLoop.Errors);
    }

    /// <summary>
    /// The helicopter view ("toChangeInHeli"): the follow camera leaves the helicopter's 2 s intro to the helicopter
    /// (its camera climbs 12 to 15 evenly, 0.03 a frame), comes back to the rider's camera once the helicopter has left
    /// (no throw: it leaves on its timer), and then lets go: the lost level's crash camera looks down at the rider.
    /// </summary>
    [Fact]
    public void TheHelicopterViewWaitsOutTheIntroAndLetsTheCameraGoAfterTheHelicopter()
    {
        Fresh(11);
        Assert.NotNull(Save);
        SaveDataController.SetPlayerPrefValue(PlayerPrefStorage.toChangeInHeli, 1);
        TestHost.Play(11, 1f);
        HelicopterController heli = HelicopterController.Helicopter;
        myFollowCam cam = myFollowCam.MyFollow;
        Assert.True(RunUntil(() => heli.isHeliGoing, 40f));
        Assert.True(RunUntil(() => cam.yAway > 12f, 0.1f));
        for (int frame = 0; frame < 50; frame++)
        {
            float last = cam.yAway;
            RunUntil(() => false, HostLoop.FixedStep);
            Assert.Equal(last + 0.03f, cam.yAway, 0.0001f);
        }
        Assert.True(RunUntil(() => !heli.isHeliGoing, 30f));
        RunUntil(() => false, 3f);
        Assert.Equal(12f, cam.yAway, 0.1f);
        Assert.Equal(12f, cam.myTransform.eulerAngles.x, 0.1f);

        Assert.True(RunUntil(() => LevelManager.levelManager.isGameOver(), 60f));
        RunUntil(() => false, 2f);
        Vector3 toRider = Pc.CameraToFollowRagDoll.position - cam.myTransform.position;
        Assert.Equal(Quaternion.LookRotation(toRider, cam.myTransform.up).eulerAngles.x, cam.myTransform.eulerAngles.x, 1f);
        Assert.Empty(HostLoop.Errors);
    }

    [Fact]
    public void AThrowOutOfTheSliderBandEndsTheLevel()
    {
        Play(11);
        Assert.True(RunUntil(ButtonShown, 40f));
        Hold(true);
        HostLoop.Step();
        Hold(false);
        LevelManager lm = LevelManager.levelManager;
        Assert.True(RunUntil(() => lm.isGameOver(), 5f));
        Assert.Equal(LevelManager.GameOverTypes.Heli, lm.gameOverTypes);
        Assert.False(lm.isGameWon());
        Assert.False(HelicopterController.Helicopter.isHeliFinish);
        Assert.Empty(HostLoop.Errors);
    }
}
