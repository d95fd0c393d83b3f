/*
 * Runs a scripted tutorial in stages that spawn traffic around the player, each stage a coroutine
 * that starts the next one when its goal is met. Step1 counts near misses through
 * NearMissCalculator, then waits for a ClearLaneBtn click. Step2 waits for OneLaneClear to run and
 * spawns cars around TrafficRedefined.clearLane. Step3 turns off isTuts on StreetLightManager and
 * waits for isStep3Complete. Prompts are toggled on the objects held by OneLaneClearTuts, and
 * previousScale is saved before each slow-down so OneLaneClearTuts.ResetTimeScale can restore
 * fixedDeltaTime, while a separate coroutine counts crashes for analytics.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Nordatia
{
    public class OneLaneCLearTutorials : TutorialsBase
    {
        /// <summary>
        /// Set in Awake; OneLaneClearTuts reaches previousScale and stopLerpingScale through it,
        /// and with more than one instance the last to run Awake wins.
        /// </summary>
        public static OneLaneCLearTutorials oneLaneClearTutorials;

        public GameObject streetLightObj;

        public StreetLight streetLight;

        /// <summary>
        /// Set by buttonClickedTrans in this class; Step1's final loop keeps spawning traffic until
        /// it turns true.
        /// </summary>
        public bool isStep1Complete;
        public bool isStep3Complete;

        /// <summary>
        /// Step2 blocks on this after its run ends, and buttonClickedTrans stops showing
        /// keepGoingObj once it is true; this class only reads it.
        /// </summary>
        public bool isStep2Complete;

        private void Awake()
        {
            oneLaneClearTutorials = this;
        }

        /// <summary>
        /// Holds the enumerator of the stage now running; each stage stores the next one here
        /// before starting it.
        /// </summary>
        private IEnumerator mainRoutinne;

        // Start is called before the first frame update
        private void Start()
        {
            // Finds the StreetLight on this object or its children once, at start.
            streetLight = GetComponentInChildren<StreetLight>();
            mainRoutinne = Step1();
            StartCoroutine(mainRoutinne);
            // Wires ClearLaneBtn to buttonClickedTrans, which sets isStep1Complete.
            UIManager.uiManager.ClearLaneBtn.onClick.AddListener(buttonClickedTrans);
            // Runs alongside the stages for the life of this component, counting crashes into
            // numberOfTimesUseCrashed.
            StartCoroutine(CheckForPlayerCrashAnalytics());
        }

        /// <summary>
        /// Counts each crash once: it waits for IsPlayerCrash to turn true, increments the counter,
        /// then waits for the flag to clear before looking again, so a crash lasting 60 frames adds
        /// 1, not 60. The near-miss prompt is also hidden on each crash.
        /// </summary>
        IEnumerator CheckForPlayerCrashAnalytics()
        {
            while (true)
            {
                while (!LevelManager.levelManager.IsPlayerCrash)
                {
                    yield return 0;
                }

                numberOfTimesUseCrashed++;
                if (OneLaneClearTuts.oneLaneClearTuts.doNearMissNoti.activeInHierarchy)
                {
                    OneLaneClearTuts.oneLaneClearTuts.doNearMissNoti.SetActive(false);
                }

                while (LevelManager.levelManager.IsPlayerCrash)
                {
                    yield return 0;
                }

                yield return 0;
            }
        }

        /// <summary>
        /// ClearLaneBtn handler: marks Step1 done, hides the prompt for the button and shows
        /// keepGoingObj unless Step2 is already complete.
        /// </summary>
        void buttonClickedTrans()
        {
            isStep1Complete = true;
            OneLaneClearTuts.oneLaneClearTuts.clickTransofmrerButton.SetActive(false);
            if (isStep1Complete && !isStep2Complete)
            {
                OneLaneClearTuts.oneLaneClearTuts.keepGoingObj.SetActive(true);
            }
        }

        private bool isPlayerActuallyCrashed;
        private bool isOutLastTime;


        IEnumerator TransformerCollision()
        {
            while (!Transformer.instance.isCrashOCcured)
            {
                yield return 0;
            }

            Time.timeScale = 1f;
            Time.fixedDeltaTime = previousScale;
            if (!isPlayerActuallyCrashed)
            {
                isOutLastTime = true;
                if (!isStep1Complete)
                {
                    StopCoroutine(runningStep);
                    runningStep = Step1();
                }
                else if (isStep1Complete && !isStep2Complete)
                {
                    StopCoroutine(runningStep);
                    runningStep = Step2();
                }
                else if (isStep2Complete && !isStep3Complete)
                {
                    StopCoroutine(runningStep);
                    runningStep = Step3();
                }

                isPlayerActuallyCrashed = true;
            }

            if (isPlayerActuallyCrashed)
            {
                isPlayerActuallyCrashed = false;

                yield return new WaitForSeconds(1f);
                StartCoroutine(runningStep);
            }
        }

        private IEnumerator TimerOfGameplay()
        {
            while (OneLaneClear.oneLaneClear.isClearLaneGoing)
            {
                if (OneLaneClear.oneLaneClear.timer - Time.time < 5)
                {
                }

                yield return 0;
            }

            yield return new WaitForSeconds(3);
            OneLaneClearTuts.oneLaneClearTuts.finishTutorials.SetActive(true);
            previousScale = Time.fixedDeltaTime;
            StartCoroutine(LerpToTimeScale(0.5f));
        }

        private bool isNearMiss;

        /// <summary>
        /// Fires once per Step1 run: it waits for the first near miss, then 0.1 s later slows time
        /// and shows step1NearMissOccured.
        /// </summary>
        private IEnumerator CheckNearMissesForStep1()
        {
            while (NearMissCalculator.nearMissCalculator.NearMisCacl <= 0)
            {
                yield return 0;
            }

            yield return new WaitForSeconds(0.1f);
            // Saved before each slow-down because ResetTimeScale in OneLaneClearTuts writes
            // previousScale back into Time.fixedDeltaTime.
            previousScale = Time.fixedDeltaTime;
            StartCoroutine(LerpToTimeScale(0.5f));

            OneLaneClearTuts.oneLaneClearTuts.step1NearMissOccured.SetActive(true);
            yield return 0;
        }

        /// <summary>
        /// Kept so Step1 can stop the speed prompt once five near misses are reached.
        /// </summary>
        private IEnumerator slowSPeedShowNotiCor;

        /// <summary>
        /// Speed prompt with a gap between thresholds: below 245 it shows slowSpeedNoti, then holds
        /// until speed reaches 260 before hiding it and showing doNearMissNoti. A speed of 250
        /// keeps the prompt up if it was shown and never triggers it if it was not, so values near
        /// one threshold do not toggle it every frame. The first check comes 3 s after start.
        /// </summary>
        private IEnumerator SlowSPeedShowNoti()
        {
            yield return new WaitForSeconds(3);
            while (true)
            {
                if (PlayerController.playerController.mSpeed < 245)
                {
                    if (!OneLaneClearTuts.oneLaneClearTuts.slowSpeedNoti.activeInHierarchy)
                    {
                        OneLaneClearTuts.oneLaneClearTuts.slowSpeedNoti.SetActive(true);
                    }

                    while (PlayerController.playerController.mSpeed < 260)
                    {
                        yield return 0;
                    }

                    OneLaneClearTuts.oneLaneClearTuts.slowSpeedNoti.SetActive(false);
                    OneLaneClearTuts.oneLaneClearTuts.doNearMissNoti.SetActive(true);
                }

                yield return 0;
            }
        }

        /// <summary>
        /// Counts Step1 spawn rounds in a row that produced no near miss; reset on any near miss
        /// and when the prompt is shown.
        /// </summary>
        int twoNonNearMisses;

        /// <summary>
        /// First stage: shows step1, slows time and spawns cars until NearMisCacl reaches 5, then
        /// shows the transformer button and keeps spawning background traffic until
        /// isStep1Complete. It then saves STEP_1 analytics, clears the crash count and starts
        /// Step2.
        /// </summary>
        IEnumerator Step1()
        {
            // Both scaled and real start times are kept; realtimeSinceStartup keeps counting while
            // timeScale is lowered.
            startRealTimeOfStep = Time.realtimeSinceStartup;
            startTimeOfStep = Time.time;

            yield return new WaitForSeconds(2f);
            OneLaneClearTuts.oneLaneClearTuts.step1.SetActive(true);
            previousScale = Time.fixedDeltaTime;
            StartCoroutine(LerpToTimeScale(0.5f));
            StartCoroutine(CheckNearMissesForStep1());
            int maxNearMissesTODo = 5;

            slowSPeedShowNotiCor = SlowSPeedShowNoti();
            StartCoroutine(slowSPeedShowNotiCor);

            while (NearMissCalculator.nearMissCalculator.NearMisCacl < maxNearMissesTODo)
            {
                // Adds a car with first argument 0 at 400 only when provideRnd(0, 10) returns more
                // than 6.
                bool isLeftSide = (RandomNumber.provideRnd(0, 10) > 6) ? true : false;

                if (isLeftSide)
                {
                    TrafficRedefined.trafficRedefined.SpawnCars(0, 400, true);
                }

                // Snapshot of the near-miss count taken before this round's car, compared once the
                // car arrives to tell whether the round scored.
                int nearMs = NearMissCalculator.nearMissCalculator.NearMisCacl;

                Transform car = TrafficRedefined.trafficRedefined.SpawnCars(2, 285, true);

                // Waits until the car is at most 50 units ahead of the player on z, or leaves
                // early once five near misses are reached so the outer loop can end.
                while ((car.position.z - PlayerController.playerController.myTransform.position.z) > 50)
                {
                    if (NearMissCalculator.nearMissCalculator.NearMisCacl >= maxNearMissesTODo)
                    {
                        break;
                    }

                    yield return 0;
                }

                // Example: a count of 2 before and 3 after means the round scored and the miss
                // streak is cleared; 2 before and 2 after adds to the streak.
                if (nearMs != NearMissCalculator.nearMissCalculator.NearMisCacl)
                {
                    twoNonNearMisses = 0;
                    if (OneLaneClearTuts.oneLaneClearTuts.doNearMissNoti.activeInHierarchy)
                    {
                        OneLaneClearTuts.oneLaneClearTuts.doNearMissNoti.SetActive(false);
                    }
                }
                else
                {
                    twoNonNearMisses++;
                    // Shows the near-miss prompt after two scoreless rounds in a row (streak above
                    // 1), but only while speed is above 250 and the prompt is not already visible.
                    if (twoNonNearMisses > 1 && PlayerController.playerController.mSpeed > 250f &&
                        !OneLaneClearTuts.oneLaneClearTuts.doNearMissNoti.activeInHierarchy)
                    {
                        twoNonNearMisses = 0;
                        OneLaneClearTuts.oneLaneClearTuts.doNearMissNoti.SetActive(true);
                    }
                }

                yield return 0;
            }

            if (OneLaneClearTuts.oneLaneClearTuts.doNearMissNoti.activeInHierarchy)
            {
                OneLaneClearTuts.oneLaneClearTuts.doNearMissNoti.SetActive(false);
            }

            // Stops the speed prompt so it no longer fires during the button stage.
            StopCoroutine(slowSPeedShowNotiCor);
            OneLaneClearTuts.oneLaneClearTuts.clickTransofmrerButton.SetActive(true);

            // Background traffic: four cars at randomized distances, then one car at 285 whose
            // first argument comes from provideRnd(0, 3); the next wave waits until that car is
            // within 100 units on z.
            while (!isStep1Complete)
            {
                TrafficRedefined.trafficRedefined.SpawnCars(0, RandomNumber.provideRnd(335, 350), false);
                TrafficRedefined.trafficRedefined.SpawnCars(1, RandomNumber.provideRnd(375, 400), false);
                TrafficRedefined.trafficRedefined.SpawnCars(2, RandomNumber.provideRnd(335, 350), false);
                TrafficRedefined.trafficRedefined.SpawnCars(0, RandomNumber.provideRnd(375, 400), false);

                Transform car = TrafficRedefined.trafficRedefined.SpawnCars(RandomNumber.provideRnd(0, 3), 285,
                    false);
                while ((car.position.z - PlayerController.playerController.myTransform.position.z) > 100)
                {
                    yield return 0;
                }

                yield return 0;
            }

            // Analytics for Step1 are saved before the crash counter is cleared for Step2.
            SaveAnalytics(STEP_1);
            numberOfTimesUseCrashed = 0;
            mainRoutinne = Step2();
            StartCoroutine(mainRoutinne);
            yield return 0;
        }

        /// <summary>
        /// Second stage: spawns background traffic until OneLaneClear starts its clear-lane run.
        /// While the run lasts, it spawns cars beside TrafficRedefined.clearLane and handles
        /// crashes by resetting the OneLaneClear timer. When the run ends it saves STEP_2
        /// analytics, shows finishTutorials, slows time after 10 s and waits for isStep2Complete
        /// before starting Step3.
        /// </summary>
        IEnumerator Step2()
        {
            startRealTimeOfStep = Time.realtimeSinceStartup;
            startTimeOfStep = Time.time;
            numberOfTimesUseCrashed = 0;
            while (!OneLaneClear.oneLaneClear.isClearLaneGoing)
            {
                TrafficRedefined.trafficRedefined.SpawnCars(0, RandomNumber.provideRnd(335, 350), false);
                TrafficRedefined.trafficRedefined.SpawnCars(1, RandomNumber.provideRnd(375, 400), false);
                TrafficRedefined.trafficRedefined.SpawnCars(2, RandomNumber.provideRnd(335, 350), false);
                TrafficRedefined.trafficRedefined.SpawnCars(0, RandomNumber.provideRnd(375, 400), false);
                Transform car = TrafficRedefined.trafficRedefined.SpawnCars(RandomNumber.provideRnd(0, 3), 285, false);
                while ((car.position.z - PlayerController.playerController.myTransform.position.z) > 100)
                {
                    yield return 0;
                }

                yield return 0;
            }

            while (OneLaneClear.oneLaneClear.isClearLaneGoing)
            {
                Transform car = null;
                // Spawns on the two values other than clearLane, at 285 and 350; car ends up
                // holding the second, farther car, so the wait below tracks it. For clearLane 1,
                // cars go to 0 and 2.
                switch (TrafficRedefined.trafficRedefined.clearLane)
                {
                    case 0:
                        car = TrafficRedefined.trafficRedefined.SpawnCars(1, 285, false);
                        car = TrafficRedefined.trafficRedefined.SpawnCars(2, 350, false);
                        break;
                    case 1:
                        car = TrafficRedefined.trafficRedefined.SpawnCars(0, 285, false);
                        car = TrafficRedefined.trafficRedefined.SpawnCars(2, 350, false);
                        break;
                    case 2:
                        car = TrafficRedefined.trafficRedefined.SpawnCars(0, 285, false);
                        car = TrafficRedefined.trafficRedefined.SpawnCars(1, 350, false);
                        break;
                }

                // Waits until the farther car is within 200 units. A crash meanwhile resets the
                // timer, waits 3 s, resets it again and swaps keepGoingObj for showRestartNoti.
                while ((car.position.z - PlayerController.playerController.myTransform.position.z) > 200)
                {
                    if (LevelManager.levelManager.IsPlayerCrash)
                    {
                        OneLaneClear.oneLaneClear.ResetTimer();
                        yield return new WaitForSeconds(3f);
                        OneLaneClear.oneLaneClear.ResetTimer();
                        OneLaneClearTuts.oneLaneClearTuts.keepGoingObj.SetActive(false);
                        OneLaneClearTuts.oneLaneClearTuts.showRestartNoti.SetActive(true);
                    }

                    yield return 0;
                }


                // Applies the same crash handling when a crash is still present after the car has
                // come within range.
                if (LevelManager.levelManager.IsPlayerCrash)
                {
                    OneLaneClear.oneLaneClear.ResetTimer();
                    yield return new WaitForSeconds(3f);
                    OneLaneClear.oneLaneClear.ResetTimer();
                    OneLaneClearTuts.oneLaneClearTuts.keepGoingObj.SetActive(false);
                    OneLaneClearTuts.oneLaneClearTuts.showRestartNoti.SetActive(true);
                }

                yield return 0;
            }

            // Hides the clear-lane UI once OneLaneClear reports the run over.
            UIManager.uiManager.clearLane.SetActive(false);
            yield return new WaitForSeconds(3f);
            SaveAnalytics(STEP_2);
            OneLaneClearTuts.oneLaneClearTuts.finishTutorials.SetActive(true);
            yield return new WaitForSeconds(10f);
            previousScale = Time.fixedDeltaTime;
            StartCoroutine(LerpToTimeScale(0.5f));
            while (!isStep2Complete)
            {
                yield return 0;
            }
            
            mainRoutinne = Step3();
            StartCoroutine(mainRoutinne);
            yield return 0;
        }

        /// <summary>
        /// Last stage: turns off isTuts on StreetLightManager and idles until isStep3Complete.
        /// </summary>
        IEnumerator Step3()
        {
            StreetLightManager.streetLightManager.isTuts = false;
            while (!isStep3Complete)
            {
                yield return 0;
            }

            yield return 0;
        }
    }
}
