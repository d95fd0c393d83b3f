/*
 * Runs a helicopter package-throw tutorial as a chain of coroutines: Step1 through Step5 each
 * start the next one when they finish. The public step flags are the state they share with
 * ResetPackageAndParcel, SetLane, ThrownPackage and the pointer-down listener, each of which picks
 * its branch by the first step not yet complete. Step2 waits until one of those methods sets its
 * flag, and so does Step4. Both components publish themselves through a static field in Awake, so
 * other code must reach them only after Awake. A second component plays three timed hint panels
 * once GameInput reports a press.
 */
namespace Nordatia
{
  using UnityEngine;
  using UnityEngine.EventSystems;
  using UnityEngine.UI;
  using VacuumShaders.CurvedWorld;
  using System.Collections;
  using System.Collections.Generic;
  using UnityEngine.SceneManagement;
  using Firebase;
  using Firebase.RemoteConfig;
  using Firebase.Analytics;
  using Firebase.Messaging;

  public class HeliTutorials : TutorialsBase
  {
    /// <summary>
    /// Assigned in Awake; if several instances exist, the last one to wake overwrites it, and reads
    /// before any Awake see null.
    /// </summary>
    public static HeliTutorials heliTutorials;

    /// <summary>
    /// In the shown code only Step1 sets this flag. The later flags are set by
    /// ResetPackageAndParcel (steps 2 to 4) or SetLane (step 2), and Step2 and Step4 wait on them.
    /// </summary>
    public bool isStep1Complete { get; set; }
    public bool isStep2Complete { get; set; }
    public bool isStep3Complete { get; set; }
    public bool isStep4Complete { get; set; }

    /// <summary>
    /// Set on a throw-button press during step 3; Step3's loop clears it when the player leaves the
    /// lane and, while on the lane, uses it to keep step3aUI hidden.
    /// </summary>
    private bool isDown = false;

    /// <summary>
    /// Set true by a failed throw and false by a successful one in ThrownPackage; Step2ClickLister
    /// reads it to choose between the normal hint and the wrong-throw arrows.
    /// </summary>
    public bool isWrongTHrow;

    void Awake()
    {
      heliTutorials = this;
    }

    void Start()
    {
      // Needs UIManager.uiManager already assigned; if the button has no EventTrigger,
      // GetComponent returns null and the next access to trigger.triggers throws a
      // NullReferenceException.
      EventTrigger trigger = UIManager.uiManager.HeliThrowButton.GetComponent<EventTrigger>();
      EventTrigger.Entry entry = new EventTrigger.Entry();
      entry.eventID = EventTriggerType.PointerDown;
      // The cast holds because pointer-down entries receive PointerEventData.
      entry.callback.AddListener((data) => { Step2ClickLister((PointerEventData)data); });
      trigger.triggers.Add(entry);

      StartCoroutine(Step1());
    }

    /// <summary>
    /// Acts only on the first incomplete step. For steps 2 to 4 it sets that step's flag, so the
    /// waiting coroutine moves on at its next frame. For example, right after Step1 finishes, a
    /// call sets isStep2Complete; Step2's loop then exits and Step3 starts.
    /// </summary>
    public void ResetPackageAndParcel()
    {
      //reseting package parcel not succeding in the collider
      if (!isStep1Complete)
      {
        // No flag is set here, so Step1 keeps waiting for the lane match.
        HelicopterController.Helicopter.whichIntrotoPlay = 2;
      }
      else if (isStep1Complete && !isStep2Complete)
      {
        isStep2Complete = true;
        PackageActivator.packageActivator.throwSImulation.isProperThrow = false;
        myFollowCam.MyFollow.ResetCam();
        UIManager.uiManager.gamePlayPanel.SetActive(true);

        HeliTutsUI.heliTutsUI.step2aUI.SetActive(false);
        HeliTutsUI.heliTutsUI.step2bUIProperThrow.SetActive(false);

        PackageActivator.packageActivator.Restart();
        HelicopterController.Helicopter.userGotIt = false;
        PlayerController.playerController.isProperThrow = false;
      }
      else if (isStep2Complete && !isStep3Complete)
      {
        // Beyond the shared package restart, this step also hides the throw button, the step 3
        // prompts and the slider.
        isStep3Complete = true;
        PackageActivator.packageActivator.throwSImulation.isProperThrow = false;
        myFollowCam.MyFollow.ResetCam();
        UIManager.uiManager.gamePlayPanel.SetActive(true);

        PackageActivator.packageActivator.Restart();
        HelicopterController.Helicopter.userGotIt = false;
        PlayerController.playerController.isProperThrow = false;

        UIManager.uiManager.HeliThrowButton.SetActive(false);
        HeliTutsUI.heliTutsUI.step3ArrowPointerTB.SetActive(false);
        HeliTutsUI.heliTutsUI.step3UI.SetActive(false);

        UIManager.uiManager.DeativateSlider();

      }
      else if (isStep3Complete && !isStep4Complete)
      {
        // Ending step 4 here lets Step4 log its analytics and start Step5.
        isStep4Complete = true;
        PackageActivator.packageActivator.throwSImulation.isProperThrow = false;
        myFollowCam.MyFollow.ResetCam();
        UIManager.uiManager.gamePlayPanel.SetActive(true);

        PackageActivator.packageActivator.Restart();
        HelicopterController.Helicopter.userGotIt = false;
        PlayerController.playerController.isProperThrow = false;

        UIManager.uiManager.HeliThrowButton.SetActive(false);

      }
    }

