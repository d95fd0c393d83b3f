/*
 * Runs a reverse-control tutorial as a chain of five stage coroutines held in runningStep. Each
 * stage spawns scripted traffic and waits for its completion flag, and StepCOmplete sets these
 * flags one per call. After reverse control turns on, each stage starts
 * InrReverseShockCrashChecker, which on a crash stops the stage and prepares a fresh run of it,
 * then starts that run once the crash is over. The fresh run sees isOutLastTime and takes a
 * restart path that resets the ReverseControlFeature timer and shows a restart prompt. Prompts
 * come from ReverseTutsUI, and previousScale is saved before each slow-down so
 * ReverseTutsUI.ResetTimeScale can restore fixedDeltaTime.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Nordatia
{
    public class ReverseControlTutorials : TutorialsBase
    {
        /// <summary>
        /// Set in Awake; ReverseTutsUI reaches previousScale and stopLerpingScale through it.
        /// </summary>
        public static ReverseControlTutorials reverSeControlTutorials;

        private void Awake()
        {
            reverSeControlTutorials = this;
        }

        /// <summary>
        /// The current crash checker, stored so a stage can stop that exact instance when it
        /// finishes or restarts.
        /// </summary>
        IEnumerator reverseShockCrashChkr;
        /// <summary>
        /// Shared by all stages: once true, restarts show UsualRestart instead of step1Restart and
        /// skip the slow-down, so the longer restart prompt appears only once for the whole
        /// tutorial.
        /// </summary>
        public bool isAlreadyCrashed;

        /// <summary>
        /// The most recently spawned car, watched by Step2 through Step5 for its distance to the
        /// player.
        /// </summary>
        private Transform car;
        private List<Transform> cars = new List<Transform>();

        // Start is called before the first frame update
        void Start()
        {
            runningStep = Step1();
            StartCoroutine(runningStep);
        }

        /// <summary>
        /// Set while the checker is handling a crash, so the restart logic runs once per crash even
        /// though the loop runs every frame.
        /// </summary>
        private bool isPlayerActuallyCrashed { get; set; }
        /// <summary>
        /// Set by the checker when a stage is restarted; each stage reads it to choose the restart
        /// path and later clears it.
        /// </summary>
        private bool isOutLastTime { get; set; }

        /// <summary>
        /// Completes only the first unfinished stage on each call: the first call sets
        /// isStep1Complete and the third sets isStep3Complete; after the fifth, calls change
        /// nothing.
        /// </summary>
        public void StepCOmplete()
        {
            if (!isStep1Complete)
            {
                isStep1Complete = true;
            }
            else if (isStep1Complete && !isStep2Complete)
            {
                isStep2Complete = true;
            }
            else if (isStep2Complete && !isStep3Complete)
            {
                isStep3Complete = true;
            }
            else if (isStep3Complete && !isStep4Complete)
            {
                isStep4Complete = true;
            }
            else if (isStep4Complete && !isStep5Complete)
            {
                isStep5Complete = true;
            }
        }

        /// <summary>
        /// Completion flags, checked in order by StepCOmplete and by the crash checker to find the
        /// current stage.
        /// </summary>
        private bool isStep1Complete { get; set; }
        private bool isStep2Complete { get; set; }
        private bool isStep3Complete { get; set; }
        private bool isStep4Complete { get; set; }
        private bool isStep5Complete { get; set; }
        private bool isStep6Complete { get; set; }

        /// <summary>
        /// Watches one attempt for a crash. It waits for IsPlayerCrash and restores normal time.
        /// While the crash lasts and reverse control is on, it stops the running stage once, pauses
        /// and resets ReverseControlFeature, and puts a new run of the first unfinished stage into
        /// runningStep. When the crash ends, it unpauses the feature and starts that run. A crash
        /// while isReverCOntrol is false skips the loop, and the checker ends without restarting
        /// anything.
        /// </summary>
        IEnumerator InrReverseShockCrashChecker()
        {
            while (!LevelManager.levelManager.IsPlayerCrash)
            {
                yield return 0;
            }

            // Undoes any slow-down from LerpToTimeScale, restoring fixedDeltaTime from the value
            // saved before it.
            Time.timeScale = 1f;
            Time.fixedDeltaTime = previousScale;
            while (LevelManager.levelManager.IsPlayerCrash && ReverseControlFeature.reverseControl.isReverCOntrol)
            {
                if (!isPlayerActuallyCrashed)
                {
                    isOutLastTime = true;
                    ReverseControlFeature.reverseControl.isPause = true;
                    ReverseControlFeature.reverseControl.ResetTimer();
                    // Example: with stages 1 and 2 done and stage 3 not done, Step3 is stopped and
                    // a new Step3 enumerator is made. A C# iterator cannot be reset to its start,
                    // so restarting needs a new one.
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
                    else if (isStep3Complete && !isStep4Complete)
                    {
                        StopCoroutine(runningStep);
                        runningStep = Step4();
                    }
                    else if (isStep4Complete && !isStep5Complete)
                    {
                        StopCoroutine(runningStep);
                        runningStep = Step5();
                    }

                    isPlayerActuallyCrashed = true;
                }

                yield return 0;
            }

            if (isPlayerActuallyCrashed)
            {
                isPlayerActuallyCrashed = false;

                StopCoroutine(reverseShockCrashChkr);
                ReverseControlFeature.reverseControl.isPause = false;
                StartCoroutine(runningStep);
            }
        }

        /// <summary>
        /// First stage. A normal run waits 3 s and activates reverse for tutorials; a restart run
        /// resets the feature timer and shows a restart prompt. Both then wait for reverse control,
        /// start a crash checker and wait for isStep1Complete before showing step1Finish and
        /// starting Step2.
        /// </summary>
        IEnumerator Step1()
        {
            if (!isOutLastTime)
            {
                yield return new WaitForSeconds(3);
                ReverseControlFeature.reverseControl.ActivateReverseForTutorials();
            }
            else
            {
                ReverseControlFeature.reverseControl.ResetTimer();

                // The first crash of the whole tutorial shows step1Restart with a slow-down; later
                // crashes show UsualRestart.
                if (!isAlreadyCrashed)
                {
                    ReverseTutsUI.reverseTutsUi.step1Restart.SetActive(true);
                    previousScale = Time.fixedDeltaTime;
                    StartCoroutine(LerpToTimeScale(0.5f));
                    isAlreadyCrashed = true;
                }
                else
                {
                    ReverseTutsUI.reverseTutsUi.UsualRestart.SetActive(true);
                }
            }

            while (!ReverseControlFeature.reverseControl.isReverCOntrol)
            {
                yield return 0;
            }

            if (!isOutLastTime)
            {
                ReverseTutsUI.reverseTutsUi.step1.SetActive(true);
                previousScale = Time.fixedDeltaTime;
                StartCoroutine(LerpToTimeScale(0.5f));
            }


            // Started only after reverse control is on, so this run does not watch crashes that
            // happen before that.
            reverseShockCrashChkr = InrReverseShockCrashChecker();
            StartCoroutine(reverseShockCrashChkr);

            if (!isOutLastTime)
            {
                yield return new WaitForSeconds(5f);
            }
            else
            {
                // Cleared here so the next crash can set it again for the next restart.
                isOutLastTime = false;
            }
            
            while (!isStep1Complete)
            {
                yield return 0;
            }

            yield return new WaitForSeconds(1f);
            
            // step1 is shown above only on a normal run, so a restarted run turns it on here
            // alongside step1Finish.
            if (!ReverseTutsUI.reverseTutsUi.step1.activeInHierarchy)
            {
                ReverseTutsUI.reverseTutsUi.step1.SetActive(true);
            }
            
            ReverseTutsUI.reverseTutsUi.step1Finish.SetActive(true);
            // Stopped before moving on so it does not react to crashes between stages; Step2
            // starts its own checker.
            StopCoroutine(reverseShockCrashChkr);
            runningStep = Step2();
            StartCoroutine(runningStep);
        }

        /// <summary>
        /// Second stage: a normal run enables reverse after 4 s, and a restart run takes the same
        /// restart path as Step1. It then sends a timed sequence of cars and waits for
        /// isStep2Complete before starting Step3.
        /// </summary>
        IEnumerator Step2()
        {
            if (!isOutLastTime)
            {
                yield return new WaitForSeconds(4);
                ReverseControlFeature.reverseControl.isActivateReverse = true;
            }
            else
            {
                ReverseControlFeature.reverseControl.ResetTimer();

                if (!isAlreadyCrashed)
                {
                    ReverseTutsUI.reverseTutsUi.step1Restart.SetActive(true);
                    previousScale = Time.fixedDeltaTime;
                    StartCoroutine(LerpToTimeScale(0.5f));
                    isAlreadyCrashed = true;
                }
                else
                {
                    ReverseTutsUI.reverseTutsUi.UsualRestart.SetActive(true);
                }
            }

            while (!ReverseControlFeature.reverseControl.isReverCOntrol)
            {
                yield return 0;
            }


            reverseShockCrashChkr = InrReverseShockCrashChecker();
            StartCoroutine(reverseShockCrashChkr);

            // Lead-in before traffic: 3.5 s on a normal run, 1 s after a restart.
            if (!isOutLastTime)
            {
                yield return new WaitForSeconds(3.5f);
            }
            else
            {
                isOutLastTime = false;
                yield return new WaitForSeconds(1f);
            }

            car = TrafficRedefined.trafficRedefined.SpawnCars(1, 285, false);
            // Waits until the first car is within 10 units on z, then pauses 3 s if speed is above
            // 230 and 2.5 s otherwise.
            while ((car.position.z - PlayerController.playerController.myTransform.position.z) > 10)
            {
                yield return 0;
            }

            if (PlayerController.playerController.mSpeed > 230)
            {
                yield return new WaitForSeconds(3f);
            }
            else
            {
                yield return new WaitForSeconds(2.5f);
            }

            // Four cars follow, with first arguments 1, 2, 0 and 1, each spawned only after the
            // previous one is within 120 units.
            car = TrafficRedefined.trafficRedefined.SpawnCars(1, 285, false);
            while ((car.position.z - PlayerController.playerController.myTransform.position.z) > 120)
            {
                yield return 0;
            }

            car = TrafficRedefined.trafficRedefined.SpawnCars(2, 285, false);
            while ((car.position.z - PlayerController.playerController.myTransform.position.z) > 120)
            {
                yield return 0;
            }

            car = TrafficRedefined.trafficRedefined.SpawnCars(0, 285, false);
            while ((car.position.z - PlayerController.playerController.myTransform.position.z) > 120)
            {
                yield return 0;
            }

            car = TrafficRedefined.trafficRedefined.SpawnCars(1, 285, false);
            while ((car.position.z - PlayerController.playerController.myTransform.position.z) > 120)
            {
                yield return 0;
            }

            while (!isStep2Complete)
            {
                yield return 0;
            }

            yield return new WaitForSeconds(1f);
            StopCoroutine(reverseShockCrashChkr);
            runningStep = Step3();
            StartCoroutine(runningStep);
        }

        /// <summary>
        /// Third stage: shows step3UI on a normal run and follows Step2's pattern, except that
        /// later waves spawn two cars at once. When isStep3Complete is set, it shows FinishTutsUI
        /// and slows time; it does not start another stage.
        /// </summary>
        IEnumerator Step3()
        {
            if (!isOutLastTime)
            {
                ReverseTutsUI.reverseTutsUi.step3UI.SetActive(true);
                yield return new WaitForSeconds(4);
                ReverseControlFeature.reverseControl.isActivateReverse = true;
            }
            else
            {
                ReverseControlFeature.reverseControl.ResetTimer();

                if (!isAlreadyCrashed)
                {
                    ReverseTutsUI.reverseTutsUi.step1Restart.SetActive(true);
                    previousScale = Time.fixedDeltaTime;
                    StartCoroutine(LerpToTimeScale(0.5f));
                    isAlreadyCrashed = true;
                }
                else
                {
                    ReverseTutsUI.reverseTutsUi.UsualRestart.SetActive(true);
                }
            }

            while (!ReverseControlFeature.reverseControl.isReverCOntrol)
            {
                yield return 0;
            }
            
            reverseShockCrashChkr = InrReverseShockCrashChecker();
            StartCoroutine(reverseShockCrashChkr);

            if (!isOutLastTime)
            {
                yield return new WaitForSeconds(3.5f);
            }
            else
            {
                isOutLastTime = false;
                yield return new WaitForSeconds(1f);
            }
            
            car = TrafficRedefined.trafficRedefined.SpawnCars(1, 285, false);
            while ((car.position.z - PlayerController.playerController.myTransform.position.z) > 10)
            {
                yield return 0;
            }

            if (PlayerController.playerController.mSpeed > 230)
            {
                yield return new WaitForSeconds(3f);
            }
            else
            {
                yield return new WaitForSeconds(2.5f);
            }

            car = TrafficRedefined.trafficRedefined.SpawnCars(1, 285, false);
            while ((car.position.z - PlayerController.playerController.myTransform.position.z) > 120)
            {
                yield return 0;
            }

            // With two cars per wave, car keeps the second one, so the wait tracks that car; both
            // cars are spawned at 285.
            car = TrafficRedefined.trafficRedefined.SpawnCars(1, 285, false);
            car = TrafficRedefined.trafficRedefined.SpawnCars(2, 285, false);
            while ((car.position.z - PlayerController.playerController.myTransform.position.z) > 120)
            {
                yield return 0;
            }

            car = TrafficRedefined.trafficRedefined.SpawnCars(0, 285, false);
            car = TrafficRedefined.trafficRedefined.SpawnCars(1, 285, false);
            while ((car.position.z - PlayerController.playerController.myTransform.position.z) > 120)
            {
                yield return 0;
            }

            car = TrafficRedefined.trafficRedefined.SpawnCars(2, 285, false);
            car = TrafficRedefined.trafficRedefined.SpawnCars(1, 285, false);
            while ((car.position.z - PlayerController.playerController.myTransform.position.z) > 120)
            {
                yield return 0;
            }

            while (!isStep3Complete)
            {
                yield return 0;
            }

            yield return new WaitForSeconds(2f);
            StopCoroutine(reverseShockCrashChkr);
            ReverseTutsUI.reverseTutsUi.FinishTutsUI.SetActive(true);
            previousScale = Time.fixedDeltaTime;
            StartCoroutine(LerpToTimeScale(0.5f));
        }

        /// <summary>
        /// Fourth stage. Its restart path stops any previous checker and clears isOutLastTime
        /// itself, and the new checker starts before reverse control is on. After a 1 s delay it
        /// spawns random traffic for 12 s, then waits for isStep4Complete and starts Step5.
        /// </summary>
        IEnumerator Step4()
        {
            if (!isOutLastTime)
            {
                ReverseTutsUI.reverseTutsUi.step4UI.SetActive(true);
                yield return new WaitForSeconds(4);
                ReverseControlFeature.reverseControl.isActivateReverse = true;
            }
            else
            {
                // Stops the old checker only if one has been created.
                if (!ReferenceEquals(reverseShockCrashChkr, null))
                {
                    StopCoroutine(reverseShockCrashChkr);
                }

                ReverseControlFeature.reverseControl.ResetTimer();

                isOutLastTime = false;

                if (!isAlreadyCrashed)
                {
                    ReverseTutsUI.reverseTutsUi.step1Restart.SetActive(true);
                    previousScale = Time.fixedDeltaTime;
                    StartCoroutine(LerpToTimeScale(0.5f));
                    isAlreadyCrashed = true;
                }
                else
                {
                    ReverseTutsUI.reverseTutsUi.UsualRestart.SetActive(true);
                }
            }

            reverseShockCrashChkr = InrReverseShockCrashChecker();
            StartCoroutine(reverseShockCrashChkr);

            while (!ReverseControlFeature.reverseControl.isReverCOntrol)
            {
                yield return 0;
            }

            yield return new WaitForSeconds(1f);
            

            // The deadline is in scaled game time: with Time.time at 30, new waves spawn until 42.
            // A wave that is already waiting finishes first, and slow motion stretches the period
            // in real time.
            float timerT = Time.time + 12;

            while (timerT > Time.time)
            {
                int randomNumber = RandomNumber.provideRnd(0, 3);

                Transform car = TrafficRedefined.trafficRedefined.SpawnCars(randomNumber, 285, false);
                
                
                // When provideRnd(0, 10) returns above 6, an extra car is added at provideRnd(285,
                // 350). Its first argument depends on randomNumber: for 0 it comes from
                // provideRnd(1, 3), for 1 it is 0, and for 2 it comes from provideRnd(0, 2).
                bool isLeftSide = (RandomNumber.provideRnd(0, 10) > 6) ? true : false;
                
                if (isLeftSide)
                {
                    switch (randomNumber) 
                    {
                        case 0:
                            TrafficRedefined.trafficRedefined.SpawnCars(RandomNumber.provideRnd(1, 3), 
                                RandomNumber.provideRnd(285, 350),false);
                            break;
                        case 1:
                            TrafficRedefined.trafficRedefined.SpawnCars(0, 
                                RandomNumber.provideRnd(285, 350),false);
                            break;
                        case 2:
                            TrafficRedefined.trafficRedefined.SpawnCars(RandomNumber.provideRnd(0, 2), 
                                RandomNumber.provideRnd(285, 350),false);
                            break;
                            
                    }
                }

                while ((car.position.z - PlayerController.playerController.myTransform.position.z) > 100)
                {
                    yield return 0;
                }

                yield return 0;
            }

            while (!isStep4Complete)
            {
                yield return 0;
            }

            yield return new WaitForSeconds(2f);
            StopCoroutine(reverseShockCrashChkr);
            runningStep = Step5();
            StartCoroutine(runningStep);
        }

        /// <summary>
        /// Fifth stage: like Step4, except that the checker starts after reverse control is on,
        /// traffic runs for 14 s after a 2 s wait, and the extra car is spawned before the main
        /// one. Once isStep5Complete is set, it shows FinishTutsUI and slows time.
        /// </summary>
        IEnumerator Step5()
        {
            if (!isOutLastTime)
            {
                ReverseTutsUI.reverseTutsUi.step5UI.SetActive(true);
                yield return new WaitForSeconds(4);
                ReverseControlFeature.reverseControl.isActivateReverse = true;
            }
            else
            {
                if (!ReferenceEquals(reverseShockCrashChkr, null))
                {
                    StopCoroutine(reverseShockCrashChkr);
                }

                isOutLastTime = false;
                ReverseControlFeature.reverseControl.ResetTimer();
                if (!isAlreadyCrashed)
                {
                    
                    ReverseTutsUI.reverseTutsUi.step1Restart.SetActive(true);
                    previousScale = Time.fixedDeltaTime;
                    StartCoroutine(LerpToTimeScale(0.5f));
                    isAlreadyCrashed = true;
                }
                else
                {
                    ReverseTutsUI.reverseTutsUi.UsualRestart.SetActive(true);
                }
            }

            while (!ReverseControlFeature.reverseControl.isReverCOntrol)
            {
                yield return 0;
            }

            reverseShockCrashChkr = InrReverseShockCrashChecker();
            StartCoroutine(reverseShockCrashChkr);
            yield return new WaitForSeconds(2);

            float timerT = Time.time + 14;

            while (timerT > Time.time)
            {
                int randomNumber = RandomNumber.provideRnd(0, 3);

                bool isLeftSide = (RandomNumber.provideRnd(0, 10) > 6) ? true : false;
                
                if (isLeftSide)
                {
                    switch (randomNumber) 
                    {
                        case 0:
                            TrafficRedefined.trafficRedefined.SpawnCars(RandomNumber.provideRnd(1, 3), 
                                RandomNumber.provideRnd(285, 350),false);
                            break;
                        case 1:
                            TrafficRedefined.trafficRedefined.SpawnCars(0, 
                                RandomNumber.provideRnd(285, 350),false);
                            break;
                        case 2:
                            TrafficRedefined.trafficRedefined.SpawnCars(RandomNumber.provideRnd(0, 2), 
                                RandomNumber.provideRnd(285, 350),false);
                            break;
                            
                    }
                }
                
                Transform car = TrafficRedefined.trafficRedefined.SpawnCars(randomNumber, 285, false);
                while ((car.position.z - PlayerController.playerController.myTransform.position.z) > 100)
                {
                    yield return 0;
                }

                yield return 0;
            }

            while (!isStep5Complete)
            {
                yield return 0;
            }

            yield return new WaitForSeconds(2f);
            StopCoroutine(reverseShockCrashChkr);
            ReverseTutsUI.reverseTutsUi.FinishTutsUI.SetActive(true);
            previousScale = Time.fixedDeltaTime;
            StartCoroutine(LerpToTimeScale(0.5f));
        }
    }
}
