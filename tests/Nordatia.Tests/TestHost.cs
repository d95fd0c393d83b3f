using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Host;
using Nordatia;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The setup the tests share (`using static TestHost;`): a new process on its own data folder, a level started as the
// map starts it, and the player's hands: finding and clicking objects, steering, riding and waiting.
public static class TestHost
{
    public static LevelManager Lm { get { return LevelManager.levelManager; } }
    public static PlayerController Pc { get { return PlayerController.playerController; } }
    public static UIManager Ui { get { return UIManager.uiManager; } }
    public static SaveData Save { get { return SaveDataController.GetSaveData(); } }

    /// <summary>A data folder of its own under the temp folder.</summary>
    public static string NewFolder() { return Path.Combine(Path.GetTempPath(), "nordatia-tests", Guid.NewGuid().ToString("N")); }

    /// <summary>
    /// A new process on a data folder (a new one unless given): the loop and the game's statics as a new process has
    /// them, a fixed random seed if given, the host's scenes registered. Returns the data folder.
    /// </summary>
    public static string Fresh(int? seed = null, string folder = null)
    {
        HostLoop.Reset();
        HostLoop.DataFolder = folder ?? NewFolder();
        SaveDataController.saveDataPersistent = null;
        HeliSlider.startUpDown = false;
        // Reset destroys objects without OnDisable: drop the game's static event handlers of destroyed objects.
        foreach (Type t in typeof(LevelManager).Assembly.GetTypes().Where(t => !t.ContainsGenericParameters))
            foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                if (typeof(Delegate).IsAssignableFrom(f.FieldType) && !f.IsInitOnly && f.GetValue(null) is Delegate d)
                    f.SetValue(null, Delegate.Combine(d.GetInvocationList().Where(h => !(h.Target is UnityEngine.Object o) || o != null).ToArray()));
        if (seed != null) UnityEngine.Random.InitState(seed.Value);
        Scenes.Register();
        return HostLoop.DataFolder;
    }

    /// <summary>The gameplay scene loaded on the level as the map loads it, with the rider ("ChoosePlayer") if given.</summary>
    public static void LoadLevel(int level, int? rider = null)
    {
        Save.selectedLevel = level;
        if (rider != null) SaveDataController.SetPlayerPrefValue(PlayerPrefStorage.ChoosePlayer, rider.Value);
        SceneManager.LoadScene(ScenesPlay.Name);
    }

    /// <summary>The level loaded and run for the given seconds; it must be the level counted.</summary>
    public static LevelManager Play(int level, float seconds, int? rider = null)
    {
        LoadLevel(level, rider);
        HostLoop.Run(seconds);
        Assert.Equal(level, Lm.GetCurrentLevelNumber());
        return Lm;
    }

    public static bool Until(Func<bool> condition, float seconds) { return HostLoop.RunUntil(condition, seconds); }

    public static GameObject Find(string name)
    {
        return UnityEngine.Object.FindObjectsOfType<Transform>().Select(t => t.gameObject).FirstOrDefault(g => g.name == name);
    }

    /// <summary>Clicks the active button of that name, then runs a frame and the given wait.</summary>
    public static void Click(string name, float wait = 0f)
    {
        GameObject go = Find(name);
        Assert.True(go != null && HostLoop.Click(go), "no active button " + name);
        HostLoop.Step();
        HostLoop.Run(wait);
    }

    public static void Click(GameObject button)
    {
        Assert.True(HostLoop.Click(button), "not clickable: " + button.name);
        HostLoop.Step();
    }

    /// <summary>Steers to x, within the given distance (between lanes 1 and 2 at 3.7 cars pass on both sides, near but
    /// clear); an x at the road's edge (10) is reached at the edge.</summary>
    public static void SteerTo(float x, float within = 0.2f)
    {
        HostLoop.Tilt = Math.Sign(x - Pc.myTransform.position.x) * 0.1f;
        Until(() => Math.Abs(Pc.myTransform.position.x - x) < within || Math.Abs(x) >= 10f && Math.Abs(Pc.myTransform.position.x) >= 10f, 3f);
        HostLoop.Tilt = 0f;
    }

    /// <summary>
    /// Frames until done. The rider steers toward x (read each frame); each frame the driver may act (throttle,
    /// buttons) before the frame runs.
    /// </summary>
    public static bool RideSteeringTo(Func<bool> done, float seconds, Func<float> x, Action driver = null)
    {
        for (int i = 0; i < seconds / HostLoop.FixedStep; i++)
        {
            if (done()) return true;
            HostLoop.Tilt = Mathf.Clamp((x() - Pc.myTransform.position.x) / 1.76f, -1f, 1f);
            driver?.Invoke();
            HostLoop.Step();
        }
        return done();
    }
}