    /// <summary>
    /// Uses the same first-incomplete-step choice as ResetPackageAndParcel, with the same effect
    /// before step 2 ends. During steps 3 and 4 it never sets a flag, so the step stays open:
    /// without isGameOver only whichIntrotoPlay changes, and with it the package restarts and the
    /// throw button is shown again for a retry.
    /// </summary>
    public void SetLane(bool isGameOver = false)
    {

      //reseting package parcel not succeding in the collider

      if (!isStep1Complete)
      {
        HelicopterController.Helicopter.whichIntrotoPlay = 2;
      }
      else if (isStep1Complete && !isStep2Complete)
      {
        isStep2Complete = true;
        PackageActivator.packageActivator.throwSImulation.isProperThrow = false;
        myFollowCam.MyFollow.ResetCam();
        UIManager.uiManager.gamePlayPanel.SetActive(true);

        HeliTutsUI.heliTutsUI.step2aUI.SetActive(false);
        HeliTutsUI.heliTutsUI.step2bUIProperThrow.SetActive(false);

        PackageActivator.packageActivator.Restart();
        HelicopterController.Helicopter.userGotIt = false;
        PlayerController.playerController.isProperThrow = false;
      }
      else if (isStep2Complete && !isStep3Complete)
      {
        if (!isGameOver)
        {
          HelicopterController.Helicopter.whichIntrotoPlay = 0;
        }
        else
        {
          PackageActivator.packageActivator.throwSImulation.isProperThrow = false;
          UIManager.uiManager.gamePlayPanel.SetActive(true);

          HeliTutsUI.heliTutsUI.step2aUI.SetActive(false);
          HeliTutsUI.heliTutsUI.step2bUIProperThrow.SetActive(false);

          PackageActivator.packageActivator.Restart();
          HelicopterController.Helicopter.userGotIt = false;
          PlayerController.playerController.isProperThrow = false;

          UIManager.uiManager.HeliThrowButton.SetActive(true);
        }
      }
      else if (isStep3Complete && !isStep4Complete)
      {
        if (!isGameOver)
        {
          HelicopterController.Helicopter.whichIntrotoPlay = 1;
        }
        else
        {
          PackageActivator.packageActivator.throwSImulation.isProperThrow = false;
          UIManager.uiManager.gamePlayPanel.SetActive(true);

          PackageActivator.packageActivator.Restart();
          HelicopterController.Helicopter.userGotIt = false;
          PlayerController.playerController.isProperThrow = false;

          UIManager.uiManager.HeliThrowButton.SetActive(true);
        }
      }

    }

    /// <summary>
    /// Registered in Start as the throw button's pointer-down handler. In step 2 it shows hints, in
    /// step 3 it records the press in isDown and hides the step 3 prompt, and in step 4 it does
    /// nothing.
    /// </summary>
    void Step2ClickLister(PointerEventData ped)
    {
      if (!isStep2Complete)
      {
        HeliTutsUI.heliTutsUI.ArrowPointingGrayArea.SetActive(true);
        // After a failed throw the notice is swapped for an arrow to the slider instead of showing
        // step2aUI again.
        if (!isWrongTHrow)
        {
          HeliTutsUI.heliTutsUI.step2aBlackUI.SetActive(false);
          HeliTutsUI.heliTutsUI.step2aUI.SetActive(true);
        }
        else
        {
          HeliTutsUI.heliTutsUI.WRONGTHROWNOTIF.SetActive(false);

          HeliTutsUI.heliTutsUI.WrongTHrowArrowPointingToTB.SetActive(false);
          HeliTutsUI.heliTutsUI.WrongTHrowArrowPointingToSLIDER.SetActive(true);
        }
      }
      else if (isStep2Complete && !isStep3Complete)
      {
        isDown = true;
        HeliTutsUI.heliTutsUI.ArrowPointingGrayArea.SetActive(true);
        HeliTutsUI.heliTutsUI.step3aUI.SetActive(false);
        HeliTutsUI.heliTutsUI.step3ArrowPointerTB.SetActive(false);
      }
      else if (isStep3Complete && !isStep4Complete)
      {
      }
    }

