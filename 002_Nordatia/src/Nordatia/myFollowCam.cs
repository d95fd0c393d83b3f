/*
 * Drives the follow camera from LateUpdate according to myState. In gameplay it sits at a height
 * and z offset from the target, with half the player's x. After death it trails the ragdoll, and
 * in the package state it pulls back. zAway is the shared z offset that several MEC coroutines
 * animate through lerpZawayValue: the boost press, the dog chase and the helicopter. Each eases it
 * back toward parmanantZAway, the rest value saved in Awake. Input, dog and FOV events subscribed
 * in OnEnable start these coroutines. Start reads the PlayerController singleton, so that must
 * exist by then.
 */
using UnityEngine;

using System.Collections.Generic;

using MovementEffects;

namespace Nordatia

{

    public class myFollowCam : MonoBehaviour

    {

        /// <summary>
        /// LateUpdate only acts on gamePlay, inAir, dead and Package. In intro, none and heli the
        /// camera is left where it is.
        /// </summary>
        public enum CamState

        {

            intro,

            gamePlay,

            dead,

            none,

            inAir,

            heli,

            Package

        }

 

        public CamState myState = CamState.none;

 

        /// <summary>
        /// The singleton is assigned in Awake, so the last instance to wake is the one reached
        /// through it.
        /// </summary>
        public static myFollowCam MyFollow;

 

        public ParticleSystem speedFX;

 

        public MFExplosionPostFX MFScreenDistort;

 

        public GameObject snowEffect;

 

        public GameObject GreenEnvParticle;

 

        //to follow which transform

        public Transform targetToFollow;

 

        public Transform playerToFollow;

 

        //my self transform

        public Transform myTransform;

 

        // cam

        Camera meCam;

        public float permanantY;

        bool isUserrPressedRunning = false;

        Vector3 tempPlayerPos;

        Vector3 pos;

        //to keep follow at height

        public float yUp = 15f;

        /// <summary>
        /// zAway is added to the target's z each frame. lerpZawayValue is the only method that
        /// writes it outside the Package case of LateUpdate.
        /// </summary>
        public float zAway;

        /// <summary>
        /// yAway is the gameplay height above the player. heliCOming eases it to 15 and back to the
        /// value it saved.
        /// </summary>
        public float yAway;

        float tempXForMovement;

        Transform playerCHild;

        float lerpXValue;

        bool left;

        bool middle;

        bool right;

        /// <summary>
        /// This handle is kept so that each new press or release kills the previous boost
        /// coroutine, leaving one coroutine at a time on zAway.
        /// </summary>
        CoroutineHandle runningUSerPressed;

        public bool DogGoing;

        CoroutineHandle dogStartedCoro;

        Quaternion minus25 = Quaternion.Euler(-25f, 0f, 0f);

        Quaternion identityEular = Quaternion.Euler(0f, 0f, 0f);

 

        //to keep follow

        Vector3 velocity = Vector3.zero;

 

        float zOfPackageController = -30;

 

        /// <summary>
        /// The base offsets are saved here, before any coroutine moves them. parmanantZAway is the
        /// value the boost and dog coroutines return zAway to.
        /// </summary>
        void Awake()

        {

            permanantY = yAway;

            parmanantZAway = zAway;

            

            myTransform = transform;

            meCam = GetComponent<Camera>();

 

            myFinalFOV = meCam.fieldOfView;

            myState = CamState.gamePlay;

            MyFollow = this;

        }

 

        /// <summary>
        /// The camera stays in the Package case until ResetCam or another state change.
        /// </summary>
        public void PacakgeThrowState()

        {

            myState = CamState.Package;

        }

 

        public void ScreenDistort(bool isTrue)

        {

        }

 

        /// <summary>
        /// Waits 15 seconds on MEC time, then returns to gameplay following the player.
        /// </summary>
        IEnumerator<float> RevertToGamePlay()

        {

            yield return Timing.WaitForSeconds(15f);

            myState = CamState.gamePlay;

            targetToFollow = PlayerController.playerController.myTransform;

        }

 

