using System.Collections.Generic;
using UnityEngine;

namespace Nordatia
{
    /// <summary>
    /// Counts near misses (a car passed close beside the rider) and turns them into power-up
    /// charges: nearMissesForClearLane make the lane-clear button usable, nearMissesForTransformer
    /// the transformer button. A power-up locks both buttons while it runs and spends its near
    /// misses when it ends (ReduceNEarMiss / ReduceTransformer).
    /// </summary>
    public class NearMissCalculator : MonoBehaviour
    {
        public static NearMissCalculator nearMissCalculator;

        /// <summary>
        /// Near misses banked for the power-ups.
        /// </summary>
        public int NearMisCacl;
        public int nearMissesForClearLane = 5;
        public int nearMissesForTransformer = 10;
        /// <summary>
        /// Largest sideways gap between rider and car that still counts; lanes are 7.5 apart.
        /// </summary>
        public float nearMissDistance = 6f;

        bool isPowerUpGoing;
        Dictionary<CarController, float> carsAhead = new Dictionary<CarController, float>();
        Dictionary<CarController, float> carsNow = new Dictionary<CarController, float>();

        void Awake()
        {
            nearMissCalculator = this;
        }

        void Start()
        {
            UpdateUI();
        }

        /// <summary>
        /// A near miss is a car that was ahead last frame and is level with or behind the rider
        /// now, less than nearMissDistance to the side. Not while crashed or shielded.
        /// </summary>
        void Update()
        {
            PlayerController player = PlayerController.playerController;
            LevelManager level = LevelManager.levelManager;
            bool counting = !level.isGameOver() && !level.isGameWon() && !level.IsPlayerCrash
                && !player.isTransformerGoing && !player.shieldGOing;
            Vector3 rider = player.myTransform.position;
            carsNow.Clear();
            for (int i = 0; i < player.DisableUnWantedObjects.Count; i++)
            {
                CarController car = player.DisableUnWantedObjects[i] as CarController;
                if (car == null || car.isExploded || !car.gameObject.activeInHierarchy)
                {
                    continue;
                }
                Vector3 at = (car.myChild != null ? car.myChild : car.myTransform).position;
                float dz = at.z - rider.z;
                float wasAhead;
                if (counting && dz <= 0f && carsAhead.TryGetValue(car, out wasAhead) && wasAhead > 0f
                    && Mathf.Abs(at.x - rider.x) < nearMissDistance)
                {
                    NearMiss();
                }
                carsNow[car] = dz;
            }
            Dictionary<CarController, float> swap = carsAhead;
            carsAhead = carsNow;
            carsNow = swap;
        }

        void NearMiss()
        {
            NearMisCacl++;
            LevelStatsCounter.levelStatsCounter.NearMissCounter++;
            UIManager.uiManager.nearMissTextTM.text = LevelStatsCounter.levelStatsCounter.NearMissCounter.ToString();
            // Re-enabling the counter object replays its pop-up animation.
            UIManager.uiManager.nearMissCounterAnim.SetActive(false);
            UIManager.uiManager.nearMissCounterAnim.SetActive(true);
            Debug.Log("Near miss " + LevelStatsCounter.levelStatsCounter.NearMissCounter);
            UpdateUI();
        }

        /// <summary>
        /// A power-up starts (true: transformer, false: lane clear). The lane clear counts itself
        /// in LevelStatsCounter.powerUpCounter; the transformer is counted here.
        /// </summary>
        public void UpdateCtr(bool isTransformer)
        {
            isPowerUpGoing = true;
            if (isTransformer)
            {
                LevelStatsCounter.levelStatsCounter.powerUpCounter++;
            }
            Debug.Log(isTransformer ? "Transformer started (" + PlayerController.playerController.myBikeName + ")"
                : "Lane clear started (lane " + TrafficRedefined.trafficRedefined.clearLane + ")");
            UpdateUI();
        }

        public void ReduceTransformer()
        {
            Debug.Log("Transformer done, " + nearMissesForTransformer + " near misses spent");
            Spend(nearMissesForTransformer);
        }

        public void ReduceNEarMiss()
        {
            Debug.Log("Lane clear done, " + nearMissesForClearLane + " near misses spent");
            Spend(nearMissesForClearLane);
        }

        void Spend(int nearMisses)
        {
            NearMisCacl = Mathf.Max(0, NearMisCacl - nearMisses);
            isPowerUpGoing = false;
            UpdateUI();
        }

        /// <summary>
        /// Fills, charge counts and the two power-up buttons from the banked near misses.
        /// </summary>
        public void UpdateUI()
        {
            UIManager ui = UIManager.uiManager;
            ui.NearMissFiller.fillAmount = Mathf.Clamp01((float)NearMisCacl / nearMissesForClearLane);
            ui.TransformerFiller.fillAmount = Mathf.Clamp01((float)NearMisCacl / nearMissesForTransformer);
            ui.OneLaneClearCtrTxt.text = (NearMisCacl / nearMissesForClearLane).ToString();
            ui.transformerPowerupCtrTxt.text = (NearMisCacl / nearMissesForTransformer).ToString();
            ui.ClearLaneBtn.interactable = !isPowerUpGoing && NearMisCacl >= nearMissesForClearLane;
            ui.TransformerBtn.interactable = !isPowerUpGoing && NearMisCacl >= nearMissesForTransformer;
        }
    }
}