    /// <summary>
    /// isClicked defaults to true. Step 2 counts as a success only when isClicked is true and
    /// isThrowProper() also returns true; steps 3 and 4 need only isClicked. No step flag changes
    /// here.
    /// </summary>
    public void ThrownPackage(bool isClicked = true)
    {
      if (!isStep2Complete)
      {
        // For example, a click with a throw that is not proper takes the else branch, raising
        // numberOfTimesUseCrashed by one.
        if (isClicked && PackageActivator.packageActivator.isThrowProper())
        {
          HeliTutsUI.heliTutsUI.ResetTimeScalewithoutArrow();
          isWrongTHrow = false;
          UIManager.uiManager.isCompletedThrowMehto(true);
          PackageActivator.packageActivator.StartThrowOfPackage();
          UIManager.uiManager.HeliThrowButton.SetActive(false);
          UIManager.uiManager.DeativateSlider();
          HeliTutsUI.heliTutsUI.ArrowPointingGrayArea.SetActive(false);
          HeliTutsUI.heliTutsUI.step2aUI.SetActive(false);
          HeliTutsUI.heliTutsUI.step2bUIProperThrow.SetActive(false);
        }
        else
        {
          numberOfTimesUseCrashed++;
          isWrongTHrow = true;
          HeliTutsUI.heliTutsUI.step2bUIProperThrow.SetActive(false);
          HeliTutsUI.heliTutsUI.WRONGTHROWNOTIF.SetActive(true);
          HeliTutsUI.heliTutsUI.step2bUIProperThrow.SetActive(true);
          HeliTutsUI.heliTutsUI.WrongTHrowArrowPointingToTB.SetActive(true);
          HeliTutsUI.heliTutsUI.WrongTHrowArrowPointingToSLIDER.SetActive(false);
          HeliTutsUI.heliTutsUI.step2aUI.SetActive(false);
          // Time.fixedDeltaTime is stored in previousScale before the base LerpToTimeScale
          // coroutine starts with 0.5f; Step1, Step2 and Step5 follow the same order.
          previousScale = Time.fixedDeltaTime;
          StartCoroutine(LerpToTimeScale(0.5f));
        }
      }
      else if (isStep2Complete && !isStep3Complete)
      {
        if (isClicked)
        {
          HeliTutsUI.heliTutsUI.ResetTimeScalewithoutArrow();
          isWrongTHrow = false;
          UIManager.uiManager.isCompletedThrowMehto(true);
          PackageActivator.packageActivator.StartThrowOfPackage();
          UIManager.uiManager.HeliThrowButton.SetActive(false);
          UIManager.uiManager.DeativateSlider();
          HeliTutsUI.heliTutsUI.ArrowPointingGrayArea.SetActive(false);
          HeliTutsUI.heliTutsUI.step2aUI.SetActive(false);
          HeliTutsUI.heliTutsUI.step2bUIProperThrow.SetActive(false);
        }
        else
        {
          // The prompt and arrow shown here are the ones Step2ClickLister hides on the next press.
          numberOfTimesUseCrashed++;
          isWrongTHrow = true;
          HeliTutsUI.heliTutsUI.step3aUI.SetActive(true);
          HeliTutsUI.heliTutsUI.step3ArrowPointerTB.SetActive(true);
        }
      }
      else if (isStep3Complete && !isStep4Complete)
      {
        if (isClicked)
        {
          // Unlike steps 2 and 3, a step 4 success does not call ResetTimeScalewithoutArrow or
          // hide the step 2 panels.
          isWrongTHrow = false;
          UIManager.uiManager.isCompletedThrowMehto(true);
          PackageActivator.packageActivator.StartThrowOfPackage();
          UIManager.uiManager.HeliThrowButton.SetActive(false);
          UIManager.uiManager.DeativateSlider();
          HeliTutsUI.heliTutsUI.ArrowPointingGrayArea.SetActive(false);
        }
        else
        {
          numberOfTimesUseCrashed++;

          isWrongTHrow = true;
          HeliTutsUI.heliTutsUI.step3aUI.SetActive(true);
          HeliTutsUI.heliTutsUI.step3ArrowPointerTB.SetActive(true);
        }

      }
    }

