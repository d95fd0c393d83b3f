using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Host;
using Nordatia;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using Xunit;

// Issue 5, the helicopter drop (level 11 has one helicopter): the throw button held raises the slider; let go in the
// band from the helicopter's lane, the package lands on the helicopter and the level is won; let go out of the band,
// the level is lost.
public class HeliTests
{
    /// <summary>A new process on its own data folder, then the gameplay scene on the level.</summary>
    static void Play(int level)
    {
        HostLoop.Reset();
        HostLoop.DataFolder = Path.Combine(Path.GetTempPath(), "nordatia-tests", "heli-" + Guid.NewGuid().ToString("N"));
        SaveDataController.saveDataPersistent = null;
        foreach (Type t in typeof(PersistentUI).Assembly.GetTypes().Where(t => !t.ContainsGenericParameters))
            foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                if (typeof(Delegate).IsAssignableFrom(f.FieldType) && !f.IsInitOnly && f.GetValue(null) is Delegate d)
                    f.SetValue(null, Delegate.Combine(d.GetInvocationList().Where(h => !(h.Target is UnityEngine.Object o) || o != null).ToArray()));
        Scenes.Register();
        SaveDataController.GetSaveData().selectedLevel = level;
        SceneManager.LoadScene(ScenesPlay.Name);
        HostLoop.Run(1f);
        Assert.Equal(level, LevelManager.levelManager.GetCurrentLevelNumber());
    }

    /// <summary>
    /// Frames until the condition holds. The rider steers to the helicopter's lane and rides shielded, so traffic
    /// does not end the run first.
    /// </summary>
    static bool RunUntil(Func<bool> done, float seconds)
    {
        for (int i = 0; i < seconds / HostLoop.FixedStep; i++)
        {
            if (done()) return true;
            PlayerController pc = PlayerController.playerController;
            int lane = HelicopterController.Helicopter.currentHeliLane;
            float x = lane == 0 ? -5.5f : lane == 2 ? 5.5f : 0f;
            HostLoop.Tilt = Mathf.Clamp((x - pc.myTransform.position.x) / 1.76f, -1f, 1f);
            pc.shieldGOing = true;
            HostLoop.Step();
        }
        return done();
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
