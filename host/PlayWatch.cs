// The host's view of a level while it runs (crash, respawn, pause, the end and its type) and of the saved progress.
using System;
using System.Linq;
using Nordatia;
using UnityEngine;

namespace Host
{
    public static class PlayWatch
    {
        static LevelManager level;
        static bool crash, pause, won, over;

        /// <summary>Runs the loop frame by frame, printing each change of the level's state as it happens.</summary>
        public static void Run(float seconds)
        {
            int n = (int)Math.Round(seconds / HostLoop.FixedStep);
            for (int i = 0; i < n; i++)
            {
                HostLoop.Step();
                Watch();
            }
        }

        public static void Watch()
        {
            LevelManager lm = LevelManager.levelManager;
            if (lm == null) { level = null; return; }
            if (!ReferenceEquals(lm, level)) { level = lm; crash = pause = won = over = false; }
            PlayerController pc = PlayerController.playerController;
            string at = pc != null ? " at z " + (int)pc.myTransform.position.z + ", x " + pc.myTransform.position.x.ToString("0.0") : "";
            if (lm.IsPlayerCrash != crash) Console.WriteLine((crash = lm.IsPlayerCrash) ? "* crash" + at : "* respawned" + at);
            if (lm.isGamePause != pause) Console.WriteLine((pause = lm.isGamePause) ? "* paused" : "* resumed");
            if (lm.isGameWon() && !won) { won = true; Console.WriteLine("* level won (" + lm.gameOverTypes + ")" + at); }
            if (lm.isGameOver() && !over) { over = true; Console.WriteLine("* game over: " + lm.gameOverTypes + at); }
        }

        /// <summary>In a level: the rider, the clock, the road laid ahead and the traffic around him.</summary>
        static void PrintLevel()
        {
            LevelManager lm = LevelManager.levelManager;
            PlayerController pc = PlayerController.playerController;
            if (lm == null || pc == null) return;
            Vector3 at = pc.myTransform.position;
            Console.WriteLine("  level " + lm.GetCurrentLevelNumber() + ": rider z " + (int)at.z + " x " + at.x.ToString("0.0") + " speed " + (int)pc.mSpeed
                + ", " + (int)lm.getTimeOfGamePlay() + " s left, near misses " + LevelStatsCounter.levelStatsCounter.NearMissCounter
                + (lm.isGameWon() ? ", won" : lm.isGameOver() ? ", lost" : ""));
            var roads = RoadSPawnner.roadSPawnner.ActiveRoads.Select(r => r.myTransform.position.z - at.z).OrderBy(z => z).ToList();
            if (roads.Count > 0) Console.WriteLine("  road: " + roads.Count + " pieces from " + (int)roads[0] + " to " + (int)roads[roads.Count - 1] + " ahead");
            var cars = UnityEngine.Object.FindObjectsOfType<CarController>().Where(c => c.gameObject.activeInHierarchy)
                .OrderBy(c => c.myChild.position.z).Select(c => c.carName + "@" + (int)(c.myChild.position.z - at.z) + "/" + c.myChild.position.x.ToString("0"));
            Console.WriteLine("  traffic (name@ahead/x): " + string.Join(" ", cars));
        }

        /// <summary>The `state` command: the save's totals, each level's record and the prefs the game keeps.</summary>
        public static void PrintState()
        {
            PrintLevel();
            SaveData save = SaveDataController.GetSaveData();
            Console.WriteLine("  coins " + save.totalCoins + ", bones " + save.totalBones + ", score " + save.totalScore + ", selected level " + save.selectedLevel);
            foreach (var kv in save.GetLevelPropDictionary().OrderBy(kv => kv.Key))
            {
                LevelSavedProperties l = kv.Value;
                Console.WriteLine("  level " + (kv.Key + 1) + ": " + (l.isLevelWon ? "won, " + l.StarsEarned + " stars" : "not won") + (l.isLevelLocked ? ", locked" : ", open"));
            }
            if (save.PlayPrefSaveData != null && save.PlayPrefSaveData.Count > 0)
                Console.WriteLine("  prefs: " + string.Join(", ", save.PlayPrefSaveData.OrderBy(kv => kv.Key, StringComparer.Ordinal).Select(kv => kv.Key + "=" + kv.Value)));
            if (PlayerPrefs.HasKey("isNight")) Console.WriteLine("  PlayerPrefs isNight=" + PlayerPrefs.GetFloat("isNight"));
            foreach (string key in new[] { "isActivateTraffic", "isStreetLight", "isShowStory", "isMultiPackage" })
                if (PlayerPrefs.HasKey(key)) Console.WriteLine("  PlayerPrefs " + key + "=" + PlayerPrefs.GetInt(key));
        }
    }
}
