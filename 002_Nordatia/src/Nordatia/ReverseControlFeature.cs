using System.Collections.Generic;
using MovementEffects;
using UnityEngine;

namespace Nordatia
{
    /// <summary>
    /// Reverse-control periods: a lightning strike flips the steering and traffic switches to its
    /// reverse waves until the countdown runs out. It sits, disabled, on the LevelDataLoader
    /// object in every level; LevelDataLoader.Start enables it when the level has reverse controls
    /// or the reverse tutorial.
    /// </summary>
    public class ReverseControlFeature : MonoBehaviour
    {
        /// <summary>
        /// Set in Awake, which runs while the component is still disabled, because traffic and
        /// the dog read the flags in every level.
        /// </summary>
        public static ReverseControlFeature reverseControl;

        public bool isReverCOntrol;
        public bool trafficInReverse;
        /// <summary>
        /// Freezes the countdown (the tutorial sets it while the player is crashed).
        /// </summary>
        public bool isPause;
        /// <summary>
        /// A request for the next period; Update consumes it.
        /// </summary>
        public bool isActivateReverse;

        /// <summary>
        /// Length of one period in game seconds.
        /// </summary>
        public float reverseTime = 15f;

        float timeLeft;
        bool isTuts;
        CoroutineHandle spawnCoro;

        void Awake()
        {
            reverseControl = this;
        }

        void Start()
        {
            LevelData data = LevelDataLoader.levelDataLoader.myLevelData;
            isTuts = data.isTutorial && data.tutorials.ReverseTutorial;
            if (!isTuts && data.featuresData.maxReverseControls > 0)
            {
                spawnCoro = Timing.RunCoroutine(SpawnReverse(data.featuresData));
            }
        }

        void OnDisable()
        {
            Timing.KillCoroutines(spawnCoro);
        }

        /// <summary>
        /// Gives the current period its full length again.
        /// </summary>
        public void ResetTimer()
        {
            timeLeft = reverseTime;
        }

        public void ActivateReverseForTutorials()
        {
            StartReverse();
        }

        /// <summary>
        /// Waits for the level's start fraction, then starts up to maxReverseControls periods,
        /// each when the spawn curve is above 0.5 and no helicopter, transformer or crash is
        /// going on, with a 6-8 s gap after each.
        /// </summary>
        IEnumerator<float> SpawnReverse(LevelData_features features)
        {
            int counter = features.maxReverseControls;
            while (features.startTimerOfReverseControls >= LevelManager.levelManager.PercentageOfGamePlayCOmpleted())
            {
                yield return Timing.WaitForSeconds(1f);
            }
            while (counter > 0)
            {
                while (features.reverseSpawnController.Evaluate(LevelManager.levelManager.PercentageOfGamePlayCOmpleted()) <= 0.5f
                    || LevelManager.levelManager.isGameOver() || LevelManager.levelManager.isGameWon()
                    || LevelManager.levelManager.IsPlayerCrash || PlayerController.playerController.isTransformerGoing
                    || (HelicopterFeature.heliLevel != null && HelicopterFeature.heliLevel.heliGoing))
                {
                    yield return Timing.WaitForSeconds(0.5f);
                }
                counter--;
                StartReverse();
                while (isReverCOntrol)
                {
                    yield return 0f;
                }
                yield return Timing.WaitForSeconds(RandomNumber.provideRnd(6f, 8f));
            }
        }

        void StartReverse()
        {
            if (isReverCOntrol)
            {
                ResetTimer();
                return;
            }
            isReverCOntrol = true;
            trafficInReverse = true;
            ResetTimer();
            PlayerController.playerController.ActivateReverControl();
            PlayerController.playerController.ActivateELectric(true);
            UIManager.uiManager.ReverseShockPanel.SetActive(true);
            UpdateUI();
        }

        /// <summary>
        /// In the tutorial every finished period completes the current step.
        /// </summary>
        void EndReverse()
        {
            isReverCOntrol = false;
            trafficInReverse = false;
            UIManager.uiManager.ReverseShockPanel.SetActive(false);
            if (isTuts)
            {
                ReverseControlTutorials.reverSeControlTutorials.StepCOmplete();
            }
            PlayerController.playerController.DIsableReverse();
            myFollowCam.MyFollow.ScreenDistort(false);
        }

        void UpdateUI()
        {
            UIManager.uiManager.reverseControlTimerTM.text = Mathf.CeilToInt(timeLeft).ToString();
            UIManager.uiManager.reverseShockSliderAsImage.fillAmount = timeLeft / reverseTime;
        }

        void Update()
        {
            if (LevelManager.levelManager.isGameOver() || LevelManager.levelManager.isGameWon())
            {
                return;
            }
            if (isActivateReverse)
            {
                isActivateReverse = false;
                StartReverse();
            }
            // The countdown stands still while paused or crashed, so a period is never used up
            // while the player cannot steer.
            if (!isReverCOntrol || isPause || LevelManager.levelManager.IsPlayerCrash)
            {
                return;
            }
            timeLeft -= Time.deltaTime;
            UpdateUI();
            if (timeLeft <= 0f)
            {
                EndReverse();
            }
        }
    }
}