    void WrongTHrowLister(PointerEventData ped)
    {
      if (!isStep2Complete)
      {

      }
    }

    // Steps **************************************************************
    IEnumerator Step1()
    {
      // Each step resets these base fields before calling SaveAnalytics, so its timing and failure
      // count cover only that step.
      startRealTimeOfStep = Time.realtimeSinceStartup;
      startTimeOfStep = Time.time;
      numberOfTimesUseCrashed = 0;
      isStep1Complete = false;
      // yield return 0 waits a single frame, so this loop polls the helicopter state every frame
      // until it leaves Empty and Null.
      while (HelicopterController.Helicopter.myState == HelicopterController.HelicopterStates.Empty
      || HelicopterController.Helicopter.myState == HelicopterController.HelicopterStates.Null)
      {
        yield return 0;
      }
      HeliTutsUI.heliTutsUI.step1UI.SetActive(true);

      // If the player already shares the helicopter's lane, the hint switches to the stay-on-lane
      // text.
      if (PlayerController.playerController.getPlayerLane() == HelicopterController.Helicopter.currentHeliLane)
      {
        HeliTutsUI.heliTutsUI.step1UINotOnSameLane.SetActive(false);
        HeliTutsUI.heliTutsUI.step1StayOnSameLane.SetActive(true);
      }

      HeliTutsUI.heliTutsUI.ShowArrowLane(2);

      previousScale = Time.fixedDeltaTime;
      StartCoroutine(LerpToTimeScale(0.5f));

      // WaitForSeconds counts scaled time, so any change to Time.timeScale stretches or shortens
      // this wait and every other timed wait in this file.
      yield return new WaitForSeconds(0.6f);
      while (PlayerController.playerController.getPlayerLane() != HelicopterController.Helicopter.currentHeliLane)
      {
        yield return 0;
      }

      yield return new WaitForSeconds(0.2f);

      // The lane is checked again after the 0.2 s delay, and the arrow is hidden only if the
      // player is still there. The step completes either way.
      if (PlayerController.playerController.getPlayerLane() == HelicopterController.Helicopter.currentHeliLane)
      {
        HeliTutsUI.heliTutsUI.DisableArrowLane();
      }
      HeliTutsUI.heliTutsUI.step1UI.SetActive(false);
      // Horizontal movement stays frozen for all of step 2; Step2 releases it once its flag is
      // set.
      PlayerController.playerController.freezHorizontalForHeliTUts = true;
      isStep1Complete = true;
      SaveAnalytics(STEP_1);
      numberOfTimesUseCrashed = 0;

      // Each step starts the next as a separate coroutine on this component, so deactivating the
      // GameObject stops the whole chain.
      StartCoroutine(Step2());
      yield return 0;
    }

    IEnumerator Step2()
    {
      startRealTimeOfStep = Time.realtimeSinceStartup;
      startTimeOfStep = Time.time;
      numberOfTimesUseCrashed = 0;
      HeliTutsUI.heliTutsUI.ShowHeliUIOfStep1();

      // The throw button is reparented for each step (step 2, 3 and 4 parents). SetParent keeps
      // its world position by default.
      UIManager.uiManager.HeliThrowButton.transform.SetParent(HeliTutsUI.heliTutsUI.step2UIParentOfButton);

      HeliTutsUI.heliTutsUI.step2UI.SetActive(true);

      previousScale = Time.fixedDeltaTime;
      StartCoroutine(LerpToTimeScale(0.5f));



      // The only exit is isStep2Complete becoming true, which in the shown code happens in
      // ResetPackageAndParcel or SetLane.
      while (!isStep2Complete)
      {
        if (PlayerController.playerController.getPlayerLane() != HelicopterController.Helicopter.currentHeliLane)
        {
        }
        yield return 0;
      }

      PlayerController.playerController.freezHorizontalForHeliTUts = false;
      SaveAnalytics(STEP_2);
      numberOfTimesUseCrashed = 0;
      StartCoroutine(Step3());

      yield return 0;
    }

