/*
 * Flies a helicopter alongside the player through three states run from Update: Intro, GamePlay
 * and Exit. Activate plays the rotor audio, switches the mixer snapshot, picks an intro lane and
 * places the helicopter behind the player. Each frame, its z follows the player plus an offset
 * blended toward zPos, x eases toward the lane's x, and y eases to a fixed height. After the
 * two-second intro blend, and once the idle animation event allows lane changes, XPositionChanger
 * moves it to a random other lane every 4.2 seconds (7.5 on level 10), waiting for the next idle
 * event between moves. HeliFinish or ExitMe switch to Exit, where the camera tilt and height run
 * back along the same curves, and resetMe deactivates the helicopter.
 */
using System.Collections;
using System.Collections.Generic;
using MovementEffects;
using UnityEngine;
using Nordatia;
using UnityEngine.Audio;

namespace Nordatia
{
public class HelicopterController : MonoBehaviour {
    public static HelicopterController Helicopter;

    public AudioSource myAudioSOurce;
    public AudioMixerSnapshot normalSnap;
    public AudioMixerSnapshot heliSnapShot;


    public enum HelicopterStates
    {
        Intro,
        GamePlay,
        Exit,
        Empty,
        Null
    }
    /// <summary>
    /// Blends to the helicopter mixer snapshot over 1 second when true, and back to the normal one
    /// over 0.5 seconds when false.
    /// </summary>
    public void isHeliActi(bool isHeliAct)
    {
        if (isHeliAct)
        {
            heliSnapShot.TransitionTo(1);
        }
        else
        {
            normalSnap.TransitionTo(0.5f);
        }
    }
    /// <summary>
    /// Update's switch picks behaviour from this; Empty does nothing and Null has no case.
    /// </summary>
    public HelicopterStates myState;

    /// <summary>
    /// Height above the player's local y; Awake combines it into yUpPermanant once.
    /// </summary>
    public float yPos;
    public float xPos;
    /// <summary>
    /// Target z offset from the player that every state blends toward through timerForLerpingZ.
    /// </summary>
    public float zPos;


    Vector3 pos;

    public Transform myTransform;

    public Transform targetToFollow;
    public Rigidbody myRIgid;
    public Transform myChild;

    bool isTrans;
    /// <summary>
    /// Called from the idle animation event. This is what lets XPositionChanger schedule the next
    /// lane change, and in tutorials it never does.
    /// </summary>
    public void enterIdl()
    {

        if (!isTutorial)
        {
            canCHangeLane = true;
        }
        else
        {
            canCHangeLane = false;
        }
    }
    /// <summary>
    /// Animator trigger hashes; each string must match a trigger name in the Animator's controller.
    /// </summary>
    [HideInInspector]
    int left_to_right = Animator.StringToHash("left_to_right");
    int setLeft_to_right = Animator.StringToHash("turn_right");
    [HideInInspector]
    int left_to_middle = Animator.StringToHash("left_to_middle");
    [HideInInspector]
    int middle_to_left = Animator.StringToHash("middle_to_left");
    [HideInInspector]
    int middle_to_right = Animator.StringToHash("middle_to_right");


    [HideInInspector]
    int right_to_middle = Animator.StringToHash("right_to_middle");
    [HideInInspector]
    int right_to_left = Animator.StringToHash("right_to_left");
    [HideInInspector]
    int intro_from_right = Animator.StringToHash("intro_right");
    [HideInInspector]
    int intro_from_left = Animator.StringToHash("intro_left");
    [HideInInspector]
    int intro_from_middle = Animator.StringToHash("intro_middle");

    [HideInInspector]
    int exit_from_left = Animator.StringToHash("exit_from_left");
    [HideInInspector]
    int exit_from_middle = Animator.StringToHash("exit_from_middle");
    [HideInInspector]
    int exit_from_right = Animator.StringToHash("exit_from_right");
    int Start_intro_anim = Animator.StringToHash("start_intro");
    /// <summary>
    /// X position for each lane index: lane 0 is 6, lane 1 is 3.41 and lane 2 is -3.
    /// </summary>
    float[] myXPosArray = new float[]{
        6,
        3.41f,
        -3f,

    };

    /// <summary>
    /// Lane index 0 to 2, set together with the matching trigger whenever an intro or lane-change
    /// animation starts.
    /// </summary>
    public int currentHeliLane;

