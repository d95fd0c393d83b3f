/*
 * Holds the dog tutorial's step panels and notification objects and exposes them through a static
 * instance that is set in Awake, so other classes can reach it. Start caches whether the current
 * level is already won. The remaining methods restore normal time after a tutorial slowdown, hide
 * the step 3 panels, end the level as a DogTuts win, and unlock the bone-throw button.
 */
using UnityEngine;

namespace Nordatia
{
    public class DogTutsUI : MonoBehaviour
    {
        public static DogTutsUI dogTutsUI;
        public GameObject Step1UIObj;
        public GameObject Step2UIObj;
        public GameObject Step2aUIObj;
        public GameObject Step3UIObj;
        public GameObject Step3aUIObj;
        public GameObject step3aFirstReset;
        public GameObject Step4UIObj;
        public GameObject Step4aUIObj;
        public GameObject step5UIObj;
        public GameObject step5TutorialFinish;
        public GameObject driveInSlowSpeedNoti;
        public GameObject finalRestartDogNoti;
        [Space(30)] public GameObject notificationSpeedIncrease;
        [Space(30)] public GameObject gameRestartNotification;
        [Space(30)] public GameObject gameRestartNotificationWithoutPause;
        [Space(30)] public GameObject dogClosingInNotification;
        [Space(30)] public GameObject finalStepNotificationAvoid;
        [Space(30)] public GameObject dogArrowStep2;
        [Space(30)] public GameObject dogSlowHighSpeedNoti;

        /// <summary>
        /// The trigger name is hashed once, so each SetTrigger call passes an int instead of a
        /// string.
        /// </summary>
        int runTxtCtr = Animator.StringToHash("RunTextCounter");
        public bool isDogLvlWon { get; set; }
        void Awake()
        {
            dogTutsUI = this;
        }

        void Start()
        {
            // This is read only once, at Start. EnableBoneInteractble queries the save data again
            // instead of using this value.
            isDogLvlWon = SaveDataController.GetGivenLevelData(LevelManager.levelManager.GetCurrentLevelNumber()).isLevelWon;
        }

        public void ResetTimeScale()
        {
            // The DogTutorials flag is raised before the scale values are written back.
            DogTutorials.dogTutorials.stopLerpingScale = true;
            Time.timeScale = 1f;
            // The fixed step is restored from the value DogTutorials stored in previousScale.
            Time.fixedDeltaTime = DogTutorials.dogTutorials.previousScale;
            DogStarter.dogStarter.dogArrow.SetActive(false);
        }
        /// <summary>
        /// Does the same as ResetTimeScale but leaves the dog arrow's active state unchanged.
        /// </summary>
        public void ResetTimeScalewithoutArrow()
        {
            DogTutorials.dogTutorials.stopLerpingScale = true;
            Time.timeScale = 1f;
            Time.fixedDeltaTime = DogTutorials.dogTutorials.previousScale;
        }
        public  void Reset3rdStepUI()
        {
            Step3aUIObj.SetActive(false);
            Step3UIObj.SetActive(false);
           
        }
        public void FInishedTUtorial()
        {
            LevelManager.levelManager.GameWonByFinishLine(LevelManager.GameOverTypes.DogTuts);
        }

   

        public void EnableBoneInteractble()
        {
            UIManager.uiManager.dogUIBoneAniamtor.enabled = true;
            UIManager.uiManager.dogUIBoneAniamtor.SetTrigger(runTxtCtr);
         
            // Bones are granted only on a dog-tutorial level that is not yet won, so replays pay
            // nothing. For example, 10 bones become 15.
            if (LevelDataLoader.levelDataLoader.myLevelData.tutorials.DogTutorial && !SaveDataController.GetGivenLevelData(LevelManager.levelManager.GetCurrentLevelNumber()).isLevelWon)
            {
                SaveDataController.saveDataPersistent.totalBones += 5;
                UIManager.uiManager.boneCounterTxt.text = SaveDataController.GetSaveData().totalBones.ToString();
            }

            // The button is enabled whether or not the bonus was granted.
            UIManager.uiManager.DogBoneThrow.interactable = true;
        }

    }
}
