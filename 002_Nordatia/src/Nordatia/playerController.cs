/*
 * Moves the player's vehicle forward along z at mSpeed, steers it on x from the editor's
 * horizontal axis or the device accelerometer, and clamps it between the barriers at x = ±10. Each
 * frame MovementFucntion box-casts along the last frame's motion to detect hits, while the trigger
 * and collision callbacks handle cars, the dog, static objects and power-up zones. A crash runs
 * GameOverLvl, which records a reset position, detaches the bike rigidbody, throws it forward and
 * fires the rag dolls. ResetPlayer and Restart later restore the bike pose and interpolation that
 * Start saved, so Start must run before any crash. Power-up state is held in isTransformerGoing,
 * shieldGOing and isReverse, and movement, collision and crash code all read it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using CnControls;
using System;
using Random = UnityEngine.Random;
using MovementEffects;

namespace Nordatia
{
	/// <summary>
	/// Start adds this component to LevelManager's RestartGameObjects list.
	/// </summary>
	public class PlayerController : MonoBehaviour,IRestartGame
	{

		 const string twoZeros = "00";
		[HideInInspector]
		public ParticlesRef particleRefs;
		/// <summary>
		/// Set in Awake, so it points at whichever instance woke up last.
		/// </summary>
		public static PlayerController playerController;

		public MusicPlayerForGamePlay musicFOrGamePlay;

		#region SpeedVariables
		/// <summary>
		/// ResetPlayer copies this list into an array and then calls DisableAfterPlayerCrash on
		/// each entry, so the loop is not disturbed if a call removes an entry from the list.
		/// </summary>
		public List<IDespawn> DisableUnWantedObjects = new List<IDespawn>();
		/// <summary>
		/// Start adds 110 to both limits, so these defaults become 310 and 160. Update clamps
		/// mSpeed into that range before every move.
		/// </summary>
		public float mSpeedMax = 200.0f,			// Top speed
			mSpeedMin = 50.0f;				// Starting speed

		Vector3 vOne = new Vector3(0, 0, 1);
		// Our temporal speed holders
		public float	mSpeed = 40.0f;

		#endregion
		#region AnimationRelated
		public AudioSource carExplodeEffectSource;
		public AudioClip explodeEffClip1;
		public AudioClip expldoeEffClip2;
		public int turnValueToAnim = Animator.StringToHash("my_speed");
		#endregion

		#region MiscVariables
		public BikeName myBikeName;
		PlayerAndBikeInit playerAndBikeInit;
		#endregion

		#region ProgramerScript
		/// <summary>
		/// Multiplies the roll angle in MovementFucntion. gotOutOfCOntrol raises it to 2.5 for the
		/// skid and puts it back to 1.5.
		/// </summary>
		float senstativityOfRotation = 1.5f, senseationofPosition = 1f;

		Vector3 ZeroVector= new Vector3(0, 0, 0);

		public float speedSenesativity=1;
		float speedVariable=1;
		float rotationalSPeed = 10;


		public GameObject Nos;
		public GameObject transformerNos;

		public Transform dogToChaseThis;
		#endregion

		bool TransformerActivated;
		public GameObject Rocks;

		/// <summary>
		/// While true, MovementFucntion skips the sideways move, the x clamp and the rotation
		/// slerp.
		/// </summary>
		public bool freezHorizontalForHeliTUts
		{
			get;
			set;
		}
		#region ProperThrowBussRest
		public Transform BikesTransform;
		public Transform BikesParent;
		public Vector3 BikesLocalPosition;
		public Quaternion BikesLocalROtation;
		public RigidbodyInterpolation RIP;
		#endregion
		#region Transformer
		/// <summary>
		/// Every assignment of true, even a repeated one, plays the power-up sound, adds 500 to
		/// score and resets the street lights. Turning it off drops senseorValue back to 88, and
		/// turning it on raises it to 115 for the main bike only.
		/// </summary>
		public bool isTransformerGoing
		{
			get
			{
				return TransformerActivated;
			}
			set
			{
				myFollowCam.MyFollow.ScreenDistort(value);
				if (value) {
					musicFOrGamePlay.TransformerPowerUpSFX ();
					score += 500;
					StreetLightManager.streetLightManager.DisableAllActiveLights();
					StreetLightManager.streetLightManager.halfLightningForX();
				}
				// Transform collisions are disarmed on every change. When turning on, the Invoke
				// re-arms them after 0.7 s (main bike) or 1 s, so the vehicle cannot crash into
				// lights during the change.
				startTransformCollision = false;

				// The bull gets no delayed re-arm, so startTransformCollision stays false for it.
				// The street-light raycast in MovementFucntion skips the bull anyway.
				if (value && myBikeName != BikeName.bull) {
					if (myBikeName == BikeName.mainBike) {
						// senseorValue scales sideways speed: a tilt of 0.5 at 115 and 1/60 s
						// moves x by about 0.96, against 0.73 at 88.
						senseorValue = 115;
						Invoke ("startCollisionOfTransform", 0.7f);
					} else {
						Invoke ("startCollisionOfTransform", 1f);
					}
				}

				if (!value)
				{
					senseorValue = 88;
				} else {
					startTransformCollision = false;
				}
				// The transformed bull turns bus spawning back on and swaps the Nos effect for the
				// Rocks object.
				if (value && myBikeName == BikeName.bull) {
					TrafficRedefined.trafficRedefined.doNotSpawnBus = false;
					Nos.SetActive (false);
					Rocks.SetActive (true);
				}
				if (!value && myBikeName == BikeName.bull) {
					Rocks.SetActive (false);
				}
					

				senstativityOfRotation = 1.5f;

				if (myBikeName == BikeName.ktmBike)
					transformerNos.SetActive (value);
				TransformerActivated=value;
			}
		}

		/// <summary>
		/// Toggles the rider, the bike and the active package six times, once every 0.1 s (ctr runs
		/// 5 down to 0). It starts hidden, so the sequence ends visible. It runs on the
		/// MovementEffects Timing scheduler.
		/// </summary>
		IEnumerator<float> BlinkBikeAnPlayer()
		{
			float d = 1.0f;
			float ct = 0.0f;
			float et = 0;
			int ctr = 5;
			bool isEnable = false;
			while (ctr>=0)
			{
				ct = et /d;
				ragDoll.myTransform.gameObject.SetActive (isEnable);
				bike.gameObject.SetActive (isEnable);
				PackageActivator.packageActivator.currentActivePackage.gameObject.SetActive (isEnable);
				isEnable = !isEnable;
				et += Time.deltaTime;
				if (et > d)
				{
					et = d;
				}
				ctr--;
				yield return Timing.WaitForSeconds(0.1f);
			}			
		}
		/// <summary>
		/// Only blinks: position, speed and bike state stay as they are.
		/// </summary>
		public void ResetPlayerForTuts()
		{
			Timing.RunCoroutine (BlinkBikeAnPlayer());

		}

		/// <summary>
		/// Puts whatever transform bike currently refers to back under BikesParent with the local
		/// pose saved in Start. It zeroes its velocity and makes it kinematic again so it follows
		/// the parent instead of physics.
		/// </summary>
		public void ResetPlayer()
		{
			Timing.RunCoroutine (BlinkBikeAnPlayer());
			mSpeed = mSpeedMin;

			// resetPlayerTOTHis was set by GameOverLvl at the crash, so the rider resumes where it
			// crashed, or in the cleared lane during the one-lane tutorial.
			myTransform.position = resetPlayerTOTHis;
			bike.parent = BikesParent;
			bike.localPosition = BikesLocalPosition;
			bike.localRotation = BikesLocalROtation;
			bikeRIgidBOdy.velocity = Vector3.zero;
			bikeRIgidBOdy.isKinematic = true;
			ragDoll.ResetRagDollChar();
			PackageActivator.packageActivator.Restart();
			bikeRIgidBOdy.interpolation = RIP;

			// The copy keeps the iteration independent of changes made to DisableUnWantedObjects
			// by the callbacks.
			IDespawn[] copyOfListDespawnAble;
			copyOfListDespawnAble = new IDespawn[DisableUnWantedObjects.Count];
			DisableUnWantedObjects.CopyTo(copyOfListDespawnAble);

			for (int i1 = 0; i1 < (copyOfListDespawnAble.Length); i1++)
			{
				copyOfListDespawnAble[i1].DisableAfterPlayerCrash();
			}

		}

		/// <summary>
		/// Runs ResetPlayer first, then overrides its position with x 0 and z 15 at the reset
		/// height, and clears the score.
		/// </summary>
		public void Restart()
		{
			ResetPlayer ();

			myTransform.position = new Vector3 (0, resetPlayerTOTHis.y, 15);
			mSpeed = mSpeedMin;
			score = 0;
		}

		/// <summary>
		/// Called by name through Invoke in the isTransformerGoing setter, so the string there must
		/// match this name.
		/// </summary>
		void startCollisionOfTransform()
		{
			startTransformCollision = true;
		}
		#endregion
		#region test_
		public bool toStopTrack;
		public SpecialFeatures specialFeatures;
		public Transform CameraToFollowRagDoll;

		#endregion
		#region LEVMan
		public Vector3 resetPlayerTOTHis;
		#endregion
		#region Variables
		int playerLane;
		public Transform myTransform;
		Rigidbody bikeRIgidBOdy;
		public GameObject spotLight;
		public GameObject lightning;
		public GameObject effectReversee;
		public ParticleSystem reverseCOntrolEffectParitcle;
		public bool isReverse;
		#endregion

		#region accelerometerVariables
		Quaternion calibrationQuaternion;
		#endregion
		#region StarterFunctions
		/// <summary>
		/// Stores the inverse of the rotation that takes (0,0,-1) to the current acceleration.
		/// FixAcceleration then maps the pose held at calibration back onto (0,0,-1), so that pose
		/// reads as flat.
		/// </summary>
		void CalibrateAccelerometer(){
			Vector3 accelerationSnapshot = Input.acceleration;
			Quaternion rotateQuaternion = Quaternion.FromToRotation (new Vector3 (0.0f, 0.0f, -1.0f), accelerationSnapshot);
			calibrationQuaternion = Quaternion.Inverse (rotateQuaternion);
		}
		Vector3 FixAcceleration(Vector3 acceleration){
			return calibrationQuaternion * acceleration;
		}
		bool isEditor;
		/// <summary>
		/// Sets the static reference and myTransform early, before other components' Start methods
		/// read them.
		/// </summary>
		void Awake()
		{
			playerController = this;
			isEditor = Application.isEditor;
			myTransform = transform;
			// Instantiated by LevelManager's Awake, the rider may start after the camera, whose Start reads myChild.
			myChild = myTransform.GetChild(0);
			myRIgid = GetComponent<Rigidbody> ();
			Input.gyro.enabled = true;
		}
		/// <summary>
		/// Chooses the night material when LevelManager reports night mode, otherwise the day
		/// material.
		/// </summary>
		void AssigningMaterials(Material dayMaterial, Material nightMaterial)
		{
			if (!LevelManager.levelManager.isNightMode) {
				myPlayerRenderer.material = dayMaterial;
			} else {
				myPlayerRenderer.material = nightMaterial;
			}
		}

		#endregion
		public System.Collections.Generic.List<Renderer> allBikeRenders;
		/// <summary>
		/// Returns the BikefeatureManager singleton on every access and caches nothing.
		/// </summary>
		public BikefeatureManager bikefeature
		{
			get
			{
				return BikefeatureManager.bikefeatureManager;
			}
		}
		#region maintwo

		public bool powerUpGoing;
		public Transform myChild, myChildSChild;


		float smoothX;

		public AnimationCurve animCurveForTUrn;
		public AnimationCurve turnCutv, nonLinearity;

		/// <summary>
		/// MovementFucntion copies yTrasnformpowerUp into position.y every frame, so the rider's
		/// height comes from this field and not from physics. Start stores it in constY.
		/// </summary>
		public float constY,yTrasnformpowerUp;
		Vector3 tempPo;


		public TrailRenderer skidMarks;


		public LayerMask carLayer;
		public Animator playerTurnANimator;
		public Rigidbody myRIgid;

		#endregion
		#region also dot gameover
		public bool isBrkCoro;
		public Transform rotateWHeel;

		public bool isPowerUpIntro;
		public float score;

		float xposition;
		Vector3 lastPlayerPosition;
		public Transform bike;
		public RagDollChar ragDoll;
		public GameObject shadow;
		public Renderer myPlayerRenderer;
		public Transform mybikeTest;


		public void BlackBullTransformParticles()
		{
			sand1.Play ();
			sand2.Play ();
		}

		#endregion
		#region StartFunction
		/// <summary>
		/// Saves the bike's parent, local pose, rigidbody and interpolation before any crash can
		/// detach it, because ResetPlayer restores exactly these values.
		/// </summary>
		void Start()
		{
			if (carExplodeEffectSource != null) {
				// A saved preference of 0 selects the first explosion clip, and any other value
				// selects the second.
				carExplodeEffectSource.clip = SaveDataController.GetPlayPrefValue ("isPitchbike", 0) == 0 ? explodeEffClip1 : expldoeEffClip2;
			}
			isGameOverIfCrashByDog = CloudConfigFire.toGameOverIfCrash;
			LevelManager.levelManager.RestartGameObjects.Add (this);
			BikesTransform = bike;
			BikesParent = bike.parent;
			BikesLocalPosition = bike.localPosition;
			BikesLocalROtation = bike.localRotation;
			bikeRIgidBOdy = bike.GetComponent<Rigidbody>();
			RIP = bikeRIgidBOdy.interpolation;
			senseorValue = 88;
			particleRefs = GetComponent<ParticlesRef> ();
			reverseCOntrolEffectParitcle = effectReversee.GetComponentInChildren<ParticleSystem>();
			speedmultiplier = 35;
			// Raises both limits before mSpeed is set to the minimum below, so the starting speed
			// is the raised 160 with default values.
			mSpeedMax += 110;
			mSpeedMin += 110;
			shadow = FindObjectOfType<SimpleFollow>().gameObject;
			myChild = myTransform.GetChild(0);
			Time.timeScale = 1;


			mSpeed = mSpeedMin;
			// The speed label refreshes every 0.05 s and the score every 0.1 s. Both are invoked
			// by method name.
			InvokeRepeating("CurrentSpeedUI", 0.2f, 0.05f);
			InvokeRepeating("ScoreUI", 0.1f, 0.1f);
			constY = yTrasnformpowerUp;
			specialFeatures = GetComponent<SpecialFeatures> ();
		}

		#endregion
		/// <summary>
		/// Pauses the game with timeScale 0 and shows a resume countdown in real time. Ticks 1 to 3
		/// show Round(remaining) − 1, which gives 3, 2 and 1 at remaining times of 4, 3 and 2
		/// seconds. Tick 4 shows GO and restores timeScale and the saved fixedDeltaTime.
		/// </summary>
		IEnumerator Game321()
		{
			Nordatia.UIManager.uiManager.gameResumeTimerTM.enabled = true;
			// The fixed step is saved before it is scaled to zero, so the GO tick can restore it.
			var savedFixedDeltaTime=Time.fixedDeltaTime;
			Time.timeScale = 0f;
			Time.fixedDeltaTime = Time.timeScale * Time.fixedDeltaTime;
			var endTime = Time.realtimeSinceStartup + 4;
			int ticks=0;
			while (endTime > Time.realtimeSinceStartup)
			{
				ticks++;
				if (ticks > 3)
				{
					Nordatia.UIManager.uiManager.gameResumeTimerTM.text = "GO";
					Time.timeScale = 1;
					Time.fixedDeltaTime = savedFixedDeltaTime;
				}
				else
				{
					Nordatia.UIManager.uiManager.gameResumeTimerTM.text = string.Empty+
						(Mathf.Round(endTime - Time.realtimeSinceStartup) - 1);
				}
				yield return new WaitForSecondsRealtime(1);
			}
		}
		#region euqalItimized
		/// <summary>
		/// Writes nothing while the game is over, won, paused or crashed, so the label keeps its
		/// last value.
		/// </summary>
		void CurrentSpeedUI()
		{
			if (LevelManager.levelManager.isGameOver () || LevelManager.levelManager.isGamePause
				|| LevelManager.levelManager.isGameWon () || LevelManager.levelManager.IsPlayerCrash) {
				return;
			}
			UIManager.uiManager.brkActImgTxtTM.text = ((int)mSpeed).ToString();
		}

		/// <summary>
		/// At a speed of 160 each call adds 16, which is 160 points per second. Like the speed
		/// label, it stops while the game is over, won, paused or crashed.
		/// </summary>
		void ScoreUI()
		{
			if (LevelManager.levelManager.isGameOver () || LevelManager.levelManager.isGamePause
				|| LevelManager.levelManager.isGameWon () || LevelManager.levelManager.IsPlayerCrash) {
				return;
			}
			score+=mSpeed * 0.1f;
			UIManager.uiManager.scoreBoardTM.text = ((int) score).ToString ();
		}

		#endregion
		public float getspeed()
		{
			return mSpeed;
		}
		#region Electric_PowerUp
		/// <summary>
		/// isReverse negates the sideways input and the turn angles in MovementFucntion.
		/// </summary>
		public void ActivateReverControl()
		{
			effectReversee.SetActive(true);
			isReverse = true;
		}
		/// <summary>
		/// Distorts the screen, shows lightning and explodes anything within 110 units of a point
		/// 35 units ahead.
		/// </summary>
		public void ActivateELectric(bool reverseStart)
		{
			myFollowCam.MyFollow.ScreenDistort (true);
			lightning.SetActive(true);
			LightningStrike.lightningStrike.PlayyElectric(reverseStart);
			ExplodeNearByCars (110f);
		}

		/// <summary>
		/// Searches a sphere centred 35 units ahead of the player and lowered by yOffset. It uses
		/// carLayer normally and streetLightLayer while transformed, and calls ExplodeCar(50) on
		/// the IExplosion parent of each collider found. A target with several colliders in range
		/// gets one call per collider.
		/// </summary>
		public void ExplodeNearByCars(float range = 60, float yOffset = 0)
		{
			Collider[] allSprawnedEnemyInRange;
			if (!isTransformerGoing)
                allSprawnedEnemyInRange = Physics.OverlapSphere(myTransform.position + Vector3.forward * 35f + Vector3.down * yOffset, range, carLayer);
			else
                allSprawnedEnemyInRange = Physics.OverlapSphere(myTransform.position + Vector3.forward * 35f + Vector3.down * yOffset, range, streetLightLayer);
			if (allSprawnedEnemyInRange.Length > 0)
			{
				for (int aSpawndIndex = 0; aSpawndIndex < allSprawnedEnemyInRange.Length; aSpawndIndex++)
				{
					IExplosion riksaOrOtherCar = allSprawnedEnemyInRange[aSpawndIndex].GetComponentInParent<IExplosion>();
					riksaOrOtherCar.ExplodeCar(50f);
				}
			}
		}
		/// <summary>
		/// Besides hiding the effect, it sets the particle emission back to 30 and the start speed
		/// back to 1.
		/// </summary>
		public void DisableEffectOfReverse()
		{
			effectReversee.SetActive(false);
			reverseCOntrolEffectParitcle.SetEmissionRate(30f);
			reverseCOntrolEffectParitcle.startSpeed = 1;
		}
		/// <summary>
		/// ActivateELectric switches the lightning back on right after it is hidden, and the Invoke
		/// hides it again 2 s later. Nearby targets are exploded twice, within 110 and then 120
		/// units.
		/// </summary>
		public void DIsableReverse()
		{
			DisableEffectOfReverse();
			lightning.SetActive(false);
			ActivateELectric(false);
			Invoke("DisableLightn",2);
			isReverse = false;
			ExplodeNearByCars (120f);
		}
		void DisableLightn()
		{
			lightning.SetActive(false);
		}
		#endregion
		#region Tried_and_Unused
		/// <summary>
		/// Splits x at ±3.55: for example x = −5 gives 0, x = 2 gives 1 and x = 4 gives 2.
		/// </summary>
		public int getPlayerLane()
		{
			if (myTransform.position.x >= 3.55f)
			{
				return 2;
			}
			else if (myTransform.position.x <= -3.55f)
			{
				return 0;
			}
			else
			{
				return 1;
			}
		}
		#endregion
		// Update is called once per frame
		#region Movement_Functions
		void  Update()
		{
			// Once the game is over, won or crashed, the rider neither moves nor checks for a
			// pending dog-out.
			if (LevelManager.levelManager.isGameOver () || LevelManager.levelManager.isGameWon ()
				|| LevelManager.levelManager.IsPlayerCrash) {
				return;
			}

			// GameOverByDog only raises this flag, so the crash runs here on the next frame.
			// GameOverLvl clears the flag.
			if(dogOut)
			{
				GameOverLvl();
			}
			// The clamp runs before the move, so the mSpeed = 0 set by a layer-21 trigger becomes
			// mSpeedMin on the next frame.
			if (mSpeed < mSpeedMin)
				mSpeed = mSpeedMin;
			else if (mSpeed > mSpeedMax)
				mSpeed = mSpeedMax;
			
				MovementFucntion ();
		}

		/// <summary>
		/// Works out the new position first, runs the hit checks along the motion from
		/// lastPlayerPosition to the current position, and only then writes the position and eases
		/// the rotation toward the turn angle.
		/// </summary>
		void MovementFucntion()
		{
			// The editor reads the on-screen or keyboard axis, while devices read raw x tilt.
			if (isEditor)
				xposition = CnInputManager.GetAxis ("Horizontal");
			else {
				xposition =  Input.acceleration.x;
			}
			Vector3 position=myTransform.position;

			// Move the player
			position.z += Vector3.forward.z * mSpeed * Time.deltaTime;

			if (!isReverse) {
				if (!freezHorizontalForHeliTUts)
					position.x += myTransform.right.x * xposition * senseorValue * Time.deltaTime;
			} else {
				if (!freezHorizontalForHeliTUts)
					position.x += myTransform.right.x * -1f * xposition * senseorValue * Time.deltaTime;
			}
				

			// Mathf.Clamp returns the bound itself, so the exact comparisons with ±10 below
			// reliably detect a rider pressed against a barrier.
			if (!freezHorizontalForHeliTUts)
				position.x = Mathf.Clamp (position.x, -10, 10);

			// Against a barrier, the spark effect is placed on that side for each bike type,
			// mirrored by a 180° yaw on the left side. Transformed riders get no sparks.
			if ((position.x == 10 || position.x == -10) && !isTransformerGoing) {
				particleRefs.steelBarsHit.SetActive (true);
				isHittingSteelBars = true;
				if (position.x > 0) {
					if (myBikeName == BikeName.mainBike) {
						particleRefs.steelBarsHitTrans.localPosition = new Vector3 (1.27f, particleRefs.steelBarsHitTrans.localPosition.y, particleRefs.steelBarsHitTrans.localPosition.z);
						particleRefs.steelBarsHitTrans.localRotation = Quaternion.Euler (0, 0, 0);
					} else if (myBikeName == BikeName.bull) {
						particleRefs.steelBarsHitTrans.localPosition = new Vector3 (1.61f, particleRefs.steelBarsHitTrans.localPosition.y, 2.72f);
						particleRefs.steelBarsHitTrans.localRotation = Quaternion.Euler (0, 0, 0);
					} else if (myBikeName == BikeName.ktmBike) {
						particleRefs.steelBarsHitTrans.localPosition = new Vector3 (1.61f, 0.56f, 4.06f);
						particleRefs.steelBarsHitTrans.localRotation = Quaternion.Euler (0, 0, 0);
					}
				
				} else {
					if (myBikeName == BikeName.mainBike) {
						particleRefs.steelBarsHitTrans.localPosition = new Vector3 (-1.27f, particleRefs.steelBarsHitTrans.localPosition.y, particleRefs.steelBarsHitTrans.localPosition.z);
						particleRefs.steelBarsHitTrans.localRotation = Quaternion.Euler (0, 180, 0);
					} else if (myBikeName == BikeName.bull) {
						particleRefs.steelBarsHitTrans.localPosition = new Vector3 (-1.61f, particleRefs.steelBarsHitTrans.localPosition.y, 2.72f);
						particleRefs.steelBarsHitTrans.localRotation = Quaternion.Euler (0, 180, 0);
					} else if (myBikeName == BikeName.ktmBike) {
						particleRefs.steelBarsHitTrans.localPosition = new Vector3 (-1.61f, 0.56f, 4.06f);
						particleRefs.steelBarsHitTrans.localRotation = Quaternion.Euler (0, 180, 0);
					}

				}
			} else {
				if (isHittingSteelBars) {
					isHittingSteelBars=false;
				}
				particleRefs.steelBarsHit.SetActive(false);
			}
			position.y = yTrasnformpowerUp;

			RaycastHit hit;
			// The box has half extents 0.7 × 5 × 1, starts 1 unit ahead and 2 up, and sweeps 3
			// units along the last frame's displacement on carLayer. It is skipped while the
			// shield or transformer is active.
			if (!isTransformerGoing
			    && !shieldGOing && Physics.BoxCast (myTransform.position + Vector3.forward * 1f + Vector3.up * 2f, new Vector3(0.7f, 5, 1) , myTransform.position-lastPlayerPosition, out hit, Quaternion.identity, 3 , carLayer))
			{
				GameObject HitObject = hit.transform.gameObject;

				int layerOfHitObject = HitObject.layer;

				// A static object (30) or the dog (20) is exploded before the crash; any other hit on
				// carLayer crashes at once.
				if (layerOfHitObject != 30 && layerOfHitObject != 20)
				{
					GameOverLvl();
				} else if (!isTransformerGoing) {
					if (layerOfHitObject == 30)
					{
						HitObject.GetComponentInParent<StaticObject>().ExplodeCar(30f);

					}
					else
					{
						DogStarter.dogStarter.ExplodeCar(50f);
					}
					GameOverLvl();
				}


			}

			RaycastHit shieldHit;
			// The shield sweep uses a wider box (half extents 2.2 × 6 × 1) from the previous
			// position, 7 units straight forward, and destroys what it hits instead of crashing
			// the rider.
			if (shieldGOing && Physics.BoxCast (lastPlayerPosition + Vector3.forward * 1f + Vector3.up * 2f, 
				new Vector3(2.2f, 6, 1), myTransform.forward, out shieldHit, Quaternion.identity, 7, carLayer))
			{
				IExplosion riksaOrOtherCar = shieldHit.transform.GetComponentInParent<IExplosion>();

				CarController car =  shieldHit.transform.GetComponentInParent<CarController>();
				// A transformed bull hitting a bmw starts the transformer crash and returns before
				// the explosion and before the position update, so the rider does not move this
				// frame.
				if (car != null &&isTransformerGoing) {
					if (myBikeName == BikeName.bull) {
						if(car.carName==CarName.bmw) {
							Timing.RunCoroutine(
								Transformer.instance.transformanble.Crash()
							);
							return;
						}
					}
				}


				riksaOrOtherCar.ExplodeCar(100);
				// The bull restarts the explosion sound even if it is still playing, so every hit
				// is heard from the beginning.
				if (myBikeName == BikeName.bull) {
					if (carExplodeEffectSource.isPlaying) {
						carExplodeEffectSource.Stop ();
					}
					carExplodeEffectSource.Play ();
				}
			}

			if (isTransformerGoing == true) {
				// Street lights end the transformation only after the delayed
				// startCollisionOfTransform has armed this check, and never for the bull.
				if (startTransformCollision && myBikeName != BikeName.bull && Physics.Raycast (myTransform.position, myTransform.position - lastPlayerPosition, out hitOnSteel, 3, streetLightLayer)) {

					MovementEffects.Timing.RunCoroutine(
						Transformer.instance.transformanble.Crash()
					);
				}
			}

			if (lastPlayerPosition == Vector3.zero) {
				lastPlayerPosition = myTransform.position;
			}
			// Saved before the new position is applied, so the next frame's casts sweep along this
			// frame's displacement.
			lastPlayerPosition = myTransform.position;
			myTransform.position = position;
			float turnCurveValue = turnCutv.Evaluate (xposition);

			// For a curve value of 1 this gives a 4° yaw and a −4.5° roll at the normal
			// sensitivity of 1.5. Reverse flips both signs.
			Quaternion rot = Quaternion.Euler (0, turnCurveValue * 4, turnCurveValue * -3 * senstativityOfRotation);
			if (isReverse) {
				rot = Quaternion.Euler (0, turnCurveValue * 4 * -1, turnCurveValue * -3 * -1 * senstativityOfRotation);
			}


			// Against a barrier the target rotation is level. While transformed it eases there at
			// half the usual rate, 5 instead of 10.
			if (position.x == 10 || position.x == -10) {
				if (isTransformerGoing) {
					rotationalSPeed = 5;
				} else {
					rotationalSPeed = 10;
				}
				rot = Quaternion.Euler (0, 0, 0);
			} else {
				if (rotationalSPeed != 10)
					rotationalSPeed = 10;
			}
			// Slerp with a factor of deltaTime × rate gives frame-rate-dependent easing, not a
			// fixed duration.
			if (!freezeSpeed && !freezHorizontalForHeliTUts) {
				myTransform.localRotation = Quaternion.Slerp (myTransform.localRotation, rot, Time.deltaTime * rotationalSPeed);
			}
		}
		#endregion
		float speedmultiplier;
		bool startTransformCollision;
		#region LastPlayerDogGameover

		public float xTapPassedTimer = 0;
		public bool ToRotate;
		public float  xLastTimer;
		int futureTurnLeft, lastTurn;
		RaycastHit hitOnSteel;
		float senseorValue;
		/// <summary>
		/// Only for the transformed main bike: a tilt below −0.05 counts as left and one above 0.2
		/// as right. Time held accumulates in xTapPassedTimer. Once it passes 0.2 s, the left or
		/// right animator flag is set by the sign of the tilt and the timer restarts; otherwise
		/// both flags are cleared.
		/// </summary>
		void isRedTransThenRotate()
		{
			if (isTransformerGoing && myBikeName == BikeName.mainBike) {
				if (xposition < -0.05f) {
					if (futureTurnLeft == 0) {
						futureTurnLeft = 1;
					}
					futureTurnLeft = 1;
					if (xLastTimer > 0.05f) {
						xTapPassedTimer = 0;
						xLastTimer = xposition;
					}
					xTapPassedTimer += Time.deltaTime;
				}
				if (xposition > 0.2f) {
					if (futureTurnLeft == 0) {
						futureTurnLeft = 2;
					}
					futureTurnLeft = 2;
					if (xLastTimer < 0) {
						xTapPassedTimer = 0;
						xLastTimer = xposition;
					}
					xTapPassedTimer += Time.deltaTime;
				}
				if (xTapPassedTimer > 0.2f && isTransformerGoing && !freezeSpeed) {
					if (futureTurnLeft == 1) {
						lastTurn = 1;
					} else if (futureTurnLeft == 2) {
						lastTurn = 2;
					}
					xTapPassedTimer = 0;
					if (xposition < 0) {
						Transformer.instance.transformBikeAnimator.SetBool("right",false);
						Transformer.instance.transformBikeAnimator.SetBool("left",true);

					} else {
						Transformer.instance.transformBikeAnimator.SetBool("left",false);
						Transformer.instance.transformBikeAnimator.SetBool("right",true);
					}
				} else {
					Transformer.instance.transformBikeAnimator.SetBool("left",false);
					Transformer.instance.transformBikeAnimator.SetBool("right",false);
				}
			}
		}

		/// <summary>
		/// Draws the last frame's displacement, scaled by 3, roughly where the crash box cast
		/// sweeps.
		/// </summary>
		void OnDrawGizmosSelected()
		{
			Gizmos.color = Color.red;
			Gizmos.DrawRay(myTransform.position + Vector3.forward * 1f + Vector3.up * 1f, (myTransform.position-lastPlayerPosition) * 3);
		}
		#endregion
		#region Variables2
		/// <summary>
		/// Copied from CloudConfigFire in Start, and decides whether a dog-caused crash ends the
		/// level or only counts as a crash.
		/// </summary>
		public bool isGameOverIfCrashByDog;


		public Rigidbody blackBull;

		public bool gotOutByDogRestart {
			get;
			set;
		}
		bool isHittingSteelBars,locaclGameOver;
		/// <summary>
		/// Any contact with layer 9 ends the level as a Crash unless the game is already over, won
		/// or crashed.
		/// </summary>
		public void OnCollisionEnter(Collision collision)
		{
			if (collision.gameObject.layer == 20 ) {
				Debug.Log ("enteredDog");
			}
			if (collision.gameObject.layer == 9) {
				if (!LevelManager.levelManager.isGameOver () && !LevelManager.levelManager.isGameWon () && !LevelManager.levelManager.IsPlayerCrash) {
					LevelManager.levelManager.GameOver (LevelManager.GameOverTypes.Crash);
				}
			}
		}
		public bool isProperThrow;
		#endregion
		#region finalCrash
		/// <summary>
		/// Two road segments are spawned even when isProperThrow makes the method return early.
		/// </summary>
		public void GameOverLvl()
		{
			RoadSPawnner.roadSPawnner.SpawnNewRoad ();
			RoadSPawnner.roadSPawnner.SpawnNewRoad ();
			if (isProperThrow) {
				return;
			}

			if (dogOut) {
				gotOutByDogRestart = true;
			}
			bool outByDog = dogOut;
			dogOut = false;
			
			// && binds tighter than ||, so this reads as: the dog is chasing and is neither
			// Disappear nor Empty, OR the throw simulation reports game over.
			if (DogFeature.dogFeature != null && DogStarter.dogStarter.isChasing && DogStarter.dogStarter.dc.myDogState!=DogController.DogState.Disappear
				&& DogStarter.dogStarter.dc.myDogState != DogController.DogState.Empty || PackageActivator.packageActivator.throwSImulation.isGameOver) {
				// Outside tutorials the cloud flag chooses between an immediate dog game over and
				// a counted crash. In tutorials the crash is counted only once, while
				// IsPlayerCrash is still false.
				if (!LevelDataLoader.levelDataLoader.myLevelData.isTutorial) {
					if (isGameOverIfCrashByDog) {
						LevelManager.levelManager.GameOver (LevelManager.GameOverTypes.Dog);
					} else {
						LevelStatsCounter.levelStatsCounter.outByDog += 1;
						LevelManager.levelManager.IsPlayerCrash = true;
					}
				} else {
					if (!LevelManager.levelManager.IsPlayerCrash) {
						LevelStatsCounter.levelStatsCounter.outByDog += 1;
						LevelManager.levelManager.IsPlayerCrash = true;
					}

				}
			} else {
				if (!LevelManager.levelManager.IsPlayerCrash) {
					LevelManager.levelManager.IsPlayerCrash = true;
				}
			}

			particleRefs.steelBarsHit.SetActive (false);
			reverseCOntrolEffectParitcle.gameObject.SetActive (false);
			// In the one-lane tutorial the reset x snaps to the cleared lane: 0 gives −7, 1 gives
			// 0 and 2 gives 7. A value of −1 keeps the crash x, and any other value leaves the
			// previous reset point unchanged.
			if (!LevelDataLoader.levelDataLoader.myLevelData.tutorials.OneLaneClearTutorial) {
				resetPlayerTOTHis = myTransform.position;
			}
			else {
				switch(TrafficRedefined.trafficRedefined.clearLane)
				{
				case 0:
					resetPlayerTOTHis = myTransform.position;
					resetPlayerTOTHis.x = -7f;
					break;
				case 1:
					resetPlayerTOTHis = myTransform.position;				
					resetPlayerTOTHis.x = 0f;
					break;
				case 2:
					resetPlayerTOTHis = myTransform.position;				
					resetPlayerTOTHis.x = 7f;
					break;
				case -1:
					resetPlayerTOTHis = myTransform.position;
					break;	
				}
			}
			Nos.SetActive (false);
			// When the bull is transformed, the rigidbody that gets launched is the black bull
			// body instead of the normal bike; any other crash launches the bike again.
			if (myBikeName == BikeName.bull & isTransformerGoing) {
				bike = blackBull.transform;
				bikeRIgidBOdy = blackBull;
				GetComponent<Transformer> ().transformBikeAnimator.enabled = false;
			} else {
				bike = BikesTransform;
				bikeRIgidBOdy = BikesTransform.GetComponent<Rigidbody> ();
			}
			// The bike is detached and made dynamic so it can be thrown forward. The launch
			// velocity scales with the current speed, for example 160 gives 160/1.4 ≈ 114 forward
			// for the main bike.
			bike.parent = null;
			bikeRIgidBOdy.interpolation = RigidbodyInterpolation.Interpolate;
			bikeRIgidBOdy.isKinematic = false;
			// A crash by the dog throws the bike with the second set of velocities.
			if (!outByDog) {
				// Normal crash: the bull flies higher (20) and slower, for example speed 160 gives
				// z 80. Other bikes besides the main bike keep the full speed on z. Sideways, the
				// bike gets twice the rider's x velocity.
				if (myBikeName == BikeName.mainBike) {
					bikeRIgidBOdy.velocity = new Vector3 (myRIgid.velocity.x * 2, 10, getspeed () / 1.4f);
				} else if (myBikeName == BikeName.bull) {
					bikeRIgidBOdy.velocity = new Vector3 (myRIgid.velocity.x * 2, 20, getspeed () / 2);

				} else {
					bikeRIgidBOdy.velocity = new Vector3 (myRIgid.velocity.x * 2, 10, getspeed ());
				}
			} else {
				// In the dog crash the main bike instead gets five times the sideways velocity and
				// only 5 upward, and the third case uses speed / 1.4 instead of full speed.
				if (myBikeName == BikeName.mainBike) {
					bikeRIgidBOdy.velocity = new Vector3 (myRIgid.velocity.x * 5, 5, getspeed () / 1.4f);
				} else if (myBikeName == BikeName.bull) {
					bikeRIgidBOdy.velocity = new Vector3 (myRIgid.velocity.x * 2, 20, getspeed () / 2);
				}
				else {
					bikeRIgidBOdy.velocity = new Vector3 (myRIgid.velocity.x * 2, 10, getspeed () / 1.4f);
				}
			}
			

			// The package uses the rag doll only when it carries a passenger, otherwise the
			// non-rag-doll response.
			ragDoll.activateRagDoll(false);

			if (PackageActivator.packageActivator.myPackageController.isPassanger) {
				PackageActivator.packageActivator.ActivateRagDoll ();
			}
			else {
				PackageActivator.packageActivator.ActivateNonRagDoll ();
			}
		}

		/// <summary>
		/// Ends the level as a Crash unless it is already won.
		/// </summary>
		void gameOverTestScreen()
		{
			if (!LevelManager.levelManager.isGameWon()) {
				LevelManager.levelManager.GameOver (LevelManager.GameOverTypes.Crash);
			}
		}
		#endregion
		#region OutOfControl
		/// <summary>
		/// Only sets the flag. MovementFucntion and OnTriggerEnter read it to skip the crash checks
		/// and destroy cars on contact instead.
		/// </summary>
		public void activateSHield()
		{
			shieldGOing = true;
		}
		public Collider forSHield;
		public BoxCollider notForShield;

		public GameObject shieldEffect;

		public void disableSHield()
		{
			shieldGOing = false;
			
		}


		bool dogOut;
		public bool shieldGOing;

		/// <summary>
		/// Shows skid marks, raises the turn sensitivities and flips isReverse for 1.5 s, so a
		/// reverse power-up that is already active is undone for that time. After one more second
		/// it clears isOutOfCOntrol and calls MouseFirstClicked.
		/// </summary>
		IEnumerator gotOutOfCOntrol()
		{
			skidMarks.enabled = true;
			senstativityOfRotation = 2.5f;
			senseationofPosition = 1.5f;

			UIManager.uiManager.brkActImg.color = Color.red;

			isReverse = !isReverse;
			yield return new WaitForSeconds(1.5f);
			isReverse = !isReverse;
			yield return new WaitForSeconds(1);
			isOutOfCOntrol = false;


			GameInput.gameInput.MouseFirstClicked();

			senstativityOfRotation = 1.5f;
			senseationofPosition = 1;

			skidMarks.enabled = false;


		}

		/// <summary>
		/// Deferred: Update sees the flag and calls GameOverLvl on the next frame that is not over,
		/// won or crashed.
		/// </summary>
		public void GameOverByDog()
		{
			dogOut = true;
		}

		#endregion
		#region TriggersZone
		public bool isOutOfCOntrol;


		public LayerMask streetLightLayer;
		string scoreBoardNumber;
		public bool freezeSpeed;
		public ParticleSystem sand1, sand2;
		#endregion
		public void OnTriggerEnter(Collider other)
		{
			if (LevelManager.levelManager.isGameOver () || LevelManager.levelManager.isGameWon ()
				|| LevelManager.levelManager.IsPlayerCrash) {
				return;
			}
			// Layer 30 objects are exploded before the crash unless the rider is transformed. This
			// check is separate from the else-if chain below.
			if(other.gameObject.layer == 30 && !isTransformerGoing)  
			{
				other.GetComponentInParent<StaticObject>().ExplodeCar(30f);
				GameOverLvl();
			}

			// Layer 20 is ignored while transformed or while the dog is already chasing.
			if (other.gameObject.layer == 20) {
				if (isTransformerGoing ||DogStarter.dogStarter.isChasing) {
					return;
				}
				GameOverLvl();
			}
			else if (other.gameObject.layer == 21) {
				isOutOfCOntrol = true;
				mSpeed = 0;
				StartCoroutine(gotOutOfCOntrol ());
			}
			else if (other.gameObject.layer == 9) { 
				CarController car = other.GetComponentInParent<CarController>();
				if (car == null) {
					return;
				}

				if (shieldGOing || isTransformerGoing) {               //power-up check
					car.myRigid.constraints = RigidbodyConstraints.None;


					// The transformed bull crashes into a bmw instead of destroying it.
					if (myBikeName == BikeName.bull && car.carName==CarName.bmw) {
						Timing.RunCoroutine(
							Transformer.instance.transformanble.Crash()
						);
					} else {
						if (myBikeName == BikeName.bull) {
							if (carExplodeEffectSource.isPlaying) {
								carExplodeEffectSource.Stop ();
							}
							carExplodeEffectSource.Play ();
						}
						car.ShieldPowerUp ();
					}
				}
				else
				{
					GameOverLvl();
				}

			}
			else if (other.gameObject.layer == 23 && isTransformerGoing) {
				Timing.RunCoroutine(
						Transformer.instance.transformanble.Crash()
				 );
			}
		}


	}
}