    float tempZ;
    float tempX;
    /// <summary>
    /// Local z where Activate places the helicopter at the start of each intro.
    /// </summary>
    float startPosition = -30;
    float xTimer;
    int XeXcept = 1;
    bool canCHangeLane;
    float smoothDap = 5;
    /// <summary>
    /// Length in seconds of the intro camera blend; the exit advances elapsed at double rate, so it
    /// takes half this time.
    /// </summary>
    float duration = 2f;
    bool isTutorial;

    public GameObject ArrowForTUts;
    public GameObject ArrowTutsLane0;
    bool toCHangeVIew;
    Vector3 lerpingValueOfStart;

    [HideInInspector]
    public int whichIntrotoPlay;


    /// <summary>
    /// Reads the saved toChangeInHeli flag to decide whether Activate also moves the follow camera
    /// into helicopter view. yUpPermanant is fixed here from the player's local y, so
    /// PlayerController.playerController must already be set.
    /// </summary>
    private void Awake()
    {
        myTransform = GetComponent<Transform>();
        Helicopter = this;
        if (SaveDataController.GetPlayPrefValue("toChangeInHeli", 0) == 1)
        {
            toCHangeVIew = true;
        }
        else
        {
            toCHangeVIew = false;
        }

        yUpPermanant = PlayerController.playerController.myTransform.localPosition.y + yPos;
    }

    // Use this for initialization
    void Start()
    {
        // Random.Range with int bounds excludes 3, so the first intro is 0, 1 or 2. Tutorials use
        // -1, which Activate's else branch turns into the right intro in lane 2.
        if (!LevelDataLoader.levelDataLoader.myLevelData.isTutorial)
        {
            whichIntrotoPlay = Random.Range(0, 3);
        }
        else
        {
            isTutorial = true;
            whichIntrotoPlay = -1;
            HeliTutorials.heliTutorials.SetLane(false);
        }
        myRIgid = GetComponent<Rigidbody>();
        targetToFollow = PlayerController.playerController.myTransform;
    }


    bool isChangeCamWhileGOing;
    public Transform goodsToPlaceIn;
    float exitzDistance;
   
    public bool isHeliGoing;
    float tempY;
    /// <summary>
    /// Calling Stop before Play restarts the rotor sound from the beginning even if it is still
    /// playing.
    /// </summary>
    public void Activate()
    {
        
            isHeliActi(true);
        if (myAudioSOurce.isPlaying)
        {
            myAudioSOurce.Stop();
        }
        myAudioSOurce.Play();
        if (targetToFollow == null)
        {
            targetToFollow = PlayerController.playerController.myTransform;
        }
        isTrans = false;
        myState = HelicopterStates.Intro;
        if (!isTutorial)
        {
            // The previous intro index is passed to RandomNumber.randomIntExcept together with the
            // 0 to 3 range.
            whichIntrotoPlay = RandomNumber.randomIntExcept(0, 3, whichIntrotoPlay);
        }
        else
        {
            HeliTutorials.heliTutorials.SetLane(false);
        }
        if (whichIntrotoPlay == 0)
        {
            myANim.SetTrigger(intro_from_left);
            currentHeliLane = 0;
        }
        else if (whichIntrotoPlay == 1)
        {
            myANim.SetTrigger(intro_from_middle);
            currentHeliLane = 1;
        }
        else
        {
            myANim.SetTrigger(intro_from_right);
            currentHeliLane = 2;
        }
        isHeliGoing = true;
        myFollowCam.MyFollow.heliGoing = true;
        Timing.RunCoroutine(changeZAwayeIntro());

        HelicopterFeature.heliLevel.toSpawnHeli = false;
        if (toCHangeVIew)
        {
            myFollowCam.MyFollow.StartHeli();
        }
        // pos starts from the player's local position and gets the lane x, the flight height and
        // startPosition on z. Lerp with t 1 returns pos exactly, so this is a direct placement.
        pos = targetToFollow.localPosition;
        if (currentHeliLane == 0)
        {
            xPos = myXPosArray[0];
        }
        else if (currentHeliLane == 1)
        {
            xPos = myXPosArray[1];
        }
        else
        {
            xPos = myXPosArray[2];
        }
        tempX = xPos;
        pos.x = tempX;
        pos.y = PlayerController.playerController.myTransform.localPosition.y + yPos;
        // tempYIntro starts 20 above the flight height and eases down during the intro.
        tempYIntro = yUpPermanant + 20;
        pos.z = startPosition;
        tempZ = startPosition;
        myTransform.localPosition = Vector3.Lerp(myTransform.localPosition, pos, 1f);
        // Its z is the starting value that Update blends toward zPos for the z offset.
        lerpingValueOfStart = myTransform.position;
    }

