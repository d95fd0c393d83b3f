/*
 * Drives one pooled traffic car on a three-lane road. Spawning from a SpawnPool starts a
 * forward-movement loop whose speed comes from the player's speed, an obstacle watch, and a
 * lane-change routine that can slide the car into a neighbouring lane. The root transform stays at
 * x 0 and moves only along z, while the child transform carries the lateral lane offset, so lane
 * changes and explosions act on the child. TrafficManager_carLaneSet places the car through
 * setXPosition. Whenever the traffic manager's clearLane matches the car's lane, ExplodeCar
 * launches it, and isInvisible later returns it to the pool. OnDisable calls resetMe, which clears
 * the state before the object is reused.
 */
namespace Nordatia {
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using Nordatia;
	using MovementEffects;
	using PathologicalGames;
	using UnityEngine;

	/// <summary>
	/// All per-car state lives in instance fields; resetMe and OnSpawned between them restore what
	/// a reused instance needs, so a new field that the movement or lane logic reads must be set in
	/// one of them.
	/// </summary>
	public class CarController : MonoBehaviour, IExplosion, IDespawn
	{
		public GameObject arrowForNearMiss;
		public Animator arrowForNearMissAnimator;
		public CarName carName;
		/// <summary>
		/// Lane 0 to 2 that the next lane change aims at, or -1 for none. TrafficManager_carLaneSet
		/// or StartGOingToNewLane write it, and goToNewLane reads it.
		/// </summary>
		int targetLaneFromAI = -1;
		/// <summary>
		/// Current lane: 0, 1 or 2, matching the child x offsets lane0 (negative), lane1 (zero) and
		/// lane2 (positive). The movement loop compares it with clearLane to decide whether to
		/// explode.
		/// </summary>
		public int myLane;
		public bool isVisibleFromScript;
		public GameObject carShadow;
		public SpawnPool myPool;
		/// <summary>
		/// Loop guard for onFixedUpdate and checkingIfSOmeOneIsAhead. OnSpawned sets it true, and
		/// ExplodeCar, isInvisible or resetMe clear it, which ends both loops on their next frame.
		/// </summary>
		private bool isVisibleBool;
		public Transform myTransform;
		public float speed;
		private Collider myCollider;


		public LayerMask carLayer;

		/// <summary>
		/// Child-local x targets for the three lanes, filled by setAttributes from the per-model
		/// lane width; for example, a width of 7 gives -7, 0 and 7.
		/// </summary>
		private float lane0;
		private float lane1;
		private float lane2;
		/// <summary>
		/// goToNewLane spins until this is true, so a lane change only starts after a request.
		/// </summary>
		private bool toChangeLane;
		private bool speedUpLittle;
		private bool reverseActive;

		public Collider drivingGirlColldier;

		private bool disableArrow;

		private Collider myCHildCOllider;

		public Rigidbody myRigid;

		public GameObject nightMode;

		private RaycastHit forwardHit;

		/// <summary>
		/// Pool callback; isDespawn stops isInvisible and TrafficManager_carLaneSet from despawning
		/// the same transform twice.
		/// </summary>
		void OnDespawned(SpawnPool pool) {
			isDespawn = true;
		}






		private bool isSlowingDown = false;

        /// <summary>
        /// Time.time after which slowMe starts to decelerate. OnSpawned sets it to a random 11 to
        /// 14 seconds after spawn.
        /// </summary>
        private float slowAfterThisTimer;


        private DrivingGirl drivingGirl;

		/// <summary>
		/// Caches the transform, collider and first child, which later code assumes is the visible
		/// car body. The DrivingGirl component is looked up only for that model.
		/// </summary>
		void Awake() {
			myTransform = transform;
			myCollider = GetComponent<Collider>();
			myChild = myTransform.GetChild(0);

			if (carName == CarName.DrivingGirl) {
				if (drivingGirl == null) {
					drivingGirl = GetComponent<DrivingGirl>();
				}
			}
			if (myRigid == null) {
				myRigid = GetComponent<Rigidbody>();
			}
		}

        /// <summary>
        /// Waits a short moment, then waits until slowAfterThisTimer has passed, then lowers speed
        /// by one per frame until it is 5 or less. For example, a speed of 40 takes 35 frames to
        /// reach 5.
        /// </summary>
        IEnumerator<float> slowMe() {
            isSlowingDown = false;
            yield return Timing.WaitForSeconds(0.01f);
            while (slowAfterThisTimer > Time.time) {
                yield return 0f;
            }
            isSlowingDown = true;
            while (speed > 5) {
                speed--;
                yield return 0f;
            }
        }

		public bool firstTimeInit;

		/// <summary>
		/// Runs on every pool spawn. It registers with the player's DisableUnWantedObjects, picks
		/// the despawn distance, resets flags, and starts onFixedUpdate in the Update segment plus
		/// the obstacle watch.
		/// </summary>
		void OnSpawned(SpawnPool pool) {
			PlayerController.playerController.DisableUnWantedObjects.Add(this);
			isDespawn = false;

			shadow.SetActive(true);

			if (carName == CarName.bus) {
				// The bus uses a farther threshold, so its longer body is well behind the player
				// before it is despawned.
				distanceDespawnAfter = -70;
			} else {
				distanceDespawnAfter = -50;
			}
			// The driving girl car is taken out of the traffic manager's allCars list at spawn.
			if (carName == CarName.DrivingGirl) {
				if (TrafficRedefined.trafficRedefined.allCars.Contains(myTransform)) {
					TrafficRedefined.trafficRedefined.allCars.Remove(myTransform);
				}
			}
			// resetMe returns early until this is set, so a disable before the first spawn skips
			// the reset.
			firstTimeInit = true;
            slowAfterThisTimer = Time.time + RandomNumber.provideRnd(11f, 14f);
            // The body starts without interpolation and with rotation frozen; ExplodeCar lifts the
            // constraints when it launches the car.
            myRigid.interpolation = RigidbodyInterpolation.None;
			myRigid.constraints = RigidbodyConstraints.FreezeRotation;
			myPool = pool;
			speedSet = false;
			alreadyDone = false;
			isVisibleBool = true;
			onFIxedUpdateCoroutine = Timing.RunCoroutine(onFixedUpdate(), Segment.Update);
			checkingRayCasty = Timing.RunCoroutine(checkingIfSOmeOneIsAhead());
		}

		public bool shieldPowerUp = false;

