/*
 * Runs one timed transformation in which the player is lifted into the air and the camera follows
 * the Transformer's curves. Activate stores the Transformer, and BasicSetup turns on Nos, stops
 * bus spawning and moves the model and package onto the transformed rig. Activate then starts
 * Timer and InAirIdle together. Timer runs for twelve seconds or until Crash sets isStopByCrash,
 * then kills InAirIdle and starts Finish. Finish lowers the player and the camera and calls
 * ReverseSetup partway through to restore the model, package, spawning and flags. The speed
 * routines share running flags with InAirIdle, which leaves camera distance alone while either of
 * them is active.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Nordatia;
using MovementEffects;

public class KTMGirlTransform : MonoBehaviour, ITransformable
{
    /// <summary>
    /// Set only in Activate; every other method reads the Transformer through it, so Activate must
    /// run first.
    /// </summary>
    private Transformer parentTrans;

    /// <summary>
    /// Local pose of the player model under its bike parent, saved before the reparent in
    /// BasicSetup and restored in ReverseSetup.
    /// </summary>
    private Vector3 playerLastPosition;

    private Quaternion playerLastRotation;

    /// <summary>
    /// Kept so Timer can kill InAirIdle when the transformation ends.
    /// </summary>
    private CoroutineHandle inAirIdleCoroutine;

    /// <summary>
    /// Written by InAirIdle from the end of cameraCurve and used by the speed routines as the
    /// baseline; it is 0 until then.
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
    /// InAirIdle reads both running flags and leaves zAway to the speed routine while either flag
    /// is set.
    /// </summary>
    public bool isInSpeedRunning { get; set; }


    public bool isNotInSpeedRunning { get; set; }


    /// <summary>
    /// Set by Crash and polled by Timer; ReverseSetup reads it for the exit sound before clearing
    /// it.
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

        Timing.RunCoroutine(Timer());

        inAirIdleCoroutine = Timing.RunCoroutine(InAirIdle());
    }

    public void BasicSetup()            // this is function with all the basic setup of this transform just set all the param of enter phase
    {
        parentTrans.myTransState = Transformer.TransformState.enter;

        // Nos and the bus flag set here are undone at the start of ReverseSetup.
        PlayerController.playerController.Nos.SetActive(true);

        TrafficRedefined.trafficRedefined.doNotSpawnBus = true;          //To avoid collider with bus while transforming

        parentTrans.transformParticle.SetActive(true);                  //This is a particle around player body

        // Both animators get the enter trigger; ReverseSetup later sends IsFinishAnim to the same
        // two.
        parentTrans.transformBikeAnimator.SetTrigger(parentTrans.EnterTransformInt);
        parentTrans.playerAnimator.SetTrigger(parentTrans.EnterTransformInt);


        parentTrans.resetTransform = parentTrans.playerModel.parent;        // playerModel is the model of player which was originally on the bike , so we do some action simlar of its parent
        playerLastPosition = parentTrans.playerModel.localPosition;
        playerLastRotation = parentTrans.playerModel.localRotation;


        //Reset position to the character system as its going to be controlled by different sstem

        parentTrans.playerModel.parent = parentTrans.setPlayerModelOn;          //this will disable the normal bike transform and set your position to some other model  
        // A fixed local pose under setPlayerModelOn; ReverseSetup puts back the saved pose
        // instead.
        parentTrans.playerModel.localPosition = parentTrans.KtmParentTransformPos;
        parentTrans.playerModel.localRotation = Quaternion.Euler(-2.078f, 0f, 2.405f);


        // The package is moved to the passenger point and placed with SetPoistions(true);
        // ReverseSetup moves it back and passes false.
        PackageActivator.packageActivator.currentActivePackage.parent = parentTrans.setPackageForPassanger;

        //On Bike Package position Activation//

        PackageActivator.packageActivator.myPackageController.SetPoistions(true);




        myFollowCam.MyFollow.ResetChildRot();

        //To explode the car on player
        PlayerController.playerController.ExplodeNearByCars(140f, 0f);
    }

    //Every transformation must implmenet Crash finish function and extenral animator stuff
    public IEnumerator<float> Crash()               // this function which show SFX and stop to player transform process and in whil its like wait for other function to stop this function
    {
        // GetPlayPrefValue adds a missing key to the in-memory store with the default 0. A value
        // of 1 ends the level, and isStopByCrash stays false. Any other value plays the crash
        // effects and sets isStopByCrash, which makes Timer end on its next frame.
        if(SaveDataController.GetPlayPrefValue("isStreetCollider", 0) == 1)
        {
            PlayerController.playerController.GameOverLvl();
        }
        else
        {
            parentTrans.onCrashobj.SetActive(true);
            PlayerController.playerController.musicFOrGamePlay.TransformerCrash();
            parentTrans.onCrash.Play();
            isStopByCrash = true;
 
        }

      

        yield return 0f;

    }

    void ReverseSetup()             // this function turn all back to normal like there were before transforming
    {


        // Reverses each change made in BasicSetup.
        PlayerController.playerController.Nos.SetActive(false);

        TrafficRedefined.trafficRedefined.doNotSpawnBus = false;
        // Read before the flag is cleared further down, so the trnasfXit sound is skipped after a
        // crash.
        if (!isStopByCrash)
        {
            PlayerController.playerController.musicFOrGamePlay.trnasfXit();
        }



        PlayerController.playerController.isTransformerGoing = false;
        parentTrans.transformParticle.SetActive(true);


        parentTrans.playerAnimator.SetTrigger(parentTrans.IsFinishAnim);
        parentTrans.transformBikeAnimator.SetTrigger(parentTrans.IsFinishAnim);


        // Parent restored first, because the saved pose is local to that parent.
        parentTrans.playerModel.parent = parentTrans.resetTransform;
        parentTrans.playerModel.localPosition = playerLastPosition;
        parentTrans.playerModel.localRotation = playerLastRotation;

        PlayerController.playerController.myChild.localEulerAngles = new Vector3(0f, 0f, 0f);





        NearMissCalculator.nearMissCalculator.UpdateUI();
        parentTrans.myTransState = Transformer.TransformState.enter;



        // Invoked by name after three seconds, so renaming activateButton stops it from running.
        Invoke("activateButton", 3.0f);         // is for the timing such that slider can use it



        // Flags cleared so the next Activate starts fresh.
        isTimerEnd = false;
        isStopByCrash = false;
        isNotInSpeedRunning = false;
        isInSpeedRunning = false;


        // The package is returned only after the player model is back, so both end up under the
        // same saved parent.
        PackageActivator.packageActivator.currentActivePackage.parent = parentTrans.resetTransform;

        PackageActivator.packageActivator.myPackageController.SetPoistions(false);

    }

    /// <summary>
    /// Runs three seconds after ReverseSetup; it hides the particle that ReverseSetup switched on
    /// and calls ReduceTransformer.
    /// </summary>
    void activateButton()               // only for the timing such that slider can use it
    {
   


        parentTrans.transformParticle.SetActive(false);
        NearMissCalculator.nearMissCalculator.ReduceTransformer();
    }

    public IEnumerator<float> Finish()        // this is the fucntion which is closest or same as IEnumerator<float> Animate(). only spcial function is turn player back to original place  
    {


        UIManager.uiManager.TransformerUIAnimator.SetBool(parentTrans.activateClearLane, false);

        // Played whether or not the ending came from a crash.
        PlayerController.playerController.musicFOrGamePlay.TransformExit();


        float duration = 1f;
        float elapsedTime = 0f;
        float tDelta = Time.deltaTime * 2f ;

        // The start and target values for lowering yTrasnformpowerUp during the first loop.
        float currentYTransform = PlayerController.playerController.yTrasnformpowerUp;
        float heightToGo = PlayerController.playerController.constY;


        Quaternion currentRotation = PlayerController.playerController.myChild.localRotation;
        bool isDone = false;

        parentTrans.transformParticle.SetActive(false);


        float currentCamZ = myFollowCam.MyFollow.zAway;
        float currentYCam = myFollowCam.MyFollow.yAway;
        Quaternion currentCamRot = myFollowCam.MyFollow.myTransform.rotation;

        // This one-second pass ends only because the clamp below makes tDelta exactly 1 / 1 = 1.
        while (tDelta != 1f)
        {
            tDelta =( elapsedTime / duration );
            PlayerController.playerController.yTrasnformpowerUp = Mathf.Lerp(currentYTransform, heightToGo, tDelta);
            myFollowCam.MyFollow.lerpZawayValue(currentCamZ, myFollowCam.MyFollow.parmanantZAway , tDelta);
            // The curves are sampled at 1 - tDelta, so they play backward; at tDelta 0.25 they
            // read their value at 0.75.
            myFollowCam.MyFollow.yAway = parentTrans.OnFinishCameraYAway.Evaluate(1f - tDelta);
            myFollowCam.MyFollow.myTransform.rotation = Quaternion.Euler(parentTrans.rotateCameraCurve.Evaluate(1f - tDelta), 0f, 0f);

            // The isDone guard makes ReverseSetup and the explosion run exactly once, on the first
            // frame past 0.55 (about 0.55 s in). Before that frame, myChild eases toward the pitch
            // given by OnFinishandleOfROt.
            if (!isDone)
            {
                if (tDelta > 0.55)
                {
                    isDone = true;
                    ReverseSetup();
                    PlayerController.playerController.ExplodeNearByCars(220f, 8f);
                }
                else
                {
                    PlayerController.playerController.myChild.localRotation = Quaternion.Lerp(currentRotation, Quaternion.Euler(parentTrans.OnFinishandleOfROt.Evaluate(tDelta), 0f, 0f), tDelta);
                }
            }

            elapsedTime += Time.deltaTime;

            if (elapsedTime > duration)
            {
                elapsedTime = duration;
            }
            yield return 0f;
        }

        // The crash effects that Crash turned on are stopped only after the lowering.
        parentTrans.onCrash.Stop();
        parentTrans.onCrashobj.SetActive(false);




        parentTrans.smokeOfTyre.Play();

        float y = myFollowCam.MyFollow.yAway;
        float yAw = y + 5f;

        duration = 1f;
        // The second one-second loop starts one frame in and drives yAway through bounceYAxis from
        // 0 to 1.
        elapsedTime = Time.deltaTime;
        tDelta = 0f;


        while (tDelta != 1f)
        {
            tDelta = (elapsedTime / duration);
            myFollowCam.MyFollow.yAway = parentTrans.bounceYAxis.Evaluate(tDelta);
            elapsedTime += Time.deltaTime;
            if (elapsedTime > duration)
            {
                elapsedTime = duration;
            }

            yield return 0f;
        }

        yield return 0f;

    }


    public IEnumerator<float> InAirIdle()           // this the showing how player is transforming i basically took this from the yield animate function from page index 2 and some changes
    {
        // Target for yTrasnformpowerUp, reached when t hits 1 after 1.5 s.
        float heightToGo = 31.5f;
        float durationOfEntry = 1.5f;


        //Lets Graduate THe elapsed time and DuraitonOfEntry, Elapsed time by Delta time is t, such that the values on same so speed not come
        float elapsedTime = 0f;


        Transform myTransform = PlayerController.playerController.myTransform;


        float currentYTransform = PlayerController.playerController.yTrasnformpowerUp;

        Quaternion currentRotation = PlayerController.playerController.myChild.localRotation;


        float t = 0f;



        float CamZ = myFollowCam.MyFollow.zAway;
        float camY = myFollowCam.MyFollow.yAway * 0.5f;

        camZForMovement = parentTrans.cameraCurve.Evaluate(1f);

        Quaternion currentCamRot = myFollowCam.MyFollow.myTransform.rotation;

        while (t != 1f)
        {
            // For example, at 0.75 s t is 0.5, so the height is halfway from its start value to
            // 31.5.
            t = elapsedTime / durationOfEntry;

            PlayerController.playerController.yTrasnformpowerUp = Mathf.Lerp(currentYTransform, heightToGo, t);

            // The pitch target is andleOfROt at t times -2, and the blend toward it also grows
            // with t.
            PlayerController.playerController.myChild.localRotation = Quaternion.Lerp(currentRotation, Quaternion.Euler(parentTrans.andleOfROt.Evaluate(t) * -2f, 0f, 0f), t);

            // Skipped while a speed routine runs, so the two do not both write zAway.
            if(!isNotInSpeedRunning && !isInSpeedRunning)
            {
                myFollowCam.MyFollow.zAway = parentTrans.cameraCurve.Evaluate(t);
                
            }


            myFollowCam.MyFollow.yAway = parentTrans.camHeight.Evaluate(t);

            myFollowCam.MyFollow.myTransform.rotation = Quaternion.Slerp(currentCamRot, Quaternion.Euler(parentTrans.rotateCameraCurve.Evaluate(t), 0f, 0f), t);

            elapsedTime += Time.deltaTime;

            // The state check makes the StartTransformAnim triggers fire only once, when t first
            // passes 0.2 (0.3 s in).
            if (t > 0.2f && parentTrans.myTransState != Transformer.TransformState.inAir)
            {
                parentTrans.myTransState = Transformer.TransformState.inAir;
                parentTrans.transformBikeAnimator.SetTrigger(parentTrans.StartTransformAnim);
                parentTrans.playerAnimator.SetTrigger(parentTrans.StartTransformAnim);
            }

            if (elapsedTime > durationOfEntry)
            {
                elapsedTime = durationOfEntry;
            }
            yield return 0f;
        }

        // Timer kills this coroutine when it ends, so the wait rarely finishes by itself.
        while (!isTimerEnd)              //here we have idle time so basically will wait till this var is true
        {
            yield return 0f;
        }

        yield return 0f;
    }

    #region isInSpeed Functionality
    public void IsInSpeed()
    {
        isInSpeedCOroutine = Timing.RunCoroutine(IsInSpeedRoutine());
    }

    public IEnumerator<float> IsInSpeedRoutine()
    {
        // Kills the opposite routine and flips both flags, so the last call to IsInSpeed or
        // IsNotInSpeed wins.
        Timing.KillCoroutines(IsNotInSpeedRoutineCoro);
        parentTrans.playerAnimator.SetBool(parentTrans.IsFastAnim, true);
        parentTrans.transformBikeAnimator.SetBool(parentTrans.IsFastAnim, true);

        isNotInSpeedRunning = false;
        isInSpeedRunning = true;

        // For example, with a baseline of 20 the target is 16.
        float targetZ = camZForMovement - inSPeedDistanceOfCamChanger;

        float elaspedTime = 0f;
        float t = 0f;


        float currentCamZ = myFollowCam.MyFollow.zAway;

        while (t < 1f && isInSpeedRunning)
        {

            // t lags one frame behind the clamped elapsed time, so the loop runs one extra frame
            // at t = 1. At 4× deltaTime the move takes about 0.25 s.
            t = elaspedTime / 1f;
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
        // Both animators drop IsFastAnim, undoing IsInSpeedRoutine.
        Timing.KillCoroutines(isInSpeedCOroutine);
        parentTrans.playerAnimator.SetBool(parentTrans.IsFastAnim, false);
        parentTrans.transformBikeAnimator.SetBool(parentTrans.IsFastAnim, false);

        isInSpeedRunning = false;
        isNotInSpeedRunning = true;



        float camZ = myFollowCam.MyFollow.zAway;
        float targetZ = camZForMovement;
        float elaspedTime = 0f;
        float t = 0f;

        while (t < 1f && isNotInSpeedRunning)
        {
            t = elaspedTime / 1f;
            myFollowCam.MyFollow.lerpZawayValue(camZ, targetZ, elaspedTime);

            // At 3× deltaTime the return to camZForMovement takes about a third of a second.
            elaspedTime += Time.deltaTime * 3;


            if (elaspedTime > 1f)
            {
                elaspedTime = 1f;
            }
            yield return 0f;
        }


    }
    #endregion

    //Custom Timer for KTM Girl
    public IEnumerator<float> Timer()                    //this is counter so tranform will not stop for some while, and give us some exctra time
    {
        float timerOfThisTransform = Time.time + 12;        // Current time with tranform time
        isTimerEnd = false;

        float startDIff = timerOfThisTransform - Time.time;     // We will record one time differnce to play later in while loop to showcase runnig slider
        // Ends after twelve seconds or on the frame after Crash sets isStopByCrash.
        while ((timerOfThisTransform > Time.time) && !isStopByCrash)
        {
            UIManager.uiManager.Transformer_Sldier.fillAmount = (timerOfThisTransform - Time.time) / startDIff;   //to play thr slider ancccording to time
            yield return 0f;
        }
        UIManager.uiManager.Transformer_Sldier.fillAmount = 0;
        isTimerEnd = true;
        // InAirIdle is killed before Finish starts, and the state is set to exit last.
        Timing.KillCoroutines(inAirIdleCoroutine);
        Timing.RunCoroutine(Finish());
        parentTrans.myTransState = Transformer.TransformState.exit;
    }
}