    float exitZ;
    float exitY;
    float exitX;
    float exitRotY;

  


    bool toExitIntro;

    float introDT;

    float introRot;
    float yRotateTIll;
  


    public bool doneIntro;

    public bool isHeliFinish;

    CoroutineHandle XPositionChangerCoro;
    float ZTImer;
    float timerForLerpingZ;

    Vector3 endPos;


    private void OnDisable()
    {
        MovementEffects.Timing.KillCoroutines(XPositionChangerCoro);
    }
    /// <summary>
    /// Waits for introFinish and then the first delay before any lane change.
    /// </summary>
    IEnumerator<float> XPositionChanger()
    {
        while (!doneIntro)
        {
            yield return 0f;
        }
        if (LevelManager.levelManager.GetCurrentLevelNumber() != 10)
        {
            yield return Timing.WaitForSeconds(4.2f);
        }
        else
        {
            yield return Timing.WaitForSeconds(7.5f);
        }
        while (myState == HelicopterStates.GamePlay)
        {
            // While userGotIt is true, the lane is held and the coroutine idles one frame at a
            // time.
            if (userGotIt)
            {
                yield return 0f;
            }
            else
            {

                canTrigger = false;

                // From any lane, one of the other two is chosen: provideRnd returning 0 picks the
                // first listed target, any other value the second. For example, lane 1 with r 0
                // triggers middle_to_left and becomes lane 0.
                if (currentHeliLane == 0)
                {

                    int r = RandomNumber.provideRnd(0, 2);
                    if (r == 0)
                    {
                        myANim.SetTrigger(left_to_right);
                        currentHeliLane = 2;
                    }
                    else
                    {
                        myANim.SetTrigger(left_to_middle);
                        currentHeliLane = 1;
                    }
                }
                else if (currentHeliLane == 1)
                {

                    int r = RandomNumber.provideRnd(0, 2);
                    if (r == 0)
                    {
                        myANim.SetTrigger(middle_to_left);
                        currentHeliLane = 0;
                    }
                    else
                    {
                        myANim.SetTrigger(middle_to_right);
                        currentHeliLane = 2;
                    }

                }
                else if (currentHeliLane == 2)
                {

                    int r = RandomNumber.provideRnd(0, 2);
                    if (r == 0)
                    {
                        myANim.SetTrigger(right_to_left);
                        currentHeliLane = 0;
                    }
                    else
                    {
                        myANim.SetTrigger(right_to_middle);
                        currentHeliLane = 1;
                    }
                }

                if (currentHeliLane == 0)
                {
                    xPos = myXPosArray[0];
                }
                else if (currentHeliLane == 1)
                {
                    xPos = myXPosArray[1];
                }
                else
                {
                   
                    xPos = myXPosArray[2];
                }
                // Cleared and then waited on, so the next move starts only after the animation
                // raises enterIdl; canTrigger stays false during that wait.
                canCHangeLane = false;
                while (!canCHangeLane)
                {
                    yield return 0f;
                }
                canTrigger = true;

                if (LevelManager.levelManager.GetCurrentLevelNumber() != 10)
                {
                    yield return Timing.WaitForSeconds(4.2f);
                }
                else
                {
                    yield return Timing.WaitForSeconds(7.5f);
                }

            }

        }
    }




    float elapsed = 0f;
    float currentTime;


    public AnimationCurve camROtationalCUrve;
    public AnimationCurve cameraHeight;

