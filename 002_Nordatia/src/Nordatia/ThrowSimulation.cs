/*
 * Drives a package thrown toward a helicopter. Activate either sends a failed throw tumbling away,
 * which ends the run three seconds later, or starts a proper throw with a short slow-motion
 * effect. For a proper throw, the next Update computes a 45-degree ballistic speed from the
 * distance to the helicopter's child point, and later frames re-aim at that point and step along
 * the arc. When a sphere check finds the helicopter layer, the package freezes, plays its catch
 * animation and finishes the helicopter half a second later. Hiding the object settles a pending
 * helicopter win and resets the flight flags for reuse.
 */
using UnityEngine;
using System.Collections;
using MovementEffects;
using System.Collections.Generic;
namespace Nordatia
{
    public class ThrowSimulation : MonoBehaviour
    {
        public Transform Target;
        public Transform Projectile;
        Transform myTransform;
        PackageController packageController;
        Rigidbody myRigid;
        public Animator myAnim;
        /// <summary>
        /// Trigger names are hashed once per instance so SetTrigger skips string lookups; each
        /// string must match a trigger parameter name in the Animator controller exactly.
        /// </summary>
        int goodsAnimTrigger = Animator.StringToHash("goodsAnim");
        int atv_wheel_anim = Animator.StringToHash("atv_wheel");
        int case_anim = Animator.StringToHash("case");
        int chcicken_nigget_animations = Animator.StringToHash("chcicken_nigget");

