/*
 * Marks the player's current lane along every active road with pooled markers, then runs a timed
 * lane-clear power-up that drives a UI fill bar and animator before restoring state. OneLaneC
 * stores the player's lane in TrafficRedefined's clearLane, spawns markers for each road segment
 * according to its end value, and then starts the clearOneLane coroutine. While it runs, the
 * coroutine updates stats, disables the transformer button and keeps isClearLaneGoing true. When
 * it ends, it sets clearLane back to -1 and restores the button. InstantiateClearLane continues
 * from lastPosition, so it depends on OneLaneC having placed that cursor first.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using PathologicalGames;

namespace Nordatia
{
    public class OneLaneClear : MonoBehaviour
    {
        /// <summary>
        /// Static handle assigned in Awake, which other scripts use to reach this component; if
        /// there are several instances, the last one to run Awake is kept.
        /// </summary>
        public static OneLaneClear oneLaneClear;

        /// <summary>
        /// Awake replaces any Inspector value with a pool instantiated from the Resources asset;
        /// every spawn in this class uses the prefab at index 1 of its per-prefab options.
        /// </summary>
        public SpawnPool OneLaneClearPool;
        public GameObject cleanLaneObj;
        public FollowClearly followClearly;

        /// <summary>
        /// Cached in Start from the UI manager's animator object; its offsets are zeroed when the
        /// power-up ends.
        /// </summary>
        RectTransform rectOfClearLane;
        /// <summary>
        /// Hash of the "isPowerUp" animator bool, computed once so that SetBool calls skip the
        /// string lookup.
        /// </summary>
        int activateClearLane = Animator.StringToHash("isPowerUp");

        float lastZ;
        /// <summary>
        /// Spawn cursor shared by OneLaneC, which overwrites it for each road, and
        /// InstantiateClearLane, which advances it.
        /// </summary>
        Vector3 lastPosition;
        /// <summary>
        /// True only while clearOneLane's countdown loop is running.
        /// </summary>
        public bool isClearLaneGoing = false;

        void Awake() {
            oneLaneClear = this;
            OneLaneClearPool = Instantiate(Resources.Load("OneLaneManager", typeof(SpawnPool))) as SpawnPool;
        }

        /// <summary>
        /// Start runs after every Awake, so UIManager.uiManager is expected to be assigned by this
        /// point.
        /// </summary>
        void Start() { rectOfClearLane = UIManager.uiManager.OneLaneCLearUIAnimator.GetComponent<RectTransform>(); }
        
        /// <summary>
        /// Moves lastPosition forward by zValue and spawns one marker there; with lastPosition.z at
        /// 300 and zValue 100, the marker lands at z 400 and the next call starts from 400.
        /// </summary>
        public void InstantiateClearLane(float zValue) {
            int clearLane = TrafficRedefined.trafficRedefined.clearLane;
            Vector3 position = lastPosition;
            position.z += zValue;
            lastPosition = position;
            OneLaneClearPool.Spawn(
                OneLaneClearPool._perPrefabPoolOptions[1].prefab,
                position,
                Quaternion.identity
                );
        }

        /// <summary>
        /// An absolute Time.time deadline; clearOneLane loops until Time.time passes it, so
        /// changing it mid-run lengthens or shortens the power-up.
        /// </summary>
        public float timer { get; set; }

        /// <summary>
        /// Sets the deadline 15 seconds from now, which extends a clearOneLane run that is already
        /// in progress.
        /// </summary>
        public void ResetTimer() { timer = Time.time + 15f; }

        public void OneLaneC()
        {
            // The lane is captured once at activation, so the markers do not follow later lane
            // changes.
            TrafficRedefined.trafficRedefined.clearLane = PlayerController.playerController.getPlayerLane();
            int clearLane = TrafficRedefined.trafficRedefined.clearLane;
            System.Collections.Generic.List<TrackData> listOfRoads = RoadSPawnner.roadSPawnner.ActiveRoads;

            for (int i = 0; i < listOfRoads.Count; i++) {

                // Bridge pieces raise the marker by 0.13 before the shared 4.2 drop: a bridge at y
                // 0 ends at -4.07, any other road at -4.2.
                bool isBridge = listOfRoads[i].trackName == TrackName.Bridge ? true : false;
                this.lastPosition = listOfRoads[i].myTransform.position;
                if (isBridge)
                    this.lastPosition.y += 0.13f;

                // Lane index maps to x: 0 gives -7, 1 gives 0, and any other value gives 7.
                if (clearLane == 0)
                    this.lastPosition.x = -7.0f;
                else if (clearLane == 1)
                    this.lastPosition.x = 0.0f;
                else
                   this.lastPosition.x = 7.0f;
                
                this.lastPosition.y -= 4.2f;

                // The segment's end value sets the marker count by exact float comparison: 100
                // gives one marker at z, 200 gives two at z and z+100, and any other value gives
                // three, up to z+200.
                if (listOfRoads[i].end == 100f)
                {
                    OneLaneClearPool.Spawn(
                        OneLaneClearPool._perPrefabPoolOptions[1].prefab,
                        this.lastPosition,
                        Quaternion.identity
                        );
                }
                else if (listOfRoads[i].end == 200)
                {
                    //#1
                    OneLaneClearPool.Spawn(
                        OneLaneClearPool._perPrefabPoolOptions[1].prefab,
                        this.lastPosition,
                        Quaternion.identity
                        );

                    //#2
                    this.lastPosition.z += 100f;
                    OneLaneClearPool.Spawn(
                        OneLaneClearPool._perPrefabPoolOptions[1].prefab,
                        this.lastPosition,
                        Quaternion.identity
                        );
                }
                else
                {
                    //#1
                    OneLaneClearPool.Spawn(
                        OneLaneClearPool._perPrefabPoolOptions[1].prefab,
                        this.lastPosition,
                        Quaternion.identity
                        );

                    //#2
                    this.lastPosition.z += 100f;
                    OneLaneClearPool.Spawn(
                        OneLaneClearPool._perPrefabPoolOptions[1].prefab,
                        this.lastPosition,
                        Quaternion.identity
                        );

                    //#3
                    this.lastPosition.z += 100f;
                    // lastPosition stays at the last marker (z+200 here), and InstantiateClearLane
                    // continues from that point.
                    OneLaneClearPool.Spawn(
                        OneLaneClearPool._perPrefabPoolOptions[1].prefab,
                        this.lastPosition,
                        Quaternion.identity
                        );
                }
                
            }

            // Started only after every road has its markers; a second OneLaneC call during a run
            // starts another coroutine that shares the same timer.
            StartCoroutine(clearOneLane());
        }

        IEnumerator clearOneLane()
        {
            NearMissCalculator.nearMissCalculator.UpdateCtr(false);
            LevelStatsCounter.levelStatsCounter.powerUpCounter++;
            LevelStatsCounter.levelStatsCounter.laneClearUsedCtr++;
            // Remembers the button's earlier state so it can be restored at the end instead of
            // being forced on.
            bool enableTransformer = UIManager.uiManager.TransformerBtn.interactable;
            if (UIManager.uiManager.TransformerBtn.interactable)
                UIManager.uiManager.TransformerBtn.interactable = false;
            // The run lasts 5 seconds, or 15 when the level's OneLaneClearTutorial flag is set.
            timer = Time.time + 5f;
            if (LevelDataLoader.levelDataLoader.myLevelData.tutorials.OneLaneClearTutorial)
            {
                timer += 10f;
            }
            isClearLaneGoing = true;
            UIManager.uiManager.OneLaneCLearUIAnimator.SetBool(activateClearLane, true);
            // Fill falls linearly from 1 to 0; in a 5-second run, with 2 seconds left the fill is
            // 2/5 = 0.4.
            float startDIff = timer - Time.time;
            while (timer > Time.time) {
                UIManager.uiManager.ClearLane_Sldier.fillAmount = (timer - Time.time) / startDIff;
                // Yielding 0 waits one frame before the fill is updated again.
                yield return 0; }
            UIManager.uiManager.OneLaneCLearUIAnimator.SetBool(activateClearLane, true);
            UIManager.uiManager.OneLaneCLearUIAnimator.SetBool(activateClearLane, false);

            // Zeroing both offsets makes the rect fill its anchors again.
            rectOfClearLane.offsetMin = new Vector2(0f,0f);
            rectOfClearLane.offsetMax = new Vector2(0f, 0f);
            isClearLaneGoing = false;
            // -1 means no lane is being cleared.
            TrafficRedefined.trafficRedefined.clearLane = -1;
            UIManager.uiManager.TransformerBtn.interactable = enableTransformer;
            // The near-miss reduction and UI refresh happen 6 seconds after the power-up ends,
            // paired with the UpdateCtr(false) call at its start.
            yield return new WaitForSeconds(6f);   
            NearMissCalculator.nearMissCalculator.ReduceNEarMiss();
            NearMissCalculator.nearMissCalculator.UpdateUI();
        }
        
    }
}