		/// <summary>
		/// shieldPowerUp doubles as an already-hit flag. ExplodeCar sets it true, so a second call
		/// returns at once, and ExplodeCar itself also returns if isExploded is set.
		/// </summary>
		public void ShieldPowerUp() {
			if (shieldPowerUp) {
				return;
			}
			ExplodeCar(5);
			shadow.SetActive(false);
		}

		/// <summary>
		/// Called by name through Invoke two seconds after an explosion. It looks up and caches the
		/// child collider if it is not cached yet.
		/// </summary>
		void EnableCHildCOllider() {
			if (myCHildCOllider != null) {
				myCHildCOllider.enabled = true;
			} else {
				myCHildCOllider = myChild.GetComponent<Collider>();
				myCHildCOllider.enabled = true;
			}
        }

        /// <summary>
        /// Launches the car once. It removes the car from allCars, moves the rigidbody to the
        /// visible model, shifts the child to a per-model offset, hides the child collider for 2 s
        /// and schedules isInvisible in 3 s. The launch velocity is 7 times the child's world x
        /// sideways, 40 up, and mSpeedMin + 150 forward. For example, a child at x 7 gets vx 49,
        /// which FixedUpdate caps at 40.
        /// </summary>
        public void ExplodeCar(float degree = 50) {
            if (isExploded) {
                return;
            }
            if (TrafficRedefined.trafficRedefined.allCars.Contains(myTransform)) {
                TrafficRedefined.trafficRedefined.allCars.Remove(myTransform);
            }
            // The parent setter keeps the child's world pose, so moving the root onto the child
            // and re-parenting leaves the child at about local zero, with the rigidbody where the
            // car is drawn.
            myChild.parent = null;
            myTransform.position = myChild.position;
            myChild.parent = myTransform;
            shadow.SetActive(false);

            // Each model gets its own local y and z offset for the child after the move. The
            // driving girl instead has her animator, crazy state and skid marks switched off if
            // the animator was running.
            if (carName == CarName.blue_truck) {
                myChild.localPosition = new Vector3(myChild.localPosition.x, -2.58f, -6.51f);
            } else if (carName == CarName.bmw) {
                myChild.localPosition = new Vector3(myChild.localPosition.x, -2.05f, -6.51f);

            } else if (carName == CarName.nano) {
                myChild.localPosition = new Vector3(myChild.localPosition.x, -2.52f, -3.26f);

            } else if (carName == CarName.bus) {
                myChild.localPosition = new Vector3(myChild.localPosition.x, -4.82f, -16.04f);

            } else if (carName == CarName.DrivingGirl) {
                if (drivingGirl.DGAnim.enabled == true) {
                    drivingGirl.isDrivingGirlGoneCrazy = false;
                    drivingGirl.DGAnim.SetBool(AnimatorString.start, false);
                    drivingGirl.DGAnim.enabled = false;
                    drivingGirl.drivingGirlSkid.SkidMark.SetActive(false);
                }
            }

            if (myCHildCOllider == null) {
                myCHildCOllider = myChild.GetComponent<Collider>();
            }

            // The child collider is off while the wreck flies and comes back after 2 s. The car is
            // despawned after 3 s unless the game has ended by then.
            myCHildCOllider.enabled = false;
            Invoke("EnableCHildCOllider", 2);
            Invoke("isInvisible", 3);
            // isExploded makes later calls return early and turns on velocity shaping in
            // FixedUpdate. Clearing isVisibleBool ends the movement loops, so physics alone moves
            // the wreck.
            isExploded = true;
            isVisibleBool = false;
            shieldPowerUp = true;
            myRigid.isKinematic = false;
            myRigid.interpolation = RigidbodyInterpolation.Interpolate;

            float veloX = myChild.position.x;
            // A car at x 0 in the middle lane would get no sideways push, so 2 is used, which
            // gives vx 14.
            if (veloX == 0) {
                veloX = 2;
            }

            myRigid.velocity = new Vector3(veloX * 7f, 40, PlayerController.playerController.mSpeedMin + 150);
            myRigid.constraints = RigidbodyConstraints.None;
            // Random torque of roughly 1000 to 1250 on each axis, so each wreck tumbles
            // differently.
            int randomDegree = RandomNumber.provideRnd(1201, 1250);

            int randomDegree2 = RandomNumber.provideRnd(1000, 1110);
            int randomDegree3 = RandomNumber.provideRnd(1201, 1250);
        

            myRigid.AddTorque(new Vector3(randomDegree, randomDegree2, randomDegree3));
        }


		bool alreadyDone = false;




		#region methods

        /// <summary>
        /// Raised from setXPosition with the child transform each time a blue truck is placed while
        /// its GameObject is active.
        /// </summary>
        public static event Action<Transform> myTruck;

        /// <summary>
        /// Reached when the car falls behind the player or 3 s after an explosion. It stops the
        /// movement loops and the lane-change request, then despawns the car, except once the game
        /// is over or won, when the car stays in the scene. The IsSpawned and isDespawn checks
        /// prevent a double despawn.
        /// </summary>
        public void isInvisible() {
            isVisibleBool = false;
            toChangeLane = false;

            if (LevelManager.levelManager.isGameOver() || LevelManager.levelManager.isGameWon()) {
                return;
            }

            if (myPool.IsSpawned(myTransform) && !isDespawn) {
                myPool.Despawn(myTransform);
            }
        }

        public void isVisible() {


		}

		/// <summary>
		/// Uses the z gap to the other car. If that car is more than 30 ahead, the result is true
		/// when it is faster. If it is more than 30 behind, the result is true when it is slower.
		/// Within 30 either way the result is false. For example, a car 40 ahead at speed 60
		/// against our 50 gives true. The hit must carry a CarController.
		/// </summary>
		bool checkSpeedOfOpponent(Transform hits) {
			if (hits.transform.position.z - myTransform.position.z > 30f) {
				if (hits.GetComponent<CarController>().speed > speed) {
					return true;
				} else {
					return false;
				}
			}
			if (hits.transform.position.z - myTransform.position.z < -30) {

				if (hits.GetComponent<CarController>().speed < speed) {
					return true;
				} else {
					return false;
				}
			}
			return false;
		}

		public float getSpeed() {
			return speed;
        }

        #endregion