        int crown_anim = Animator.StringToHash("crown");
        int evidance_anim = Animator.StringToHash("evidance");
        int glasses_anim = Animator.StringToHash("glasses");
        int sword_anim = Animator.StringToHash("sword");
        int donuts_anim = Animator.StringToHash("donuts_new");
        int dolphine_anim = Animator.StringToHash("dolphine");
        public bool isProperThrow { get; set; }
        public bool isGameOver = false;
        bool outOfRange = false;
        CoroutineHandle slowMotionCorou;
        /// <summary>
        /// Set only on the failed-throw path; makes Update cap and bleed off the upward velocity
        /// every frame.
        /// </summary>
        bool FuckedUp_Throw = false;
        /// <summary>
        /// Becomes true when the package is caught or lands out of range; the arc then stops
        /// translating, and while stopIt is false Update pins the package to the helicopter's child
        /// point.
        /// </summary>
        bool isFixedJoint = false;
        /// <summary>
        /// Stays true until the setup frame clears it, so the catch and avoider checks in Update
        /// wait for the arc to start; ResetMe sets it back.
        /// </summary>
        bool toTHrow = true;
        public LayerMask myHelilayer;
        public LayerMask myAvoiderLayer;
        Vector3 awayDistance;
        bool goToTarget = false;
        /// <summary>
        /// At 45 degrees sin(2 × angle) is 1, so the squared launch speed equals distance ×
        /// gravity; at 0 or 90 degrees that divisor becomes zero.
        /// </summary>
        public float firingAngle = 45.0f;
        public float gravity = 9.8f;
        bool stopIt = false;
        float target_Distance;
        bool first_run_THROW = false;
        bool second_run_Throw = false;
        void Awake()
        {
            myTransform = transform;
            myRigid = GetComponent<Rigidbody>();
            packageController = GetComponent<PackageController>();
        }
        public void Activate(bool isProper)
        {
            isProperThrow = isProper;
            if (isProper)
            {
                // The local flag is replaced by PackageActivator's verdict, so a requested proper
                // throw can still fall into the failed branch below. isProperThrow keeps the
                // caller's value, and the gameplay panel is hidden either way.
                isProper = PackageActivator.packageActivator.isThrowProper();
                UIManager.uiManager.gamePlayPanel.SetActive(false);
            }
            if (!isProper)
            {
                isGameOver = true;
                UIManager.uiManager.HeliThrowButton.SetActive(false);
                UIManager.uiManager.WrongThrowNotification.SetActive(true);
                myRigid.velocity = Vector3.zero;
                myTransform.parent = null;
                myRigid.isKinematic = false;
                // Upward speed is random between 50 and 100 and forward speed is 1.5 × the
                // player's mSpeed. Update then clamps the upward part on its first pass, e.g. 80
                // becomes 79.8 and then 25.
                myRigid.velocity = new Vector3(0, RandomNumber.provideRnd(50.0f, 100.0f), PlayerController.playerController.mSpeed * 1.5f);
                myRigid.interpolation = RigidbodyInterpolation.Interpolate;
                myRigid.AddTorque(3600, 2500, 14500);
                FuckedUp_Throw = true;
                // After three seconds DisableAfterOne hides the package and either ends the game
                // or, in a tutorial, restores the throw button for another try.
                Invoke("DisableAfterOne", 3.0f);
                return;
            }
            isGameOver = false;
            PlayerController.playerController.isProperThrow = true;
            LevelStatsCounter.levelStatsCounter.isPackageThrownProperly = true;
            FuckedUp_Throw = false;
            // The slow-motion coroutine records the normal fixed step, which the catch branch in
            // Update later restores from.
            slowMotionCorou = Timing.RunCoroutine(SlowMotionEffect());
            myFollowCam.MyFollow.targetToFollow = myTransform;
            myFollowCam.MyFollow.PacakgeThrowState();
            Target = HelicopterController.Helicopter.myChild;
            outOfRange = false;
            HelicopterController.Helicopter.userGotIt = true;
            myTransform.parent = null;
            myRigid.interpolation = RigidbodyInterpolation.Interpolate;
            myRigid.isKinematic = false;
            // Only arms the setup; the launch speed and aim are computed on the next Update, which
            // then hands over to the per-frame flight branch.
            first_run_THROW = true;
        }
        /// <summary>
        /// Deactivating first runs OnDisable, which resets the flight flags; the rest of this
        /// method still runs afterwards.
        /// </summary>
        void DisableAfterOne()
        {
            gameObject.SetActive(false);
            if (!LevelDataLoader.levelDataLoader.myLevelData.isTutorial)
            {
                LevelManager.levelManager.GameOverByHeli();
            }
            else
            {
                isGameOver = false;
                UIManager.uiManager.HeliThrowButton.SetActive(true);
                HeliTutorials.heliTutorials.SetLane(true);
            }
        }
        /// <summary>
        /// Outside the helicopter tutorial, a finished helicopter whose level is not yet won gets
        /// its win here. This matters because the Timing kill below stops SlowMotionEffect before
        /// it can declare the win itself.
        /// </summary>
        void OnDisable()
        {
            if (HelicopterController.Helicopter && !LevelDataLoader.levelDataLoader.myLevelData.tutorials.HeliCopterTutorial)
            {
                if (HelicopterController.Helicopter.isHeliFinish&&!LevelManager.levelManager.isGameWon())
                {
                    LevelManager.levelManager.GameWonByFinishLine(LevelManager.GameOverTypes.Heli);
                }
            }
            Timing.KillCoroutines(slowMotionCorou);
            firstTimeBelowAvgY = false;
            // StopAllCoroutines ends Unity coroutines such as SimulateProjectile; the Timing
            // coroutine needs the separate kill above.
            StopAllCoroutines();
            ResetMe();
        }
        /// <summary>
        /// Returns the flight flags to their pre-throw state; FuckedUp_Throw is not touched here
        /// because Activate sets it on every call.
        /// </summary>
        void ResetMe()
        {
            outOfRange = false;
            isFixedJoint = false;
            toTHrow = true;
            stopIt = false;
            second_run_Throw = false;
        }
        public void OnDrawGizmos()
        {
            Gizmos.color = Color.gray;
        }
        /// <summary>
        /// A timeScale of 0.2 slows play fivefold, and fixedDeltaTime is scaled with it so physics
        /// still steps as often in real time, e.g. 0.02 becomes 0.004.
        /// </summary>
        IEnumerator<float> SlowMotionEffect()
        {
            // Kept in a static so Update's catch branch can restore the same value; starting this
            // again within the first second would record the already reduced step.
            previousFixedDeltaTime = Time.fixedDeltaTime;
            Time.timeScale = .2f;
            Time.fixedDeltaTime = Time.timeScale * Time.fixedDeltaTime;

            yield return Timing.WaitForSeconds(1.0f);
            Time.timeScale = 1.0f;
            Time.fixedDeltaTime = previousFixedDeltaTime;
            // After a further second a normal level is won by helicopter; in a tutorial the
            // package and parcel are reset and a mouse-up is forced on input instead.
            yield return Timing.WaitForSeconds(1.0f);
            if (!LevelDataLoader.levelDataLoader.myLevelData.isTutorial) {
                LevelManager.levelManager.GameWonByFinishLine(LevelManager.GameOverTypes.Heli);
            }
            else
            {
                HeliTutorials.heliTutorials.ResetPackageAndParcel();
                GameInput.gameInput.ForceMouseUp = true;
            }
        }
        public static float previousFixedDeltaTime;
        /// <summary>
        /// Setup sits last in this method, so the frame that runs it does not also move the
        /// package; flight starts on the following frame.
        /// </summary>
        void Update()
        {
            if (FuckedUp_Throw)
            {
                Vector3 rigidVel = myRigid.velocity;
                // The velocity drops by 0.2 per frame and is then held at 25 or below, whatever
                // upward speed Activate chose.
                rigidVel.y -= 0.2f;
                if (rigidVel.y > 25)
                {
                    rigidVel = new Vector3(myRigid.velocity.x, 25, myRigid.velocity.z);
                }
                myRigid.velocity = rigidVel;
            }
            // The package is hidden once it is more than 100 units behind the player along z,
            // which also runs OnDisable.
            if (myTransform.position.z - PlayerController.playerController.myTransform.position.z < -100.0f)
            {
                gameObject.SetActive(false);
            }
            if (stopIt)
            {
                return;
            }
            if (isFixedJoint)
            {
                myTransform.position = HelicopterController.Helicopter.myChild.position;
            }
            if (!isFixedJoint && !toTHrow)
            {
                // Any collider on myHelilayer within 1.5 units counts as a catch, and the
                // isFixedJoint guard makes this run once per flight. It freezes the rigidbody,
                // ends slow motion early and schedules FInishHeli half a second later.
                if (!outOfRange && Physics.OverlapSphere(myTransform.position, 1.5f, myHelilayer).Length > 0 && !isFixedJoint)
                {
                    isFixedJoint = true;
                    TriggerAnimation();
                    myTransform.rotation = Quaternion.identity;
                    myRigid.interpolation = RigidbodyInterpolation.None;
                    myRigid.constraints = RigidbodyConstraints.FreezeAll;
                    Time.timeScale = 1;
                    Time.fixedDeltaTime = previousFixedDeltaTime;
                    Invoke("FInishHeli", 0.5f);
                }
                // Uses a 1-unit sphere one unit ahead along world z and adds an upward impulse of
                // 7 along the package's own up on every frame the overlap lasts.
                if (Physics.OverlapSphere(myTransform.position + Vector3.forward, 1.0f, myAvoiderLayer).Length > 0)
                {
                    myRigid.AddForce(transform.up * 7, ForceMode.Impulse);
                }
            }
            if (outOfRange)
            {
                // A landing below height 2 fires the generic goods animation once and sets stopIt,
                // which skips all later flight logic.
                if (myTransform.position.y < 2.0f)
                {
                    if (!firstTimeBelowAvgY)
                    {
                        firstTimeBelowAvgY = true;
                        myAnim.SetTrigger(goodsAnimTrigger);
                        isFixedJoint = true;
                        myRigid.AddForce(Vector3.down * 100);
                        stopIt = true;
                    }
                }
            }
            // Vx and Vy come from the stored projectile_Velocity, so they are the same every
            // frame. The package is re-aimed at the target, since scaling the look vector by
            // deltaTime keeps its direction, and is then moved in its own local axes.
            if (second_run_Throw)
            {
                if (outOfRange)
                {
                    target_Distance = Vector3.Distance(Projectile.position, Target.position + Vector3.forward * 100.0f);
                }
                else
                {
                    target_Distance = Vector3.Distance(Projectile.position, Target.position);
                }
                Vx = Mathf.Sqrt(projectile_Velocity) * Mathf.Cos(firingAngle * Mathf.Deg2Rad);
                Vy = Mathf.Sqrt(projectile_Velocity) * Mathf.Sin(firingAngle * Mathf.Deg2Rad);
                flightDuration = target_Distance / Vx;
                // elapse_time is reset to one frame's delta each pass, so the gravity term stays
                // small and the upward step is nearly constant; the path bends because the forward
                // axis is re-aimed every frame.
                elapse_time = Time.deltaTime;
                if (outOfRange)
                {
                    Projectile.rotation = Quaternion.LookRotation((Target.position + Vector3.forward * 100.0f - Projectile.position) * Time.deltaTime);
                }
                else
                {
                    if (!isFixedJoint)
                    {
                        Projectile.rotation = Quaternion.LookRotation((Target.position - Projectile.position) * Time.deltaTime);
                    }
                }
                if (!isFixedJoint)
                {
                    // With 20 units to go and gravity 150, Vx = Vy ≈ 38.7. At dt 0.02 one frame
                    // moves about 1.16 forward and (38.7 − 3) × 0.02 ≈ 0.71 up, and dt is five
                    // times smaller during slow motion.
                    Projectile.Translate(0, (Vy - (gravity * elapse_time)) * Time.deltaTime, Vx * Time.deltaTime * 1.5f);
                }
                elapse_time += Time.deltaTime;
            }
            if (first_run_THROW)
            {
                first_run_THROW = false;
                second_run_Throw = true;
                myRigid.velocity = Vector3.zero;
                if (outOfRange)
                {
                    gravity = PlayerController.playerController.mSpeed * 4;
                }
                else
                {
                    // Gravity is 3 × mSpeed limited to 150–700, e.g. mSpeed 40 gives 150 and
                    // mSpeed 100 gives 300; the out-of-range branch uses 4 × mSpeed with no limit.
                    gravity = Mathf.Clamp(PlayerController.playerController.mSpeed * 3, 150, 700);
                }
                toTHrow = false;
                Projectile.position = myTransform.position + new Vector3(0, 0, 0);
                if (outOfRange)
                {
                    target_Distance = Vector3.Distance(Projectile.position, Target.position + Vector3.forward * 100.0f);
                }
                else
                {
                    target_Distance = Vector3.Distance(Projectile.position, Target.position);
                }
                float halfDist = target_Distance * .5f;
                // The range formula solved for squared speed gives distance × gravity / sin(2 ×
                // angle). For 20 units, gravity 150 and 45 degrees this is 3000, whose root ≈ 54.8
                // splits into Vx = Vy ≈ 38.7.
                projectile_Velocity = target_Distance / (Mathf.Sin(2 * firingAngle * Mathf.Deg2Rad) / gravity);
                Vx = Mathf.Sqrt(projectile_Velocity) * Mathf.Cos(firingAngle * Mathf.Deg2Rad);
                Vy = Mathf.Sqrt(projectile_Velocity) * Mathf.Sin(firingAngle * Mathf.Deg2Rad);
                flightDuration = target_Distance / Vx;
                if (outOfRange)
                {
                    Projectile.rotation = Quaternion.LookRotation((Target.position + Vector3.forward * 100.0f - Projectile.position) * Time.deltaTime);
                }
                else
                {
                    Projectile.rotation = Quaternion.LookRotation((Target.position - Projectile.position) * Time.deltaTime);
                }
                 elapse_time = 0;
            }
        }
        /// <summary>
        /// The mapping follows the cases, not the names: several types share the evidance trigger,
        /// Glasses fires evidance and Meidcal_kit fires glasses. A name without a case fires
        /// nothing.
        /// </summary>
        void TriggerAnimation()
        {

            switch (packageController.currentPackageName)
            {
                case PackageController.PackageName.Atv_Wheel:
                    myAnim.SetTrigger(atv_wheel_anim);
                    break;

                case PackageController.PackageName.Car_keys:
                    myAnim.SetTrigger(evidance_anim);
                    break;
                case PackageController.PackageName.Case:
                    myAnim.SetTrigger(case_anim);
                    break;
                case PackageController.PackageName.Chicken_nugget:
                    myAnim.SetTrigger(chcicken_nigget_animations);
                    break;
                case PackageController.PackageName.Test:
                    myAnim.SetTrigger(chcicken_nigget_animations);
                    break;
                case PackageController.PackageName.Crown:
                    myAnim.SetTrigger(crown_anim);
                    break;
                case PackageController.PackageName.Donuts:
                    myAnim.SetTrigger(donuts_anim);
                    break;
                case PackageController.PackageName.Evacute_board:
                    myAnim.SetTrigger(evidance_anim);
                    break;
                case PackageController.PackageName.Evidence:
                    myAnim.SetTrigger(evidance_anim);
                    break;
                case PackageController.PackageName.ExamPaper:
                    myAnim.SetTrigger(evidance_anim);
                    break;
                case PackageController.PackageName.E_phone:
                    myAnim.SetTrigger(case_anim);
                    break;
                case PackageController.PackageName.Fuse_box:
                    myAnim.SetTrigger(evidance_anim);
                    break;
                case PackageController.PackageName.Glasses:
                    myAnim.SetTrigger(evidance_anim);
                    break;
                case PackageController.PackageName.Meidcal_kit:
                    myAnim.SetTrigger(glasses_anim);
                    break;
                case PackageController.PackageName.Milk_can:
                    myAnim.SetTrigger(evidance_anim);
                    break;
                case PackageController.PackageName.Money:
                    myAnim.SetTrigger(evidance_anim);
                    break;
                case PackageController.PackageName.Rope:
                    myAnim.SetTrigger(evidance_anim);
                    break;
                case PackageController.PackageName.Sword:
                    myAnim.SetTrigger(sword_anim);
                    break;
                case PackageController.PackageName.Water_bottle:
                    myAnim.SetTrigger(evidance_anim);
                    break;
                case PackageController.PackageName.Gun:
                    myAnim.SetTrigger(evidance_anim);
                    break;
                case PackageController.PackageName.Dolphine:
                    myAnim.SetTrigger(dolphine_anim);
                    break;
                case PackageController.PackageName.Thrust:
                    myAnim.SetTrigger(evidance_anim);
                    break;
                case PackageController.PackageName.Bomb:
                    myAnim.SetTrigger(evidance_anim);
                    break;
                case PackageController.PackageName.AK47:
                    myAnim.SetTrigger(evidance_anim);
                    break;

            }
        }
        /// <summary>
        /// Marks the helicopter finished before calling HeliFinish; OnDisable reads that flag to
        /// award the win.
        /// </summary>
        void FInishHeli()
        {
            HelicopterController.Helicopter.isHeliFinish = true;

            HelicopterController.Helicopter.HeliFinish();
        }
        float Vy, Vx;
        float projectile_Velocity;
        float flightDuration;
        float elapse_time;
        bool firstTimeBelowAvgY = false;
        /// <summary>
        /// Coroutine form of the same arc, stepping once per frame until isFixedJoint is set. Its
        /// locals hide the fields of the same name, its gravity ceiling is 900 rather than 700, and
        /// StopAllCoroutines in OnDisable ends it.
        /// </summary>
        IEnumerator SimulateProjectile()
        {
            myRigid.velocity = Vector3.zero;
            if (outOfRange)
            {
                gravity = PlayerController.playerController.mSpeed * 4;
            }
            else
            {
                gravity = Mathf.Clamp(PlayerController.playerController.mSpeed * 3, 150, 900);
            }
            toTHrow = false;
            Projectile.position = myTransform.position + new Vector3(0, 0, 0);
            if (outOfRange)
            {
                target_Distance = Vector3.Distance(Projectile.position, Target.position + Vector3.forward * 100.0f);
            }
            else
            {
                target_Distance = Vector3.Distance(Projectile.position, Target.position);
            }
            float halfDist = target_Distance * .5f;

            // Calculate the velocity needed to throw the object to the target at specified angle.
            float projectile_Velocity = target_Distance / (Mathf.Sin(2 * firingAngle * Mathf.Deg2Rad) / gravity);

            // Extract the X  Y componenent of the velocity
            float Vx = Mathf.Sqrt(projectile_Velocity) * Mathf.Cos(firingAngle * Mathf.Deg2Rad);
            float Vy = Mathf.Sqrt(projectile_Velocity) * Mathf.Sin(firingAngle * Mathf.Deg2Rad);

            // Calculate flight time.
            float flightDuration = target_Distance / Vx;
            // Rotate projectile to face the target.
            if (outOfRange)
            {
                Projectile.rotation = Quaternion.LookRotation((Target.position + Vector3.forward * 100.0f - Projectile.position) * Time.deltaTime);
            }
            else
            {
                Projectile.rotation = Quaternion.LookRotation((Target.position - Projectile.position) * Time.deltaTime);
            }

            float elapse_time = 0;

            while (!isFixedJoint)
            {
                if (outOfRange)
                {
                    target_Distance = Vector3.Distance(Projectile.position, Target.position + Vector3.forward * 100.0f);
                }
                else
                {
                    target_Distance = Vector3.Distance(Projectile.position, Target.position);
                }
                Vx = Mathf.Sqrt(projectile_Velocity) * Mathf.Cos(firingAngle * Mathf.Deg2Rad);
                Vy = Mathf.Sqrt(projectile_Velocity) * Mathf.Sin(firingAngle * Mathf.Deg2Rad);
                flightDuration = target_Distance / Vx;
                elapse_time = Time.deltaTime;
                if (outOfRange)
                {
                    Projectile.rotation = Quaternion.LookRotation((Target.position + Vector3.forward * 100.0f - Projectile.position) * Time.deltaTime);
                }
                else
                {
                    if (!isFixedJoint)
                    {
                        Projectile.rotation = Quaternion.LookRotation((Target.position - Projectile.position) * Time.deltaTime * 1.5f);
                    }
                }
                // Project the Ball forward in x-axis.
                if (!isFixedJoint)
                {
                    Projectile.Translate(0, (Vy - (gravity * elapse_time)) * Time.deltaTime, Vx * Time.deltaTime * 1.5f);
                }
                elapse_time += Time.deltaTime;
                yield return new WaitForEndOfFrame();
            }
        }
    }
}
