/*
 * Drives a pooled traffic vehicle. When spawned it is snapped to a lane and pushed forward by a
 * coroutine, while FixedUpdate pulls it down every step. Once CustomObstkleSpawnner's event allows
 * it and the player is within 100 units, it starts a single lane change. The lane change waits
 * about a second, checks for nearby colliders on layerMask, and only then slides sideways with a
 * brief yaw and roll. invisible stops movement and returns the object to its SpawnPool, and
 * despawning resets the lane-change state.
 */
using UnityEngine;
using System.Collections;
using PathologicalGames;

namespace Nordatia
{
    public class VechicleMovement : MonoBehaviour
    {
        /// <summary>
        /// The pool that spawned this object, kept so invisible can despawn it.
        /// </summary>
        SpawnPool sp;
        public enum CarName
        {
            big,
            small,
            medium,
            mediumer
        }

        public enum MyLane
        {
            one,
            two,
            three,
            none
        }

        public MyLane myLane = MyLane.none;
        public float laneChangerValue1; //for 3rd and 1st Lane
        public float laneChangerValue2; //for 2nd lane
        Vector3 directionToCast;
        public LayerMask layerMask;
        bool canBeMoved = false;
        bool isChanginLane;
        Vector3 mytemPos;

        public CarName carName;

        Transform myParent;
        bool toMove = false;

        float speed;
        /// <summary>
        /// Runs on despawn, so a reused instance starts with no running coroutines and no pending
        /// lane change.
        /// </summary>
        void reset()
        {
            StopAllCoroutines();
            isChanginLane = false;
            canBeMoved = false;
        }
        public void OnEnable()
        {
            CustomObstkleSpawnner.toChangeLaneEve += CustomObstkleSpawnner_toChangeLaneEve;
        }

        private void CustomObstkleSpawnner_toChangeLaneEve(Transform refrence, bool toMoveLane)
        {
            // The event reaches every vehicle; only the one whose transform matches acts on it.
            if (refrence == myParent)
                canBeMoved = toMoveLane;
        }

        public void OnDisable()
        {
            CustomObstkleSpawnner.toChangeLaneEve -= CustomObstkleSpawnner_toChangeLaneEve;
        }
        /// <summary>
        /// value is the target x position and angle is the starting yaw in degrees.
        /// </summary>
        IEnumerator changeLane(float value, float angle)
        {
            Vector3 myPos = transform.position;
            myPos.x = value;
            // Waits about one second of fixed steps before looking at the surroundings.
            float t = Time.time + 1;
            while (t > Time.time)
            {
                yield return Yielders.FixedUpdate;
            }

            Collider[] tri = Physics.OverlapSphere(myParent.position, 10, layerMask);
            // Slides only when at most one collider on layerMask lies within 10 units; otherwise
            // the coroutine ends without a sideways move.
            if (tri == null || tri.Length <= 1)
            {
                float rot = 0; float turn = 0;

                while (Mathf.Abs(transform.position.x - value) > 0.01f)
                {
                    myPos = transform.position;
                    myPos.x = value;

                    // Covers a Time.deltaTime fraction of the remaining gap each step, so the
                    // slide slows near the target and stops within 0.01 units.
                    transform.position = Vector3.Lerp(transform.position, myPos, Time.deltaTime);
                    turn = Mathf.Lerp(turn, angle, rot);
                    transform.localEulerAngles = new Vector3(0, turn, rot);
                    // rot serves as both the roll angle and the lerp factor; at 0.5 both it and
                    // the target yaw return to 0, so the turn eases back to straight.
                    rot += Time.deltaTime;
                    if (rot >= .5f)
                    {
                        rot = 0;
                        angle = 0;
                    }
                    yield return Yielders.FixedUpdate;
                }
            }
            yield return Yielders.FixedUpdate;
        }
        void FixedUpdate()
        {
            mytemPos = myParent.position;
            // Moves the vehicle down 9.81 units per second by setting its position directly, not
            // through physics.
            mytemPos.y -= Time.deltaTime * 9.81f;
            myParent.position = mytemPos;
            if (canBeMoved && !isChanginLane)
            {
                // 10000 is a squared distance, so this fires within 100 units of the player.
                if ((PlayerController.playerController.myTransform.position - myParent.position).sqrMagnitude < 10000)
                {
                    // Set before the coroutine starts and cleared only by reset, so each spawn
                    // changes lane at most once.
                    isChanginLane = true;
                    float laneValue = 0; float angle = 15;
                    switch (myLane)
                    {
                        case MyLane.one:
                            // Lane one heads to -laneChangerValue1; the other lanes keep laneValue
                            // 0 and so head to x = 0.
                            laneValue = -laneChangerValue1;
                            break;
                        case MyLane.two:
                            if (RandomNumber.provideRnd(0, 2) == 0)
                            { }
                            break;
                        case MyLane.three:
                            if (RandomNumber.provideRnd(0, 2) == 0)
                            { }
                            break;
                    }

                    StartCoroutine(changeLane(laneValue, angle));
                }
            }
        }

        /// <summary>
        /// Snaps the vehicle to a lane from its spawn x. From 0 to 3 it becomes lane three at
        /// laneValue1, from -3 up to 0 it becomes lane two at -laneValue1, and beyond ±3 it moves
        /// to ±laneValue2 without setting myLane. For example, x = 2 with setX(7, 7) ends at x = 7
        /// as lane three.
        /// </summary>
        void setX(float laneValue1, float laneValue2)
        {//-3 0 3
            laneChangerValue1 = laneValue1;
            laneChangerValue2 = laneValue2;

            if (transform.position.x >= 0)
            {
                if (transform.position.x <= 3)
                {
                    myLane = MyLane.three;
                    transform.position = new Vector3(laneValue1, transform.position.y, transform.position.z);
                    return;
                }
            }
            if (transform.position.x < 0)
            {
                if (transform.position.x >= -3)
                {
                    myLane = MyLane.two;
                    transform.position = new Vector3(-laneValue1, transform.position.y, transform.position.z);
                    return;
                }
            }


            if (transform.position.x > 3)
            {
                transform.position = new Vector3(laneValue2, transform.position.y, transform.position.z);
            }
            else if (transform.position.x < -3)
            {
                transform.position = new Vector3(-laneValue2, transform.position.y, transform.position.z);
            }

        }
        /// <summary>
        /// Pool callback; here only big vehicles get a speed, a lane and movement.
        /// </summary>
        void OnSpawned(SpawnPool pool)
        {
            sp = pool;
            switch (carName)
            {
                case CarName.big:
                    speed = 40;
                    setX(7, 7);
                    visible();
                    break;
            }

        }
        void OnDespawned(SpawnPool pool)
        {
            reset();
        }

        void Awake()
        {
            myParent = transform;
        }

        public void visible()
        {
            toMove = true;
            StartCoroutine(moving(speed));
        }

        /// <summary>
        /// Translates by speed times Time.deltaTime on each pass until toMove is cleared.
        /// </summary>
        IEnumerator moving(float speed)
        {
            while (toMove)
            {
                myParent.Translate(Vector3.forward * (Time.deltaTime * speed));
                yield return Yielders.Get(0.02f);
            }
        }
        public void invisible()
        {
            toMove = false;
            // Checked first, so calling this on an object already back in the pool does not
            // despawn it again.
            if (sp.IsSpawned(myParent))
                sp.Despawn(myParent);
        }

        public void OnCollisionEnter(Collision collision)
        {

        }
        public void OnTriggerEnter(Collider other)
        {
            if (other.CompareTag("carAhead"))
            {
                speed = 40;
            }

        }


    }
}
