/*
 * Runs the dog hazard of a level. A MovementEffects coroutine waits until enough of the level has
 * been played. It then picks a spawn mode over and over (riding a passing truck, on the road, or
 * idle at the roadside), places the dog through the DogStarter singleton, and waits until the dog
 * object turns inactive. A dog counts against the level's dog limit only when other code has set
 * isDogChased, so spawning goes on until that many dogs have chased. Alongside this, the
 * bone-throw button handler spends saved bones and starts the bone controller, with tutorial rules
 * that protect the player's stock.
 */
using System.Collections;
using System.Collections.Generic;
using MovementEffects;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Nordatia
{
	public class DogFeature : MonoBehaviour
	{
		
		#region AccessVariables

				/// <summary>
				/// Static instance set in Awake; other classes reach this component through it, so
				/// only one should exist in a scene.
				/// </summary>
				public static DogFeature dogFeature;

				public GameObject dog
						{
								get { return doggy; }
						}
				public Transform dogTrans {
						get { return dogTransform; }
				}
		#endregion

		#region PrivateVariables

		public float[] xPos=new float[]{-7.5f,0,7.5f};
		private Transform truck;
		private GameObject doggy;
		private int lastSpawn = 0; 
		private bool listenForBlueTruck = false;
		public bool dogActivate=false;
		public LayerMask kLayer;
		private Transform dogTransform;
		public GameObject boneObject;
		private int maxDogToSpawn=0;
		public bool isBonesFinished;
		/// <summary>
		/// Local offset of the dog under the truck's transform, used by SpawnOverBlueTruck.
		/// </summary>
		private Vector3 dogTruckPos=new Vector3(-0.1f,4.85f,4.08f);
		public bool isDogChased;
		private float durationOfDog = 0;
		/// <summary>
		/// Used only on level 8: it is 0 until the first dog there is forced idle, then -1 so later
		/// dogs are picked at random.
		/// </summary>
		private int isLastDogIdle=0;
		private bool enableUi = false;

		#endregion

		/// <summary>
		/// Creates the dog and bone objects from Resources far out of view (z -500, y 500) so they
		/// exist before any spawn, and shows the saved bone total on the counter.
		/// </summary>
		private void Awake ()
		{
			dogFeature = this;
			doggy = Instantiate (Resources.Load ("Dog"), new Vector3 (0, 0, -500f), Quaternion.identity) as GameObject;
			boneObject = Instantiate (Resources.Load ("BoneCube"), new Vector3 (0, 500f, 0), Quaternion.identity) as GameObject;
			 UIManager.uiManager.boneCounterTxt.text = SaveDataController.saveDataPersistent.totalBones.ToString ();
			
		}

		#region SpawnEvents
		/// <summary>
		/// Handler for CarController.myTruck: stores the reported truck and sets the flag that the
		/// truck branch of DogStarted polls each frame.
		/// </summary>
		private void CarController_myTruck (Transform t)
		{
			truck = t;
			listenForBlueTruck = true;
		}
	
		#endregion

		// Use this for initialization
		void Start ()
		{
			
			isBonesFinished = false;
			UIManager.uiManager.DogBoneThrow.onClick.AddListener(() => { 
				
				// A throw goes ahead when bones are in stock, or in the dog tutorial even with
				// none.
				if (SaveDataController.saveDataPersistent.totalBones > 0 || LevelDataLoader.levelDataLoader.myLevelData.tutorials.DogTutorial)
				{
					if (LevelDataLoader.levelDataLoader.myLevelData.tutorials.DogTutorial)
					{
						if (!DogTutsUI.dogTutsUI.isDogLvlWon)
						{
							// In the tutorial before the level is won, the stock only drops while
							// more than two bones remain, e.g. 3 becomes 2 but 2 stays 2.
							if (SaveDataController.saveDataPersistent.totalBones > 2)
							{
								SaveDataController.saveDataPersistent.totalBones--;
							}
							else
							{
								UIManager.uiManager.boneCounterTxt.text =
									(SaveDataController.saveDataPersistent.totalBones + 1).ToString()
									;
							}
						}
					}
					else
					{
						// Normal play always spends one bone and counts it in the level stats.
						SaveDataController.saveDataPersistent.totalBones--;
						LevelStatsCounter.levelStatsCounter.totalBonesUsed++;
					}
					isBonesFinished = false;
					UIManager.uiManager.boneCounterTxt.text = SaveDataController.saveDataPersistent.totalBones.ToString();

					// Starts the bone and tells the dog controller a throw happened; tutorials
					// also get their own notice.
					BoneController.boneCOntroller.Activate ();
					DogStarter.dogStarter.dc.isBoneThrowClicked = true;
					if(LevelDataLoader.levelDataLoader.myLevelData.isTutorial)
					DogTutorials.dogTutorials.boneThrown ();
					
				} else {
					// With no bones, the flag is set (DogUI's second phase reads it) and the
					// notice is shown.
					isBonesFinished = true;
					UIManager.uiManager.NoBonesNotification.SetActive (true);
				}
			
			});
			
			// The dog limit and the first spawn mode come from level data; with a limit of zero or
			// less the spawn coroutine never starts, though the throw button stays wired.
			maxDogToSpawn = LevelDataLoader.levelDataLoader.myLevelData.featuresData.maxDogs;
			lastSpawn = RandomNumber.provideRnd (0, 2);
			
			dogTransform = dog.GetComponent<Transform> ();
				if (maxDogToSpawn <= 0)
				{
					return;
				}
				Timing.RunCoroutine (DogStarted ());
		}
		
		/*this method have been exclusively created so that dog can appear near blue truck.*/
		private void SpawnOverBlueTruck ()
		{
			
			// Clearing the flag first means the next truck spawn must wait for a fresh myTruck
			// event.
			listenForBlueTruck = false;
			dog.transform.parent = null;
			
			// The DogStarter transform is parented to the truck so the dog rides with it at
			// dogTruckPos, turned 180 degrees around Y, with rigidbody interpolation switched off.
			DogStarter.dogStarter.myTransform.parent = truck;
			DogStarter.dogStarter.myTransform.localPosition = dogTruckPos;
			DogStarter.dogStarter.myTransform.localRotation = Quaternion.Euler (0, 180, 0);
			DogStarter.dogStarter.dc.myRIgid.interpolation = RigidbodyInterpolation.None;
			DogStarter.dogStarter.isOnTruck = true;
			DogStarter.dogStarter.isStandingOnRoad = false;
			dog.SetActive (true);
			// Registers the dog in the player's list of objects to despawn.
			PlayerController.playerController.DisableUnWantedObjects.Add (dog.GetComponent<IDespawn> ());
			DogStarter.dogStarter.dc.myAnimator.SetTrigger (DogStarter.dogStarter.dc.idleTri ());
		}

		/// <summary>
		/// Pushes durationOfDog to five seconds from now, the same value each spawn sets.
		/// </summary>
		public void ResetDogTimer ()
		{
			durationOfDog = Time.time + 5f;
		}
		
		private void SpawnOnRoad ()
		{
			
			DogStarter.dogStarter.isStandingOnRoad = false;
			DogStarter.dogStarter.disableParticle.SetActive (true);
		}
		
		/// <summary>
		/// Differs from SpawnOnRoad by marking the dog as standing, playing idle and facing -90
		/// degrees around Y.
		/// </summary>
		private void SpawnIdleDOg ()
		{
			DogStarter.dogStarter.isStandingOnRoad = true;
			DogStarter.dogStarter.dc.myAnimator.SetTrigger (DogStarter.dogStarter.dc.idleTri ());
			dogTrans.rotation = Quaternion.Euler(0,-90,0);
			DogStarter.dogStarter.disableParticle.SetActive (true);
		}
		
		private IEnumerator<float> DogStarted ()
		{
			// Polls once a second until the completed-gameplay percentage passes startTimerOFDog,
			// e.g. with a threshold of 30 the first dog comes once progress exceeds 30.
			float startTimerOfDoggy = LevelDataLoader.levelDataLoader.myLevelData.featuresData.startTimerOFDog;
			while (startTimerOfDoggy >= LevelManager.levelManager.PercentageOfGamePlayCOmpleted ())
			{
				yield return Timing.WaitForSeconds (1f);
			}

			// Each pass spawns one dog; maxDogToSpawn only drops for a chased dog, so a dog that
			// never chased does not use up the limit.
			while (maxDogToSpawn > 0)
			{
				
				dogActivate = true;
				// On level 8 the first dog is always idle (mode 2). After that, and on other
				// levels, the mode comes from RandomNumber, and randomIntExcept is given the
				// previous mode to exclude.
				if (LevelManager.levelManager.GetCurrentLevelNumber () == 8)
				{
					if (isLastDogIdle == 0)
					{
						lastSpawn = 2;
						isLastDogIdle = -1;
					}
					else
					{
						lastSpawn = RandomNumber.provideRnd (0, 2);
					}
				}
				else if(LevelManager.levelManager.GetCurrentLevelNumber ()!=8)
				{
					lastSpawn = RandomNumber.randomIntExcept (0, 2, lastSpawn);
				}
				else
				{
					lastSpawn = RandomNumber.randomIntExcept (0, 3, lastSpawn);
				}
				// Mode 0 subscribes to CarController.myTruck and waits frame by frame for the
				// handler. It unsubscribes before placing the dog so later trucks do not replace
				// the stored one.
				if (lastSpawn == 0)
				{
					CarController.myTruck += CarController_myTruck;
					while (!listenForBlueTruck)
					{
						yield return 0;
					}
					CarController.myTruck -= CarController_myTruck;
					DogStarter.dogStarter.disableParticle.SetActive (false);
					DogStarter.dogStarter.canChase = true;
					DogStarter.dogStarter.dogSpawnState = DogStarter.DogSpawnState.blueTruck;
					SpawnOverBlueTruck ();
				}
				else if (lastSpawn == 1)
				{
					// Road and idle modes raise waitFOrDogToStart and wait until TrafficRedefined
					// has cleared both it and isDog; this class never clears them itself.
					TrafficRedefined.trafficRedefined.waitFOrDogToStart = true;
					while (TrafficRedefined.trafficRedefined.isDog ||TrafficRedefined.trafficRedefined.waitFOrDogToStart) { 
						yield return 0;
					}
					DogStarter.dogStarter.dogSpawnState = DogStarter.DogSpawnState.road;
					DogStarter.dogStarter.canChase = true;
					SpawnOnRoad ();
					
				}
				else
				{
					TrafficRedefined.trafficRedefined.waitFOrDogToStart = true;
					while (TrafficRedefined.trafficRedefined.isDog ||TrafficRedefined.trafficRedefined.waitFOrDogToStart) { 
						yield return 0;
					}
					DogStarter.dogStarter.dogSpawnState = DogStarter.DogSpawnState.idle;
					DogStarter.dogStarter.canChase = true;
					SpawnIdleDOg ();
				}
				// Every spawn starts with the pre-chase collider active and the chase collider
				// off.
				DogStarter.dogStarter.dc.myColider = DogStarter.dogStarter.dc.beforeChase;
				DogStarter.dogStarter.dc.beforeChase.enabled = true;
				DogStarter.dogStarter.dc.whileChase.enabled = false;
				durationOfDog = Time.time+5f;
				bool isWaitTran = false;
				float changedGap = 0;
				float startTime = Time.time;
				// Checks once a second until something deactivates the dog.
				while (dog.active)
				{
					yield return Timing.WaitForSeconds(1f);
				}
				enableUi = false;
				DogStarter.dogStarter.isOnTruck = false;
				dogActivate = false;
				
				// A chased dog counts toward the limit and is followed by a 5-7 second gap.
				if (isDogChased)
				{
					maxDogToSpawn--;
					isDogChased = false;
					yield return Timing.WaitForSeconds(RandomNumber.provideRnd(5,7f));
				}
				
				// Then waits, polling every 0.2 s, until the level's dogSpawnController curve at
				// the current progress rises above 0.5.
				while (LevelDataLoader.levelDataLoader.myLevelData.featuresData.dogSpawnController.Evaluate (LevelManager.levelManager.PercentageOfGamePlayCOmpleted ()) <= 0.5f)
				{
					yield return Timing.WaitForSeconds (0.2f);
				}
				
			}
			
		}
	}
}