        public void ResetChildRot()

        {

            playerCHild.localEulerAngles = Vector3.zero;

        }

 

        /// <summary>
        /// Only the rotation set here lasts. In gameplay the next LateUpdate recomputes the whole
        /// position from the target.
        /// </summary>
        public void ResetCam()

        {

            targetToFollow = PlayerController.playerController.myTransform;

            myState = CamState.gamePlay;

 

            if (!heliGoing)

            {

                myTransform.position = new Vector3(0, initPosition.y, myTransform.position.z);

                myTransform.rotation = inititalRotation;

            }

            else

            {

                // While a helicopter run is going and not exiting, HelicopterController sets the
                // camera up instead.
                if (HelicopterController.Helicopter.myState != HelicopterController.HelicopterStates.Exit)

                {

                    HelicopterController.Helicopter.SetHeliCam();

                }

                else

                {

                    myTransform.position = new Vector3(0, initPosition.y, myTransform.position.z);

                    myTransform.rotation = inititalRotation;

                }

            }

        }

 

        // Use this for initialization

        void Start()

        {

            // This is the starting pose that ResetCam snaps back to.
            inititalRotation = myTransform.rotation;

            initPosition = myTransform.position;

 

            playerCHild = PlayerController.playerController.myChild.GetChild(0);

            targetToFollow = PlayerController.playerController.myTransform;

            playerToFollow = PlayerController.playerController.mybikeTest;

        }

 

        void OnEnable()

        {

            // Each of these subscriptions is removed again in OnDisable.
            DogController.dogStarted += DogController_dogStarted;

            GameInput.userPressed += GameInput_userPressed;

 

            InAirPower.ResetFOV += KTMAnimator_ResetFOV;

        }

 

        /// <summary>
        /// A press starts userPressed(5), which pulls zAway five units past the rest value.
        /// Example: with parmanantZAway at -30 it aims for -35. A release starts userPressed(0,
        /// false), which skips the pull and only eases back. Neither starts while the dog or the
        /// transformer is going.
        /// </summary>
        void GameInput_userPressed(bool isPressed)

        {

            if (isPressed)

            {

                if (!PlayerController.playerController.isTransformerGoing)

                {

                    PlayerController.playerController.Nos.SetActive(true);

                }

                if (!DogGoing && !PlayerController.playerController.isTransformerGoing)

                {

                    // Clearing isDogGoing also ends a running DogFinished pull on its next check.
                    isDogGoing = false;

                    Timing.KillCoroutines(runningUSerPressed);

                    runningUSerPressed = Timing.RunCoroutine(userPressed(5f));

                }

 

                // A press clears isDogClosingIn, which ends a DogClosingIn loop. A release during
                // the dog run sets it again.
                if (isDogClosingIn)

                {

                    isDogClosingIn = false;

                }

            }

            else

            {

                PlayerController.playerController.Nos.SetActive(false);

                if (!DogGoing && !PlayerController.playerController.isTransformerGoing)

                {

                    Timing.KillCoroutines(runningUSerPressed);

                    runningUSerPressed = Timing.RunCoroutine(userPressed(0f, false));

                }

 

                if (DogGoing && !isDogClosingIn)

                {

                    isDogClosingIn = true;

                }

            }

        }

 

        void OnDisable()

        {

            DogController.dogStarted -= DogController_dogStarted;

            // With no handle given, this stops running MEC coroutines, this camera's included.
            Timing.KillCoroutines();

            InAirPower.ResetFOV -= KTMAnimator_ResetFOV;

            GameInput.userPressed -= GameInput_userPressed;

        }

 

        void setLeftRightMiddle(bool left, bool middle, bool right)

        {

            this.left = left;

            this.middle = middle;

            this.right = right;

        }

 

        /// <summary>
        /// Setting DogGoing stops both userPressed loops at their next check. Both the start and
        /// the end of a dog run ease zAway to the zValue given over 0.5 s, but only the end kills
        /// the previous ease first.
        /// </summary>
        void DogController_dogStarted(bool isDog, float zValue)

