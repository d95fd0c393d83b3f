/*
 * Keeps one scene-spanning UI object that drives the free box, login prompts, map bone button and
 * coin and bone counters. Awake makes the first instance the static persistentUI and destroys
 * later copies, while OnEnable and OnDisable hook and unhook the scene load and daily reward
 * events. Each scene load re-decides the free box tips and login reward button; only build index 1
 * then saves, restores the map bone button and may show a low-bones message gated by a preference
 * the daily reward handler clears. Focus loss and quit store play time, then save locally or to
 * the cloud depending on sign-in.
 */
namespace Nordatia
{
    using GameAnalyticsSDK;
    using System;
    using TMPro;
    using UnityEngine;
    using UnityEngine.SceneManagement;

    public class PersistentUI : MonoBehaviour
    {
        #region ANIMATION PATHS
        /// <summary>
        /// This and the next three names are passed to PersistentUIAniamtor.SetTrigger, so each
        /// must match a trigger parameter on that Animator.
        /// </summary>
        private const string free_box_bones_trigger = "free_box_bones";
        private const string free_box_coins_trigger = "free_box_coins";
        private const string free_box_open_Trigger = "free_box_open";
        private const string free_box_close_Trigger = "free_box_close";
        private const string openFreeBoxStr = "FreeBox_open";
        #endregion

        #region DECLARATIONS
        /// <summary>
        /// Static handle to the surviving instance, set in Awake; Start and the event handlers
        /// check level progress through it rather than through this.
        /// </summary>
        public static PersistentUI persistentUI;

        [Space(10f)]
        [Header("MAIN MENU")]
        public CanvasGroup myCoinsRewardCG;
        public CanvasGroup myBonesRewardCG;

        public TextMeshProUGUI myCoinsRewardLimitTxt;
        public TextMeshProUGUI myBonesRewardLimitTxt;

        [Header("ALL FEATURES ERROR")]
        public GameObject splashScreenObj;
        public GameObject mapOverInstaBones;
        public GameObject freeBoxTips;
        /// <summary>
        /// Set true by Start when level 7 is won, and by EnableOrDisableInstamapBtn to record
        /// whether the map bone button was showing; no method here reads it back.
        /// </summary>
        public bool isMapOverBoneActive;

        [Header("FREE BOX REWARD")]
        public GameObject freeBox;

        [Header("SKIP BOX CONFIRMATION")]
        public GameObject skipBoxCOnfirmation;
        public GameObject skipBoxNotENoughCoins;
        public GameObject levelAlreadySkipped;
        public GameObject levelIsTraining;
        public GameObject noRewardedVideoAdLodedObj;

        [Header("OTHERS")]
        public GameObject plusOneBone;
        public GameObject DRS_dobuler_holder;
        public Animator PersistentUIAniamtor;
        public GameObject newHighBonusesNotification;

        [Header("TEXTS")]
        public TextMeshProUGUI freeBox_coins_txt;
        public TextMeshProUGUI freebox_bones_txt;
        public TextMeshProUGUI big_bonus_in_txt;
        public TextMeshProUGUI skipboxTxtOfCoins;
        public TextMeshProUGUI skipboxTxtOfCoinsNotEnough;

        [Header("LOGIN STUFF")]
        public GameObject login_firstTime;
        public GameObject login_OverRideWarning;
        public GameObject loging_logoutNotificication;
        public GameObject login_rewardButton;
        public GameObject login_loadingBarSign;
        public GameObject loging_signInFailed;
        public TextMeshProUGUI loging_sign_txt;

        [Header("SHARE PART")]
        public GameObject share_afterTraning;
        public GameObject share_helpUs;

        [Header("SHOWIRE REDUCE DIFFICULTY")]
        public GameObject show_ReduceDiff;

        public GameObject newUpdateAvalObj;
        #endregion

        #region CHEKS
        /// <summary>
        /// Reads the saved record for the level and reports whether it was won; level 7 gates the
        /// map bone button and low-bones message, level 14 retires the free box tips.
        /// </summary>
        public bool isLevelComplete(int levelNumber)
        {
            return (SaveDataController.GetGivenLevelData(levelNumber).isLevelWon);
        }
        #endregion

        #region LIFE CYCLE
        /// <summary>
        /// Subscribing here and unsubscribing in OnDisable keeps the handlers attached only while
        /// this component is enabled.
        /// </summary>
        void OnEnable()
        {
            DailyRewardAdaptor.DailyRewardOccuredEvn += DailyRewardAdaptor_DailyRewardOccuredEvn;

            SceneManager.sceneLoaded += SceneManager_sceneLoaded;
        }

        /// <summary>
        /// Once level 7 is won, each daily reward clears the flag that limits the low-bones
        /// message, so the next load of scene 1 can show it again if bones are still 1 or fewer.
        /// </summary>
        private void DailyRewardAdaptor_DailyRewardOccuredEvn(DRS_Messanger obj)
        {
            if (persistentUI.isLevelComplete(7))
            {
                SaveDataController.SetPlayerPrefValue("isShownLowBonesMap", 0);
            }
        }