        /// <summary>
        /// Acts only when tra is this car. Target indices 0 to 8 fold to a lane by column, so 7
        /// becomes 1. A target equal to clearLane becomes -1, which goToNewLane matches to no
        /// branch. A car placed straight into clearLane is despawned, but setXPosition still runs
        /// for it.
        /// </summary>
        public void TrafficManager_carLaneSet(Transform tra, int laneToSet, int targetLane, bool isDrivingGirlToGoCrazy = false) {
            if (tra == myTransform) {
                if (targetLane != -1) {
                    toChangeLane = true;
                    if (targetLane == 0 || targetLane == 3 || targetLane == 6) {
                        targetLane = 0;
                    } else if (targetLane == 1 || targetLane == 4 || targetLane == 7) {
                        targetLane = 1;
                    } else if (targetLane == 2 || targetLane == 5 || targetLane == 8) {
                        targetLane = 2;
                    }
                    if (targetLane != TrafficRedefined.trafficRedefined.clearLane) {
                        targetLaneFromAI = targetLane;
                    } else {
                        targetLaneFromAI = -1;
                    }
                } else {
                    toChangeLane = false;
                }

                if (TrafficRedefined.trafficRedefined.clearLane == laneToSet && !isDespawn) {
                    myPool.Despawn(myTransform);
                }

                if (carName == CarName.DrivingGirl) {
                    drivingGirl.toGoCrazy = isDrivingGirlToGoCrazy;

                    if (isDrivingGirlToGoCrazy) {
                        LevelManager.levelManager.DGList.Add(drivingGirl);
                    }


                    if (myCHildCOllider == null) {
                        myCHildCOllider = myChild.GetComponent<Collider>();
                    }


                    // A crazy driving girl collides through drivingGirlColldier instead of the
                    // child collider; otherwise the reverse.
                    if (isDrivingGirlToGoCrazy) {
                        myCHildCOllider.enabled = false;
                        drivingGirlColldier.enabled = true;
                    } else {
                        myCHildCOllider.enabled = true;
                        drivingGirlColldier.enabled = false;
                    }
                }
                setXPosition(laneToSet, false);
            }
        }

        /// <summary>
        /// Plays the near-miss hint arrow only until step 1 of the active tutorial is complete.
        /// Lane 0 plays rightAnim, lane 2 plays leftAnim, and lane 1 plays nothing. disableArrow
        /// lets OnDisable hide the arrow; the driving girl call only sets that flag.
        /// </summary>
        public void PlayArrow(bool isDG = false) {

			if (isDG == false) {
				if (arrowForNearMiss) {

					arrowForNearMissAnimator = arrowForNearMiss.GetComponent<Animator>();

					if (LevelDataLoader.levelDataLoader.myLevelData.tutorials.TransformerTutorial) {
						if (TransformerTutorials.transformerTutorials.isStep1Complete)
							return;
					} else {
						if (OneLaneCLearTutorials.oneLaneClearTutorials.isStep1Complete)
							return;
                    }



					disableArrow = true;
					if (myLane == 0) {
						arrowForNearMissAnimator.SetTrigger("rightAnim");
					} else if (myLane == 2) {
						arrowForNearMissAnimator.SetTrigger("leftAnim");
					}
				}
			} else {
				disableArrow = true;
			}
		}
		// Use this for initialization
		void Start() {
            speedMultiplier = 30f;
			// Start runs once after Awake and fetches the rigidbody again.
			myRigid = GetComponent<Rigidbody>();
			carConroller = this;

		}

		public RaycastHit[] hit;

		/// <summary>
		/// Placeholder; OnSpawned replaces it with -50, or -70 for the bus.
		/// </summary>
		private float distanceDespawnAfter = -30f;

		void FixedUpdate() {
			// Once the game has ended or the player has crashed, a crazy driving girl is frozen as
			// kinematic. Every other car becomes a free body that may only yaw.
			if (LevelManager.levelManager.isGameOver() || LevelManager.levelManager.isGameWon()
					|| LevelManager.levelManager.IsPlayerCrash) {
				if (carName == CarName.DrivingGirl && drivingGirl.isDrivingGirlGoneCrazy) {
					myRigid.interpolation = RigidbodyInterpolation.None;
					myRigid.constraints = RigidbodyConstraints.None;
					// The first assignment clears all flags and the OR adds X, so both X and Z
					// rotation end up frozen.
					myRigid.constraints = RigidbodyConstraints.FreezeRotationZ;

					myRigid.constraints |= RigidbodyConstraints.FreezeRotationX;
					myRigid.isKinematic = true;
				} else {
				 	myRigid.interpolation = RigidbodyInterpolation.Interpolate;
                    myRigid.constraints = RigidbodyConstraints.None;
                    myRigid.constraints = RigidbodyConstraints.FreezeRotationZ | RigidbodyConstraints.FreezeRotationX;
                }
            }

            // Cars that fall behind the player by more than distanceDespawnAfter go back to the
            // pool. The bus gets -70 instead of -50 so that its longer body is fully behind before
            // it vanishes.
            if (myTransform.position.z - PlayerController.playerController.myTransform.position.z <= distanceDespawnAfter) {
                isInvisible();
            }
            // Shapes the wreck's flight. Each fixed step removes 6 * dt from y; with a step of
            // 0.02 that is 0.12. A y above 50 is replaced by velocityV easing toward 0, x is
            // capped at 40, and z at 450. The launch y of 40 never reaches the replacement.
            if (isExploded) {
                Vector3 rigidVelocityOne = myRigid.velocity;
                rigidVelocityOne.y -= 6f * Time.deltaTime;

                if (rigidVelocityOne.y > 50) {
                    velocityV = Mathf.Lerp(velocityV, 0, Time.deltaTime * 10);
                    rigidVelocityOne.y = velocityV;
                }
                if (rigidVelocityOne.x > 40) {
                    rigidVelocityOne.x = 40;
                }
                if (rigidVelocityOne.z > 450) {
                    rigidVelocityOne.z = 450;
                }

                myRigid.velocity = rigidVelocityOne;
            }

		}

        /// <summary>
        /// Returns a point 50 ahead of the car along its forward axis and 5 to the right.
        /// </summary>
        Vector3 setRayDIrectionAndPosition() {
			return myTransform.position + transform.forward * 50 + Vector3.right*  5;
		}

		/// <summary>
		/// True when a ray within range hits anything on carLayer.
		/// </summary>
		bool castRayFrom(Vector3 positionToRayFrom, Vector3 directionOfRay, float range) {
			if (Physics.Raycast(positionToRayFrom, directionOfRay, range, carLayer)) {
				return true;
			}
			return false;
		}