        {

            if (isDog)

            {

                DogGoing = true;

                dogStartedCoro = Timing.RunCoroutine(DogStarted(zValue));

            }

            else

            {

                isDogCamDone = false;

                DogGoing = false;

                Timing.KillCoroutines(dogStartedCoro);

                dogStartedCoro = Timing.RunCoroutine(DogStarted(zValue));

            }

        }

 

        /// <summary>
        /// Turning green on forces snow off, but turning green off does not bring snow back.
        /// </summary>
        public void greenEnv(bool isGreen)

        {

            if (!isGreen)

            {

                GreenEnvParticle.SetActive(false);

            }

            else

            {

                if (snowEffect.activeInHierarchy)

                {

                    snowEffect.SetActive(false);

                }

                GreenEnvParticle.SetActive(true);

            }

        }

 

        public void snowEnv(bool isSnow)

        {

            if (!isSnow)

            {

                snowEffect.SetActive(false);

            }

            else

            {

                snowEffect.SetActive(true);

            }

        }

 

        /// <summary>
        /// The flag is only stored here. Unity's Reset message clears it.
        /// </summary>
        void KTMAnimator_ResetFOV()

        {

            resetFOV = true;

        }

 

        /// <summary>
        /// Mathf.Lerp clamps t to 0..1. Called every frame with t = deltaTime times a rate, it
        /// closes a fixed share of the gap each frame. Example: at 60 fps with rate 4, t is about
        /// 0.067, so zAway moves from -30 to about -30.33 on the way to -35.
        /// </summary>
        public void lerpZawayValue(float start, float distance, float timeInDelta)

        {

            zAway = Mathf.Lerp(start, distance, timeInDelta);

        }

 

        float playTime;

        float goBackBy;

 

        public bool isDogCamDone = false;

 

        /// <summary>
        /// In the first phase, lasting at most 1.5 s, the player child tilts toward -25 degrees
        /// pitch and zAway is pulled to goBackBy. That phase stops early when zAway is within 0.05,
        /// on a release, or when the dog or the transformer starts. The second phase eases both
        /// back to rest at a faster rate.
        /// </summary>
        IEnumerator<float> userPressed(float zBack, bool toRunThis = true)

        {

            isUserrPressedRunning = true;

            playTime = Time.time + 1.5f;

            // Example: with parmanantZAway at -30, zBack 5 gives -35 and zBack 0 gives -30, so the
            // first loop has nothing to pull.
            goBackBy = parmanantZAway - zBack;

 

            Quaternion quater = minus25;

            while (Mathf.Abs(zAway - goBackBy) > 0.05f && toRunThis && playTime > Time.time && !PlayerController.playerController.isTransformerGoing && !DogGoing)

            {

                playerCHild.localRotation = Quaternion.Slerp(playerCHild.localRotation, quater, Time.deltaTime * 5);

                lerpZawayValue(zAway, goBackBy, Time.deltaTime * 4);

                yield return 0f;

            }

 

            quater = identityEular;

            while (Mathf.Abs(zAway - parmanantZAway) > 0.05f && !PlayerController.playerController.isTransformerGoing && !DogGoing)

            {

                playerCHild.localRotation = Quaternion.Slerp(playerCHild.localRotation, quater, Time.deltaTime * 15);

                lerpZawayValue(zAway, parmanantZAway, Time.deltaTime * 5);

                yield return 0f;

            }

            // If the transformer cut the loops short, the child is turned back to upright over
            // half a second instead of the eased return.
            if (PlayerController.playerController.isTransformerGoing)

            {

                float duration = 0.5f;

                float elapsedTime = 0.0f;

                float tDelta = 0.0f;

                quater = identityEular;

                // elapsedTime is clamped to duration, so tDelta reaches exactly 1.0 and this exact
                // comparison can end the loop.
                while (tDelta != 1f)

                {

                    tDelta = elapsedTime / duration;

                    playerCHild.localRotation = Quaternion.Slerp(playerCHild.localRotation, quater, tDelta);

                    elapsedTime += Time.deltaTime;

                    if (elapsedTime > duration)

                    {

                        elapsedTime = duration;

                    }

                    yield return 0f;

                }

            }

 

            // The tilt always ends exactly upright, whichever loop ended the coroutine.
            playerCHild.localRotation = identityEular;

            toRunThis = false;

            isUserrPressedRunning = false;

        }

 

