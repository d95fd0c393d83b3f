/*
 * Drives one day's button in the daily reward box. While enabled, it listens to
 * DailyRewardAdaptor's reward event and sets the button and label to claimable, claimed, or a
 * countdown, by comparing each message with this slot's Days value and the shared
 * DRS.isRewardForDayClaimed array. GetReward runs the matching RewardForDay method, which adds
 * coins or bones to the saved data, saves, refreshes the UI, marks the day claimed in DRS, pushes
 * DRS back through UpdateDRS and logs a GameAnalytics resource event. That same method is kept in
 * currentRewardRan so RunDRSAD can pass it to the ads code.
 */
using UnityEngine;
using TMPro;
using System;
using UnityEngine.UI;
namespace Nordatia
{
    public class RewardListenr : MonoBehaviour
    {

        public TextMeshProUGUI myText;
        public Button myButton;
        /// <summary>
        /// Cast to int, this indexes DRS.isRewardForDayClaimed and DRS.TimeSlots and is compared
        /// with the message's Day_number, so its values must line up with those day positions.
        /// </summary>
        public Days thisDay;
        /// <summary>
        /// Set to true in NonClaim when this slot's day comes before the reported day; nothing in
        /// this class sets it back to false.
        /// </summary>
        public bool ifIsClaimed;
        bool isShowClaim;
        /// <summary>
        /// Text colour for the locked and claimed states; whiteColor is used only when the reward
        /// can be claimed.
        /// </summary>
        public Color myColor;
        public Color whiteColor;
        /// <summary>
        /// Holds the reward method most recently run by GetReward; before GetReward runs, RunDRSAD
        /// passes whatever this holds, which is null unless it was assigned elsewhere.
        /// </summary>
        public System.Action currentRewardRan;


        void Awake()
        {

        }

        void OnEnable()
        {
            // Subscribing here and unsubscribing in OnDisable keeps a hidden slot from reacting to
            // updates; isDRSBoxOpen lives on the shared adaptor, so every slot that is enabled or
            // disabled writes it.
            DailyRewardAdaptor.DailyRewardOccuredEvn += DailyRewardController_DailyRewardOccured1;
            DailyRewardAdaptor.dailyRewardAdaptor.isDRSBoxOpen = true;
        }

        void OnDisable()
        {
            DailyRewardAdaptor.DailyRewardOccuredEvn -= DailyRewardController_DailyRewardOccured1;
            DailyRewardAdaptor.dailyRewardAdaptor.isDRSBoxOpen = false;
        }

        /// <summary>
        /// Event to get current status of days
        /// </summary>
        public void DailyRewardController_DailyRewardOccured1(DRS_Messanger msg)
        {

            // Three outcomes: the slot named by a message with status true shows Claim! unless
            // already claimed; any other claimed day shows Claimed; any other unclaimed day goes
            // to NonClaim with the message's day, state and remaining time.
            if (msg.status && (int)thisDay == msg.Day_number)
            {

                if (DailyRewardAdaptor.dailyRewardAdaptor.DRS.isRewardForDayClaimed[(int)thisDay] == false)
                {

                    isShowClaim = true;
                    CanClaim();

                }

                else
                {

                    Claimed();

                }



            }
            else
            {

                if (DailyRewardAdaptor.dailyRewardAdaptor.DRS.isRewardForDayClaimed[(int)thisDay])
                {

                    Claimed();

                }
                else
                {

                    // For example, when status is false, an unclaimed slot lands here even if its
                    // day equals Day_number.
                    NonClaim(msg.Day_number, msg.state, msg.timeRemain);


                }



            }


        }
        void CanClaim()
        {



            myButton.interactable = true;

            myText.color = whiteColor;

            myText.text = "Claim!";

        }
        void Claimed()
        {



            myButton.interactable = false;

            myText.color = myColor;

            myText.text = "Claimed";

        }