		/// <summary>
		/// Box casts sideways from rayTrans[0], [1] and [2], one per frame, in the sign of
		/// directiosn (-1 left, +1 right) against carLayer. The first hit sets canIStartBOol false
		/// and stops. Three clear casts leave it true, so rayTrans needs at least three entries.
		/// </summary>
		IEnumerator<float> checkIfIcanBeTrue(float directiosn, float range) {
			int x = 0;
			Vector3 right = new Vector3(1, 0, 0);
			while (x < 3) {
				if (Physics.BoxCast(rayTrans[x].position, new Vector3(0.5f, 5f, 5f), right * directiosn, Quaternion.identity, 3f, carLayer)) {
					canIStartBOol = false;
					yield break;
				}
				canIStartBOol = true;
				x++;
				yield return 0f;
			}
		}

		/// <summary>
		/// Indicator objects: goToNewLane hides index 0 after a left move and index 1 otherwise,
		/// and resetMe hides both.
		/// </summary>
		public GameObject[] indi;

		Transform[] indiTrans;

		bool canIStartBOol;

		Vector3 transformPosition;
		float setXPos;

		#region MOVE CAR TO NEW LANE

		/// <summary>
		/// Handles are kept so resetMe and the collision and clear-lane checks can kill these
		/// coroutines by handle.
		/// </summary>
		private CoroutineHandle checkRoutineRayCast;

		private CoroutineHandle onFIxedUpdateCoroutine;

		private CoroutineHandle goToNewLaneCoroutine;

		private CoroutineHandle slowMeCoroutine;


		Vector3 myPs;
		float currentXPosition;
		float targetNewXPosition;
		float currentYAngle;
		float targetYAngle;
		float speedAtWhichToChangeLane;
		int myNewLane = -1;
		bool canGOToNewLane;
		float distanceBetWeenLane = 0;
		float tempAn;
		bool toMoveLeft = false;
		bool waitFOrMovement = false;

        CoroutineHandle pauseForMovementKiller;

        public LayerMask obstkleLater;

        Collider[] resultOfCars;
        public bool isStartByCrazyGirl;
        public CarControllerData carControllerData;

        /// <summary>
        /// Editor-only gizmo; it needs rayTrans[0] to be assigned.
        /// </summary>
        void OnDrawGizmosSelected() {
            Gizmos.color = Color.red;

			Gizmos.DrawCube(rayTrans[0].position + vOne, new Vector3(3,7,7));
		}

		/// <summary>
		/// Each frame, box casts 7 units forward from 3 ahead of the child against obstkleLater. On
		/// a hit, a car that is not the driving girl has its movement loop killed, which stops both
		/// its forward motion and its clear-lane checks.
		/// </summary>
		IEnumerator<float> checkingIfSOmeOneIsAhead() {
			while (isVisibleBool) {
				if (Physics.BoxCast(myChild.position + Vector3.forward* 3, new Vector3(3, 5f, 3), transform.forward, Quaternion.identity, 7f, obstkleLater)) {
					if (carName != CarName.DrivingGirl) {
						Timing.KillCoroutines(onFIxedUpdateCoroutine);
					}
				}
				yield return 0f;
			}
		}

        /// <summary>
        /// Picks a random target through RandomNumber.randomIntExcept, with myLane as the excluded
        /// value, and forces the request flag on.
        /// </summary>
        public void StartGOingToNewLane(bool drivingGIrlStartedIt = false) {

            isStartByCrazyGirl = drivingGIrlStartedIt;
			toChangeLane = true;

			targetLaneFromAI = RandomNumber.randomIntExcept(0, 3, myLane);

            // The spawn-time routine may still be waiting for a request; it is replaced, so only one
            // routine moves the car and resetMe can kill it.
            Timing.KillCoroutines(goToNewLaneCoroutine);
            goToNewLaneCoroutine = Timing.RunCoroutine(goToNewLane(), Segment.LateUpdate);
        }

        bool isChangingLane = false;