    /// <summary>
    /// Records whether the player had crashed, so Exit leaves the camera alone in that case, then
    /// starts exitIt.
    /// </summary>
    public void ExitMe()
    {       
            if (!LevelManager.levelManager.IsPlayerCrash)
            {
            isChangeCamWhileGOing = false;
            }
            else
            {
            isChangeCamWhileGOing = true;
            }
            Timing.RunCoroutine(exitIt());
     
     
    }
    float zAwayExit ;
    bool firstTimeExit;
    float useThisXinExit;
    /// <summary>
    /// Moves tempZ toward zPos by Lerp, with t growing by 0.002 every 0.02 seconds. Mathf.Lerp
    /// returns exactly zPos once t reaches 1, so the loop ends after about 500 steps, roughly 10
    /// seconds.
    /// </summary>
    IEnumerator<float> changeZAwayeIntro()
    {
        float progress = 0;
        float increment = 2f / 1000f; //The amount of change to apply.
        while (tempZ != zPos)
        {
            tempZ = Mathf.Lerp(tempZ, zPos, progress);
            progress += increment;
            yield return Timing.WaitForSeconds(0.02f);
        }
    }
    /// <summary>
    /// After one second it captures endPos, enters Exit and copies zPos into zAwayExit; three
    /// seconds later resetMe deactivates the helicopter.
    /// </summary>
    IEnumerator<float> exitIt()
    {
        tempY = yPos;
        yield return Timing.WaitForSeconds(1);
        endPos = myTransform.position - PlayerController.playerController.myTransform.position;
        myState = HelicopterStates.Exit;
        zAwayExit = zPos;
    
        timerForLerpingZ = 0;
    
        yield return Timing.WaitForSeconds(3f);

        resetMe();
    }
    float tempYIntro;
    float yUpPermanant;
    
    /// <summary>
    /// Clears the intro, trigger and exit flags, lets HelicopterFeature spawn again and sets the
    /// state back to Intro for the next Activate. Deactivating the object runs OnDisable, which
    /// stops XPositionChanger.
    /// </summary>
    public void resetMe()
    {
        userGotIt = false;
        doneIntro = false;
        introDT = 0f;
        isHeliGoing = false;
        myFollowCam.MyFollow.heliGoing = false;
        canTrigger = false;
        firstTimeExit = false;
        HelicopterFeature.heliLevel.toSpawnHeli = true;
        myTransform.localRotation = Quaternion.identity;
        myState = HelicopterStates.Intro;

        // When isHeliFinish is set, the active package from PackageActivator is hidden as well.
        if (isHeliFinish)
        {
            PackageActivator.packageActivator.currentActivePackage.gameObject.SetActive(false);
        }
        smoothDap = 5;
        timerForLerpingZ = 0f;
      gameObject.SetActive(false);
        elapsed = 0f;
        currentTime = 0;
    }

    public bool canTrigger;
    public bool userGotIt;


    public Animator myANim;

    public void introFinish()
    {
        doneIntro = true;
    }

    /// <summary>
    /// Restores the normal mixer snapshot and notes whether a transformer is running, so Exit can
    /// skip the camera blend. It then plays the exit animation that matches the current lane.
    /// </summary>
    public void HeliFinish()
    {

        isHeliActi(false);
        if (PlayerController.playerController.isTransformerGoing)
        {
            isTrans = true;
        }
        else
        {
            isTrans = false;
        }
        myState = HelicopterStates.Exit;
        exitzDistance = myTransform.position.z + 20;
        if (currentHeliLane == 0)
        {
            myANim.SetTrigger(exit_from_left);
        }
        else if (currentHeliLane == 1)
        {
            myANim.SetTrigger(exit_from_middle);
        }
        else
        {
            myANim.SetTrigger(exit_from_right);
        }
    }

    /// <summary>
    /// Snaps the camera to the end of both curves, the pose the intro reaches at currentTime 1.
    /// </summary>
    public void SetHeliCam()
    {
      
            myFollowCam.MyFollow.myTransform.rotation = Quaternion.Euler(camROtationalCUrve.Evaluate(1),0,0);
            myFollowCam.MyFollow.yAway = cameraHeight.Evaluate(1);
       
    }

