using UnityEngine;

namespace Nordatia
{
    /// <summary>
    /// Holds the hint panels of the helicopter tutorial and the handlers its buttons and
    /// HeliTutorials call. It sits on TutorialManager.heliTutorial, which is active only in that
    /// tutorial, so heliTutsUI stays null in other levels.
    /// </summary>
    public class HeliTutsUI : MonoBehaviour
    {
        public static HeliTutsUI heliTutsUI;

        public GameObject ArrowPointingGrayArea;
        public GameObject FinishTutorials;
        public GameObject WRONGTHROWNOTIF;
        public GameObject WrongTHrowArrowPointingToSLIDER;
        public GameObject WrongTHrowArrowPointingToTB;

        public GameObject step1UI;
        public GameObject step1UINotOnSameLane;
        public GameObject step1StayOnSameLane;

        public GameObject step2UI;
        public GameObject step2aBlackUI;
        public GameObject step2aUI;
        public GameObject step2bUIProperThrow;

        public GameObject step3UI;
        public GameObject step3aUI;
        public GameObject step3ArrowPointerTB;
        public GameObject STayOnLaneStep3;
        public GameObject ShowGoToNewLane;

        public GameObject step4UI;

        /// <summary>
        /// Parents the throw button is moved under in steps 2, 3 and 4.
        /// </summary>
        public Transform step2UIParentOfButton;
        public Transform step3UIParentOfButton;
        public Transform step4UIParentOfButton;

        void Awake()
        {
            heliTutsUI = this;
        }

        /// <summary>
        /// Ends the slow motion and hides the lane arrow, as DogTutsUI does with the dog arrow.
        /// </summary>
        public void ResetTimeScale()
        {
            ResetTimeScalewithoutArrow();
            DisableArrowLane();
        }

        public void ResetTimeScalewithoutArrow()
        {
            HeliTutorials.heliTutorials.stopLerpingScale = true;
            Time.timeScale = 1f;
            Time.fixedDeltaTime = HeliTutorials.heliTutorials.previousScale;
        }

        /// <summary>
        /// Points at the helicopter over the lane the player must take: the helicopter's
        /// ArrowTutsLane0 for lane 0, its ArrowForTUts otherwise.
        /// </summary>
        public void ShowArrowLane(int lane)
        {
            HelicopterController.Helicopter.ArrowTutsLane0.SetActive(lane == 0);
            HelicopterController.Helicopter.ArrowForTUts.SetActive(lane != 0);
        }

        public void DisableArrowLane()
        {
            HelicopterController.Helicopter.ArrowTutsLane0.SetActive(false);
            HelicopterController.Helicopter.ArrowForTUts.SetActive(false);
        }

        /// <summary>
        /// Step 2 brings in the throw button, which the helicopter feature keeps hidden in a
        /// tutorial, with the dark hint that points at it.
        /// </summary>
        public void ShowHeliUIOfStep1()
        {
            UIManager.uiManager.HeliThrowButton.SetActive(true);
            step2aBlackUI.SetActive(true);
        }

        /// <summary>
        /// Step 3, player off the helicopter's lane: the "go back to its lane" text replaces the
        /// "stay on this lane" one.
        /// </summary>
        public void ShowTextOverUI()
        {
            ShowGoToNewLane.SetActive(true);
            STayOnLaneStep3.SetActive(false);
        }

        /// <summary>
        /// The finish panel's button.
        /// </summary>
        public void FInishedTUtorial()
        {
            ResetTimeScale();
            LevelManager.levelManager.GameWonByFinishLine(LevelManager.GameOverTypes.Heli);
        }
    }
}
