/*
 * Drives one dog obstacle along the road. Each frame it uses the player's distance and speed to
 * decide whether the dog starts chasing, runs ahead while dodging cars, idles on a truck or on the
 * road, or is switched off once the player has left it behind. The chase itself belongs to the
 * DogController on the same object, which this class sets up through doNotWait, Activate and
 * setEmptyState. A separate path throws the dog with a random spin when it is hit and despawns it
 * three seconds later. OnDisable returns the rigidbody and flags to rest, so a later activation
 * starts from the same state.
 */
using System.Collections.Generic;
using UnityEngine;
using MovementEffects;

namespace Nordatia
{
    public class DogStarter : MonoBehaviour, IExplosion, IDespawn
    {
        #region singelton
        /// <summary>
        /// Set to whichever DogStarter ran Awake last, so with several dogs present it refers only
        /// to that one.
        /// </summary>
        public static DogStarter dogStarter;
        #endregion
        #region events
        #endregion

        #region variables
        //------------------
        public DogController dc;
        public GameObject disableParticle;
        //------------------
        public Transform myTransform;
        /// <summary>
        /// Set through SetState; Update reads it to pick which shadow object to show the first time
        /// the player comes within range.
        /// </summary>
        public DogSpawnState dogSpawnState = DogSpawnState.none;
        public bool isChasing;
        public LayerMask carLayer;
        /// <summary>
        /// Written only by SetLane from the sign of x; Update uses it to choose which way to
        /// sidestep a car ahead.
        /// </summary>
        public DogLane dogLane = DogLane.Middle;
        /// <summary>
        /// While this or isStandingOnRoad is true, Update keeps the dog idle instead of running it
        /// forward.
        /// </summary>
        public bool isOnTruck;
        //------------------
        public GameObject dogArrow;
        private float speed = 50f;
        //------------------
        private Rigidbody myRigid;
        public bool isStandingOnRoad;
        private Vector3 tempPos;
        //------------------
        private bool isTUtorial;
        //------------------
        //------------------
        private bool isShadowOn;
        public GameObject dogShadowWhenOnBlueTruck;
        public GameObject shadowWHileHChasing;
        /// <summary>
        /// Blocks a second launch in ExplodeCar until OnDisable clears it.
        /// </summary>
        bool isExploded;
        //------------------
        Vector3 vector3Forward = new Vector3(0, 0, 1f);
        /// <summary>
        /// Unit x axis used to build the per-frame sidestep added to tempPos.x.
        /// </summary>
        Vector3 vector3Right = new Vector3(1f, 0, 0);
        //------------------
        #endregion

        #region enums
        public enum DogSpawnState
        {
            blueTruck,
            road,
            idle,
            none
        }
        public enum DogLane
        {
            Left,
            Middle,
            Right
        }
        #endregion

        #region others methods
        public void SetState(DogSpawnState dss)
        {
            dogSpawnState = dss;
        }

        /// <summary>
        /// Only x exactly 0 counts as Middle, so a dog at x 0.01 is already Right.
        /// </summary>
        public void SetLane()
        {
            if (myTransform.position.x < 0)
            {
                dogLane = DogLane.Left;
            }
            else if (myTransform.position.x > 0)
            {
                dogLane = DogLane.Right;
            }
            else
            {
                dogLane = DogLane.Middle;
            }
        }
        #endregion

        #region behaviours
        // Use this for initialization
        void Awake()
        {
            myTransform = GetComponent<Transform>();
            dogStarter = this;
            myRigid = GetComponent<Rigidbody>();
            dc = GetComponent<DogController>();
            // The arrow is shown only in levels whose data flags the dog tutorial; this needs
            // LevelDataLoader.levelDataLoader to be assigned before this Awake runs.
            if (LevelDataLoader.levelDataLoader.myLevelData.tutorials.DogTutorial)
            {
                dogArrow.SetActive(true);
            }
        }
        private void Start()
        {
            if (LevelDataLoader.levelDataLoader.myLevelData.isTutorial)
            {
                isTUtorial = true;
            }
        }

