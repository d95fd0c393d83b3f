/*
 * Holds the gameplay UI references behind a static instance set in Awake, and runs the helicopter
 * package throw. ActivateSlider shows one of the throw sliders, picked at random, or the tutorial
 * slider, and records the choice in randomSliderHeli. HeliThrowReleased stops it and either hands
 * the throw to HeliTutorials or marks it complete, starts the throw and hides the slider.
 * DisableSlider and DeativateSlider hide the recorded slider. The remaining methods forward button
 * presses to ad and persistent-UI singletons and copy saved coin and bone totals into labels.
 */
using UIAddons;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using TMPro;
using MovementEffects;

namespace Nordatia
{
    public class UIManager : MonoBehaviour
    {
        /// <summary>
        /// Set in Awake; other scripts reach the UI through it, so it is usable from their Start
        /// on.
        /// </summary>
        public static UIManager uiManager;

        public GameObject activateSlider;
        public GameObject boneEnableUI;
        public GameObject transformUI;
        public GameObject HeliSliderTypeTutorial;
        public GameObject HeliThrowButton;
        public GameObject timerPanel;
        public GameObject helicopter_non_throw;
        public GameObject RestartBtn;
        public GameObject GameWon;
        public GameObject HeliTryAgaing;
        public GameObject shield;
        public GameObject clearLane;
        public GameObject HeliCopterParent;
        public GameObject PowerUpsParent;
        public GameObject gamePlayPanel;
        public GameObject gamePausePanel;
        public GameObject skipOver;
        public GameObject LoadingPanel;
        public GameObject PackageUiButtonsForTest;
        public GameObject NoBonesNotification;
        public GameObject WrongThrowNotification;
        public GameObject ReverseShockPanel;
        public GameObject nearMissCounterAnim;
        public GameObject lowSpeedMsg;

