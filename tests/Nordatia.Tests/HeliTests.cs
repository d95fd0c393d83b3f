using System;
using Nordatia;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;
using static TestHost;

// Issue 5, the helicopter drop (level 11 has one helicopter): the throw button held raises the slider; let go in the
// band from the helicopter's lane, the package lands on the helicopter and the level is won; let go out of the band,
// the level is lost.
public class HeliTests
{
    /// <summary>A new process on its own data folder, then the gameplay scene on the level.</summary>
    static void Play(int level)
    {
        Fresh();
        TestHost.Play(level, 1f);
    }

    /// <summary>Frames until the condition holds, the rider steering to the helicopter's lane.</summary>
    static bool RunUntil(Func<bool> done, float seconds)
    {
        return RideShielded(done, seconds, () =>
        {
            int lane = HelicopterController.Helicopter.currentHeliLane;
            return lane == 0 ? -5.5f : lane == 2 ? 5.5f : 0f;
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

    [Fact]
    public void AGoodThrowLandsThePackageOnTheHelicopterAndWins()
    {
        Play(11);
        HelicopterController heli = HelicopterController.Helicopter;
        Assert.True(RunUntil(() => ButtonShown() && heli.myState == HelicopterController.HelicopterStates.GamePlay
            && PlayerController.playerController.getPlayerLane() == heli.currentHeliLane, 40f));
        Hold(true);
        Assert.True(RunUntil(() => UIManager.uiManager.activeSlider.value > 0.6f, 3f), "the slider rises");
        Hold(false);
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
    public void InTheHelicopterTutorialTheTutorialJudgesTheReleaseOfTheThrowButton()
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