        /// <summary>
        /// Lane-change routine: waits for a request, waits until near the player, checks the side
        /// lane is free, then slides and yaws the child over 0.65 seconds and updates myLane. If
        /// the side check fails, the child stays put and keeps its lane number.
        /// </summary>
        public IEnumerator<float> goToNewLane() {

            // A reversing car never changes lane.
            if (reverseActive) {
				yield break;
            }

            while (!toChangeLane) {
				yield return 0f;
            }

			if (isReverse) {
				direction = reverseQater;
			} else {
				direction = identityQuater;
			}

			// Set before the distance wait, so other code sees the intent before the car actually
			// moves.
			iAmChangingLane = true;

			yield return 0f;

			// A normal car waits until it is within the larger of two random rolls of 95 to 115
			// units of the player; rolls of 100 and 110 start the move at a gap of 110. A change
			// started by the crazy girl uses 145, so it begins farther ahead.
			int waitBeforeTurn = RandomNumber.provideRnd(95, 105);

            if (!isStartByCrazyGirl) {
                int waitBeforeTurn_a = RandomNumber.provideRnd(95, 115); ;

                waitBeforeTurn = Mathf.Max(waitBeforeTurn, waitBeforeTurn_a);
            } else {
                waitBeforeTurn = 145;
            }

            while (myTransform.position.z - PlayerController.playerController.myTransform.position.z > waitBeforeTurn) {
				yield return 0f;
			}

			myPs = myChild.localPosition;
			currentXPosition = myPs.x;
			targetNewXPosition = myPs.x;
			targetYAngle = 8f;
            speedAtWhichToChangeLane = 0;

			myNewLane = -1;

			canGOToNewLane = false;

			distanceBetWeenLane = lane2;
            // Peak yaw during the move is 10 degrees, or 3 for the bus.
            if (carName != CarName.bus) {
                tempAn = 10f;

            } else {
                tempAn = 3f;

            }
			toMoveLeft = false;

			// Target 0 always moves left and target 2 always moves right. Target 1 depends on the
			// current lane, and a car already in lane 1 matches no branch and stays.
			if (targetLaneFromAI == 0) {
				targetNewXPosition = lane0;
				targetYAngle = -tempAn;
				myNewLane = 0;
				toMoveLeft = true;
                if (carName != CarName.bus) {
                    checkRoutineRayCast = Timing.RunCoroutine(checkIfIcanBeTrue(-1, 7f), Segment.FixedUpdate);
                } else {
                    checkRoutineRayCast = Timing.RunCoroutine(checkIfIcanBeTrue(-1, 14f), Segment.FixedUpdate);

                }
                // The side check runs in the FixedUpdate segment; its result is read only after it
                // finishes.
                yield return Timing.WaitUntilDone(checkRoutineRayCast, false);
				canGOToNewLane = canIStartBOol;
			} else if (targetLaneFromAI == 1) {
				if (myLane == 0) {
					targetNewXPosition = lane1;
					targetYAngle = tempAn;
					toMoveLeft = false;
					myNewLane = 1;
                    if (carName != CarName.bus) {
                        checkRoutineRayCast = Timing.RunCoroutine(checkIfIcanBeTrue(1, 7f), Segment.FixedUpdate);
                    } else {
                        checkRoutineRayCast = Timing.RunCoroutine(checkIfIcanBeTrue(1, 14f), Segment.FixedUpdate);

                    }
                    yield return Timing.WaitUntilDone(checkRoutineRayCast, false);
					canGOToNewLane = canIStartBOol;
				} else if (myLane == 2) {
					targetNewXPosition = lane1;
					targetYAngle = -tempAn;
					myNewLane = 1;
					toMoveLeft = true;
                    if (carName != CarName.bus) {
                        checkRoutineRayCast = Timing.RunCoroutine(checkIfIcanBeTrue(-1, 7f), Segment.FixedUpdate);
                    } else {
                        checkRoutineRayCast = Timing.RunCoroutine(checkIfIcanBeTrue(-1, 14f), Segment.FixedUpdate);

                    }
                    yield return Timing.WaitUntilDone(checkRoutineRayCast, false);
					canGOToNewLane = canIStartBOol;
				}
			} else if (targetLaneFromAI == 2) {
				targetNewXPosition = lane2;
				targetYAngle = tempAn;
				myNewLane = 2;
				toMoveLeft = false;
                if (carName != CarName.bus) {
                    checkRoutineRayCast = Timing.RunCoroutine(checkIfIcanBeTrue(1, 7f), Segment.FixedUpdate);
                } else {
                    checkRoutineRayCast = Timing.RunCoroutine(checkIfIcanBeTrue(1, 7f), Segment.FixedUpdate);

                }

                yield return Timing.WaitUntilDone(checkRoutineRayCast, false);
				canGOToNewLane = canIStartBOol;
			}
			float stopWatch = 0;
			if (canGOToNewLane) {
				setXPos = myChild.localPosition.x;
				bool tempY = false;
				float dt = Time.deltaTime;
				float lerpSpeeder = 1;
				directionalOne = Vector3.right * targetNewXPosition;
                float durationForChangingLane = 0.65f;
                durationForChangingLane *= (1 - (0.62f - LevelDataLoader.levelDataLoader.myLevelData.speedOfCarsCurve.Evaluate(LevelManager.levelManager.PercentageOfGamePlayCOmpleted())));
                durationForChangingLane = 0.65f;
                float elapsedTime = 0f;
                float currentElapsedTIme = 0;
                Quaternion rotaionOuOfY = Quaternion.Euler(myChild.localEulerAngles.x, targetYAngle, myChild.localEulerAngles.z);
                Quaternion currentROtationOfX = myChild.localRotation;
                float tempXFounded = setXPos;

				// The progress ratio is taken before elapsedTime advances and is clamped, so it
				// reaches exactly 1 one frame after clamping. With dt 0.02, clamping happens on
				// frame 33 and the ratio is 1 on frame 34, which places the car on the target and
				// ends the loop.
				while (currentElapsedTIme != 1) {
		            isChangingLane = true;
		
					// If the destination becomes the clear lane mid-move, the car explodes; a
					// crazy driving girl is spared.
					if (myNewLane != -1 && myNewLane == TrafficRedefined.trafficRedefined.clearLane) {
						if (carName != CarName.DrivingGirl) {
							ExplodeCar(8);
						} else {
							if (!drivingGirl.isDrivingGirlGoneCrazy) {
								ExplodeCar(8);
							}
						}
					}
					currentElapsedTIme = elapsedTime / durationForChangingLane;
                    elapsedTime += Time.deltaTime;
                    if (elapsedTime > durationForChangingLane) {
                        elapsedTime = durationForChangingLane;
                    }

                    stopWatch += Time.deltaTime;

					myPs = myChild.localPosition;
					myPs.x = targetNewXPosition;
					tempXVelocity = targetNewXPosition;

					// Yaw follows carControllerData.yRotationCurve over the progress, so the final
					// angle is whatever the curve gives at 1. Position lerps linearly, is clamped
					// to ±lanePositionX, and y is forced to 0.
					myChild.localRotation = Quaternion.Slerp(currentROtationOfX, rotaionOuOfY, carControllerData.yRotationCurve.Evaluate(currentElapsedTIme));

					setXPos = Mathf.Lerp(tempXFounded, targetNewXPosition, currentElapsedTIme);
                    Vector3 tempPo = myChild.localPosition;

                    tempPo.x = Mathf.Clamp(setXPos, -lanePositionX, lanePositionX);
                    tempPo.y = 0;
                        myChild.localPosition = tempPo;
                speedAtWhichToChangeLane += dt;
					yield return 0f;
				}
				directionalOne = Vector3.zero;
				tempXVelocity = 0;
			}

            isChangingLane = false;

            // If the old lane has become the clear lane, the routine exits without updating myLane
            // or the indicators.
            if (TrafficRedefined.trafficRedefined.clearLane == myLane) {
				yield break;
			}
			// myLane changes only when the side check passed and the slide actually ran.
			if (myNewLane != -1 && canGOToNewLane) {
				myLane = myNewLane;
			}
			// toMoveLeft is also false when no branch matched, so indi[1] is hidden in that case.
			if (toMoveLeft) {
				indi[0].SetActive(false);
			} else {
				indi[1].SetActive(false);
			}
			yield return 0f;
        }

		/// <summary>
		/// True while the child is still more than 0.01 from the target x in the direction of
		/// travel; moving left toward -7 from -6.5 gives true.
		/// </summary>
		bool canIRunIt(bool leftSide, float targtXa) {
			if (leftSide) {
				if (myChild.localPosition.x > targtXa + 0.01f) {
					return true;
				} else {
					return false;
				}
			} else {
				if (myChild.localPosition.x < targtXa - 0.01f) {
					return true;
				} else {
					return false;
				}
			}
		}