        /// <summary>
        /// Throw sliders picked by ActivateSlider; randomSliderHeli indexes this array, with 3
        /// meaning the tutorial slider instead.
        /// </summary>
        public GameObject[] HeliSliderType = new GameObject[3];
        [Space(20)]
        public TextMeshProUGUI senseTexTM;
        [Space(20)]
        public TextMeshProUGUI currentSpeedTxtTM;
        [Space(20)]
        public TextMeshProUGUI scoreBoardTM;
        [Space(20)]
        public TextMeshProUGUI nearMissTextTM;
        [Space(20)]
        public TextMeshProUGUI gamePlayTimerTM;
        [Space(20)]
        public TextMeshProUGUI reverseControlTimerTM;
        public TextMeshProUGUI middleOfScreenNotifcationstxtTM;
        public TextMeshProUGUI gameResumeTimerTM;
        public TextMeshProUGUI brkActImgTxtTM;
        public TextMeshProUGUI MiniObjectiveTextTM;
        public TextMeshProUGUI newPackageUiTM;
        public TextMeshProUGUI boneCounterTxt;
        public TextMeshProUGUI transformerPowerupCtrTxt;
        public TextMeshProUGUI OneLaneClearCtrTxt;
        public TextMeshProUGUI percentageComplTxt;
        [Space(20)]
        public Image TransformerFiller;
        [Space(20)]
        public Image NearMissFiller;
        public Image brkActImg;
        public Image edgeCornerRed;
        public Image HeliCopterTImerImage;
        public Image normal_reduce;
        public Image end_reduce_timer;
        public Image Transformer_Sldier;
        public Image ClearLane_Sldier;
        public Image reverseShockSliderAsImage;
        [Space(20)]
        public Slider activeSlider;
        [Space(20)]
        public Slider transformSlider;
        public Slider GamePercentageSlider;
        public Slider LoadingBar;
        [Space(20)]
        public Button DogBoneThrow;
        [Space(20)]
        public Button TransformerBtn;
        [Space(20)]
        public Button ClearLaneBtn;
        [Space(20)]
        public Button RandomPowerUpButton;
        public Animator nearMissAnim;
        public Animator timerPanelAnim;
        public Animator TransformerUIAnimator;
        public Animator OneLaneCLearUIAnimator;
        public Animator dogUIBoneAniamtor;
        public CanvasGroup gamePlayPause;
        public TutorialsScreen tutorialScreen;
        /// <summary>
        /// Index of the current throw slider: 0 to 2 into HeliSliderType, or 3 while
        /// HeliSliderTypeTutorial is in use.
        /// </summary>
        public int randomSliderHeli;
        public GameObject pause_plusTwoBones;
        public GameObject gameOvr_plustwoBones;
        public GameObject gameWon_plusTwoBones;
        public TextMeshProUGUI coinsTxtPause;
        public TextMeshProUGUI BonesUitxtPause;
        public TextMeshProUGUI coinsTxtGameOver;
        public TextMeshProUGUI BonesUitxtGameOver;
        public TextMeshProUGUI coinsTxtPauseGameWon;
        public TextMeshProUGUI BonesUitxtPauseGameWon;
        /// <summary>
        /// While false, ActivateSlider will not replace a slider that is still showing.
        /// </summary>
        public bool isCompletedThrow;
        public void OpenFreeBox()
        {
            // Unity's bool test on PersistentUI is false when it is missing or destroyed, so the
            // call is skipped in scenes without it.
            if (PersistentUI.persistentUI)
            {
                PersistentUI.persistentUI.OpenFreeBox();
            }
        }
        public void updateCoinnAndBones()
        {
            // Reads the saved data on each call, so the pause, game over and game won labels all
            // show the totals stored at that moment.
            coinsTxtPause.text = SaveDataController.GetSaveData().totalCoins.ToString();
            BonesUitxtPause.text = SaveDataController.GetSaveData().totalBones.ToString();
            coinsTxtGameOver.text = SaveDataController.GetSaveData().totalCoins.ToString();
            BonesUitxtGameOver.text = SaveDataController.GetSaveData().totalBones.ToString();
            coinsTxtPauseGameWon.text = SaveDataController.GetSaveData().totalCoins.ToString();
            BonesUitxtPauseGameWon.text = SaveDataController.GetSaveData().totalBones.ToString();
        }
        public void ExitFreeBox()
        {
            if (PersistentUI.persistentUI)
            {
                PersistentUI.persistentUI.ExitFreeBox();
            }
        }

        public void GetPlusTwoBonesGamePlay()
        {
            AdsMonentization.adsMonetization.BonesFromGamePlay();
        }

        public void LevelWiNExtraBonus()
        {
            AdsMonentization.adsMonetization.LevelWiNExtraBonus();
        }
        public void isCompletedThrowMehto(bool isIt)
        {
            // With false, the slider is hidden and, on tutorial levels, HeliTutorials gets
            // ThrownPackage(false); the flag is stored in both cases.
            if (isIt == false)
            {
                DisableSlider();
                if (LevelDataLoader.levelDataLoader.myLevelData.isTutorial)
                {
                    HeliTutorials.heliTutorials.ThrownPackage(false);
                }
            }
            isCompletedThrow = isIt;
        }
        /// <summary>
        /// The throw button let go: the slider stops; in a tutorial level the tutorial judges the
        /// throw, in any other the package is thrown.
        /// </summary>
        public void HeliThrowReleased()
        {
            activeSlider.GetComponent<HeliSlider>().StartGoingUpDownSLider(false);
            if (LevelDataLoader.levelDataLoader.myLevelData.isTutorial)
            {
                HeliTutorials.heliTutorials.ThrownPackage();
            }
            else
            {
                // Marked complete first, so the next ActivateSlider call goes on to pick a new
                // slider even if this one still shows.
                isCompletedThrowMehto(true);
                PackageActivator.packageActivator.StartThrowOfPackage();
                HeliThrowButton.SetActive(false);
                DeativateSlider();
            }
        }
        public void ActivateSlider()
        {
            // Returns early when the last throw is unfinished and its slider still shows. Index 3
            // is left out of this test because HeliSliderType holds only indexes 0 to 2.
            if (isCompletedThrow == false)
            {
                if (randomSliderHeli != 3)
                {
                    if (HeliSliderType[randomSliderHeli].activeInHierarchy == true)
                    {
                        return;
                    }
                }
            }

            // Ordinary levels take a random index from RandomNumber.randomIntExcept, with the
            // current index as its third argument. The helicopter tutorial and level 11 always use
            // the tutorial slider and store 3.
            if (LevelDataLoader.levelDataLoader.myLevelData.tutorials.HeliCopterTutorial == false && LevelManager.levelManager.GetCurrentLevelNumber() != 11)
            {
                randomSliderHeli = RandomNumber.randomIntExcept(0, HeliSliderType.Length, randomSliderHeli);
                HeliSliderType[randomSliderHeli].SetActive(true);
                activeSlider = HeliSliderType[randomSliderHeli].GetComponent<Slider>();
            }
            else
            {
                randomSliderHeli = 3;
                HeliSliderTypeTutorial.SetActive(true);
                activeSlider = HeliSliderTypeTutorial.GetComponent<Slider>();
            }
        }

