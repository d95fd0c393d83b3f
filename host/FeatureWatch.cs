// The host's log of three level features, printed as they happen in PlayWatch's style: static obstacles (and what a
// crashing rider hit), the crazy driving girl, and reverse controls with their lightning. A gameplay scene object.
using System;
using System.Collections.Generic;
using System.Linq;
using Nordatia;
using UnityEngine;

namespace Host
{
    /// <summary>
    /// Runs in LateUpdate, compares what it sees with what it recorded on the last frame, and logs
    /// only the differences.
    /// </summary>
    public class FeatureWatch : MonoBehaviour
    {
        /// <summary>
        /// Obstacles already logged that are still active.
        /// </summary>
        readonly HashSet<StaticObject> obstacles = new HashSet<StaticObject>();
        /// <summary>
        /// Each girl's state on the last frame, compared field by field to spot changes.
        /// </summary>
        readonly Dictionary<DrivingGirl, (bool crazy, int lane, bool skid)> girls = new Dictionary<DrivingGirl, (bool crazy, int lane, bool skid)>();
        /// <summary>
        /// Cars already counted as exploded.
        /// </summary>
        readonly HashSet<CarController> wrecked = new HashSet<CarController>();
        /// <summary>
        /// The crash and reverse flags as seen on the last frame.
        /// </summary>
        bool crash, reverse;

        static void Log(string line) { Console.WriteLine("* " + line); }

        /// <summary>
        /// Index of the first active lane object, or -1 when none is active.
        /// </summary>
        static int Lane(StaticObject so) { return Array.FindIndex(so.whichLaneObjectToSpawn, g => g.activeSelf); }

        void LateUpdate()
        {
            PlayerController pc = PlayerController.playerController;
            LevelManager lm = LevelManager.levelManager;
            // Nothing is recorded while either singleton is missing; the sets keep their contents.
            if (pc == null || lm == null) return;
            Vector3 at = pc.myTransform.position;

            // Pruned before the scan, so an obstacle that was deactivated and is active again gets
            // logged again.
            obstacles.RemoveWhere(so => so == null || !so.gameObject.activeInHierarchy);
            // Nearest obstacles are logged first. Add returns false for known ones, so each
            // obstacle is logged once while it stays active.
            foreach (StaticObject so in FindObjectsOfType<StaticObject>().OrderBy(so => so.transform.position.z))
                if (obstacles.Add(so)) Log("obstacle " + so.objName + " in lane " + Lane(so) + ", " + (int)(so.transform.position.z - at.z) + " ahead");

            if (lm.IsPlayerCrash && !crash)
            {
                // What stands just ahead of the rider in his lane.
                string hit = FindObjectsOfType<Collider>()
                    .Where(c => (c.gameObject.layer == ScenesPlay.CarLayer || c.gameObject.layer == ScenesPlay.StaticLayer)
                        && Mathf.Abs(c.transform.position.x - at.x) < 3f && c.transform.position.z - at.z > -3f && c.transform.position.z - at.z < 12f)
                    .Select(c => c.GetComponentInParent<StaticObject>() is StaticObject so ? "obstacle " + so.objName + " in lane " + Lane(so)
                        : c.GetComponentInParent<CarController>() is CarController car ? "car " + car.carName : null)
                    .FirstOrDefault(s => s != null);
                // The search above covers 3 either side in x and from 3 behind to 12 ahead in z.
                // For each collider a StaticObject parent is preferred over a car, and nothing is
                // logged when no collider qualifies.
                if (hit != null) Log("the rider hit the " + hit);
            }
            // Stored on every frame, so the next rise of the flag logs again.
            crash = lm.IsPlayerCrash;

            bool crazy = false;
            foreach (DrivingGirl girl in lm.DGList.Where(g => g != null))
            {
                CarController car = girl.GetComponent<CarController>();
                (bool crazy, int lane, bool skid) st = (girl.isDrivingGirlGoneCrazy, car.myLane, girl.drivingGirlSkid.SkidMark.activeSelf);
                // True if any girl is crazy; used below to say who wrecked a car.
                crazy |= st.crazy;
                string ahead = ", " + (int)(car.myChild.position.z - at.z) + " ahead";
                // A new girl is only announced, and changes are compared from her second frame on.
                // A lane change counts as a swerve only while she is crazy.
                if (!girls.TryGetValue(girl, out var was)) Log("driving girl armed in lane " + st.lane + ahead);
                else
                {
                    if (st.crazy && !was.crazy) Log("driving girl goes crazy" + ahead);
                    if (st.skid && !was.skid) Log("driving girl skids (skid mark, sound)" + ahead);
                    if (st.crazy && st.lane != was.lane) Log("driving girl swerves into lane " + st.lane + ahead);
                    if (!st.crazy && was.crazy) Log("driving girl calms down" + ahead);
                }
                girls[girl] = st;
            }
            // Copied to a list first, because the dictionary can't change while its keys are
            // enumerated.
            foreach (DrivingGirl gone in girls.Keys.Where(g => g == null || !lm.DGList.Contains(g)).ToList()) girls.Remove(gone);

            ReverseControlFeature rc = ReverseControlFeature.reverseControl;
            // False when there is no feature instance, and reverse then keeps its old value.
            bool flipped = rc != null && rc.isReverCOntrol != reverse;
            if (flipped)
            {
                reverse = rc.isReverCOntrol;
                Log(reverse ? "lightning strikes: reverse controls for " + rc.reverseTime + " s (steering " + (pc.isReverse ? "reversed" : "normal") + ")"
                    : "reverse controls end with another strike (steering " + (pc.isReverse ? "reversed" : "normal") + ")");
            }

            // Cars wrecked by a crazy girl or by a lightning strike.
            wrecked.RemoveWhere(c => c == null || !c.isExploded);
            // The Add inside Where records every newly exploded car once, even when no message is
            // logged below. A wreck seen with no crazy girl and no strike is therefore never
            // reported later.
            List<string> now = FindObjectsOfType<CarController>().Where(c => c.isExploded && wrecked.Add(c)).Select(c => c.carName.ToString()).ToList();
            // A strike on this frame takes precedence over a crazy girl.
            if (now.Count > 0 && (crazy || flipped)) Log((flipped ? "the lightning" : "the driving girl") + " wrecks " + string.Join(", ", now));
        }
    }
}