		#endregion

		void OnBrkWHenSpeed() {

		}

		/// <summary>
		/// The nano gets speedVar 3 and every other model 4.5.
		/// </summary>
		public void setSpeedOfCar(int br = 2) {
			if (carName != CarName.nano) {

				speedVar = 4.5f;
			} else {
				speedVar = 3f;
			}
		}
		/// <summary>
		/// Runs in the Update segment. It starts slowMe and then goToNewLane one frame apart, and
		/// afterwards each frame pins the root to x 0 and heightY, runs the clear-lane checks, and
		/// moves the car forward.
		/// </summary>
		IEnumerator<float> onFixedUpdate() {
			yield return 0f;
            slowMeCoroutine = Timing.RunCoroutine(slowMe(), Segment.Update);
            yield return 0f;
			goToNewLaneCoroutine = Timing.RunCoroutine(goToNewLane(), Segment.LateUpdate);

			while (isVisibleBool) {
				myTransform.position = new Vector3(0, heightY, myTransform.position.z);

				if (myLane == TrafficRedefined.trafficRedefined.clearLane || (TrafficRedefined.trafficRedefined.clearLane != -1 && carName == CarName.DrivingGirl && drivingGirl.toGoCrazy)) {
					if (carName != CarName.DrivingGirl) {
						ExplodeCar(8);
					} else {
						if (!drivingGirl.isDrivingGirlGoneCrazy && myLane == TrafficRedefined.trafficRedefined.clearLane) {
							ExplodeCar(8);
						} else {
							Transform myDgTrans = drivingGirl.actualChildTrans;

							// A crazy girl is tested by her actual child's world x: lane 0 is
							// below -3, lane 1 is -3 to 3, and lane 2 is above 3.
							switch (TrafficRedefined.trafficRedefined.clearLane) {
								case 0:
									if (myDgTrans.position.x < -3f) {
										ExplodeCar(8);
									}
									break;
								case 1:
									if (myDgTrans.position.x >= -3f) {
										if (myDgTrans.position.x <= 3f) {
											ExplodeCar(8);
										}
									}
									break;
								case 2:
									if (myDgTrans.position.x > 3f) {
										ExplodeCar(8);
									}
									break;
							}
						}

					}
				}

				// A lane change headed into the clear lane is cancelled, and the car explodes only
				// if it was already sliding.
				if (myNewLane != -1 && myNewLane == TrafficRedefined.trafficRedefined.clearLane) {
					if (isChangingLane) {
						ExplodeCar(8);
					}
					Timing.KillCoroutines(goToNewLaneCoroutine);
				}

				if (!waitFOrMovement && !reverseActive) {

                    float pSpeed = PlayerController.playerController.mSpeed;

                    // A crazy driving girl ends up at mSpeed - 50 clamped to the player's min to
                    // max range.
                    if (carName == CarName.DrivingGirl && drivingGirl.isDrivingGirlGoneCrazy) {

                        pSpeed = Mathf.Clamp(PlayerController.playerController.mSpeed - 20, PlayerController.playerController.mSpeedMin, PlayerController.playerController.mSpeedMax);
                        if (myTransform.position.z - PlayerController.playerController.myTransform.position.z > -10) {
                            switch (TrafficRedefined.trafficRedefined.difficultyOfGame) {
                                case TrafficRedefined.LevelDiff.easy:
                                case TrafficRedefined.LevelDiff.Non_Moving_Easy:
                                    pSpeed = PlayerController.playerController.mSpeedMin;
                                    break;
                                case TrafficRedefined.LevelDiff.medium:
                                    pSpeed = PlayerController.playerController.mSpeedMin;

                                    break;
                                default:
                                    pSpeed = PlayerController.playerController.mSpeedMin;
                                    break;
                            }
                        } else {
                            pSpeed = PlayerController.playerController.mSpeedMin;
                        }

                        pSpeed = Mathf.Clamp(PlayerController.playerController.mSpeed - 50, PlayerController.playerController.mSpeedMin, PlayerController.playerController.mSpeedMax);

                    } else {
                        // Other cars use the player's speed scaled by speedOfCarsCurve at the
                        // current game progress, clamped to 0.54 to 1, or halved while the
                        // transformer runs. For example, mSpeed 200 and a curve value of 0.8 give
                        // 160.
                        if (!PlayerController.playerController.isTransformerGoing) {
                            pSpeed *= Mathf.Clamp((
                                        LevelDataLoader.levelDataLoader.myLevelData.speedOfCarsCurve.Evaluate(LevelManager.levelManager.PercentageOfGamePlayCOmpleted())
                                    ),
                                    0.54f, 1);

                        } else {
                            pSpeed *= 0.5f;
                        }
                    }

                    // When the player is slow, below mSpeedMin + 50, normal cars move 10% faster;
                    // 160 becomes 176.
                    if (PlayerController.playerController.mSpeed < PlayerController.playerController.mSpeedMin + 50) {
                        if (carName == CarName.DrivingGirl && drivingGirl.isDrivingGirlGoneCrazy) {

                        } else {
                            pSpeed *= 1.1f;
                        }
                    }


                    // After the game ends or the player crashes, every car moves at a fixed 35.
                    if (LevelManager.levelManager.isGameOver() || LevelManager.levelManager.isGameWon() || LevelManager.levelManager.IsPlayerCrash) {
                        pSpeed = 35f;
                    }

                    myTransform.Translate(0, 0, pSpeed * Time.deltaTime, Space.World);
				}

				yield return 0f;
			}


			// Reached only when the loop ends through isVisibleBool, not when the coroutine is
			// killed.
			carShadow.SetActive(false);
		}