        void Start()
        {
            // When level 7 is won the map bone button is shown and the flag set; otherwise the
            // button is hidden and isMapOverBoneActive is left unchanged.
            if (persistentUI.isLevelComplete(7))
            {
                isMapOverBoneActive = true;
                mapOverInstaBones.SetActive(true);
            }
            else
            {
                mapOverInstaBones.SetActive(false);
            }
            //  So that Map is shown to player
            SaveDataController.SetPlayerPrefValue("numberOfTimesLostSession", 0);
        }

        /// <summary>
        /// COPIED FROM ENDLESS MENU CLOSE TO WAIT FOR STUFF TO HAPPEN BEFOR MOVING TO MAIN MENU
        /// </summary>
        public void EnableOrDisableInstamapBtn()
        {
            // activeInHierarchy is also false when a parent is inactive, so the flag records
            // whether the button was actually visible, not only its own active state.
            if (mapOverInstaBones.activeInHierarchy)
            {
                isMapOverBoneActive = true;
            }
            else
            {
                isMapOverBoneActive = false;
            }
            // The button is hidden in both cases; EnableMapInstaBone shows it again based on level
            // 7 progress, not on the stored flag.
            mapOverInstaBones.SetActive(false);
        }

        public void EnableMapInstaBone()
        {
            // Only ever activates the button, and checks level progress rather than
            // isMapOverBoneActive.
            if (persistentUI.isLevelComplete(7)
                && !mapOverInstaBones.activeInHierarchy)
            {
                mapOverInstaBones.SetActive(true);
            }
        }

        private void OnApplicationFocus(bool hasFocus)
        {
            // Only losing focus triggers a save; regaining focus does nothing.
            if (!hasFocus)
            {
                // Play time is copied into the persistent data first so that whichever save path
                // runs below includes it.
                SaveDataController.saveDataPersistent.totalGameTime = TotalGameTime.totalGameTime.TotalGamePlayTime;
                // A signed-in user's data goes through SaveToCloud instead of the local SaveData
                // call.
                if (!UnityEngine.Social.localUser.authenticated)
                {
                    SaveDataController.SaveData(SaveDataController.saveDataPersistent);
                }
                else
                {
                    PlayServicesManager.playServicesMangaer.SaveToCloud();
                }
            }
        }

        //  AUTO SAVE IF ANY OF THE METHODS TO FORCE CLOUD SAVE IS TRIGGERED
        private void OnApplicationQuit()
        {
            // Clears the RunAdOnMap preference on every quit, then saves the same way as on focus
            // loss.
            SaveDataController.SetPlayerPrefValue("RunAdOnMap", 0);

            SaveDataController.saveDataPersistent.totalGameTime = TotalGameTime.totalGameTime.TotalGamePlayTime;
            if (!UnityEngine.Social.localUser.authenticated)
            {
                SaveDataController.SaveData(SaveDataController.saveDataPersistent);
            }
            else
            {
                PlayServicesManager.playServicesMangaer.SaveToCloud();
            }
        }

        /// <summary>
        /// CHECKS IF FREEBOX YTIPS IS TO BE SHOWN OR NOT,
        /// CHECKS IF IT IS A FIRST TIME LOGIN
        /// CHECKS IF N BONUSES DONE
        /// SAVES GAMEDATA ON IT SELF      
        /// ENABLE INSTNAT BONE DAMIN
        /// </summary>
        private void SceneManager_sceneLoaded(Scene scene, LoadSceneMode mode)
        {
            // Tips already visible are hidden once level 14 is won, and the login button is left
            // as it is. Otherwise FirstTimeLoginInto decides: 0 turns the login button on and tips
            // off, while any other value turns tips on (unless level 14 is won) and the login
            // button off.
            if (freeBoxTips.activeInHierarchy)
            {
                if (isLevelComplete(14))
                {
                    freeBoxTips.SetActive(false);
                }
            }
            else
            {
                //  IF FIRST TIME IS 0, THEN AD FREEE BONUS IS ON OS,
                //  THEN ONLY SHOW NORMAL FREBOXTIPS AND SHOW AND ALLOW LOGIN JUST OUT OF A BOX
                if (SaveDataController.GetPlayPrefValue("FirstTimeLoginInto", 0) == 0)
                {
                    login_rewardButton.SetActive(true);
                    freeBoxTips.SetActive(false);
                }
                //  ELSE FIRST TIME BONUSES DONE AND SO SHOW LOGIN GUYS
                else
                {
                    if (!isLevelComplete(14))
                    {
                        freeBoxTips.SetActive(true);
                    }
                    login_rewardButton.SetActive(false);
                }
            }
            // Everything below runs only for the scene with build index 1; other scenes stop after
            // the tips and login button update.
            if (scene.buildIndex != 1)
            {
                return;
            }
            // Saved locally on each load of this scene, whether or not the user is signed in.
            SaveDataController.SaveData(SaveDataController.saveDataPersistent);
            EnableMapInstaBone();
            // Shown once per flag reset. With 1 bone, level 7 won and isShownLowBonesMap 0, the
            // flag becomes 1 and the message shows. Later loads skip it, even at 0 bones, until
            // the daily reward handler sets the flag back to 0.
            if (SaveDataController.GetSaveData().totalBones <= 1
                && persistentUI.isLevelComplete(7) && SaveDataController.GetPlayPrefValue("isShownLowBonesMap", 0) == 0)
            {
                SaveDataController.SetPlayerPrefValue("isShownLowBonesMap", 1);
                AdsMonentization.adsMonetization.ShowLowMsgBoneMap();
            }
        }