        void NonClaim(int dayNumber, DRS_State drsState, TimeSpan timePassed)
        {

            // Slots at or after the reported day are locked and show a countdown; a slot before
            // it, with a non-negative day value, is made claimable instead.
            if ((int)thisDay >= dayNumber)
            {

                myButton.interactable = false;

                myText.color = myColor;

                if (drsState == DRS_State.Hours)
                {


                    // The slot's hour length minus the hours in the passed span gives the hours
                    // left, e.g. 24 - 1.5 = 22.5.
                    double time = DailyRewardAdaptor.dailyRewardAdaptor.DRS.TimeSlots[(int)thisDay].currentMinSlotInHours - timePassed.TotalHours;


                    TimeSpan t = TimeSpan.FromHours(time);

                    // Continuing the example, 22.5 hours prints as "22:30:0"; the hours are padded
                    // to two digits, but minutes and seconds are not.
                    myText.text = ((int)t.TotalHours).ToString("00") + ":" + String.Format("{0}:{1}",t.Minutes,t.Seconds);



                }
                else
                {

                    // Minutes mode clamps the index to the last TimeSlots entry, so later days
                    // reuse it, and subtracts TotalMinutes from currentMinSlotInHours, treating
                    // that value as minutes.
                    double time = DailyRewardAdaptor.dailyRewardAdaptor.DRS.TimeSlots[Mathf.Min((int)thisDay, DailyRewardAdaptor.dailyRewardAdaptor.DRS.TimeSlots.Count - 1)].currentMinSlotInHours - timePassed.TotalMinutes;


                    TimeSpan t = TimeSpan.FromMinutes(time);

                    // For example, 5 - 2.25 = 2.75 minutes prints "02:45", while 2 minutes 5
                    // seconds prints "02:5" because seconds are unpadded.
                    myText.text = ((int)t.TotalMinutes).ToString("00") + ":" + t.Seconds;



                }



            }
            else
            if ((int)thisDay >= 0)
            {


                // Besides showing Claim!, this marks the slot in ifIsClaimed; isShowClaim is not
                // touched on this path.
                ifIsClaimed = true;

                CanClaim();



            }
            else
            {



            }


        }

        public void RunDRSAD(){

                    // Hands the stored reward method to the ads component, so it should follow a
                    // GetReward call on this slot.
                    AdsMonentization.adsMonetization.RunDRSAD(currentRewardRan);


        }


        public void GetReward()
        {
            // Opens the doubler UI first, then pays out for this slot's day and records which
            // method paid; a Days value with no case pays nothing but still reaches Claimed below.
            PersistentUI.persistentUI.openDrasDoubler();

            switch (thisDay)
            {
                case Days.Day_1:

                    RewardForDay1();
                    currentRewardRan = RewardForDay1;


                    break;


                case Days.Day_2:
                    RewardForDay2();
                      currentRewardRan = RewardForDay2;

                    break;


                case Days.Day_3:

                    RewardForDay3();
                    currentRewardRan = RewardForDay3;


                    break;

                case Days.Day_4:
                    RewardForDay4();
                currentRewardRan = RewardForDay4;

                    break;


                case Days.Day_5:

                    RewardForDay5();

                    currentRewardRan = RewardForDay5;




                    break;


                case Days.Day_6:

                    RewardForDay6();
                    currentRewardRan = RewardForDay6;

                    break;


            }

            // Locks the button right away instead of waiting for the next reward event to refresh
            // it.
            Claimed();


        }
        
        void RunExtraBonusCapaign(){

    

        }

        #region  REWARD ALLOCTION