    IEnumerator Step3()
    {
      startRealTimeOfStep = Time.realtimeSinceStartup;
      startTimeOfStep = Time.time;
      numberOfTimesUseCrashed = 0;
      // Waits until the restart path clears isProperThrow, then 3 s more before the package object
      // is re-enabled.
      while (PackageActivator.packageActivator.throwSImulation.isProperThrow)
      {
        yield return 0;
      }
      yield return new WaitForSeconds(3f);


      PackageActivator.packageActivator.currentActivePackage.gameObject.SetActive(true);

      HeliTutsUI.heliTutsUI.step3UI.SetActive(true);


      while (HelicopterController.Helicopter.myState != HelicopterController.HelicopterStates.GamePlay)
      {
        yield return 0;
      }
      yield return new WaitForSeconds(0.2f);

      HeliTutsUI.heliTutsUI.ShowArrowLane(0);

      if (PlayerController.playerController.getPlayerLane() != HelicopterController.Helicopter.currentHeliLane)
      {
        HeliTutsUI.heliTutsUI.ShowGoToNewLane.SetActive(true);
        HeliTutsUI.heliTutsUI.STayOnLaneStep3.SetActive(false);
      }
      else
      {
        HeliTutsUI.heliTutsUI.ShowGoToNewLane.SetActive(false);
        HeliTutsUI.heliTutsUI.STayOnLaneStep3.SetActive(true);
      }

      yield return new WaitForSeconds(1f);
      // Polls the lane every frame and re-shows the go-to-lane hint if it was turned off while the
      // player is still off the lane.
      while (PlayerController.playerController.getPlayerLane() != HelicopterController.Helicopter.currentHeliLane)
      {
        if (!HeliTutsUI.heliTutsUI.ShowGoToNewLane.activeInHierarchy)
        {
          HeliTutsUI.heliTutsUI.ShowGoToNewLane.SetActive(true);
          HeliTutsUI.heliTutsUI.STayOnLaneStep3.SetActive(false);
        }
        yield return 0;
      }


      yield return new WaitForSeconds(0.5f);
      HeliTutsUI.heliTutsUI.DisableArrowLane();
      UIManager.uiManager.HeliThrowButton.transform.SetParent(HeliTutsUI.heliTutsUI.step3UIParentOfButton);
      UIManager.uiManager.HeliThrowButton.SetActive(true);
      HeliTutsUI.heliTutsUI.step3aUI.SetActive(true);
      // Tracks a trip off the lane so the throw button is re-enabled once on return, not every
      // frame. For example, if the player moves away, each frame hides the button and sets this
      // flag; on the first frame back the flag clears and the button reappears.
      bool isWereOnWrongLane = false;
      while (!isStep3Complete)
      {
        if (PlayerController.playerController.getPlayerLane() != HelicopterController.Helicopter.currentHeliLane)
        {
          if (!isWereOnWrongLane)
          {
            isWereOnWrongLane = true;
          }
          HeliTutsUI.heliTutsUI.step3aUI.SetActive(false);
          HeliTutsUI.heliTutsUI.ShowTextOverUI();
          UIManager.uiManager.HeliThrowButton.SetActive(false);
          UIManager.uiManager.DisableSlider();
          if (isDown)
          {
            isDown = false;
          }
          HeliTutsUI.heliTutsUI.ShowArrowLane(0);
        }
        if (PlayerController.playerController.getPlayerLane() == HelicopterController.Helicopter.currentHeliLane)
        {
          HeliTutsUI.heliTutsUI.ShowGoToNewLane.SetActive(false);
          if (isWereOnWrongLane)
          {
            isWereOnWrongLane = false;
            UIManager.uiManager.HeliThrowButton.SetActive(true);
          }
          if (isDown)
          {
            HeliTutsUI.heliTutsUI.step3aUI.SetActive(false);
          }
          HeliTutsUI.heliTutsUI.DisableArrowLane();
        }
        yield return 0;
      }

      // The flag is already true when the loop exits; the step then logs its analytics and starts
      // Step4.
      isStep3Complete = true;
      SaveAnalytics(STEP_3);
      numberOfTimesUseCrashed = 0;
      StartCoroutine(Step4());

      yield return 0;
    }