        bool isDogGoing = false;

        public bool heliGoing = false;

 

        /// <summary>
        /// zAway moves linearly from its value at the start to zValue over 0.5 s. isDogCamDone is
        /// set true here for both the start and the end call.
        /// </summary>
        IEnumerator<float> DogStarted(float zValue)

        {

            isDogGoing = true;

            isDogCamDone = true;

            float duration = 0.5f;

            float elapsedTime = 0.0f;

            float currentTime = 0.0f;

            float currentzValue = zAway;

            // The clamp below makes currentTime land on exactly 1, so the loop runs one more frame
            // at the target and then exits.
            while (currentTime != 1f)

            {

                currentTime = elapsedTime / duration;

                lerpZawayValue(currentzValue, zValue, currentTime);

                elapsedTime += Time.deltaTime;

                if (elapsedTime > duration)

                {

                    elapsedTime = duration;

                }

                yield return 0f;

            }

            isDogGoing = false;

        }

 

        bool isDogClosingIn = false;

 

        /// <summary>
        /// zAway is eased back to rest at twice deltaTime while in gameplay. The loop ends when a
        /// press clears isDogClosingIn or the state leaves gamePlay.
        /// </summary>
        IEnumerator<float> DogClosingIn(bool isPlayerSpeedHigh)

        {

            isDogClosingIn = true;

            while (myState == CamState.gamePlay && isDogClosingIn)

            {

                lerpZawayValue(zAway, parmanantZAway, Time.deltaTime * 2);

                yield return 0f;

            }

            yield return 0f;

            isDogClosingIn = false;

        }

 

        /// <summary>
        /// After 0.5 s, zAway goes from its current value back to rest over 0.6 s unless isDogGoing
        /// is cleared first. isDogGoing then stays true for 2 more seconds.
        /// </summary>
        IEnumerator<float> DogFinished()

        {

            yield return Timing.WaitForSeconds(0.5f);

            isDogGoing = true;

            float d = 0.6f;

            float et = 0.0f;

            float ct = 0.0f;

            float zAwayTemp = zAway;

            while (ct != 1f && isDogGoing)

            {

                ct = et / d;

                lerpZawayValue(zAwayTemp, parmanantZAway, ct);

                et += Time.deltaTime;

                if (et > d)

                {

                    et = d;

                }

                yield return 0f;

            }

            yield return Timing.WaitForSeconds(2f);

            isDogGoing = false;

        }

 

        bool resetFOV = false;

        void Reset()

        {

            resetFOV = false;

        }

 

        CoroutineHandle heliComingCoro;

        public void StartHeli()

        {

            // heliCOming yields MEC wait times, so it runs on MEC; a run still going is killed first.
            Timing.KillCoroutines(heliComingCoro);

            heliComingCoro = Timing.RunCoroutine(heliCOming());

        }

 

        IEnumerator<float> heliCOming()

        {

            // The camera to come back to is taken before the helicopter's 2 second intro moves it.
            float tempY = yAway;

            float rotXa = myTransform.eulerAngles.x;

            Quaternion rotTemp = myTransform.rotation;

            yield return Timing.WaitForSeconds(2f);

            // While the helicopter runs, height eases toward 15 and the camera pitches toward 20
            // degrees, at deltaTime per frame.
            while (HelicopterController.Helicopter.isHeliGoing && !PlayerController.playerController.isTransformerGoing)

            {

                yAway = Mathf.Lerp(yAway, 15f, Time.deltaTime);

                myTransform.rotation = Quaternion.Slerp(myTransform.rotation, Quaternion.Euler(20, 0, 0), Time.deltaTime);

                yield return 0f;

            }

            // Ends once height and tilt are back within 0.05, as the boost pull does.
            while ((Mathf.Abs(tempY - yAway) > 0.05f || Mathf.Abs(rotXa - myTransform.eulerAngles.x) > 0.05f) && !PlayerController.playerController.isTransformerGoing)

            {

                yAway = Mathf.Lerp(yAway, tempY, Time.deltaTime * 3);

                myTransform.rotation = Quaternion.Slerp(myTransform.rotation, rotTemp, Time.deltaTime * 3);

                yield return 0f;

            }

        }

 

