/*
 * Runs the daily reward check for this component: Start does one hours or minutes status check,
 * then every two seconds flips isUpdateDRS while DRSOBj is inactive in the hierarchy. Update
 * re-runs the check whenever that flag or isDRSBoxOpen is set, then clears the flag, and every
 * result is broadcast through the static DailyRewardOccuredEvn event.
 */
using System;
using UnityEngine;
using System.Runtime.Serialization.Formatters.Binary;

namespace Nordatia
{
    public class DailyRewardAdaptor : DailyRewardController
    {
        /// <summary>
        /// Starts with an empty delegate, so raising it never needs a null check, even when nothing
        /// has subscribed.
        /// </summary>
        public static event Action<DRS_Messanger> DailyRewardOccuredEvn = delegate { };
        public static DailyRewardAdaptor dailyRewardAdaptor;
        public GameObject DRSOBj;
        public bool isUpdateDRS { get; set; }
        public bool isDRSBoxOpen { get; set; }
        public string DRS_name;

        static Action<DRS_Messanger> aaz;

        #region "StartBaky"

        public override void Awake()
        {
            base.Awake();
            // Assigned after base.Awake, so the saved record is already loaded when other code
            // reaches this static instance.
            dailyRewardAdaptor = this;

        }
        #endregion

        #region "MYFUNCS"
        public override string getDRS_Name()
        {
            return DRS_name;
        }
        void Start()
        {
            if (myDrsState == DRS_State.Hours)
                CheckStatusInHours();
            else
                CheckStatusInMinutes();

            // First call comes after two seconds and then every two seconds; OnDisable cancels it.
            InvokeRepeating("UpdateDRSSys", 2,2);


        }

        void UpdateDRSSys()
        {
            if(!DRSOBj.activeInHierarchy)
            {
                isUpdateDRS = !isUpdateDRS;
            }
        }

        void OnDisable()
        {
            CancelInvoke();
        }
        public override void DailyRewardOccured(DRS_Messanger drsMsg)
        {

            DailyRewardOccuredEvn(drsMsg);
        }

        public override void Update()
        {
            if (isUpdateDRS || isDRSBoxOpen)
            {
                if (myDrsState == DRS_State.Hours)
                    CheckStatusInHours();
                else
                    CheckStatusInMinutes();
                isUpdateDRS = false;
            }
        }
        #endregion
    }
}