    IEnumerator Step4()
    {
      startRealTimeOfStep = Time.realtimeSinceStartup;
      startTimeOfStep = Time.time;
      numberOfTimesUseCrashed = 0;

      while (PackageActivator.packageActivator.throwSImulation.isProperThrow)
      {
        yield return 0;
      }
      yield return new WaitForSeconds(3f);

      PackageActivator.packageActivator.currentActivePackage.gameObject.SetActive(true);


      UIManager.uiManager.HeliThrowButton.transform.SetParent(HeliTutsUI.heliTutsUI.step4UIParentOfButton);
      HeliTutsUI.heliTutsUI.DisableArrowLane();
      HeliTutsUI.heliTutsUI.step4UI.SetActive(true);
      // Traffic is unpaused at the start of step 4. The Invoke below pauses it again 5 scaled
      // seconds after the helicopter reaches GamePlay.
      TrafficRedefined.trafficRedefined.pauseFOrMoment = false;
      while (HelicopterController.Helicopter.myState != HelicopterController.HelicopterStates.GamePlay)
      {
        yield return 0;
      }
      Invoke("PauseTraffic", 5);
      UIManager.uiManager.HeliThrowButton.SetActive(true);
      // Ends only when isStep4Complete is set, which in the shown code happens in
      // ResetPackageAndParcel.
      while (!isStep4Complete)
      {
        yield return 0;
      }
      SaveAnalytics(STEP_4);
      numberOfTimesUseCrashed = 0;

      isStep4Complete = true;
      StartCoroutine(Step5());
      yield return 0;


    }

    IEnumerator Step5()
    {
      // Last step of the chain: after 3 s it shows the finish panel, then 10 s later starts
      // LerpToTimeScale with 0.5f, and starts no further step.
      yield return new WaitForSeconds(3f);

      HeliTutsUI.heliTutsUI.FinishTutorials.SetActive(true);

      yield return new WaitForSeconds(10f);

      previousScale = Time.fixedDeltaTime;
      StartCoroutine(LerpToTimeScale(0.5f));


      yield return 0;
    }

    void PauseTraffic()
    {
      TrafficRedefined.trafficRedefined.pauseFOrMoment = true;
    }
  }

  /// <summary>
  /// Plays a fixed hint sequence. Step1UIObj appears 3 s after Start and stays until
  /// userClickFinger is true, which is set by a press from GameInput or by ResetFirstStep. Then
  /// each panel is shown and hidden on timers, and the sequence ends by unpausing traffic.
  /// </summary>
  public class MainTutorialsTutsUI : MonoBehaviour
  {
    public static MainTutorialsTutsUI mainTutorialTutsUI;

    public bool userClickFinger { get; set; }
    public GameObject Step1UIObj;
    public GameObject Step2UIObj;
    public GameObject Step3UIObj;

    void Awake()
    {
      mainTutorialTutsUI = this;

    }

    public void ResetFirstStep()
    {
      userClickFinger = true;
    }

    void OnEnable()
    {
      // Subscribing in OnEnable and unsubscribing in OnDisable keeps the static event from calling
      // this component while it is disabled or destroyed.
      GameInput.userPressed += GameInput_userPressed;
    }

    void OnDisable()
    {
      GameInput.userPressed -= GameInput_userPressed;

    }

    /// <summary>
    /// Only presses (true) set the flag, and nothing here clears it, so one press is enough for the
    /// whole run.
    /// </summary>
    void GameInput_userPressed(bool isPressed)
    {
      if (isPressed)
      {
        userClickFinger = true;
      }
    }

    // Use this for initialization
    void Start()
    {
      StartCoroutine(Step1());
    }

    IEnumerator Step1()
    {
      yield return new WaitForSeconds(3f);
      Step1UIObj.SetActive(true);
      // If a press arrives before the panel appears, the loop is skipped at once. After the press,
      // traffic is unpaused after 3 + 2 + 3 + 1 + 2 = 11 scaled seconds.
      while (!userClickFinger)
      {
        yield return 0;
      }
      yield return new WaitForSeconds(3f);
      Step1UIObj.SetActive(false);
      yield return new WaitForSeconds(2f);
      // lane change state
      Step2UIObj.SetActive(true);
      yield return new WaitForSeconds(3f);
      Step2UIObj.SetActive(false);
      yield return new WaitForSeconds(1f);
      // parcel throw state
      Step3UIObj.SetActive(true);
      yield return new WaitForSeconds(2f);
      Step3UIObj.SetActive(false);
      TrafficRedefined.trafficRedefined.pauseFOrMoment = false;
    }
  }
}