		/// <summary>
		/// timeTaken is the level timer minus the current gameplay time. Each difficulty maps it to
		/// a factor through brackets. On hard, a timeTaken of 30 gives 0.62 and 60 or more gives
		/// 0.57. Easy and medium apply no factor once timeTaken reaches 40, and other difficulties
		/// return the speed unchanged.
		/// </summary>
		float returnExactCarSpeed(float pSpeed) {
			float timeTaken = LevelDataLoader.levelDataLoader.myLevelData.GamePlayTimer - LevelManager.levelManager.getTimeOfGamePlay();


			if (carName == CarName.DrivingGirl && drivingGirl.isDrivingGirlGoneCrazy) {
				pSpeed = PlayerController.playerController.mSpeedMin;
				return pSpeed;
			}
			switch (TrafficRedefined.trafficRedefined.difficultyOfGame) {
				case TrafficRedefined.LevelDiff.Non_Moving_Easy:
				case TrafficRedefined.LevelDiff.easy:
					if (timeTaken < 10) {
						pSpeed *= 0.66f;
					} else if (timeTaken >= 5 && timeTaken < 15) {
						pSpeed *= 0.65f;
					} else if (timeTaken >= 15 && timeTaken < 25) {
						pSpeed *= 0.64f;
					} else if (timeTaken >= 25 && timeTaken < 32) {
						pSpeed *= 0.6f;
					} else if (timeTaken >= 32 && timeTaken < 40) {
						pSpeed *= 0.6f;
					} else if (timeTaken >= 32 && timeTaken < 40) {
						pSpeed *= 0.6f;
					}
					break;
				case TrafficRedefined.LevelDiff.medium:
					if (timeTaken < 10) {
						pSpeed *= 0.67f;
					} else if (timeTaken >= 5 && timeTaken < 15) {
						pSpeed *= 0.66f;
					} else if (timeTaken >= 15 && timeTaken < 25) {
						pSpeed *= 0.65f;
					} else if (timeTaken >= 25 && timeTaken < 32) {
						pSpeed *= 0.63f;
					} else if (timeTaken >= 32 && timeTaken < 40) {
						pSpeed *= 0.6f;
					} else if (timeTaken >= 32 && timeTaken < 40) {
						pSpeed *= 0.58f;
					}
					break;
				case TrafficRedefined.LevelDiff.hard:
					if (timeTaken < 7) {
						pSpeed *= 0.66f;
					} else if (timeTaken >= 7 && timeTaken < 15) {
						pSpeed *= 0.65f;
					} else if (timeTaken >= 15 && timeTaken < 22) {
						pSpeed *= 0.64f;
					} else if (timeTaken >= 22 && timeTaken < 28) {
						pSpeed *= 0.63f;
					} else if (timeTaken >= 28 && timeTaken < 35) {

						pSpeed *= 0.62f;
					} else if (timeTaken >= 35 && timeTaken < 42) {
						pSpeed *= 0.61f;
					} else if (timeTaken >= 42 && timeTaken < 48) {
						pSpeed *= 0.6f;
					} else if (timeTaken >= 48 && timeTaken < 54) {
						pSpeed *= 0.59f;
					} else if (timeTaken >= 54 && timeTaken < 60) {
						pSpeed *= 0.58f;
					} else {
						pSpeed *= 0.57f;
					}
					break;
			}
			return pSpeed;
		}


		public Transform myChild;

        public Transform spawnPoint;
        #region SetAttributes

        bool inBrk = false;
		/// <summary>
		/// Records the height and lane width and builds lane0 to lane2. It sets lastStateBreak to
		/// the opposite of the player's isBrkCoro and places the child at the lane offset. An xLane
		/// other than 0 or 1 is treated as lane 2.
		/// </summary>
		void setAttributes(int xLane, float speedTOreduce, float lanePosition, float height)
        {
			if (myChild == null) {
				myChild = myTransform.GetChild(0);
			}
			if (myCHildCOllider == null) {
				myCHildCOllider = myChild.GetComponent<Collider>();
			}
			heightY = height;
			lanePositionX = lanePosition;

			if (!PlayerController.playerController.isBrkCoro) {

				lastStateBreak = true;
			} else {

				lastStateBreak = false;
			}


			lane0 = -lanePosition;
			lane1 = 0f;
			lane2 = lanePosition;

			if (xLane == 0) {




				// A crazy driving girl gets a width of 0, so her child stays at x 0 and the left,
				// middle or right idle animation supplies the lane position instead.
				if (carName == CarName.DrivingGirl) {

					if (drivingGirl.toGoCrazy) {
						lanePosition = 0;
						drivingGirl.DGAnim.SetTrigger(left_idle_dg);
					} else {
						drivingGirl.DGAnim.SetTrigger(onSpawn_dg);
					}
				}

				setXPos = -lanePosition;
				myTransform.position = new Vector3(0, height, myTransform.position.z);
				myChild.localPosition = new Vector3(-lanePosition, 0, 0);

			} else if (xLane == 1) {
				if (carName == CarName.DrivingGirl) {

					if (drivingGirl.toGoCrazy) {
						lanePosition = 0;
						drivingGirl.DGAnim.SetTrigger(middle_idle_dg);
					} else {
						drivingGirl.DGAnim.SetTrigger(onSpawn_dg);
					}
				}
				setXPos = 0;
				myTransform.position = new Vector3(0, height, myTransform.position.z);
				myChild.localPosition = new Vector3(0, 0, 0);
			} else {
				if (carName == CarName.DrivingGirl) {

					if (drivingGirl.toGoCrazy) {
						lanePosition = 0;
						drivingGirl.DGAnim.SetTrigger(right_idle_dg);
					} else {
						drivingGirl.DGAnim.SetTrigger(onSpawn_dg);
					}
				}
				setXPos = lanePosition;
				myTransform.position = new Vector3(0, height, myTransform.position.z);
				myChild.localPosition = new Vector3(lanePosition, 0, 0);
			}

			// The root is finally set to y 0.1 regardless of height; every call from setXPosition
			// passes 0.1.
			myTransform.position = new Vector3(0f, 0.1f, myTransform.position.z);
        }

        
		public float heightY;
		float lanePositionX;

		#endregion
		bool isReverse;

		#region setXPosition

		private int left_idle_dg = Animator.StringToHash("left_idle");
		private int middle_idle_dg = Animator.StringToHash("middle_idle");
		private int right_idle_dg = Animator.StringToHash("right_idle");
		private int onSpawn_dg = Animator.StringToHash("onSpawn");


