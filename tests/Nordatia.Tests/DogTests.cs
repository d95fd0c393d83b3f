using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Host;
using Nordatia;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// Issue 5, the dog and the bone (level 8 has one dog; level 7 is the dog tutorial): a fast rider who passes the dog
// is chased; after the energy bar the bone button throws a bone that leads the dog away; a rider who lets go of the
// throttle is caught.
public class DogTests
{
    /// <summary>A new process on its own data folder, then the gameplay scene on the level, with a fixed seed.</summary>
    static void Play(int level, Action<SaveData> before = null)
    {
        HostLoop.Reset();
        HostLoop.DataFolder = Path.Combine(Path.GetTempPath(), "nordatia-tests", "dog-" + Guid.NewGuid().ToString("N"));
        SaveDataController.saveDataPersistent = null;
        // Reset destroys objects without OnDisable: drop the game's static event handlers of destroyed objects.
        foreach (Type t in typeof(LevelManager).Assembly.GetTypes().Where(t => !t.ContainsGenericParameters))
            foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                if (typeof(Delegate).IsAssignableFrom(f.FieldType) && !f.IsInitOnly && f.GetValue(null) is Delegate d)
                    f.SetValue(null, Delegate.Combine(d.GetInvocationList().Where(h => !(h.Target is UnityEngine.Object o) || o != null).ToArray()));
        UnityEngine.Random.InitState(level);
        SaveData save = SaveDataController.GetSaveData();
        save.selectedLevel = level;
        before?.Invoke(save);
        Scenes.Register();
        SceneManager.LoadScene(ScenesPlay.Name);
        HostLoop.Run(0.1f);
        Assert.Equal(level, LevelManager.levelManager.GetCurrentLevelNumber());
    }

    static DogStarter Dog { get { return DogStarter.dogStarter; } }
    static LevelManager Lm { get { return LevelManager.levelManager; } }

    /// <summary>
    /// Frames until done. The rider keeps between the middle and right lanes (x 3.5), with the throttle as asked,
    /// and shielded, so random traffic does not end the run first; each step a driver may press on the HUD.
    /// </summary>
    static bool Ride(Func<bool> done, float seconds, bool throttle = true, Action driver = null)
    {
        for (int i = 0; i < seconds / HostLoop.FixedStep; i++)
        {
            if (done()) return true;
            PlayerController pc = PlayerController.playerController;
            HostLoop.Tilt = Mathf.Clamp((3.5f - pc.myTransform.position.x) / 1.76f, -1f, 1f);
            HostLoop.Touch = throttle;
            pc.shieldGOing = true;
            driver?.Invoke();
            HostLoop.Step();
        }
        return done();
    }

    static bool Chasing() { return Dog.isChasing && Dog.dc.myDogState == DogController.DogState.Chase; }

    [Fact]
    public void TheDogChasesAFastRiderAndABoneLeadsItAway()
    {
        Play(8, s => s.totalBones = 2);
        Assert.False(Dog.gameObject.activeSelf);
        Assert.True(Ride(Chasing, 30f), "the dog gives chase");
        Assert.Equal(1, LevelStatsCounter.levelStatsCounter.numberOfTimesDogChased);
        Assert.True(DogUI.dogUI.energyBarObj.activeInHierarchy);
        Assert.True(Ride(() => DogUI.dogUI.boneBtn.activeInHierarchy, 9f), "the bone button after the energy bar");
        Assert.True(Chasing());
        Assert.InRange(PlayerController.playerController.myTransform.position.z - Dog.myTransform.position.z, 15f, 30f);

        Assert.True(HostLoop.Click(UIManager.uiManager.DogBoneThrow.gameObject));
        Assert.Equal(1, SaveDataController.GetSaveData().totalBones);
        Assert.Equal(1, LevelStatsCounter.levelStatsCounter.totalBonesUsed);
        Assert.False(DogUI.dogUI.boneBtn.activeSelf);
        Assert.True(Ride(() => Dog.dc.myDogState == DogController.DogState.StopChasing, 0.5f), "the hand lets the bone go");
        Assert.True(Ride(() => !Dog.gameObject.activeSelf, 5f), "the dog runs after the bone and is gone");
        Assert.False(Lm.IsPlayerCrash);
    }

    [Fact]
    public void ARiderWhoSlowsDownIsBittenAndThePooledDogForgetsTheBite()
    {
        Play(8);
        Assert.True(Ride(Chasing, 30f));
        Assert.True(Ride(() => Lm.IsPlayerCrash, 6f, false), "the dog closes in and bites");
        Assert.True(Dog.dc.playerBite);
        Assert.Equal(1, LevelStatsCounter.levelStatsCounter.outByDog);
        Assert.False(Lm.isGameOver());
        Assert.True(Ride(() => !Lm.IsPlayerCrash, 10f), "the rider is back on the road");
        // The dog went back to the pool; its next chase starts without the old bite (DogController.OnDisable).
        Assert.False(Dog.gameObject.activeSelf);
        Assert.False(Dog.dc.playerBite);
    }

    [Fact]
    public void WithTheCloudSwitchOnABiteEndsTheLevel()
    {
        Play(8, s => SaveDataController.SetPlayerPrefValue(PlayerPrefStorage.is_out_by_dog, 1));
        Assert.True(Ride(Chasing, 30f));
        Assert.True(Ride(() => Lm.isGameOver(), 6f, false));
        Assert.Equal(LevelManager.GameOverTypes.Dog, Lm.gameOverTypes);
    }

    [Fact]
    public void TheDogTutorialRunsItsStepsAndWins()
    {
        Play(7);
        DogTutsUI ui = DogTutsUI.dogTutsUI;
        Button bone = UIManager.uiManager.DogBoneThrow;
        // The player presses each hint's OK (or Finish) once it shows, and the bone button when it can be pressed.
        Action driver = () =>
        {
            foreach (Button ok in ui.GetComponentsInChildren<Button>().Where(b => b.name.EndsWith("Ok")))
                HostLoop.Click(ok.gameObject);
            if (bone.gameObject.activeInHierarchy && bone.interactable) HostLoop.Click(bone.gameObject);
        };
        Assert.True(Ride(() => Lm.isGameWon(), 150f, true, driver), "the tutorial ends");
        Assert.Equal(LevelManager.GameOverTypes.DogTuts, Lm.gameOverTypes);
        DogTutorials tuts = DogTutorials.dogTutorials;
        Assert.True(tuts.completeStep1 && tuts.completeStep2 && tuts.completeStep3 && tuts.isStep4Complete);
        Assert.True(LevelStatsCounter.levelStatsCounter.numberOfTimesDogChased >= 3);
        Assert.Equal(0, LevelStatsCounter.levelStatsCounter.outByDog);
    }
}
