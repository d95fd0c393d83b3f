// The host's view of a level while it runs (crash, respawn, pause, the end and its type) and of the saved progress.
using System;
using System.Linq;
using Nordatia;
using UnityEngine;

namespace Host
{
    /// <summary>
    /// Keeps the last seen flags of one level instance and prints each change of a flag once. Run
    /// steps the loop and checks after every step.
    /// </summary>
    public static class PlayWatch
    {
        /// <summary>
        /// The manager the flags belong to. It is compared by reference, so a new instance resets
        /// them.
        /// </summary>
        static LevelManager level;
        /// <summary>
        /// Within one level instance, won and over only ever go from false to true.
        /// </summary>
        static bool crash, pause, won, over;

        /// <summary>Runs the loop frame by frame, printing each change of the level's state as it happens.</summary>
        public static void Run(float seconds)
        {
            // The number of steps is the seconds divided by FixedStep, rounded. With a step of
            // 0.02, 0.5 s is 25 steps, and less than half a step runs none.
            int n = (int)Math.Round(seconds / HostLoop.FixedStep);
            for (int i = 0; i < n; i++)
            {
                HostLoop.Step();
                // Checked after each step, so a change that is undone within the span still
                // prints.
                Watch();
            }
        }

        public static void Watch()
        {
            LevelManager lm = LevelManager.levelManager;
            // Outside a level nothing is kept, so the next level starts with every flag false.
            if (lm == null) { level = null; return; }
            if (!ReferenceEquals(lm, level)) { level = lm; crash = pause = won = over = false; }
            PlayerController pc = PlayerController.playerController;
            // Empty when there is no player, so messages print without a position.
            string at = pc != null ? " at z " + (int)pc.myTransform.position.z + ", x " + pc.myTransform.position.x.ToString("0.0") : "";
            if (lm.IsPlayerCrash != crash)
            {
                // Updated first. In the condition that follows, && binds tighter than ||, so a
                // rise always prints and a drop prints only while the level is neither won nor
                // over.
                crash = lm.IsPlayerCrash;
                // The flag also drops after the level was won or lost: the rider is not respawned then.
                if (crash || !lm.isGameWon() && !lm.isGameOver()) Console.WriteLine(crash ? "* crash" + at : "* respawned" + at);
            }
            // The assignment inside the test records the new value and picks the message in one
            // step.
            if (lm.isGamePause != pause) Console.WriteLine((pause = lm.isGamePause) ? "* paused" : "* resumed");
            // Each end message prints once per level instance.
            if (lm.isGameWon() && !won) { won = true; Console.WriteLine("* level won (" + lm.gameOverTypes + ")" + at); }
            if (lm.isGameOver() && !over) { over = true; Console.WriteLine("* game over: " + lm.gameOverTypes + at); }
        }