        void RewardForDay1()
        {

            // Each reward method runs in the same order: change the saved totals, save, refresh
            // the coin and bone display, flag the day claimed, push DRS through UpdateDRS, then
            // report a Source event for the same amount.
            SaveDataController.saveDataPersistent.totalCoins += 250;
            SaveDataController.SaveData(SaveDataController.saveDataPersistent);
            UIHandler.uiHandler.SetCoinsAndBones(SaveDataController.saveDataPersistent);

            // The event handler reads this flag to show Claimed rather than Claim! for this day on
            // later updates.
            DailyRewardAdaptor.dailyRewardAdaptor.DRS.isRewardForDayClaimed[(int)thisDay] = true;

            DailyRewardAdaptor.dailyRewardAdaptor.UpdateDRS(ds: DailyRewardAdaptor.dailyRewardAdaptor.DRS);

            GameAnalyticsSDK.GameAnalytics.NewResourceEvent(GameAnalyticsSDK.GAResourceFlowType.Source,
                                                                       "Coins",
                                                                                250,
                                                                                "Reward",
                                                                                "DRSReward"
                                                                               );


        }
        void RewardForDay2()
        {

            // Same sequence as day one, with 500 coins.
            SaveDataController.saveDataPersistent.totalCoins += 500;
            SaveDataController.SaveData(SaveDataController.saveDataPersistent);
            UIHandler.uiHandler.SetCoinsAndBones(SaveDataController.saveDataPersistent);

            DailyRewardAdaptor.dailyRewardAdaptor.DRS.isRewardForDayClaimed[(int)thisDay] = true;

            DailyRewardAdaptor.dailyRewardAdaptor.UpdateDRS(ds: DailyRewardAdaptor.dailyRewardAdaptor.DRS);

            GameAnalyticsSDK.GameAnalytics.NewResourceEvent(GameAnalyticsSDK.GAResourceFlowType.Source,
                                                                       "Coins",
                                                                                500,
                                                                                "Reward",
                                                                                "DRSReward"
                                                                               );


        }
        void RewardForDay3()
        {

            // Same sequence, with 1000 coins.
            SaveDataController.saveDataPersistent.totalCoins += 1000;
            SaveDataController.SaveData(SaveDataController.saveDataPersistent);

            UIHandler.uiHandler.SetCoinsAndBones(SaveDataController.saveDataPersistent);
            DailyRewardAdaptor.dailyRewardAdaptor.DRS.isRewardForDayClaimed[(int)thisDay] = true;

            DailyRewardAdaptor.dailyRewardAdaptor.UpdateDRS(ds: DailyRewardAdaptor.dailyRewardAdaptor.DRS);

            GameAnalyticsSDK.GameAnalytics.NewResourceEvent(GameAnalyticsSDK.GAResourceFlowType.Source,
                                                                       "Coins",
                                                                                1000,
                                                                                "Reward",
                                                                                "DRSReward"
                                                                               );




        }
        void RewardForDay4()
        {

           // Pays bones instead of coins, and the analytics event names the "Bones" currency.
           SaveDataController.saveDataPersistent.totalBones += 2;
            SaveDataController.SaveData(SaveDataController.saveDataPersistent);
            UIHandler.uiHandler.SetCoinsAndBones(SaveDataController.saveDataPersistent);

            DailyRewardAdaptor.dailyRewardAdaptor.DRS.isRewardForDayClaimed[(int)thisDay] = true;

            DailyRewardAdaptor.dailyRewardAdaptor.UpdateDRS(ds: DailyRewardAdaptor.dailyRewardAdaptor.DRS);

            GameAnalyticsSDK.GameAnalytics.NewResourceEvent(GameAnalyticsSDK.GAResourceFlowType.Source,
                                                                        "Bones",
                                                                                 2,
                                                                                  "Reward",
                                                                               "DRSReward"
                                                                               );

        }
        void RewardForDay5()
        {

         // Pays both currencies before a single save, then reports them as two separate resource
         // events, one per currency.
         SaveDataController.saveDataPersistent.totalCoins += 1500;
            SaveDataController.saveDataPersistent.totalBones += 3;
            SaveDataController.SaveData(SaveDataController.saveDataPersistent);
            UIHandler.uiHandler.SetCoinsAndBones(SaveDataController.saveDataPersistent);

            DailyRewardAdaptor.dailyRewardAdaptor.DRS.isRewardForDayClaimed[(int)thisDay] = true;

            DailyRewardAdaptor.dailyRewardAdaptor.UpdateDRS(ds: DailyRewardAdaptor.dailyRewardAdaptor.DRS);

            GameAnalyticsSDK.GameAnalytics.NewResourceEvent(GameAnalyticsSDK.GAResourceFlowType.Source,
                                                                        "Bones",
                                                                                 3,
                                                                                  "Reward",
                                                                               "DRSReward"
                                                                               );
            GameAnalyticsSDK.GameAnalytics.NewResourceEvent(GameAnalyticsSDK.GAResourceFlowType.Source,
                                                                       "Coins",
                                                                                1500,
                                                                                "Reward",
                                                                                "DRSReward"
                                                                               );

        }
        void RewardForDay6()
        {

        }


        #endregion

    }
}