        public void openDrasDoubler()
        {
            // Pointing the main menu's back press at ExitDrasDoubler lets the back button close
            // this panel, and ExitDrasDoubler calls FillBackWithExit before hiding the holder.
            AnimationHandlerMainMenu.animationHandlerMainMenu.backPress = new Action(ExitDrasDoubler);
            DRS_dobuler_holder.SetActive(true);
        }

        public void ExitDrasDoubler()
        {
            AnimationHandlerMainMenu.animationHandlerMainMenu.FillBackWithExit();
            DRS_dobuler_holder.SetActive(false);
        }

        void OnDisable()
        {
            SceneManager.sceneLoaded -= SceneManager_sceneLoaded;
            DailyRewardAdaptor.DailyRewardOccuredEvn -= DailyRewardAdaptor_DailyRewardOccuredEvn;
        }

        private void Awake()
        {
            // Any later copy destroys its own GameObject and returns before touching the static
            // field, so the first instance stays the one every caller reaches.
            if (persistentUI != null)
            {
                Destroy(gameObject);
                return;
            }
            
            persistentUI = this;
            // Keeps this object through scene changes, which is what lets the scene load handler
            // run for every later scene.
            DontDestroyOnLoad(this);
        }
        #endregion

        #region FREEBOX REWARD
        public void OpenFreeBox()
        {
            // Unity objects test false when missing or destroyed. So the back press goes to the
            // main menu handler when it exists and to LevelManager otherwise, and ExitFreeBox
            // picks its target the same way.
            if (AnimationHandlerMainMenu.animationHandlerMainMenu)
            {
                AnimationHandlerMainMenu.animationHandlerMainMenu.backPress = ExitFreeBox;
            }
            else
            {
                LevelManager.levelManager.backPress = ExitFreeBox;
            }
            PersistentUIAniamtor.SetTrigger(free_box_open_Trigger);

            GameAnalytics.NewDesignEvent("Other:FreeBox_open");
        }

        public void ExitFreeBox()
        {
            if (AnimationHandlerMainMenu.animationHandlerMainMenu)
            {
                AnimationHandlerMainMenu.animationHandlerMainMenu.FillBackWithExit();
            }
            else
            {
                // Outside the main menu, closing calls LevelManager's GamePauseTOggleBackBtn
                // instead of FillBackWithExit.
                LevelManager.levelManager.GamePauseTOggleBackBtn();
            }
            PersistentUIAniamtor.SetTrigger(free_box_close_Trigger);
        }

        /// <summary>
        /// Optionally plays the bones trigger, asks each counter display that currently exists to
        /// refresh, then writes the saved bone total into the free box text.
        /// </summary>
        public void UpdateBones(bool toPlayAnim = false)
        {
            if (toPlayAnim)
            {
                PersistentUIAniamtor.SetTrigger(free_box_bones_trigger);
            }
            // Each manager is tested with Unity's null check, so only screens present in the
            // current scene are refreshed.
            if (StoreManager.storeManager)
            {
                StoreManager.storeManager.updateCoinnAndBones();
            }
            if (UIManager.uiManager)
            {
                UIManager.uiManager.updateCoinnAndBones();
            }
            if (LevelManager.levelManager)
            {
                UIManager.uiManager.updateCoinnAndBones();
            }
            freebox_bones_txt.text = SaveDataController.GetSaveData().totalBones.ToString();
        }

        /// <summary>
        /// Refreshes the same displays as UpdateBones plus the main menu handler, plays the coins
        /// trigger after the refresh rather than before, then writes the saved coin total into the
        /// free box text.
        /// </summary>
        public void UpdateCoins(bool toPlayAnim = false)
        {
            if (LevelManager.levelManager)
            {
                UIManager.uiManager.updateCoinnAndBones();
            }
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
            if (toPlayAnim)
            {
                PersistentUIAniamtor.SetTrigger(free_box_coins_trigger);
            }
            freeBox_coins_txt.text = SaveDataController.GetSaveData().totalCoins.ToString();
        }
        #endregion 

        /// <summary>
        /// SCREENS CURRENTLY HAVING THE CALL ARE LEVEL COMPLETE AND LEVEL MENU AND ON START OF APP
        /// </summary>
        public void ShowUpdateBar()
        {
            // Only turns the update notice on; nothing here turns it off again.
            newUpdateAvalObj.SetActive(true);
        }
    }
}
