using System.Collections;
using UnityEngine;

namespace Nordatia
{
    /// <summary>
    /// Transformer tutorial, added by TutorialManager. Step 1: near misses on marked cars until
    /// the transformer is charged, then the player presses the transformer button. Step 2: the
    /// flight (24 s in this tutorial) is flown to its end; a crash in the air replays the flight
    /// (MainBoyTransform.CrashingTuts reports it through isCrashTrans). Then the level is won.
    /// </summary>
    public class TransformerTutorials : TutorialsBase
    {
        public static TransformerTutorials transformerTutorials;

        /// <summary>
        /// Read by CarController.PlayArrow: the near-miss arrows show only during step 1.
        /// </summary>
        public bool isStep1Complete;
        public bool isStep2Complete;

        void Awake()
        {
            transformerTutorials = this;
        }

        void Start()
        {
            UIManager.uiManager.TransformerBtn.onClick.AddListener(TransformerClicked);
            runningStep = Step1();
            StartCoroutine(runningStep);
            StartCoroutine(CountCrashes());
        }

        /// <summary>
        /// The transformer crashed in the air; the flight is restarted by the transformer itself.
        /// </summary>
        public void isCrashTrans()
        {
            numberOfTimesUseCrashed++;
            Debug.Log("Transformer tutorial: crashed in the air, flight restarts");
        }

        void TransformerClicked()
        {
            if (isStep1Complete)
            {
                return;
            }
            isStep1Complete = true;
            stopLerpingScale = true;
            Time.timeScale = 1f;
            Time.fixedDeltaTime = previousScale;
        }

        /// <summary>
        /// One count per crash on the bike, however many frames it lasts.
        /// </summary>
        IEnumerator CountCrashes()
        {
            while (true)
            {
                while (!LevelManager.levelManager.IsPlayerCrash)
                {
                    yield return null;
                }
                numberOfTimesUseCrashed++;
                while (LevelManager.levelManager.IsPlayerCrash)
                {
                    yield return null;
                }
            }
        }

        IEnumerator Step1()
        {
            startRealTimeOfStep = Time.realtimeSinceStartup;
            startTimeOfStep = Time.time;
            numberOfTimesUseCrashed = 0;
            yield return new WaitForSeconds(2f);

            // NearMissCalculator makes the button usable once enough near misses are banked (and
            // locks it again as soon as the transformer starts).
            while (!UIManager.uiManager.TransformerBtn.interactable && !isStep1Complete)
            {
                // A marked car in a side lane, spawned only when the last one is nearly level.
                int lane = RandomNumber.provideRnd(0, 2) == 0 ? 0 : 2;
                Transform car = TrafficRedefined.trafficRedefined.SpawnCars(lane, 285, true);
                while (car != null && car.position.z - PlayerController.playerController.myTransform.position.z > 50
                    && !UIManager.uiManager.TransformerBtn.interactable && !isStep1Complete)
                {
                    yield return null;
                }
                while (LevelManager.levelManager.IsPlayerCrash)
                {
                    yield return null;
                }
                yield return null;
            }

            // "Press the transformer": time slows until the button is pressed.
            if (!isStep1Complete)
            {
                previousScale = Time.fixedDeltaTime;
                StartCoroutine(LerpToTimeScale(0.5f));
            }
            while (!isStep1Complete)
            {
                yield return null;
            }
            SaveAnalytics(STEP_1);
            runningStep = Step2();
            StartCoroutine(runningStep);
        }

        IEnumerator Step2()
        {
            startRealTimeOfStep = Time.realtimeSinceStartup;
            startTimeOfStep = Time.time;
            numberOfTimesUseCrashed = 0;
            while (!PlayerController.playerController.isTransformerGoing)
            {
                yield return null;
            }
            // Traffic to smash through while flying.
            TrafficRedefined.trafficRedefined.pauseFOrMoment = false;
            while (PlayerController.playerController.isTransformerGoing)
            {
                yield return null;
            }
            TrafficRedefined.trafficRedefined.pauseFOrMoment = true;
            isStep2Complete = true;
            SaveAnalytics(STEP_2);
            yield return new WaitForSeconds(3f);
            TutorialManager.tutorialManager.transofmrerTutorial.SetActive(false);
            LevelManager.levelManager.GameWonByFinishLine(LevelManager.GameOverTypes.TransformerTuts);
        }
    }
}