        public void TransformActivated()

        {

        }

 

        public void GameOver()

        {

            // Only the 41 degree pitch lasts, because the dead case of LateUpdate zeroes yaw and
            // roll on every frame.
            myTransform.rotation = Quaternion.Euler(41f, -30f, 0f);

            myState = CamState.dead;

        }

 

        Vector3 initPosition;

        Quaternion inititalRotation;

        public float myFinalFOV;

        public float parmanantZAway;

 

        public void shake()

        {

        }

 

        /// <summary>
        /// Runs after the player's Update has moved the player. Vector3.Lerp with t of 1 returns
        /// pos, so each case places the camera directly.
        /// </summary>
        private void LateUpdate()

        {

            switch (myState)

            {

                case CamState.gamePlay:

 

                    pos = targetToFollow.position;

                    // x is half the player's x, so the camera swings less than the player between
                    // lanes. Example: a player at x 4 puts the camera at x 2. Height comes from
                    // the player, while z comes from targetToFollow.
                    pos.x = (PlayerController.playerController.myTransform.position.x) * .5f;

                    pos.y = (PlayerController.playerController.myTransform.position.y) + yAway;

                    pos.z += zAway;

                    myTransform.position =

                        Vector3.Lerp(myTransform.position, pos, 1f);

                    break;

                case CamState.inAir:

                    // inAir has no framing of its own and goes straight back to gameplay.
                    myState = CamState.gamePlay;

                    break;

 

                //dead

                case CamState.dead:

 

                    // The camera turns toward the ragdoll at 5 times deltaTime and keeps only the
                    // pitch of that turn.
                    Quaternion lookRotation = Quaternion.LookRotation(PlayerController.playerController.CameraToFollowRagDoll.transform.position - transform.position, transform.up);

                    lookRotation = Quaternion.Slerp(myTransform.rotation, lookRotation, Time.deltaTime * 5f);

 

                    var eulerAngles2 = lookRotation.eulerAngles;

                    eulerAngles2.y = 0;

                    eulerAngles2.z = 0;

                    lookRotation = Quaternion.Euler(eulerAngles2);

                    transform.rotation = lookRotation;

                    pos = PlayerController.playerController.CameraToFollowRagDoll.transform.position;

                    pos.x = pos.x * .5f;

                    // Height is fixed at 39 while dead, whatever yAway is.
                    pos.y = 39;

                    pos.z += zAway;

                    myTransform.position =

                        Vector3.Lerp(myTransform.position, pos, 1f);

                    break;

 

                case CamState.Package:

                    pos = targetToFollow.position;

                    // x eases toward the target at 3 times deltaTime, and y toward 1.1 times the
                    // target's height at 10 times deltaTime.
                    pos.x = Mathf.Lerp(myTransform.position.x, pos.x, Time.deltaTime * 3);

                    pos.y = Mathf.Lerp(myTransform.position.y, pos.y * 1.1f, Time.deltaTime * 10);

 

                    // zAway is changed directly here and stays changed after leaving this state,
                    // until a coroutine eases it again.
                    if (!HelicopterController.Helicopter.isHeliFinish)

                    {

                        zAway = Mathf.Lerp(zAway, -40, Time.deltaTime);

                    }

                    else

                    {

                        zAway = Mathf.Lerp(zAway, -60, Time.deltaTime);

                    }

 

                    pos.z += zAway;

                    myTransform.position =

                        Vector3.Lerp(myTransform.position, pos, 1f);

                    break;

            }

        }

    }

}
