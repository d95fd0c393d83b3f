/*
 * Schedules the crazy driving girl traffic pattern on MEC Timing coroutines. Once gameplay
 * progress reaches the level's start value, it asks TrafficRedefined to spawn her, waits until
 * traffic reports it may spawn again, and repeats while drivingGirlCounter stays above zero.
 * Between spawns it waits five extra seconds if isDrivingGirlWorked was set, then waits for the
 * level's drivingGirlController curve to rise above 0.5.
 */
using System.Collections;
using System.Collections.Generic;
using MovementEffects;
using UnityEngine;

namespace Nordatia
{
    public class DrivingGirlFeature : MonoBehaviour
    {
        #region Singelton
        public static DrivingGirlFeature drivingGirlFeature;
        #endregion

        #region Events
        #endregion

        #region Variables

        /// <summary>
        /// Set by other code; the coroutine reads it once per spawn to add a five-second pause,
        /// then clears it.
        /// </summary>
        public bool isDrivingGirlWorked { get; set; }

        public int drivingGirlCounter { get; set; }
        /// <summary>
        /// Kept so OnDisable can stop the scheduling coroutine.
        /// </summary>
        CoroutineHandle  initialisingPhaseCoro;
        #endregion

        #region Enums
        #endregion

        #region Other Methods
        #endregion

        #region Behaviours
        void Awake()
        {
            drivingGirlFeature = this;
        }
        // Use this for initialization
        void Start()
        {
           initialisingPhaseCoro =  Timing.RunCoroutine(InitliseDrivingGirl());
        }
        private void OnDisable()
        {
            Timing.KillCoroutines(initialisingPhaseCoro);
        }

        IEnumerator<float>  InitliseDrivingGirl()
        {
            // Nothing in this coroutine lowers drivingGirlCounter, so the spawn loop ends only
            // when other code brings it to zero or the coroutine is killed.
            drivingGirlCounter = LevelDataLoader.levelDataLoader.myLevelData.featuresData.maxCrazyGirlPattern;
            float startTimer = LevelDataLoader.levelDataLoader.myLevelData.featuresData.startTimerOfDrivingGirl;
            // Polls five times a second until PercentageOfGamePlayCOmpleted reaches
            // startTimerOfDrivingGirl.
            while (startTimer > LevelManager.levelManager.PercentageOfGamePlayCOmpleted())
            {
                yield return Timing.WaitForSeconds(0.2f);
            }
            while (drivingGirlCounter > 0)
            {
                TrafficRedefined.trafficRedefined.SpawnCrazyGirl();
                while (!TrafficRedefined.trafficRedefined.couldSpawnAgain)
                {
                    yield return Timing.WaitForSeconds(0.5f);
                }
                if (isDrivingGirlWorked)
                {
                    yield return Timing.WaitForSeconds(5);
                }
                isDrivingGirlWorked = false;
                while (LevelDataLoader.levelDataLoader.myLevelData.featuresData.drivingGirlController.Evaluate(LevelManager.levelManager.PercentageOfGamePlayCOmpleted()) <= 0.5f)
                {
                    yield return Timing.WaitForSeconds(0.2f);
                }
                // Yields one frame so the loop never runs twice in the same frame.
                yield return 0f;
            }          
        }
        #endregion
    }
}
