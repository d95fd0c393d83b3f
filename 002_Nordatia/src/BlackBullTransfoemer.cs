/*
 * Runs one timed transformation from start to exit. Activate stores the owning Transformer and
 * calls BasicSetup, which moves the player model and package onto the transformed rig. It then
 * starts Timer and InAirIdle side by side. InAirIdle eases the follow camera in, then idles until
 * Timer sets isTimerEnd, and Timer ends early once Crash sets isStopByCrash. When Timer ends it
 * kills InAirIdle and starts Finish, which calls ReverseSetup to put the model, package and flags
 * back. IsInSpeed and IsNotInSpeed start opposing camera-distance routines that kill each other,
 * share the running flags, and measure from camZForMovement, which InAirIdle writes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Nordatia;
using MovementEffects;

public class BlackBullTransfoemer : MonoBehaviour, ITransformable
{
    /// <summary>
    /// Set only in Activate, and every other method reads the Transformer's objects and animators
    /// through it, so Activate must run before any of them.
    /// </summary>
    private Transformer parentTrans;

    private CoroutineHandle inAirIdleCoroutine;

    /// <summary>
    /// Local position of the player model under its original parent, saved in BasicSetup before the
    /// reparent and written back in ReverseSetup.
    /// </summary>
    private Vector3 playerLastPosition;

    private Quaternion playerLastRotation;

    /// <summary>
    /// Camera zAway taken from the end of cameraCurve by InAirIdle; the speed routines treat it as
    /// the baseline distance, and it holds its default 0 until InAirIdle has run.
    /// </summary>
    private float camZForMovement;

    private CoroutineHandle isInSpeedCOroutine;

    private CoroutineHandle IsNotInSpeedRoutineCoro;

    /// <summary>
    /// How much closer than camZForMovement the camera moves while in speed.
    /// </summary>
    private float inSPeedDistanceOfCamChanger = 4f;



    #region Properties
    /// <summary>
    /// Raised by IsInSpeedRoutine and cleared by IsNotInSpeedRoutine, so a still-running in-speed
    /// loop exits on its next frame.
    /// </summary>
    public bool isInSpeedRunning { get; set; }


    public bool isNotInSpeedRunning { get; set; }


    /// <summary>
    /// Set by Crash and polled by Timer to end early; ReverseSetup reads it to choose the exit
    /// sound and only then clears it.
    /// </summary>
    public bool isStopByCrash { get; set; }


    /// <summary>
    /// Set by Timer when it ends; the idle loop in InAirIdle waits on it.
    /// </summary>
    public bool isTimerEnd { get; set; }
    #endregion

    public void Activate(Transformer parent)
    {
        parentTrans = parent;

        BasicSetup();

        // The Timer handle is not kept because Timer ends on its own and then starts Finish.
        Timing.RunCoroutine(Timer());

        // Handle kept so Timer can kill the idle loop once time runs out.
        inAirIdleCoroutine = Timing.RunCoroutine(InAirIdle());
    }

    

    /// <summary>
    /// The shield turned on here is turned off later in activateButton, and the parent and local
    /// pose captured here are what ReverseSetup restores.
    /// </summary>
    public void BasicSetup()        //this is function with all the basic setup of this transform just set all the param of enter phase
    {

        PlayerController.playerController.activateSHield();
        parentTrans.myTransState = Transformer.TransformState.enter;
        PlayerController.playerController.ExplodeNearByCars(60f, 0f);
        parentTrans.transformParticle.SetActive(true);
        parentTrans.playerAnimator.SetTrigger(parentTrans.EnterTransformInt);

        PlayerController.playerController.effectReversee.SetActive(false);


        parentTrans.bikeObject.SetActive(false);
        parentTrans.bikeTransformObject.SetActive(true);

        // Captured before the reparent below; captured after it, this would point at
        // setPlayerModelOn and the model could not be returned to the bike.
        parentTrans.resetTransform = parentTrans.playerModel.parent;

        playerLastPosition = parentTrans.playerModel.localPosition;
        playerLastRotation = parentTrans.playerModel.localRotation;

        parentTrans.playerModel.parent = parentTrans.setPlayerModelOn;
        parentTrans.playerModel.localPosition = parentTrans.BlackBullTransform;

        myFollowCam.MyFollow.ResetChildRot();

        PlayerController.playerController.ExplodeNearByCars(140f, 0f);

        // The package goes under the passenger point with SetPoistions(true); ReverseSetup
        // reverses both steps with resetTransform and false.
        PackageActivator.packageActivator.currentActivePackage.parent = parentTrans.setPackageForPassanger;
        PackageActivator.packageActivator.currentActivePackage.GetComponent<PackageController>().SetPoistions(true);


    }

    void ReverseSetup()             // this function turn all back to normal like there were before transforming
    {
        PlayerController.playerController.isTransformerGoing = false;
        parentTrans.transformParticle.SetActive(true);

        // The flag is read here before it is cleared at the end of this method, so after a crash
        // the trnasfXit sound is skipped.
        if(!isStopByCrash)
        {
            PlayerController.playerController.musicFOrGamePlay.trnasfXit();
        }
        parentTrans.playerAnimator.SetTrigger(parentTrans.IsFinishAnim);

        parentTrans.bikeObject.SetActive(true);

        // Parent restored first, because the saved position and rotation are local to that parent.
        parentTrans.playerModel.parent = parentTrans.resetTransform;
        parentTrans.playerModel.localPosition = playerLastPosition;
        parentTrans.playerModel.localRotation = playerLastRotation;

        PlayerController.playerController.myChild.localEulerAngles = new Vector3(0f, 0f, 0f);

        parentTrans.bikeTransformObject.SetActive(false);

        NearMissCalculator.nearMissCalculator.UpdateUI();


        //Signficant to package here
        PackageActivator.packageActivator.currentActivePackage.SetParent(parentTrans.resetTransform);

        PackageActivator.packageActivator.currentActivePackage.GetComponent<PackageController>().SetPoistions(false);




        parentTrans.myTransState = Transformer.TransformState.enter;

        // Invoke finds activateButton by its name string, so renaming that method stops it from
        // being called; it runs one second later.
        Invoke("activateButton", 1.0f);


        // Flags cleared so the next Activate starts from a clean state.
        isTimerEnd = false;
        isStopByCrash = false;
        isNotInSpeedRunning = false;
        isInSpeedRunning = false;


    }

    /// <summary>
    /// Called one second after ReverseSetup. It turns the shield off, shows the transform UI, calls
    /// ReduceTransformer and hides the particle that ReverseSetup switched on.
    /// </summary>
    void activateButton()               // only for the timing such that slider can use it
    {
        PlayerController.playerController.disableSHield();  ;
        UIManager.uiManager.transformUI.SetActive(true);
        NearMissCalculator.nearMissCalculator.ReduceTransformer();
        
        parentTrans.transformParticle.SetActive(false);
    }

    //Every transformation must implmenet Crash finish function and extenral animator stuff
    public IEnumerator<float> Crash()               // this function which show SFX and stop to player transform process and in whil its like wait for other function to stop this function
    {

        parentTrans.onCrashobj.SetActive(true);
        parentTrans.onCrash.Play();

        PlayerController.playerController.musicFOrGamePlay.TransformerCrash();

        // Timer sees this flag on its next frame, leaves its loop and starts Finish; Crash itself
        // only plays effects and yields twice.
        isStopByCrash = true;

        yield return 0f;
        yield return 0f;

    }

    public IEnumerator<float> Finish()        // this is the fucntion which is closest or same as IEnumerator<float> Animate(). only spcial function is turn player back to original place  
    {
        // Checked before ReverseSetup clears the flag, so TransformExit plays only when the timer
        // ran out.
        if (!isStopByCrash)
        {
            PlayerController.playerController.musicFOrGamePlay.TransformExit();

        }

        UIManager.uiManager.TransformerUIAnimator.SetBool(parentTrans.activateClearLane, false);

        PlayerController.playerController.ExplodeNearByCars(140f, 0f);


        float duration = 1.5f;
        float elapsedTime = 0f;
        float tDelta = 0f;

        float currentYTransform = PlayerController.playerController.yTrasnformpowerUp;
        float heightToGo = PlayerController.playerController.constY;


        Quaternion currentRotation = PlayerController.playerController.myChild.localRotation;
        bool isDone = false;

        parentTrans.transformParticle.SetActive(false);


        float currentCamZ = myFollowCam.MyFollow.zAway;
        float currentYCam = myFollowCam.MyFollow.yAway;
        Quaternion currentCamRot = myFollowCam.MyFollow.myTransform.rotation;


        // ReverseSetup runs at the start, so the model is already back on the bike during the wait
        // below.
        ReverseSetup();

        // The loop ends only because elapsedTime is clamped to duration, which makes tDelta
        // exactly 1.5 / 1.5 = 1; an overshoot such as 1.52 / 1.5 would never equal 1. The wait
        // lasts about 1.5 s plus one frame.
        while (tDelta != 1f)
        {
            tDelta = elapsedTime / duration;

            if (!isDone)
            {
                if (tDelta > 0.15)
                {
                    isDone = true;
                }
            }

            elapsedTime += Time.deltaTime;

            if (elapsedTime > duration)
            {
                elapsedTime = duration;
            }
            yield return 0f;
        }


        // Tyre smoke starts only after the wait.
        parentTrans.smokeOfTyre.Play();

        yield return 0f;

    }


    public IEnumerator<float> InAirIdle()
    {
        float durationOfEntry = 1.5f;


        //Lets Graduate THe elapsed time and DuraitonOfEntry, Elapsed time by Delta time is t, such that the values on same so speed not come
        float elapsedTime = 0f;

        Transform myTransform = PlayerController.playerController.myTransform;


        float currentYTransform = PlayerController.playerController.yTrasnformpowerUp;

        Quaternion currentRotation = PlayerController.playerController.myChild.localRotation;


        float t = 0f;



        float CamZ = myFollowCam.MyFollow.zAway;
        float camY = myFollowCam.MyFollow.yAway * 0.5f;

        // Saved for the speed routines as the distance they return to.
        camZForMovement = parentTrans.cameraCurve.Evaluate(1f);

        Quaternion currentCamRot = myFollowCam.MyFollow.myTransform.rotation;

        float currentCam = myFollowCam.MyFollow.yAway;

        while (t != 1f)
        {

            // Checked every frame of the entry, so the bike stays hidden even if it is re-enabled
            // meanwhile.
            if (parentTrans.bikeObject.activeInHierarchy)
            {

                parentTrans.bikeObject.SetActive(false);
            }

            // t = elapsed / 1.5; at 0.75 s t is 0.5, so yAway is halfway from its start value to
            // permanantY and the camera is halfway to a 20° pitch.
            t = elapsedTime / durationOfEntry;

            myFollowCam.MyFollow.yAway = Mathf.Lerp(currentCam, myFollowCam.MyFollow.permanantY, t);
            myFollowCam.MyFollow.myTransform.rotation = Quaternion.Slerp(currentCamRot, Quaternion.Euler(20f, 0f, 0f), t);

            elapsedTime += Time.deltaTime;

            // Once t passes 0.2 (0.3 s in), the state becomes inAir and is reassigned on every
            // later frame.
            if (t > 0.2f)
            {
                parentTrans.myTransState = Transformer.TransformState.inAir;
            }

            if (elapsedTime > durationOfEntry)
            {
                elapsedTime = durationOfEntry;
            }
            yield return 0f;
        }

        // Timer kills this coroutine when it ends, so the wait rarely completes on its own.
        while (!isTimerEnd)              //here we have idle time so basically will wait till this var is true
        {
            yield return 0f;
        }


    }

    #region isInSpeed Functionality
    public void IsInSpeed()
    {
        isInSpeedCOroutine = Timing.RunCoroutine(IsInSpeedRoutine());
    }

    public IEnumerator<float> IsInSpeedRoutine()
    {
        // Each speed routine kills the other's handle and flips both flags, so whichever of
        // IsInSpeed or IsNotInSpeed was called last controls the camera.
        Timing.KillCoroutines(IsNotInSpeedRoutineCoro);
        isNotInSpeedRunning = false;
        isInSpeedRunning = true;

        // For example, if camZForMovement is 20, the camera moves toward 16.
        float targetZ = camZForMovement - inSPeedDistanceOfCamChanger;

        float elaspedTime = 0f;
        float t = 0f;

        // IsNotInSpeedRoutine sets this back to 1.2.
        parentTrans.transformBikeAnimator.speed = 1.4f;



        float currentCamZ = myFollowCam.MyFollow.zAway;

        while (t < 1f && isInSpeedRunning)
        {

            // t is computed before elapsed advances, so after the clamp the loop runs one more
            // frame with t = 1 and then exits. Elapsed grows at 4× deltaTime, so the move takes
            // about 0.25 s.
            t = elaspedTime / 1f;
            // Elapsed time is passed as the blend amount, from the zAway captured at the start
            // toward targetZ.
            myFollowCam.MyFollow.lerpZawayValue(currentCamZ, targetZ, elaspedTime);


            elaspedTime += Time.deltaTime * 4;

            if (elaspedTime > 1f)
            {
                elaspedTime = 1f;
            }
            yield return 0f;
        }




    }

    #endregion

    #region is Not in sPeed Functionality
    public void IsNotInSpeed()
    {
        IsNotInSpeedRoutineCoro = Timing.RunCoroutine(IsNotInSpeedRoutine());
    }




    public IEnumerator<float> IsNotInSpeedRoutine()
    {


        // Slows the bike animator and clears IsFastAnim on the player animator.
        parentTrans.transformBikeAnimator.speed = 1.2f;
        parentTrans.playerAnimator.SetBool(parentTrans.IsFastAnim, false);


        Timing.KillCoroutines(isInSpeedCOroutine);
        isInSpeedRunning = false;
        isNotInSpeedRunning = true;



        float camZ = myFollowCam.MyFollow.zAway;
        // Returns to the baseline distance without the in-speed offset.
        float targetZ = camZForMovement;
        float elaspedTime = 0f;
        float t = 0f;

        while (t < 1f && isNotInSpeedRunning)
        {
            t = elaspedTime / 1f;
            myFollowCam.MyFollow.lerpZawayValue(camZ, targetZ, elaspedTime);

            // At 3× deltaTime the return takes about a third of a second.
            elaspedTime += Time.deltaTime * 3;


            if (elaspedTime > 1f)
            {
                elaspedTime = 1f;
            }
            yield return 0f;
        }


    }
    #endregion

    //Custom Timer for Blackbull
    public IEnumerator<float> Timer()
    {
        // Twelve seconds from now; startDIff is therefore 12, and the fill shows remaining / 12,
        // so with 3 s left it is 0.25.
        float timerOfThisTransform = Time.time + 12;
        isTimerEnd = false;
        float startDIff = timerOfThisTransform - Time.time;
        // Exits when time runs out or as soon as Crash sets isStopByCrash.
        while ((timerOfThisTransform > Time.time) && !isStopByCrash)
        {
            UIManager.uiManager.Transformer_Sldier.fillAmount = (timerOfThisTransform - Time.time) / startDIff;
            yield return 0f;
        }
        // isTimerEnd is raised before InAirIdle is killed and Finish is started, and the state
        // becomes exit last.
        isTimerEnd = true;
        UIManager.uiManager.Transformer_Sldier.fillAmount = 0;
        Timing.KillCoroutines(inAirIdleCoroutine);
        Timing.RunCoroutine(Finish());
        parentTrans.myTransState = Transformer.TransformState.exit;
    }
}
