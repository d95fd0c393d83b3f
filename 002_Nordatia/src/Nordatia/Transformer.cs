/*
 * Holds the scene objects, animator hashes and tuning curves for the transform power-up, and
 * starts it. Awake publishes the instance and attaches one ITransformable chosen by the player's
 * bike name. Activate records usage, turns the transformer UI on and hands itself to that
 * behaviour, which reads and writes these fields throughout the run.
 */
using UnityEngine;
using MovementEffects;

namespace Nordatia
{
	public class Transformer : MonoBehaviour 
	{
		public enum TransformState
		{
			enter,
			inAir,
			crash,
			exit
		}

		/// <summary>
		/// Written by the transform behaviour: enter at setup and after reverse, inAir during the
		/// climb, exit when the timer ends.
		/// </summary>
		public TransformState myTransState = TransformState.enter;

		public static Transformer instance;
		/// <summary>
		/// Set once in Awake; Activate relies on it, so Activate must not run before Awake.
		/// </summary>
		public ITransformable transformanble;

		public Transform myTrnasform;
        public GameObject bikeObject;
        public GameObject bikeTransformObject;
        public GameObject transformParticle;

        public Transform playerModel;
        public Transform setPlayerModelOn;
        /// <summary>
        /// Overwritten by MainBoyTransform.BasicSetup with the player model's bike-side parent, and
        /// used by ReverseSetup to put the model back.
        /// </summary>
        public Transform resetTransform;
        public Transform setPackageForPassanger;
        public GameObject onCrashobj;
        public ParticleSystem onCrash;

        public GameObject smokeOfTyreObj;
        public ParticleSystem smokeOfTyre;

        [Tooltip("used for rotation of trnasform")]
        public AnimationCurve curveRotational;

        [Tooltip("used for rotation of trnasform")]
        public AnimationCurve cameraCurve;

        [Tooltip("used for rotation of trnasform")]
        public AnimationCurve andleOfROt;

        [Tooltip("used for rotation of trnasform")]
        public AnimationCurve camHeight;

        [Tooltip("used for rotation of trnasform")]
        public AnimationCurve rotateCameraCurve;

        [Tooltip("used for rotation of trnasform")]
        public AnimationCurve OnFinishPlayerCurve;

        [Tooltip("used for rotation of trnasform")]
        public AnimationCurve OnFinishandleOfROt;

        [Tooltip("used for rotation of trnasform")]
        public AnimationCurve OnFirnishCameraZAway;

        [Tooltip("used for rotation of trnasform")]
        public AnimationCurve OnFinishCameraYAway;

        public AnimationCurve vibrationCurve;
        public AnimationCurve bounceYAxis;



        public GameObject CrashOffNOS;

        /// <summary>
        /// Local offsets for the rider on each rig; they are private and exposed only through
        /// read-only properties.
        /// </summary>
        Vector3 playerTransformPosition = new Vector3(-0.12f, -0.42f, -2.5f);
		Vector3 ktmParentTransformPos = new Vector3(-0.1f, -1.51f, -1.98f);
		Vector3 blackBullTransform = new Vector3(-0.054f, -0.204f, 3.29f);
        public Animator playerAnimator;
        public Animator transformBikeAnimator;

		public Vector3 BlackBullTransform { get { return blackBullTransform; } }

		public Vector3 KtmParentTransformPos { get { return ktmParentTransformPos; } }

        public Vector3 PlayerTransformPosition { get { return playerTransformPosition; } }

        int enterTransform = Animator.StringToHash("enterTransform");
        int startTransformAnim = Animator.StringToHash("startTransform");
        int isFastAnim = Animator.StringToHash("isFast");
        int isFinishAnim = Animator.StringToHash("finish");
        /// <summary>
        /// Public so behaviours can switch off the same UI animator bool that Activate switches on.
        /// </summary>
        [HideInInspector]
		public int activateClearLane = Animator.StringToHash("isPowerUp");
		
        public bool UsedTransformerer { get; set; }
        public int NumberOfTimesUsed { get; set; }

        /// <summary>
        /// Crash guard shared with the behaviour; BasicSetup clears it at each start.
        /// </summary>
        public bool isCrashOCcured;
        public int IsFinishAnim { get { return isFinishAnim; } }
        public int IsFastAnim { get { return isFastAnim; } }

        public int StartTransformAnim { get { return startTransformAnim; } }

        public int EnterTransformInt { get { return enterTransform; } }
        [Header("Custom Heights")]
        public float trailerKeLieCustomHeight = 31.5f;
		
		void Awake ()
		{
			instance = this;
			myTrnasform = transform;

			// Needs PlayerController.playerController assigned before this Awake. mainBike and
			// ktmBike get their own behaviours, and any other bike name falls through to
			// BlackBullTransfoemer.
			if (PlayerController.playerController.myBikeName == BikeName.mainBike)
			{
				transformanble = gameObject.AddComponent<MainBoyTransform>();

			}
			else if(PlayerController.playerController.myBikeName == BikeName.ktmBike)
			{
				transformanble = gameObject.AddComponent<KTMGirlTransform>();
			}
			else
			{
				transformanble = gameObject.AddComponent<BlackBullTransfoemer>();
			}
		}


        public void Activate()
        {
            NearMissCalculator.nearMissCalculator.UpdateCtr(true);
            LevelStatsCounter.levelStatsCounter.isTransformerIsUsed = true;
			UIManager.uiManager.TransformerUIAnimator.SetBool(activateClearLane, true);
			myFollowCam.MyFollow.ResetChildRot();
            UsedTransformerer = true;
            // CrashingTuts calls Activate again on a tutorial retry, so these counters and the UI
            // call repeat for each retry.
            NumberOfTimesUsed++;
            PlayerController.playerController.isTransformerGoing = true;

            transformanble.Activate(this);
		}
	}
}