		/// <summary>
		/// Lane widths per model: the driving girl, blue truck and bmw use 7, the nano 7.5, and the
		/// destruct and bus 5.5. An unlisted model only gets speed mSpeedMin - 5 and is not placed.
		/// </summary>
		void setXPosition(int xLane, bool toReverse) {
			isReverse = toReverse;
			float speedtoReduce = 0f;
			myLane = xLane;

			switch (carName) {
				case CarName.DrivingGirl:
                    setAttributes(xLane, 10f, 7.0f, 0.1f);
                    break;
				case CarName.destruct:
					setAttributes(xLane, 2, 5.5f, 0.1f);

					break;
				case CarName.bus:
					setAttributes(xLane, 2, 5.5f, 0.1f);

					break;
				case CarName.blue_truck:
                    setAttributes(xLane, 5, 7f, 0.1f);

                    if(myTruck != null) {
                        if(gameObject.activeInHierarchy) {
                            myTruck(myChild);
                        }
                    }
                    break;
				case CarName.nano:
                    setAttributes(xLane, 7, 7.5f, 0.1f);
                    break;
				case CarName.bmw:
                    setAttributes(xLane, 10, 7f, 0.1f);
                    break;
				default:
					speed = PlayerController.playerController.mSpeedMin - 5;
					break;
			}
		}

		#endregion

		/// <summary>
		/// Called from OnDisable. It skips until the first spawn. It restores the kinematic body,
		/// solid collider and shadow for shielded or crashed cars, clears all lane-change flags,
		/// and removes the car from the player and traffic lists. It then kills the lane-check,
		/// movement, slow-down, pause and lane-change coroutines.
		/// </summary>
		void resetMe() {
            if (firstTimeInit == false) {
                return;
            }
            
            if (carName != CarName.destruct) {

                indi[0].SetActive(false);
                indi[1].SetActive(false);
            }
			isVisibleFromScript = false;
            if (shieldPowerUp) {
                isDespawnByCrash = false;
                Rigidbody myRigidInside = GetComponent<Rigidbody>();

                GetComponent<Collider>().isTrigger = false;

                myRigidInside.interpolation = RigidbodyInterpolation.None;
                myRigidInside.isKinematic = true;
                shadow.SetActive(true);
                shieldPowerUp = false;
            }

			if (isDespawnByCrash) {
				isDespawnByCrash = false;
				Rigidbody myRigidInside = GetComponent<Rigidbody>();

				GetComponent<Collider>().isTrigger = false;

				myRigidInside.interpolation = RigidbodyInterpolation.None;
				myRigidInside.isKinematic = true;
				shadow.SetActive(true);
                shieldPowerUp = false;
			}
			isChangingLane = false;
			waitFOrMovement = false;
			PlayerController.playerController.DisableUnWantedObjects.Remove(this);
			myChild.localRotation = Quaternion.Euler(0, 0, 0);
			speedUpLittle = false;
			toChangeLane = false;
			targetLaneFromAI = -1;
			myNewLane = -1;
			alreadyDone = false;
			canIStartBOol = false;
			isReverse = false;

			iAmChangingLane = false;
			speedSet = false;
			// Clearing this also ends checkingIfSOmeOneIsAhead on its next frame.
			isVisibleBool = false;
			myChild.localPosition = Vector3.zero;
			myRigid.isKinematic = true;
			EnableCHildCOllider();
			if (TrafficRedefined.trafficRedefined.allCars.Contains(myTransform)) {
				TrafficRedefined.trafficRedefined.allCars.Remove(myTransform);
			}

            isStartByCrazyGirl = false;
            Timing.KillCoroutines(checkRoutineRayCast);
			Timing.KillCoroutines(onFIxedUpdateCoroutine);
			Timing.KillCoroutines(slowMeCoroutine);

			Timing.KillCoroutines(pauseForMovementKiller);

			Timing.KillCoroutines(goToNewLaneCoroutine);
		}

		public bool isExploded = false;

		#region IDespawn

		public bool isStatic { get; set; }

		#endregion

		public void OnCollisionEnter(Collision collision)
        {
            // Hitting layer 18 or 11 stops the movement loop for any car except the driving girl;
            // hitting layer 9 cancels a lane change.
            if (collision.gameObject.layer == 18 || collision.gameObject.layer == 11) {
                if (carName != CarName.DrivingGirl) {
                    Timing.KillCoroutines(onFIxedUpdateCoroutine);
                }
            }

            if (collision.gameObject.layer == 9) {
				Timing.KillCoroutines(goToNewLaneCoroutine);
			}
		}


		public bool iAmChangingLane = false;

        private bool isDespawn;

        /// <summary>
        /// Flags the crash so resetMe restores the rigidbody and collider, then despawns at once.
        /// </summary>
        public void DisableAfterPlayerCrash() {
            isDespawnByCrash = true;
            myPool.Despawn(myTransform);
        }


		bool speedSet = false;

		public Transform[] rayTrans;

		/// <summary>
		/// isExploded is cleared before resetMe, so a reused car can explode again.
		/// </summary>
		void OnDisable() {
			if (disableArrow) {
				disableArrow = false;
				arrowForNearMiss.SetActive(false);
			}
			isExploded = false;
            resetMe();
		}

        /// <summary>
        /// Holds waitFOrMovement true for 5 seconds, which suspends forward translation in
        /// onFixedUpdate, then releases it.
        /// </summary>
        IEnumerator<float> pauseForMoment() {
			float timer = Time.time + 5;
			while (Time.time < timer) {
				waitFOrMovement = true;
				yield return 0f;
			}
			waitFOrMovement = false;
		}
		bool isFIngerNotOnScreenBrk = true;

		/// <summary>
		/// Carries the eased upward velocity from one fixed step to the next while a wreck rises
		/// above 50.
		/// </summary>
		float velocityV = 50f;
		Quaternion direction = Quaternion.identity;
		Vector3 forWard = new Vector3(0, 0, 1);


		Quaternion reverseQater = new Quaternion(0f, 180f, 0, 0);

		Quaternion identityQuater = Quaternion.identity;

		Vector3 myL;

		float speedMultiplier = 1;

		CarController carConroller;
		public GameObject shadow;


		/// <summary>
		/// Offset for the editor gizmo's cube.
		/// </summary>
		Vector3 vOne = new Vector3(0, 0, 1);

        #region speedCAlculations
        float speedVar;
		float timerOfBreak = 0;
		bool userClickedBrk = false;
		bool lastStateBreak;

		bool isDespawnByCrash = false;
		#endregion



        /// <summary>
        /// Handle of the obstacle watch started in OnSpawned.
        /// </summary>
        private MovementEffects.CoroutineHandle checkingRayCasty;


		#region speedFunct
		/// <summary>
		/// Holds the target x during a lane slide and is zero otherwise.
		/// </summary>
		float tempXVelocity = 0;
		Vector3 directionalOne;
		#endregion


    }


}