        public void SKipLevelLogic()
        {
            SkipLevelManager.skipLevelManager.ShowConfirmation();
        }
        public void DisableSlider()
        {
            // Uses the same test as ActivateSlider, so it hides the slider that was shown. Level
            // 11 takes the tutorial slider but skips the HeliTutsUI time-scale reset and the
            // arrow.
            if (LevelDataLoader.levelDataLoader.myLevelData.tutorials.HeliCopterTutorial == false && LevelManager.levelManager.GetCurrentLevelNumber() != 11)
            {
                HeliSliderType[randomSliderHeli].SetActive(false);
            }
            else
            {
                if (LevelManager.levelManager.GetCurrentLevelNumber() != 11)
                {
                    HeliTutsUI.heliTutsUI.ResetTimeScale();
                    HeliTutsUI.heliTutsUI.ArrowPointingGrayArea.SetActive(false);
                }
                HeliSliderTypeTutorial.SetActive(false);
            }
        }

        /// <summary>
        /// Same steps and same test as DisableSlider.
        /// </summary>
        public void DeativateSlider()
        {
            if (LevelDataLoader.levelDataLoader.myLevelData.tutorials.HeliCopterTutorial == false && LevelManager.levelManager.GetCurrentLevelNumber() != 11)
            {
                HeliSliderType[randomSliderHeli].SetActive(false);
            }
            else
            {
                if (LevelManager.levelManager.GetCurrentLevelNumber() != 11)
                {
                    HeliTutsUI.heliTutsUI.ResetTimeScale();
                    HeliTutsUI.heliTutsUI.ArrowPointingGrayArea.SetActive(false);
                }
                HeliSliderTypeTutorial.SetActive(false);
            }
        }

        void Awake()
        {
            uiManager = this;
        }

        // Start is called before the first frame update
        void Start()
        {
            // Initial index from RandomNumber.provideRnd over the slider count, so the first
            // ActivateSlider test reads a real array entry.
            randomSliderHeli = RandomNumber.provideRnd(0, HeliSliderType.Length);
            if (PersistentUI.persistentUI)
            {
                // The plus-two-bones badges on the pause, game over and game won panels show only
                // after isLevelComplete(7); without PersistentUI they keep their scene state.
                if (PersistentUI.persistentUI.isLevelComplete(7))
                {
                    pause_plusTwoBones.SetActive(true);
                    gameOvr_plustwoBones.SetActive(true);
                    gameWon_plusTwoBones.SetActive(true);

                }
                else
                {
                    pause_plusTwoBones.SetActive(false);
                    gameOvr_plustwoBones.SetActive(false);
                    gameWon_plusTwoBones.SetActive(false);
                }
            }
        }
    }
}
