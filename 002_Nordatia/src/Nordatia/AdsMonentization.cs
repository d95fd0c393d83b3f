/*
 * Shows Appodeal rewarded videos and interstitials and pays out coins, bones, store discounts and
 * other rewards after a rewarded video. Each rewarded request stores the kind of reward in
 * adsRewardToGive, then asks Appodeal to show a rewarded video. If show returns false,
 * NoAdsAviable tells the player and logs the failure. GiveReward later reads that same field to
 * decide what to pay, saves the totals through SaveDataController and refreshes whichever coin and
 * bone displays exist. Interstitials are shown only when one is loaded, and an analytics event is
 * logged only when one was shown. Per-offer watch counters live in player prefs, and the two
 * UpdateXRewardHolderButtons methods relabel the free-box buttons from those counters.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using AppodealAds.Unity.Api;
using AppodealAds.Unity.Common;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace Nordatia
{
    /// <summary>
    /// Kept as a single shared instance across scene loads and reached through the static
    /// adsMonetization field; the popups and the free-box offer lists are public fields set in the
    /// Inspector.
    /// </summary>
    public class AdsMonentization : MonoBehaviour
    {
        /// <summary>
        /// One free-box offer. For offers 1 and 2, first_time_reward is paid while the saved
        /// counter is 0 and second_time_Reward afterwards. Offer 0 keeps paying first_time_reward,
        /// and GiveReward changes that amount after each watch. Only the counters are saved; these
        /// amounts live in memory.
        /// </summary>
        [System.Serializable]
        public class RewardHolderButtons
        {
            public int first_time_reward;
            public int second_time_Reward;
            public TextMeshProUGUI rewardButton;
            public Button myButton;
        }

        const string No_Easy_Lvl = "No_Easy_Lvl";
        const string Map_OverInsta_Bone = "Map_OverInsta_Bone";
        /// <summary>
        /// Prefix plus index forms the counter key: "Bones_Reward_" + 0 gives "Bones_Reward_0", the
        /// same key GiveReward reads through AdsRewardChecker.Bones_Reward_0.ToString(). Resetting
        /// through this prefix therefore clears the counters GiveReward advances.
        /// </summary>
        const string Bones_Reward_Holder_pref = "Bones_Reward_";
        /// <summary>
        /// Coin counterpart: "Coins_Reward_" + 2 gives "Coins_Reward_2", matching the key
        /// GiveReward uses for AdsRewardChecker.Coins_Reward_2.
        /// </summary>
        const string Coins_Reward_Holder_pref = "Coins_Reward_";
        const string NoAdsStr = "NoAds";
        const string interStitialAndSkippableStr = "RunInstrialOrSKippableOnMap";
        const string afterGamePlayStr = "AdAfterGamePlay";
        const string RunGameStartFirstTimStre = "RunGameStartFirstTime";
        const string shownLowBoneMsg = "LowBoneMsg";
        const string backGroMStoreStr = "backFromStoreAd";
        /// <summary>
        /// Prefix of design-event names, e.g. "Ads:" + "AdAfterGamePlay" gives
        /// "Ads:AdAfterGamePlay".
        /// </summary>
        const string AdsColon = "Ads:";
        const string Bones_Earned_txt = "Bones_Earned";
        const string CoinsReward = "CoinsReward";
        const string BonesReward = "BonesReward";
        /// <summary>
        /// Set by the first Awake; other code reaches this component through it.
        /// </summary>
        public static AdsMonentization adsMonetization;

        /// <summary>
        /// Reward pending for the next rewarded video. The request methods store it before calling
        /// Appodeal.show, and GiveReward and NoAdsAviable read it. A new request overwrites a kind
        /// that has not been paid yet.
        /// </summary>
        public AdsRewardChecker adsRewardToGive;
        public bool isToDelayAdRC = false;
        public IRewardedVideoListners rewardedVideoLister;
        public bool isLevel3Complete { get; set; }
        public GameObject lowBonesGameObj;
        public Toggle myLowBOnesToggle;
        public Toggle mapOverBones;
        public GameObject lowMsgBoneOverMap;
        /// <summary>
        /// Level-loading callback stored by ShowDogLowBonesMsg. CloseLowMsg runs it, or
        /// ShowDogLowBonesMsg runs it at once when the popup is suppressed.
        /// </summary>
        private Action loadActionlowBones;
        /// <summary>
        /// Callback stored by RunDRSAD and invoked by GiveReward for DRS_Double.
        /// </summary>
        public Action DRSDOubleRewardAction;

        private void Awake()
        {
            // The first instance becomes the shared one and survives scene loads. A later copy
            // destroys only this component, and its GameObject stays in place.
            if (adsMonetization == null)
            {
                adsMonetization = this;
                DontDestroyOnLoad(this);
            }
            else
            {
                Destroy(this);
            }
        }

        /// <summary>
        /// Logs "Other:No_Easy_Lvl" only; no ad is shown and no data is saved.
        /// </summary>
        public void NoAdsEventQuickhack()
        {
            GameAnalyticsSDK.GameAnalytics.NewDesignEvent("Other:No_Easy_Lvl");
        }

        public List<RewardHolderButtons> bonesRewardHolderButtons = new List<RewardHolderButtons>();
        public List<RewardHolderButtons> coinsRewardHolderButtons = new List<RewardHolderButtons>();

        // Start is called before the first frame update
        IEnumerator Start()
        {
            // From here on Appodeal reports rewarded-video events to this listener object.
            rewardedVideoLister = new IRewardedVideoListners();
            Appodeal.setRewardedVideoCallbacks(rewardedVideoLister);
            # region Reward Button Update
            // Labels are filled from the saved counters without clearing them, since isReset
            // defaults to false.
            UpdateBonesRewardHolderButtons();
            UpdateCoinsRewardHolderButtons();
            PersistentUI.persistentUI.UpdateCoins(false);
            PersistentUI.persistentUI.UpdateBones(false);

            # endregion

            // Runs only if level 1 is complete and a network is reachable at start. It polls once
            // per second until an interstitial is loaded, then shows it. Reachability is checked
            // only once, so a device that is offline at start gets no ad here even if the network
            // returns later.
            if (PersistentUI.persistentUI.isLevelComplete(1) && Application.internetReachability != NetworkReachability.NotReachable)
            {
                while (!Appodeal.isLoaded(Appodeal.INTERSTITIAL))
                {
                    yield return new WaitForSeconds(1);
                }
                adsMonetization.RunGameStartFirstTime();
            }
        }
        /// <summary>
        /// Sets only the Appodeal custom rule; the isLevel3Complete property is not changed here.
        /// </summary>
        public void SetLevel3Complete()
        {
            Appodeal.setCustomRule("isLevel3Complete", true);
        }
        /// <summary>
        /// Pattern shared by the rewarded requests in this class: store the reward kind, then show.
        /// A false return from show means no video was displayed, and NoAdsAviable reports it under
        /// the kind just stored.
        /// </summary>
        public void GiveKTMDiscount()
        {
            adsRewardToGive = AdsRewardChecker.isKtmDiscount;
            if (!Appodeal.show(Appodeal.REWARDED_VIDEO))
            {
                NoAdsAviable();
            }
        }

        public void GiveBlackBullDiscount()
        {
            adsRewardToGive = AdsRewardChecker.isBlackBullDiscount;
            if (!Appodeal.show(Appodeal.REWARDED_VIDEO))
            {
                NoAdsAviable();
            }
        }

        public void BonesFromGamePlay()
        {
            // GiveReward pays 2 bones for this kind.
            adsRewardToGive = AdsRewardChecker.Bones_From_GamePlay;
            if (!Appodeal.show(Appodeal.REWARDED_VIDEO))
            {
                NoAdsAviable();
            }
        }

        public void MapOverInstaBones()
        {
            // GiveReward pays 2 bones for this kind and also refreshes AdsUIUpdator.
            adsRewardToGive = AdsRewardChecker.Map_OverInsta_Bone;
            if (!Appodeal.show(Appodeal.REWARDED_VIDEO))
            {
                NoAdsAviable();
            }
        }

        /// <summary>
        /// The offline panel appears only when there is no network and LevelManager.levelManager is
        /// null. The toast and the event, e.g. "Ads:NoAds:REDUCE_DIFF" built from the enum name,
        /// are sent in every case.
        /// </summary>
        void NoAdsAviable()
        {
            if (Application.internetReachability == NetworkReachability.NotReachable && !LevelManager.levelManager)
            {
                PersistentUI.persistentUI.noRewardedVideoAdLodedObj.SetActive(true);
            }
            ToastMessageScript.toastMessageScript.showToastOnUiThread("No Ads Avalable At The Moment");

            GameAnalyticsSDK.GameAnalytics.NewDesignEvent(AdsColon + "NoAds:" + adsRewardToGive);
        }

        /// <summary>
        /// Maps button 0, 1 or 2 to its bone offer. Any other number leaves adsRewardToGive as it
        /// was, so the video still plays and GiveReward pays whatever kind was stored before.
        /// </summary>
        public void FreeBox_Bone_Reward(int buttonNumber)
        {
            switch (buttonNumber)
            {
                case 0:
                    adsRewardToGive = AdsRewardChecker.Bones_Reward_0;
                    break;
                case 1:
                    adsRewardToGive = AdsRewardChecker.Bones_Reward_1;
                    break;
                case 2:
                    adsRewardToGive = AdsRewardChecker.Bones_Reward_2;
                    break;
                default:
                    break;
            }


            if (!Appodeal.show(Appodeal.REWARDED_VIDEO))
            {
                NoAdsAviable();
            }
        }

        /// <summary>
        /// Same mapping for the coin offers; other numbers also keep the previously stored kind.
        /// </summary>
        public void FreeBox_Coins_Reward(int buttonNumber)
        {
            switch (buttonNumber)
            {
                case 0:
                    adsRewardToGive = AdsRewardChecker.Coins_Reward_0;
                    break;
                case 1:
                    adsRewardToGive = AdsRewardChecker.Coins_Reward_1;
                    break;
                case 2:
                    adsRewardToGive = AdsRewardChecker.Coins_Reward_2;
                    break;
                default:
                    break;
            }

            if (!Appodeal.show(Appodeal.REWARDED_VIDEO))
            {
                NoAdsAviable();
            }
        }

        /// <summary>
        /// Stores 1 or 0 under "isToShowDogMsg". Both low-bone popups appear only while it is 0, so
        /// passing true suppresses them from then on.
        /// </summary>
        public void ToggleLowMsg(bool isActive)
        {
            if (isActive)
            {
                SaveDataController.SetPlayerPrefValue("isToShowDogMsg", 1);
            }
            else
            {
                SaveDataController.SetPlayerPrefValue("isToShowDogMsg", 0);
            }
        }

        /// <summary>
        /// isLoaded is checked first, so show is attempted only with a loaded interstitial, and the
        /// event is logged only when show returns true. RunGameStartFirstTime and
        /// RunAdAffterGameOver follow the same rule with their own event names.
        /// </summary>
        public void RunInstrialOrSKippableOnMap()
        {
            if (Appodeal.isLoaded(Appodeal.INTERSTITIAL) && Appodeal.show(Appodeal.INTERSTITIAL))
            {
                GameAnalyticsSDK.GameAnalytics.NewDesignEvent(AdsColon + interStitialAndSkippableStr);
            }
        }

        public void RunGameStartFirstTime()
        {
            if (Appodeal.isLoaded(Appodeal.INTERSTITIAL) && Appodeal.show(Appodeal.INTERSTITIAL))
            {
                GameAnalyticsSDK.GameAnalytics.NewDesignEvent(AdsColon + RunGameStartFirstTimStre);
            }
        }

        public void RunAdAffterGameOver()
        {
            if (Appodeal.isLoaded(Appodeal.INTERSTITIAL) && Appodeal.show(Appodeal.INTERSTITIAL))
            {
                GameAnalyticsSDK.GameAnalytics.NewDesignEvent(AdsColon + afterGamePlayStr);
            }
        }

        /// <summary>
        /// The action is kept until GiveReward handles DRS_Double. If GiveReward runs with that
        /// kind before this method has stored an action, the null delegate throws a
        /// NullReferenceException.
        /// </summary>
        public void RunDRSAD(Action DRSDOublAct)
        {
            DRSDOubleRewardAction = DRSDOublAct;
            adsRewardToGive = AdsRewardChecker.DRS_Double;
            if (!Appodeal.show(Appodeal.REWARDED_VIDEO))
            {
                NoAdsAviable();
            }
        }

        public void ReduceDiffAd()
        {
            // For this kind GiveReward flags the current level as reduced difficulty.
            adsRewardToGive = AdsRewardChecker.REDUCE_DIFF;
            if (!Appodeal.show(Appodeal.REWARDED_VIDEO))
            {
                NoAdsAviable();
            }
        }

        /// <summary>
        /// Unlike CloseLowMsg, this calls the main-menu handler without checking that it exists, so
        /// that handler must be present.
        /// </summary>
        public void CloseLogMsgMap()
        {
            AnimationHandlerMainMenu.animationHandlerMainMenu.FillBackWithExit();
            lowMsgBoneOverMap.SetActive(false);
        }

        /// <summary>
        /// Hands control back to whichever back handler is present, hides the popup, then runs the
        /// level action saved by ShowDogLowBonesMsg. That method must have run first, or the null
        /// action throws.
        /// </summary>
        public void CloseLowMsg()
        {
            if (AnimationHandlerMainMenu.animationHandlerMainMenu)
            {
                AnimationHandlerMainMenu.animationHandlerMainMenu.FillBackWithExit();
            }
            else
            {
                LevelManager.levelManager.GamePauseTOggleBackBtn();
            }
            lowBonesGameObj.SetActive(false);
            loadActionlowBones();
        }

        /// <summary>
        /// While the prefs allow the popup, back press is redirected to hide it and an
        /// "Other:LowBoneMsg" event is logged; otherwise the popup is kept hidden.
        /// </summary>
        public void ShowLowMsgBoneMap()
        {
            if (SaveDataController.GetPlayPrefValue("isToShowDogMsg", 0) == 0)
            {
                AnimationHandlerMainMenu.animationHandlerMainMenu.backPress = () =>
                {
                    lowMsgBoneOverMap.SetActive(false);
                };
                GameAnalyticsSDK.GameAnalytics.NewDesignEvent("Other:" + shownLowBoneMsg);
                lowMsgBoneOverMap.SetActive(true);
            }
            else
            {
                lowMsgBoneOverMap.SetActive(false);
            }
        }

        /// <summary>
        /// The load action is saved first so that CloseLowMsg can run it later. With the popup
        /// enabled, the level loads only when the player closes it; with it suppressed, the level
        /// loads at once.
        /// </summary>
        public void ShowDogLowBonesMsg(Action loadLevelAction, bool isFromMap = false)
        {
            loadActionlowBones = loadLevelAction;
            if (SaveDataController.GetPlayPrefValue("isToShowDogMsg", 0) == 0)
            {
                // Back press goes to the main-menu handler if it exists, otherwise to
                // LevelManager, which must then exist.
                if (AnimationHandlerMainMenu.animationHandlerMainMenu)
                {
                    AnimationHandlerMainMenu.animationHandlerMainMenu.backPress = () =>
                    {
                        lowBonesGameObj.SetActive(false);
                    };
                }
                else
                {
                    LevelManager.levelManager.backPress = () =>
                    {
                        lowBonesGameObj.SetActive(false);
                    };
                }


                GameAnalyticsSDK.GameAnalytics.NewDesignEvent("Other:" + shownLowBoneMsg);
                lowBonesGameObj.SetActive(true);
            }
            else
            {
                lowBonesGameObj.SetActive(false);
                loadActionlowBones();
            }
        }

        public void LowBonesAds()
        {
            // GiveReward pays 2 bones for this kind, the same as for Bones_From_GamePlay.
            adsRewardToGive = AdsRewardChecker.Low_Bones_Msg;

            if (!Appodeal.show(Appodeal.REWARDED_VIDEO))
            {
                NoAdsAviable();
            }
        }

        public void LevelWiNExtraBonus()
        {
            // GiveReward pays half the level's completion bonus in coins for this kind, plus bones
            // after level 7.
            adsRewardToGive = AdsRewardChecker.Level_Win_Extra_Bones;
            if (!Appodeal.show(Appodeal.REWARDED_VIDEO))
            {
                NoAdsAviable();
            }
        }

        /// <summary>
        /// Shown only after level 1 is complete, with the same loaded-then-show check as the other
        /// interstitials.
        /// </summary>
        public void BackFromStoreAds()
        {
            if (PersistentUI.persistentUI.isLevelComplete(1) && Appodeal.isLoaded(Appodeal.INTERSTITIAL) && Appodeal.show(Appodeal.INTERSTITIAL))
            {
                GameAnalyticsSDK.GameAnalytics.NewDesignEvent("Other:" + backGroMStoreStr);
            }
        }

        /// <summary>
        /// Adds the amount, saves, refreshes the shared coin display and the coin labels, then
        /// shows a toast, e.g. 1500 gives "You got 1500 Coins!!".
        /// </summary>
        void UpdateCoins(int totalCoins)
        {
            SaveDataController.saveDataPersistent.totalCoins += totalCoins;
            SaveDataController.SaveData(SaveDataController.saveDataPersistent);
            PersistentUI.persistentUI.UpdateCoins(true);
            UpdateCoinsRewardHolderButtons();
            ToastMessageScript.toastMessageScript.showToastOnUiThread("You got " + totalCoins + " Coins!!");
        }

        /// <summary>
        /// Relabels the bone buttons before adding. The labels read the saved counters and offer
        /// amounts, not the total, so whether a label shows the first or the later amount depends
        /// on whether the caller has already written the counter.
        /// </summary>
        void UpdateBones(int totalBones)
        {
            UpdateBonesRewardHolderButtons();
            SaveDataController.saveDataPersistent.totalBones += totalBones;
            SaveDataController.SaveData(SaveDataController.saveDataPersistent);
            PersistentUI.persistentUI.UpdateBones(true);
            ToastMessageScript.toastMessageScript.showToastOnUiThread("You got " + totalBones + " Bones!!");
        }

        /// <summary>
        /// Pays the kind stored in adsRewardToGive, logging "Ads:" plus its name first. Kinds not
        /// listed in the switch are only logged; the displays are then refreshed as for any reward.
        /// </summary>
        public void GiveReward()
        {
            GameAnalyticsSDK.GameAnalytics.NewDesignEvent(AdsColon + adsRewardToGive);
            switch (adsRewardToGive)
            {
                case AdsRewardChecker.DRS_Double:
                    DRSDOubleRewardAction();
                    ToastMessageScript.toastMessageScript.showToastOnUiThread("You reward got double");
                    break;
                case AdsRewardChecker.isKtmDiscount:
                    StoreManager.storeManager.ktmDiscountApplied();
                    ToastMessageScript.toastMessageScript.showToastOnUiThread("Discount applied!!");
                    break;
                case AdsRewardChecker.isBlackBullDiscount:
                    StoreManager.storeManager.BlackBullDiscountApplied();
                    ToastMessageScript.toastMessageScript.showToastOnUiThread("Discount applied!!");
                    break;

                // Coins are half the level bonus with integer division, so 75 gives 37. The 3
                // bones are added only once level 7 is complete, and the toast repeats the same
                // check so its text matches.
                case AdsRewardChecker.Level_Win_Extra_Bones:
                    if (PersistentUI.persistentUI.isLevelComplete(7))
                    {
                        SaveDataController.saveDataPersistent.totalBones += 3;
                    }
                    SaveDataController.saveDataPersistent.totalCoins += LevelDataLoader.levelDataLoader.myLevelData.LevelCompleteBonus / 2;
                    SaveDataController.SaveData(SaveDataController.saveDataPersistent);
                    PersistentUI.persistentUI.plusOneBone.SetActive(true);
                    if (PersistentUI.persistentUI.isLevelComplete(7))
                    {
                        ToastMessageScript.toastMessageScript.showToastOnUiThread("You earned " + 3 + " Bones & " + LevelDataLoader.levelDataLoader.myLevelData.LevelCompleteBonus / 2 + "c!!");
                    }
                    else
                    {
                        ToastMessageScript.toastMessageScript.showToastOnUiThread("You earned " + LevelDataLoader.levelDataLoader.myLevelData.LevelCompleteBonus / 2 + "c!!");
                    }
                    break;
                // The flag key carries the level number, e.g. level 5 gives "is_lvl_dif_red5", set
                // to 1.
                case AdsRewardChecker.REDUCE_DIFF:
                    SaveDataController.SetPlayerPrefValue("is_lvl_dif_red" + LevelManager.levelManager.GetCurrentLevelNumber(),
                         1);
                    SaveDataController.SaveData(SaveDataController.saveDataPersistent);
                    GameAnalyticsSDK.GameAnalytics.NewDesignEvent("Other:Easy_Level_Acc");
                    ToastMessageScript.toastMessageScript.showToastOnUiThread("Great!! Level Difficulty reduced for current level");
                    break;
                case AdsRewardChecker.Map_OverInsta_Bone:
                    SaveDataController.saveDataPersistent.totalBones += 2;
                    SaveDataController.SaveData(SaveDataController.saveDataPersistent);
                    PersistentUI.persistentUI.plusOneBone.SetActive(true);
                    AdsUIUpdator.adsUiUpdator.UpdateBones();
                    GameAnalyticsSDK.GameAnalytics.NewResourceEvent(GameAnalyticsSDK.GAResourceFlowType.Source, "Bones", 2, "Ads", adsRewardToGive.ToString());
                    break;
                case AdsRewardChecker.Low_Bones_Msg:
                case AdsRewardChecker.Bones_From_GamePlay:
                    SaveDataController.saveDataPersistent.totalBones += 2;
                    SaveDataController.SaveData(SaveDataController.saveDataPersistent);
                    PersistentUI.persistentUI.plusOneBone.SetActive(true);
                    GameAnalyticsSDK.GameAnalytics.NewResourceEvent(GameAnalyticsSDK.GAResourceFlowType.Source, "Bones", 2, "Ads", adsRewardToGive.ToString());
                    break;

                case AdsRewardChecker.Coins_Reward_0:
                    // Offer 0 steps through a five-watch ladder kept in the "Coins_Reward_0"
                    // counter. Starting from 1500, the watches pay 1500, 1000, 950, 1100 and 1050,
                    // because the amount drops by 500, drops by 50, rises by 150 and drops by 50
                    // after each. The fifth watch sets the counter back to 0 and the amount to
                    // 1000, sets the offer's canvas group to half opacity and makes the button
                    // non-interactable.
                    int lastPlayed_0 = SaveDataController.GetPlayPrefValue(adsRewardToGive.ToString(), 0);
                    if (lastPlayed_0 == 0)
                    {
                        SaveDataController.SetPlayerPrefValue(adsRewardToGive.ToString(), 1);
                        GameAnalyticsSDK.GameAnalytics.NewResourceEvent(GameAnalyticsSDK.GAResourceFlowType.Source, "Coins", coinsRewardHolderButtons[0].first_time_reward, "Ads", adsRewardToGive.ToString());
                        UpdateCoins(coinsRewardHolderButtons[0].first_time_reward);
                        // UpdateCoins has already relabelled the buttons with the amount just
                        // paid, so the new amount is written to the label again below.
                        coinsRewardHolderButtons[0].first_time_reward -= 500;


                        coinsRewardHolderButtons[0].rewardButton.text = coinsRewardHolderButtons[0].first_time_reward.ToString();
                        coinsRewardHolderButtons[0].myButton.interactable = true;

                        // The offers-left text is fixed per step: 4, 3, 2, 1 and 0 after the first
                        // to fifth watch.
                        PersistentUI.persistentUI.myCoinsRewardLimitTxt.text = "(Available Offers : " + 4 + ")";
                    }
                    else if (lastPlayed_0 == 1)
                    {
                        SaveDataController.SetPlayerPrefValue(adsRewardToGive.ToString(), 2);
                        UpdateCoins(coinsRewardHolderButtons[0].first_time_reward);
                        GameAnalyticsSDK.GameAnalytics.NewResourceEvent(GameAnalyticsSDK.GAResourceFlowType.Source, "Coins", coinsRewardHolderButtons[0].first_time_reward, "Ads", adsRewardToGive.ToString());
                        coinsRewardHolderButtons[0].first_time_reward -= 50;

                        coinsRewardHolderButtons[0].rewardButton.text = coinsRewardHolderButtons[0].first_time_reward.ToString();
                        PersistentUI.persistentUI.myCoinsRewardLimitTxt.text = "(Available Offers : " + 3 + ")";
                        coinsRewardHolderButtons[0].myButton.interactable = true;
                    }
                    else if (lastPlayed_0 == 2)
                    {
                        SaveDataController.SetPlayerPrefValue(adsRewardToGive.ToString(), 3);
                        UpdateCoins(coinsRewardHolderButtons[0].first_time_reward);
                        GameAnalyticsSDK.GameAnalytics.NewResourceEvent(GameAnalyticsSDK.GAResourceFlowType.Source, "Coins", coinsRewardHolderButtons[0].first_time_reward, "Ads", adsRewardToGive.ToString());
                        coinsRewardHolderButtons[0].first_time_reward += 150;

                        coinsRewardHolderButtons[0].rewardButton.text = coinsRewardHolderButtons[0].first_time_reward.ToString();
                        PersistentUI.persistentUI.myCoinsRewardLimitTxt.text = "(Available Offers : " + 2 + ")";
                    }
                    else if (lastPlayed_0 == 3)
                    {
                        SaveDataController.SetPlayerPrefValue(adsRewardToGive.ToString(), 4);
                        UpdateCoins(coinsRewardHolderButtons[0].first_time_reward);
                        PersistentUI.persistentUI.myCoinsRewardLimitTxt.text = "(Available Offers : " + 1 + ")";
                        GameAnalyticsSDK.GameAnalytics.NewResourceEvent(GameAnalyticsSDK.GAResourceFlowType.Source, "Coins", coinsRewardHolderButtons[0].first_time_reward, "Ads", adsRewardToGive.ToString());
                        coinsRewardHolderButtons[0].first_time_reward -= 50;

                        coinsRewardHolderButtons[0].rewardButton.text = coinsRewardHolderButtons[0].first_time_reward.ToString();
                        coinsRewardHolderButtons[0].myButton.interactable = true;
                    }
                    else if (lastPlayed_0 == 4)
                    {
                        SaveDataController.SetPlayerPrefValue(adsRewardToGive.ToString(), 0);
                        UpdateCoins(coinsRewardHolderButtons[0].first_time_reward);
                        PersistentUI.persistentUI.myCoinsRewardCG.alpha = 0.5f;
                        GameAnalyticsSDK.GameAnalytics.NewResourceEvent(GameAnalyticsSDK.GAResourceFlowType.Source, "Coins", coinsRewardHolderButtons[0].first_time_reward, "Ads", adsRewardToGive.ToString());
                        // After the ladder ends the amount becomes 1000, not the 1500 restored by
                        // UpdateBonesRewardHolderButtons(true).
                        coinsRewardHolderButtons[0].first_time_reward = 1000;

                        coinsRewardHolderButtons[0].rewardButton.text = coinsRewardHolderButtons[0].first_time_reward.ToString();
                        coinsRewardHolderButtons[0].myButton.interactable = false;
                        PersistentUI.persistentUI.myCoinsRewardLimitTxt.text = "(Available Offers : " + 0 + ")";
                        GameAnalyticsSDK.GameAnalytics.NewDesignEvent("Other:AllCoinsRewardTaken");
                    }
                    else
                    {
                        // A counter outside 0 to 4 pays second_time_Reward and leaves the counter
                        // unchanged.
                        UpdateCoins(coinsRewardHolderButtons[0].second_time_Reward);
                        GameAnalyticsSDK.GameAnalytics.NewResourceEvent(GameAnalyticsSDK.GAResourceFlowType.Source, "Coins", coinsRewardHolderButtons[0].second_time_Reward, "Ads", adsRewardToGive.ToString());
                        PersistentUI.persistentUI.myCoinsRewardCG.alpha = 0.5f;
                    }


                    PersistentUI.persistentUI.OpenFreeBox();
                    break;
                case AdsRewardChecker.Coins_Reward_1:
                    // Offers 1 and 2 write the counter before calling UpdateCoins, so the label
                    // refresh inside it already shows second_time_Reward.
                    int lastPlayed_1 = SaveDataController.GetPlayPrefValue(adsRewardToGive.ToString(), 0);
                    if (lastPlayed_1 == 0)
                    {
                        SaveDataController.SetPlayerPrefValue(adsRewardToGive.ToString(), lastPlayed_1 + 1);
                        UpdateCoins(coinsRewardHolderButtons[1].first_time_reward);
                        GameAnalyticsSDK.GameAnalytics.NewResourceEvent(GameAnalyticsSDK.GAResourceFlowType.Source, "Coins", coinsRewardHolderButtons[1].first_time_reward, "Ads", adsRewardToGive.ToString());
                    }
                    else
                    {
                        UpdateCoins(coinsRewardHolderButtons[1].second_time_Reward);
                        GameAnalyticsSDK.GameAnalytics.NewResourceEvent(GameAnalyticsSDK.GAResourceFlowType.Source, "Coins", coinsRewardHolderButtons[1].second_time_Reward, "Ads", adsRewardToGive.ToString());
                    }
                    PersistentUI.persistentUI.OpenFreeBox();
                    break;
                case AdsRewardChecker.Coins_Reward_2:
                    int lastPlayed_2 = SaveDataController.GetPlayPrefValue(adsRewardToGive.ToString(), 0);
                    if (lastPlayed_2 == 0)
                    {
                        SaveDataController.SetPlayerPrefValue(adsRewardToGive.ToString(), lastPlayed_2 + 1);
                        UpdateCoins(coinsRewardHolderButtons[2].first_time_reward);
                        GameAnalyticsSDK.GameAnalytics.NewResourceEvent(GameAnalyticsSDK.GAResourceFlowType.Source, "Coins", coinsRewardHolderButtons[2].first_time_reward, "Ads", adsRewardToGive.ToString());
                    }
                    else
                    {
                        // The current amount is read before it is replaced. This watch pays and
                        // logs the old value, e.g. 800, while the refresh inside UpdateCoins and
                        // every later watch use 500.
                        var rev_amnt = coinsRewardHolderButtons[2].second_time_Reward;
                        coinsRewardHolderButtons[2].second_time_Reward = 500;
                        GameAnalyticsSDK.GameAnalytics.NewResourceEvent(GameAnalyticsSDK.GAResourceFlowType.Source, "Coins", rev_amnt, "Ads", adsRewardToGive.ToString());
                        UpdateCoins(rev_amnt);
                    }
                    PersistentUI.persistentUI.OpenFreeBox();
                    break;
                case AdsRewardChecker.Bones_Reward_0:
                    // Counter values 0 to 3 pay first_time_reward and advance the counter, showing
                    // 4 minus the old value as offers left, so 0 shows 4 and 3 shows 1. Value 4
                    // pays a fifth time, resets the counter to 0 and disables the button. A value
                    // above 4 pays nothing but still opens the box.
                    int lastPlayed = SaveDataController.GetPlayPrefValue(adsRewardToGive.ToString(), 0);

                    if (lastPlayed < 4)
                    {
                        // UpdateBones runs before the counter is written. This does not affect
                        // offer 0's label, which UpdateBonesRewardHolderButtons takes from
                        // first_time_reward at every step.
                        UpdateBones(bonesRewardHolderButtons[0].first_time_reward);
                        bonesRewardHolderButtons[0].myButton.interactable = true;
                        GameAnalyticsSDK.GameAnalytics.NewResourceEvent(GameAnalyticsSDK.GAResourceFlowType.Source, "Bones", bonesRewardHolderButtons[0].first_time_reward, "Ads", adsRewardToGive.ToString());
                        PersistentUI.persistentUI.myBonesRewardLimitTxt.text = "(Available Offers : " + (4 - lastPlayed) + ")";
                        lastPlayed = lastPlayed + 1;
                        SaveDataController.SetPlayerPrefValue(adsRewardToGive.ToString(), lastPlayed);
                    }
                    else if (lastPlayed == 4) // This Step will be accessed just after User Hits 4
                    {
                        SaveDataController.SetPlayerPrefValue(adsRewardToGive.ToString(), 0);
                        UpdateBones(bonesRewardHolderButtons[0].first_time_reward);
                        bonesRewardHolderButtons[0].myButton.interactable = true;
                        GameAnalyticsSDK.GameAnalytics.NewResourceEvent(GameAnalyticsSDK.GAResourceFlowType.Source, "Bones", bonesRewardHolderButtons[0].first_time_reward, "Ads", adsRewardToGive.ToString());
                        GameAnalyticsSDK.GameAnalytics.NewDesignEvent("Other:AllBonesBonusTaken");
                        PersistentUI.persistentUI.myBonesRewardCG.alpha = 0.5f;
                        bonesRewardHolderButtons[0].myButton.interactable = false;
                        PersistentUI.persistentUI.myBonesRewardLimitTxt.text = "(Available Offers : " + 0 + ")";

                    }
                    PersistentUI.persistentUI.OpenFreeBox();
                    break;
                case AdsRewardChecker.Bones_Reward_1:
                    // Same rule as coin offer 1: the first watch sets the counter to 1, and it
                    // stays there for later watches.
                    int lastPlayed_1_Bones = SaveDataController.GetPlayPrefValue(adsRewardToGive.ToString(), 0);
                    if (lastPlayed_1_Bones == 0)
                    {
                        SaveDataController.SetPlayerPrefValue(adsRewardToGive.ToString(), lastPlayed_1_Bones + 1);
                        UpdateBones(bonesRewardHolderButtons[1].first_time_reward);
                        GameAnalyticsSDK.GameAnalytics.NewResourceEvent(GameAnalyticsSDK.GAResourceFlowType.Source, "Bones", bonesRewardHolderButtons[1].first_time_reward, "Ads", adsRewardToGive.ToString());
                    }
                    else
                    {
                        UpdateBones(bonesRewardHolderButtons[1].second_time_Reward);
                        GameAnalyticsSDK.GameAnalytics.NewResourceEvent(GameAnalyticsSDK.GAResourceFlowType.Source, "Bones", bonesRewardHolderButtons[1].second_time_Reward, "Ads", adsRewardToGive.ToString());
                    }
                    PersistentUI.persistentUI.OpenFreeBox();
                    break;
                case AdsRewardChecker.Bones_Reward_2:
                    int lastPlayed_2_Bones = SaveDataController.GetPlayPrefValue(adsRewardToGive.ToString(), 0);
                    if (lastPlayed_2_Bones == 0)
                    {
                        SaveDataController.SetPlayerPrefValue(adsRewardToGive.ToString(), lastPlayed_2_Bones + 1);
                        UpdateBones(bonesRewardHolderButtons[2].first_time_reward);
                        GameAnalyticsSDK.GameAnalytics.NewResourceEvent(GameAnalyticsSDK.GAResourceFlowType.Source, "Bones", bonesRewardHolderButtons[2].first_time_reward, "Ads", adsRewardToGive.ToString());
                    }
                    else
                    {
                        UpdateBones(bonesRewardHolderButtons[2].second_time_Reward);
                        GameAnalyticsSDK.GameAnalytics.NewResourceEvent(GameAnalyticsSDK.GAResourceFlowType.Source, "Bones", bonesRewardHolderButtons[2].second_time_Reward, "Ads", adsRewardToGive.ToString());
                    }
                    PersistentUI.persistentUI.OpenFreeBox();
                    break;
                default:
                    break;
            }
            // Each display is refreshed only if its singleton exists, since any of the three may
            // be absent.
            if (AnimationHandlerMainMenu.animationHandlerMainMenu)
            {
                AnimationHandlerMainMenu.animationHandlerMainMenu.updateCoinnAndBones();
            }
            if (StoreManager.storeManager)
            {
                StoreManager.storeManager.updateCoinnAndBones();
            }
            if (UIManager.uiManager)
            {
                UIManager.uiManager.updateCoinnAndBones();
            }
        }

        /// <summary>
        /// With isReset, restores both offer-0 entries (coins 1500, bones 3), their "5" limit
        /// labels, their buttons and their full opacity, but clears only the bone counters. The
        /// coin counters are cleared by UpdateCoinsRewardHolderButtons(true), so a full reset needs
        /// both calls.
        /// </summary>
        public void UpdateBonesRewardHolderButtons(bool isReset = false)
        {
            if (isReset)
            {
                coinsRewardHolderButtons[0].first_time_reward = 1500;
                bonesRewardHolderButtons[0].first_time_reward = 3;
                PersistentUI.persistentUI.myCoinsRewardLimitTxt.text = "5";
                coinsRewardHolderButtons[0].myButton.interactable = true;
                PersistentUI.persistentUI.myBonesRewardLimitTxt.text = "5";
                bonesRewardHolderButtons[0].myButton.interactable = true;
                PersistentUI.persistentUI.myBonesRewardCG.alpha = 1f;
                PersistentUI.persistentUI.myCoinsRewardCG.alpha = 1f;
            }

            // With isReset each bone counter is written as 0 before its label is chosen, so every
            // label then shows first_time_reward.
            for (int i = 0; i < bonesRewardHolderButtons.Count; i++)
            {
                if (isReset)
                {
                    SaveDataController.SetPlayerPrefValue(Bones_Reward_Holder_pref + i, 0);
                }
                // Offer 0 pays first_time_reward on every step of its ladder; offers 1 and 2 pay
                // second_time_Reward once their counter is 1, so the label shows what the next watch pays.
                if (i == 0 || SaveDataController.GetPlayPrefValue(Bones_Reward_Holder_pref + i, 0) == 0)
                {
                    bonesRewardHolderButtons[i].rewardButton.text = bonesRewardHolderButtons[i].first_time_reward.ToString();
                }
                else
                {
                    bonesRewardHolderButtons[i].rewardButton.text = bonesRewardHolderButtons[i].second_time_Reward.ToString();
                }
            }
        }

        /// <summary>
        /// Coin labels get PlayerPrefStorage.CChar appended. With isReset every coin counter goes
        /// to 0 before its label is chosen.
        /// </summary>
        public void UpdateCoinsRewardHolderButtons(bool isReset = false)
        {
            for (int i = 0; i < coinsRewardHolderButtons.Count; i++)
            {
                if (isReset)
                {
                    SaveDataController.SetPlayerPrefValue(Coins_Reward_Holder_pref + i, 0);
                }
                // Same rule as the bone labels.
                if (i == 0 || SaveDataController.GetPlayPrefValue(Coins_Reward_Holder_pref + i, 0) == 0)
                {
                    coinsRewardHolderButtons[i].rewardButton.text = coinsRewardHolderButtons[i].first_time_reward.ToString()
                        + PlayerPrefStorage.CChar;
                }
                else
                {
                    coinsRewardHolderButtons[i].rewardButton.text = coinsRewardHolderButtons[i].second_time_Reward.ToString()
                        + PlayerPrefStorage.CChar;
                }
            }
        }
    }
}
