using System.Collections;
using UnityEngine;

namespace Nordatia
{
    /// <summary>
    /// Driving-girl tutorial, added by TutorialManager, which holds traffic and shows its panel.
    /// Step 1: after the panel has been read, traffic runs until a driving girl goes crazy.
    /// Step 2: the player rides out her crazy run (10 s) without crashing; a crash sends the
    /// tutorial back to step 1 to wait for the next girl. Then the level is won.
    /// </summary>
    public class DGTutorials : TutorialsBase
    {
        public bool isStep1Complete;
        public bool isStep2Complete;

        /// <summary>
        /// Seconds of a crazy run, as DrivingGirl.ActivateDG times it.
        /// </summary>
        const float CrazyRunTime = 10f;

        void Start()
        {
            runningStep = Step1();
            StartCoroutine(runningStep);
        }

        static bool isGirlGoneCrazy()
        {
            foreach (DrivingGirl girl in LevelManager.levelManager.DGList)
            {
                if (girl != null && girl.isDrivingGirlGoneCrazy)
                {
                    return true;
                }
            }
            return false;
        }

        IEnumerator Step1()
        {
            startRealTimeOfStep = Time.realtimeSinceStartup;
            startTimeOfStep = Time.time;
            isStep1Complete = false;
            yield return new WaitForSeconds(3f);
            TutorialManager.tutorialManager.dgTUtorial.SetActive(false);
            TrafficRedefined.trafficRedefined.pauseFOrMoment = false;
            // After a crash the girl that caught the player may still be running; a new one counts.
            while (isGirlGoneCrazy())
            {
                yield return null;
            }
            // The level's driving-girl feature arms the pattern while it has girls left; after
            // that (or without it) the tutorial arms it again whenever the last girl has gone.
            bool isArmed = false;
            while (!isGirlGoneCrazy())
            {
                DrivingGirlFeature feature = DrivingGirlFeature.drivingGirlFeature;
                bool featureArms = feature != null && feature.drivingGirlCounter > 0;
                if (!featureArms && (!isArmed || TrafficRedefined.trafficRedefined.couldSpawnAgain))
                {
                    isArmed = true;
                    TrafficRedefined.trafficRedefined.SpawnCrazyGirl();
                }
                yield return null;
            }
            isStep1Complete = true;
            Debug.Log("Driving girl tutorial: the driving girl went crazy");
            SaveAnalytics(STEP_1);
            runningStep = Step2();
            StartCoroutine(runningStep);
        }

        IEnumerator Step2()
        {
            startRealTimeOfStep = Time.realtimeSinceStartup;
            startTimeOfStep = Time.time;
            float endOfRun = Time.time + CrazyRunTime;
            while (Time.time < endOfRun)
            {
                if (LevelManager.levelManager.IsPlayerCrash)
                {
                    numberOfTimesUseCrashed++;
                    while (LevelManager.levelManager.IsPlayerCrash)
                    {
                        yield return null;
                    }
                    runningStep = Step1();
                    StartCoroutine(runningStep);
                    yield break;
                }
                yield return null;
            }
            isStep2Complete = true;
            SaveAnalytics(STEP_2);
            TrafficRedefined.trafficRedefined.pauseFOrMoment = true;
            yield return new WaitForSeconds(3f);
            LevelManager.levelManager.GameWonByFinishLine(LevelManager.GameOverTypes.DGTuts);
        }
    }
}