    void Update () {
		switch (myState)
        {
            case HelicopterStates.Empty:
                break;
            case HelicopterStates.Intro:
                // A transformer starting during the intro ends the flight through HeliFinish.
                if (PlayerController.playerController.isTransformerGoing)
                {
                    HeliFinish();
                }
                // currentTime runs from 0 to 1 over duration seconds, and the camera tilt and
                // height are read from the curves at that value.
                currentTime = elapsed / duration;
                pos = myTransform.position;
                pos.x = Mathf.Lerp(pos.x, xPos, Time.deltaTime * 4f);
                // In lane 0, an x within 0.001 of zero is snapped to exactly 0.
                if (currentHeliLane == 0 && (pos.x < 0.001f && pos.x > -0.001f))
                {
                    pos.x = 0;
                }
                tempYIntro = Mathf.Lerp(tempYIntro, yUpPermanant, currentTime);
                pos.y = tempYIntro;
                // z is rebuilt each frame from the player's z plus an offset blended from
                // lerpingValueOfStart.z to zPos. In the intro, timerForLerpingZ grows by half of
                // deltaTime and reaches 1 after two seconds.
                pos.z = PlayerController.playerController.myTransform.position.z;
                pos.z += Mathf.Lerp(lerpingValueOfStart.z, zPos, timerForLerpingZ);
                if (!LevelManager.levelManager.isGameOver() && !LevelManager.levelManager.isGameWon())
                {
                    myFollowCam.MyFollow.myTransform.rotation = Quaternion.Euler(camROtationalCUrve.Evaluate(currentTime), 0f, 0f);
                    myFollowCam.MyFollow.yAway = cameraHeight.Evaluate(currentTime);
                }
                myTransform.position = pos;

                if (timerForLerpingZ < 1)
                {
                    timerForLerpingZ += Time.deltaTime / 2;
                }
                canTrigger = true;
                elapsed += Time.deltaTime;
                // Clamping to duration makes currentTime exactly 1 once the blend is done, which
                // the equality test below depends on.
                if (elapsed > duration)
                {
                    elapsed = duration;
                }
                // Outside tutorials, the switch to GamePlay also waits for enterIdl; the lane
                // coroutine starts only when lane changes are allowed.
                if (canCHangeLane || isTutorial)
                {

                    if (currentTime == 1)
                    {
                        currentTime = 0f;
                        elapsed = 0f;
                        myState = HelicopterStates.GamePlay;
                        if (canCHangeLane) {
                            XPositionChangerCoro = Timing.RunCoroutine(XPositionChanger());
                        }
                    }
                }
                break;
            case HelicopterStates.GamePlay:
                if (PlayerController.playerController.isTransformerGoing)
                {
                    HeliFinish();
                }
                pos = myTransform.position;
                pos.x = Mathf.Lerp(pos.x, xPos, Time.deltaTime * 4f);
                // The last GamePlay x is saved so Exit holds the helicopter at that x.
                useThisXinExit = pos.x;
                if (currentHeliLane == 0 && (pos.x < 0.001f && pos.x > -0.001f))
                {
                    pos.x = 0;
                }
                tempYIntro = Mathf.Lerp(tempYIntro, yUpPermanant, Time.deltaTime);
                pos.y = tempYIntro;
                pos.z = PlayerController.playerController.myTransform.position.z;
                pos.z += Mathf.Lerp(lerpingValueOfStart.z, zPos, timerForLerpingZ);
                myTransform.position = pos;
                if (timerForLerpingZ < 1)
                {
                    // Outside the intro, the z offset blend grows by a quarter of deltaTime, so it
                    // takes four seconds from zero.
                    timerForLerpingZ += Time.deltaTime / 4;
                }
                break;
            case HelicopterStates.Exit:

                // x stays at useThisXinExit while z keeps following the player. elapsed grows
                // twice as fast here, so with duration 2 the camera curves are read back from 1 to
                // 0 in one second.
                currentTime = elapsed / duration;
                pos = PlayerController.playerController.myTransform.position;
                pos.x = useThisXinExit;
                tempYIntro = Mathf.Lerp(tempYIntro, yUpPermanant, Time.deltaTime);
                pos.y = tempYIntro;
                pos.z += Mathf.Lerp(lerpingValueOfStart.z, zPos, timerForLerpingZ);

                // Skipped when a transformer was running at HeliFinish, when ExitMe was called
                // after a crash, or once the game has ended.
                if (!isTrans && !isChangeCamWhileGOing && !LevelManager.levelManager.isGameOver() && !LevelManager.levelManager.isGameWon() && !LevelManager.levelManager.IsPlayerCrash)
                {
                    myFollowCam.MyFollow.myTransform.rotation = Quaternion.Euler(camROtationalCUrve.Evaluate(1 - currentTime), 0f, 0f);
                    myFollowCam.MyFollow.yAway = cameraHeight.Evaluate(1 - currentTime);
                }
                elapsed += Time.deltaTime * 2f;
                if (elapsed > duration)
                {
                    elapsed = duration;
                }
               
                myTransform.position = pos;
               
                if (timerForLerpingZ < 1)
                {
                    timerForLerpingZ += Time.deltaTime / 4;
                }

                break;
        }
	}
}
}