        /// <summary>In a level: the rider, the clock, the road laid ahead and the traffic around him.</summary>
        static void PrintLevel()
        {
            LevelManager lm = LevelManager.levelManager;
            PlayerController pc = PlayerController.playerController;
            // Prints nothing outside a level.
            if (lm == null || pc == null) return;
            Vector3 at = pc.myTransform.position;
            // Height is shown only above 3.
            Console.WriteLine("  level " + lm.GetCurrentLevelNumber() + ": rider z " + (int)at.z + " x " + at.x.ToString("0.0") + (at.y > 3f ? " y " + (int)at.y : "") + " speed " + (int)pc.mSpeed
                + ", " + (int)lm.getTimeOfGamePlay() + " s left, near misses " + LevelStatsCounter.levelStatsCounter.NearMissCounter
                + (lm.isGameWon() ? ", won" : lm.isGameOver() ? ", lost" : ""));
            GameOverStamp stamp = UnityEngine.Object.FindObjectOfType<GameOverStamp>();
            // The sprite name prints empty when the stamp has no sprite.
            if (stamp != null && stamp.gameObject.activeInHierarchy) Console.WriteLine("  game over stamp: " + stamp.gameOverStamp.sprite?.name);
            // Each road piece is given as its distance ahead of the rider, sorted, so the first
            // and last are the nearest and the farthest.
            var roads = RoadSPawnner.roadSPawnner.ActiveRoads.Select(r => r.myTransform.position.z - at.z).OrderBy(z => z).ToList();
            if (roads.Count > 0) Console.WriteLine("  road: " + roads.Count + " pieces from " + (int)roads[0] + " to " + (int)roads[roads.Count - 1] + " ahead");
            // The camera's offset from the rider.
            Vector3 cam = myFollowCam.MyFollow.myTransform.position - at;
            Console.WriteLine("  camera: dx " + cam.x.ToString("0.0") + ", dy " + cam.y.ToString("0.0") + ", dz " + cam.z.ToString("0.0")
                + ", shadow " + (SimpleFollow.simpleFOllow.shadowProjector.gameObject.activeInHierarchy ? "on" : "off"));
            VacuumShaders.CurvedWorld.CurvedWorld_Controller bend = UnityEngine.Object.FindObjectOfType<VacuumShaders.CurvedWorld.CurvedWorld_Controller>();
            Console.WriteLine("  curved road: bend x " + bend._V_CW_Bend_X.ToString("0.00") + ", y " + bend._V_CW_Bend_Y.ToString("0.00"));
            // Cars are ordered by their child's z and shown as name@ahead/x, with "(crazy)" on a
            // crazy girl's car.
            var cars = UnityEngine.Object.FindObjectsOfType<CarController>().Where(c => c.gameObject.activeInHierarchy)
                .OrderBy(c => c.myChild.position.z).Select(c => c.carName + (c.GetComponent<DrivingGirl>() != null && c.GetComponent<DrivingGirl>().isDrivingGirlGoneCrazy ? "(crazy)" : "") + "@" + (int)(c.myChild.position.z - at.z) + "/" + c.myChild.position.x.ToString("0"));
            Console.WriteLine("  traffic (name@ahead/x): " + string.Join(" ", cars));
            // Each feature starts with a space so the list can follow "on:". A clear lane of 0 or
            // more means a lane is cleared, and the active markers are counted with it.
            string features = (pc.isTransformerGoing ? " transformer" : "") + (pc.shieldGOing ? " shield" : "") + (pc.isReverse ? " reverse-controls" : "")
                + (TrafficRedefined.trafficRedefined.clearLane >= 0 ? " lane-" + TrafficRedefined.trafficRedefined.clearLane + "-cleared("
                    + UnityEngine.Object.FindObjectsOfType<OneLaneClearController>().Count(m => m.gameObject.activeInHierarchy) + " markers)" : "");
            HelicopterController heli = HelicopterController.Helicopter;
            if (heli != null && heli.gameObject.activeInHierarchy) features += " helicopter:" + heli.myState + "@lane" + heli.currentHeliLane;
            DogStarter dog = DogStarter.dogStarter;
            if (dog != null && dog.gameObject.activeInHierarchy) features += " dog:" + dog.dc.myDogState + "@" + (int)(dog.myTransform.position.z - at.z);
            int lights = StreetLightManager.streetLightManager.allActiveStreetLights.Count;
            int statics = UnityEngine.Object.FindObjectsOfType<StaticObject>().Count(s => s.gameObject.activeInHierarchy);
            Nordatia.UIManager ui = Nordatia.UIManager.uiManager;
            // The slider is listed only when its holder and the slider itself are both active.
            if (ui.activateSlider.activeInHierarchy && ui.activeSlider != null && ui.activeSlider.gameObject.activeInHierarchy)
                features += " throw-slider:" + ui.activeSlider.name + "=" + ui.activeSlider.value.ToString("0.00");
            var buttons = UnityEngine.Object.FindObjectsOfType<UnityEngine.UI.Button>().Where(b => b.isActiveAndEnabled && b.IsInteractable()).Select(b => b.name);
            // Ordinal sorting keeps the list in the same order on every run.
            Console.WriteLine("  buttons: " + string.Join(" ", buttons.OrderBy(n => n, StringComparer.Ordinal)));
            Console.WriteLine("  street lights " + lights + ", obstacles " + statics + (features.Length > 0 ? ", on:" + features : ""));
        }

        /// <summary>The `state` command: the save's totals, each level's record and the prefs the game keeps.</summary>
        public static void PrintState()
        {
            // Prints the level first; outside a level that part is empty.
            PrintLevel();
            SaveData save = SaveDataController.GetSaveData();
            Console.WriteLine("  coins " + save.totalCoins + ", bones " + save.totalBones + ", score " + save.totalScore + ", selected level " + save.selectedLevel
                + ", play time " + (int)save.totalGameTime + " s saved" + (TotalGameTime.totalGameTime != null ? ", " + (int)TotalGameTime.totalGameTime.TotalGamePlayTime + " s now" : ""));
            var locked = new System.Collections.Generic.List<int>();
            // Keys are zero-based level indexes printed one higher, so key 0 is level 1.
            foreach (var kv in save.GetLevelPropDictionary().OrderBy(kv => kv.Key))
            {
                LevelSavedProperties l = kv.Value;
                // Open as the map shows it (ButtonBehaviour): level 1 always.
                bool open = kv.Key == 0 || !l.isLevelLocked;
                // A level that is locked and not won goes on one summary line. A won level always
                // gets its own line, even when its lock flag is set.
                if (!open && !l.isLevelWon) { locked.Add(kv.Key + 1); continue; }
                Console.WriteLine("  level " + (kv.Key + 1) + ": " + (l.isLevelWon ? "won, " + l.StarsEarned + " stars" : "not won") + (open ? ", open" : ", locked"));
            }
            if (locked.Count > 0) Console.WriteLine("  locked levels: " + string.Join(" ", locked));
            // The game's own prefs (SaveDataController's store) that hold something.
            if (save.PlayPrefSaveData != null)
                Console.WriteLine("  prefs: " + string.Join(", ", save.PlayPrefSaveData.Where(kv => kv.Value != 0).OrderBy(kv => kv.Key, StringComparer.Ordinal).Select(kv => kv.Key + "=" + kv.Value)));
            // The prefs above list only non-zero values in ordinal key order. Here isNight is read
            // as a float, and the other keys below are read as ints.
            if (PlayerPrefs.HasKey("isNight")) Console.WriteLine("  PlayerPrefs isNight=" + PlayerPrefs.GetFloat("isNight"));
            foreach (string key in new[] { "isActivateTraffic", "isStreetLight", "isShowStory", "isMultiPackage" })
                if (PlayerPrefs.HasKey(key)) Console.WriteLine("  PlayerPrefs " + key + "=" + PlayerPrefs.GetInt(key));
        }
    }
}