        /// <summary>
        /// Re-enables the collider that Update may have switched off while the dog idled on a
        /// truck, and lets the shadow choice run again.
        /// </summary>
        private void OnEnable()
        {
            if (dc != null)
            {
                dc.myColider.enabled = true;
            }

            isShadowOn = false;
        }
        /// <summary>
        /// Puts the rigidbody back to kinematic, unrotated and still after ExplodeCar made it
        /// dynamic, and clears the chase and placement flags, so a later activation starts from
        /// rest.
        /// </summary>
        private void OnDisable()
        {
            isOnTruck = false;
            isStandingOnRoad = false;
            isChasing = false;
            isExploded = false;
            myRigid.velocity = Vector3.zero;
            myRigid.angularVelocity = Vector3.zero;
            myRigid.constraints = RigidbodyConstraints.FreezeRotation;
            myRigid.interpolation = RigidbodyInterpolation.None;
            myRigid.isKinematic = true;
            myTransform.rotation = Quaternion.identity;
            if (PlayerController.playerController != null)
            {
                // The null check lets this run when no PlayerController is registered.
                PlayerController.playerController.DisableUnWantedObjects.Remove(this);
            }
        }
        /// <summary>
        /// True when the dog is between 10 and 60 units behind the player on z, both ends excluded.
        /// With the player at z 100, a dog at z 70 gives dif -30 and counts as near; one at z 95
        /// gives -5 and does not.
        /// </summary>
        private bool isDogNear()
        {
            float dif = myTransform.position.z - PlayerController.playerController.myTransform.position.z;
            if (dif < -10 && dif > -60)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// Detaches the dog from any parent, such as a truck, so it moves on its own. isWait is
        /// passed straight into dc.doNotWait, so the default sets doNotWait to true.
        /// </summary>
        public void StartDogChase(bool isWait = true)
        {
            isChasing = true;
            myTransform.parent = null;
            dc.myColider.enabled = true;
            dc.doNotWait = isWait;
        }
        /// <summary>
        /// Reports true only for a chasing dog that is not held in
        /// DogController.DogState.HoldForTransormer and that the player has outrun by more than 150
        /// units on z.
        /// </summary>
        private bool ifChasingCheckIfToDisableDOg()
        {
            if (dc.myDogState != DogController.DogState.HoldForTransormer)
            {
                if (isChasing)
                {
                    float dif = PlayerController.playerController.myTransform.position.z - myTransform.position.z;
                    if (dif > 150)
                    {
                        return true;
                    }
                }
            }

            return false;
        }
        public bool canChase { get; set; }
        void Update()
        {            
            // While a chasing dog waits for a transformer to pass, none of the checks below run,
            // including the outrun test.
            if (isChasing && PlayerController.playerController.isTransformerGoing)
            {
                return;
            }
            if (ifChasingCheckIfToDisableDOg())
            {
                // Once the game is over, won or the player has crashed, an outrun dog keeps its
                // chase state instead of being reset.
                if (LevelManager.levelManager.isGameOver() || LevelManager.levelManager.isGameWon() || LevelManager.levelManager.IsPlayerCrash) return;
                dc.setEmptyState();
                isChasing = false;
                return;
            }
            // Everything below handles a dog that is not chasing.
            if (isChasing) return;
            var playerAway = PlayerController.playerController.myTransform.position.z - myTransform.position.z;
            // A dog more than 100 units behind the player is reset and deactivated; the rest of
            // this Update still runs for this frame.
            if (playerAway > 100)
            {
                dc.setEmptyState();
                isChasing = false;
                gameObject.SetActive(false);
            }

            // On the first frame the player is less than 180 units behind the dog, or anywhere
            // past it, the shadow matching dogSpawnState is turned on. isShadowOn limits this to
            // once per activation.
            if (playerAway > -180)
            {
                if (!isShadowOn)
                {
                    isShadowOn = true;

                    switch (dogSpawnState)
                    {
                        case DogSpawnState.idle:
                            dogStarter.shadowWHileHChasing.SetActive(true);
                            dogStarter.dogShadowWhenOnBlueTruck.SetActive(false);
                            break;
                        case DogSpawnState.blueTruck:
                            shadowWHileHChasing.SetActive(false);
                            dogShadowWhenOnBlueTruck.SetActive(true);
                            break;
                        case DogSpawnState.road:
                            dogStarter.shadowWHileHChasing.SetActive(true);
                            dogStarter.dogShadowWhenOnBlueTruck.SetActive(false);
                            break;
                        case DogSpawnState.none:
                            break;
                    }
                }
            }
            // A chase can start only in levels flagged isIllegal or while the player drives more
            // than 30 above mSpeedMin. For example, with mSpeedMin 40 the player needs mSpeed over
            // 70.
            if (LevelDataLoader.levelDataLoader.myLevelData.featuresData.isIllegal
                || PlayerController.playerController.mSpeed > PlayerController.playerController.mSpeedMin + 30)
            {
                if (isDogNear() && !PlayerController.playerController.isTransformerGoing && !LevelManager.levelManager.IsPlayerCrash)
                {

                    if (!isChasing)
                    {
                        isChasing = true;
                        // A dog on a truck is detached and has its collider enabled by
                        // StartDogChase; any other dog only gets doNotWait set.
                        if (isOnTruck)
                        {
                            StartDogChase();
                        }
                        else
                        {
                            dc.doNotWait = true;
                        }
                        // A dog standing on the road is detached too, but with doNotWait false,
                        // which overrides the value set just above.
                        if (isStandingOnRoad)
                        {
                            myTransform.parent = null;
                            dc.doNotWait = false;
                        }
                        shadowWHileHChasing.SetActive(true);
                        dogShadowWhenOnBlueTruck.SetActive(false);
                        dc.Activate(true);
                    }
                    // Counted once per chase start, since a dog that was already chasing returned
                    // earlier.
                    LevelStatsCounter.levelStatsCounter.numberOfTimesDogChased++;
                    return;
                }
            }

            // A free-running dog moves ahead at the player's speed scaled by 0.7 in tutorials, or
            // otherwise by the level's speedOfCarsCurve at the current gameplay percentage. For
            // example, a player speed of 60 in a tutorial gives 42 units per second.
            if (!isOnTruck && !isStandingOnRoad)
            {
                float runSpeed = PlayerController.playerController.mSpeed;
                if (isTUtorial)
                {
                    runSpeed *= 0.7f;                    
                }                   
                else
                {
                    runSpeed *= LevelDataLoader.levelDataLoader.myLevelData.speedOfCarsCurve.Evaluate(LevelManager.levelManager.PercentageOfGamePlayCOmpleted());
                }
                tempPos.z = runSpeed;
                // A box with half extents 2, 4, 1 is cast 12 units forward on carLayer; the dog
                // sidesteps this frame only when it hits a car.
                if (Physics.BoxCast(myTransform.position, new Vector3(2, 4, 1), Vector3.forward, Quaternion.identity, 12, carLayer))
                {
                    speed = 50;
                    // Right and Left lanes always step toward the centre. A Middle dog looks up to
                    // 7 units to its left: if a car is there and x is at most 9 it steps right,
                    // otherwise it steps left while x is at least -9.
                    if (dogLane == DogLane.Right)
                    {
                        // The step is 10 times deltaTime and Translate does not scale it again, so
                        // it moves 10 units per second, about 0.17 units per frame at 60 fps.
                        tempPos -= vector3Right * Time.deltaTime * 10f;
                    }
                    else if (dogLane == DogLane.Left)
                    {
                        tempPos += vector3Right * Time.deltaTime * 10f;
                    }
                    else if (Physics.BoxCast(myTransform.position, new Vector3(0.5f, 2, 1.2f), Vector3.left, Quaternion.identity, 7, carLayer))
                    {
                        if (myTransform.position.x <= 9)
                        {
                            tempPos += vector3Right * Time.deltaTime * 10f;
                        }
                        else
                        {
                            // runSpeed is not read after this point, so these changes do not affect
                            // movement.
                            runSpeed -= 0.05f;
                        }
                    }
                    else
                    {
                        if (myTransform.position.x >= -9)
                        {
                            tempPos -= vector3Right * Time.deltaTime * 10f;
                        }
                        else
                        {
                            runSpeed -= 0.05f;
                        }
                    }
                }



                // Translate works along the dog's local axes; only z is multiplied by deltaTime
                // here because x already was.
                myTransform.Translate(tempPos.x, 0, tempPos.z * Time.deltaTime);

                var pos = myTransform.position;
                // Clamps world x to -7..7 after every move.
                pos.x = Mathf.Clamp(pos.x, -7, 7);

                myTransform.position = pos;

                // Cleared so a sidestep lasts only one frame and the next frame's z comes fresh
                // from runSpeed.
                tempPos = Vector3.zero;
            }
            else
            {
                // Idle dogs on a truck or on the road get the idle trigger every frame. The
                // collider is switched off for a dog on a truck but left on for one on the road.
                dc.myAnimator.SetTrigger(dc.idleTri());
                if (dc.myColider.enabled && !isStandingOnRoad)
                {
                    dc.myColider.enabled = false;
                }
            }
        }

        public bool isStatic { get; set; }

        /// <summary>
        /// Ignored while chasing, after an earlier launch, or when reverse control is active
        /// without a transformer running. Otherwise the rigidbody turns dynamic and is thrown
        /// upward at 30, sideways at four times its local x and forward at 2.2 times the player's
        /// maximum speed; for example, local x 1.5 gives a sideways speed of 6.
        /// </summary>
        public void ExplodeCar(float x)
        {
            if (isExploded || isChasing) return;
            if (ReverseControlFeature.reverseControl.isReverCOntrol && !PlayerController.playerController.isTransformerGoing) return;
            isExploded = true;
            isExploded = true;
            myRigid.isKinematic = false;
            myRigid.interpolation = RigidbodyInterpolation.Interpolate;
            var localX = myTransform.localPosition.x;
            // When local x is exactly 0, a random value between -2 and 2 is used so the dog still
            // flies off to one side.
            if (localX == 0)
            {
                localX = RandomNumber.provideRnd(-2f, 2f);
            }
            myRigid.velocity = new Vector3(localX * 4, 30, 
                PlayerController.playerController.mSpeedMax * 2.2f);
            myRigid.constraints = RigidbodyConstraints.None;
            // A random torque of 100 to 360 on each axis makes the tumble differ between hits.
            var torqueX = RandomNumber.provideRnd(100, 360);
            var torqueY = RandomNumber.provideRnd(100, 360);
            var torqueZ = RandomNumber.provideRnd(100, 360);


            myRigid.AddTorque(new Vector3(torqueX, torqueY, torqueZ));
            // Invoke finds Despawn by its name string, so renaming that method breaks the
            // three-second despawn without a compile error.
            Invoke("Despawn", 3);
        }
        /// <summary>
        /// Resets the DogController, stops chasing and deactivates the object, which then runs
        /// OnDisable.
        /// </summary>
        void Despawn()
        {
            dc.setEmptyState();
            dc.GameReset();
            isChasing = false;
            gameObject.SetActive(false);
        }

        /// <summary>
        /// During the dog tutorial, the dog stays active after a crash.
        /// </summary>
        public void DisableAfterPlayerCrash()
        {
            if(!LevelDataLoader.levelDataLoader.myLevelData.tutorials.DogTutorial)
                Despawn();
        }

        #endregion
    }
}
