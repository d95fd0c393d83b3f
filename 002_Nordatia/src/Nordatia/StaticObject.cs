using System.Collections.Generic;
using UnityEngine;
using PathologicalGames;
namespace Nordatia
{
    /// <summary>
    /// One set of breakable pieces per lane. All arrays and lists are parallel: index k is the same
    /// piece in each.
    /// </summary>
    [System.Serializable]
    public class AllRigidBodies
    {
        public Rigidbody[] myRigid;
        public Collider[] myCoolider;
        public List<Quaternion> myROtation;
        public List<Vector3> myPositions;
        public List<Transform> myTransform;
        public GameObject[] allShadows;
    }

    /// <summary>
    /// Pooled roadside obstacle. It takes its lane from its spawn x, bursts into pieces and goes
    /// back to the pool.
    /// </summary>
    public class StaticObject : MonoBehaviour, IExplosion, IDespawn
    {
        public AllRigidBodies[] allRIgidBodies;
        public GameObject[] whichLaneObjectToSpawn;
        bool isLastExploded;
        bool isExploded;
        public bool isStatic { set; get; }
        public GameObject Shadow;
        public myStaticObjName objName;
        Transform myTransform;
        int myLane = -2;
        int whichIsActive = -1;

        public Vector3[] barrelPos;
        public Vector3[] barrelRot;
        public Vector3[] road_barrir_1pos;
        public Vector3[] road_barrier_1rot;
        public Vector3[] conePos;
        public Vector3[] coneRot;


        public enum myStaticObjName
        {
            barrel,
            road_barrier_1,
            Cone
        }

        SpawnPool myPool;
        bool doneDespawn = false;


        /// <summary>
        /// Records each piece's rest pose once, so PositionSetter can restore it on reuse. Loops
        /// run to myCoolider.Length, so myRigid and allShadows need at least that many entries.
        /// </summary>
        void Awake()
        {
            myTransform = transform;
            for (int i = 0; i < allRIgidBodies.Length; i++)
            {
                for (int k = 0; k < allRIgidBodies[i].myCoolider.Length; k++)
                {
                    allRIgidBodies[i].allShadows[k].SetActive(true);
                    allRIgidBodies[i].myTransform.Add(allRIgidBodies[i].myRigid[k].transform);
                    allRIgidBodies[i].myPositions.Add(allRIgidBodies[i].myRigid[k].transform.localPosition);
                    allRIgidBodies[i].myROtation.Add(allRIgidBodies[i].myRigid[k].transform.localRotation);
                    allRIgidBodies[i].myRigid[k].isKinematic = true;
                }
            }
        }


        void PositionSetter()
        {
            // Pieces are moved only after an explosion. Untouched pieces are still at rest.
            if (!isLastExploded)
                return;
            isLastExploded = false;
            Shadow.SetActive(true);
            for (int i = 0; i < allRIgidBodies.Length; i++)
            {
                for (int k = 0; k < allRIgidBodies[i].myCoolider.Length; k++)
                {
                    allRIgidBodies[i].allShadows[k].SetActive(true);
                    allRIgidBodies[i].myTransform[k].localPosition = allRIgidBodies[i].myPositions[k];
                    allRIgidBodies[i].myTransform[k].localRotation = allRIgidBodies[i].myROtation[k];
                    allRIgidBodies[i].myRigid[k].isKinematic = true;
                }

            }
        }


        void Start()
        {
            isStatic = true;
        }

        void EnableCHildCOllider()
        {
            for (int i = 0; i < allRIgidBodies[whichIsActive].myCoolider.Length; i++)
            {
                allRIgidBodies[whichIsActive].myCoolider[i].enabled = true;
            }
        }

        /// <summary>
        /// Clears the exploded flag so a pooled reuse can burst again.
        /// </summary>
        void OnDisable()
        {
            isExploded = false;
            if (PlayerController.playerController != null)
                PlayerController.playerController.DisableUnWantedObjects.Remove(this);
        }

        /// <summary>
        /// whichIsActive must already be 0–2, set by StaticObstkleSetter. At -1 the array access
        /// throws.
        /// </summary>
        public void ExplodeCar(float degree = 50)
        {
            if (isExploded)
                return;
            Shadow.SetActive(false);

            isLastExploded = true;
            for (int i = 0; i < allRIgidBodies[whichIsActive].myCoolider.Length; i++)
            {
                allRIgidBodies[whichIsActive].allShadows[i].SetActive(false);
                allRIgidBodies[whichIsActive].myCoolider[i].enabled = false;
                // Scheduled once per piece. Colliders come back on 2 seconds later.
                Invoke("EnableCHildCOllider", 2);
                isExploded = true;
                Rigidbody myExplosionPart = allRIgidBodies[whichIsActive].myRigid[i];
                myExplosionPart.isKinematic = false;
                myExplosionPart.interpolation = RigidbodyInterpolation.Interpolate;
                // Spread grows with piece index: piece 0 gets x 5–25, piece 2 gets x 15–75.
                // Forward speed is the player's mSpeed plus 150–200.
                myExplosionPart.velocity = new Vector3(RandomNumber.provideRnd(5, 25) * (i + 1), RandomNumber.provideRnd(10, 45) * (i + 1), PlayerController.playerController.mSpeed + RandomNumber.provideRnd(150, 200));
                myExplosionPart.constraints = RigidbodyConstraints.None;
                int roundX = RandomNumber.provideRnd(100, 360);
                int roundY = RandomNumber.provideRnd(100, 360);
                int roundZ = RandomNumber.provideRnd(100, 360);
                myExplosionPart.AddTorque(new Vector3(roundX, roundY, roundZ));
                Invoke("Despawn", 3f);
            }

        }

        /// <summary>
        /// Resets lane to -2 so the clearLane check in FixedUpdate no longer matches. IsSpawned
        /// guards against despawning twice.
        /// </summary>
        void Despawn()
        {
            if (doneDespawn)
                return;
            whichIsActive = -1;
            myLane = -2;
            if (TrafficRedefined.trafficRedefined.allCars.Contains(myTransform))
            {
                TrafficRedefined.trafficRedefined.allCars.Remove(myTransform);
            }
            if (myPool.IsSpawned(myTransform))
                myPool.Despawn(myTransform);
        }
        void FixedUpdate()
        {
            if (isExploded)
                return;
            // Clearing a lane bursts any obstacle standing in it.
            if (myLane == TrafficRedefined.trafficRedefined.clearLane)
            {
                ExplodeCar(20f);
            }
            if (PlayerController.playerController.myTransform.position.z - myTransform.position.z > 60f)
            {
                Despawn();
                doneDespawn = true;
            }
        }

        /// <summary>
        /// Snaps to x = 0 and picks a lane from the old x: 3 or more gives lane 2, -3 or less gives
        /// lane 0, else lane 1. Example: x = 1.5 gives lane 1. The lane offset then comes from the
        /// child shown.
        /// </summary>
        public void StaticObstkleSetter()
        {
			float xPos = myTransform.position.x;
			myTransform.position = new Vector3(0, myTransform.position.y, myTransform.position.z);
			if (xPos >= 3)
			{
				myLane = 2;
				whichIsActive = 2;
				whichLaneObjectToSpawn[0].SetActive(false);
				whichLaneObjectToSpawn[1].SetActive(false);
				whichLaneObjectToSpawn[2].SetActive(true);
			}

			else if (xPos <= -3)
			{
				whichIsActive = 0;
				myLane = 0;
				whichLaneObjectToSpawn[0].SetActive(true);
				whichLaneObjectToSpawn[1].SetActive(false);
				whichLaneObjectToSpawn[2].SetActive(false);
			}
			else
			{
				myLane = 1;
				whichIsActive = 1;
				whichLaneObjectToSpawn[0].SetActive(false);
				whichLaneObjectToSpawn[1].SetActive(true);
				whichLaneObjectToSpawn[2].SetActive(false);

			}
        }

        /// <summary>
        /// Called by PoolManager on each spawn. Resets the despawn guard, registers with the
        /// player, restores the pieces, then picks a lane.
        /// </summary>
        void OnSpawned(SpawnPool pool)
        {
            myPool = pool;
            doneDespawn = false;
            PlayerController.playerController.DisableUnWantedObjects.Add(this);
            PositionSetter();
            StaticObstkleSetter();
        }
		public void DisableAfterPlayerCrash()
		{
			// Out of the traffic's list too, as Despawn does, or the next wave waits on it.
			TrafficRedefined.trafficRedefined.allCars.Remove(myTransform);
			if(myPool.IsSpawned(myTransform))
				myPool.Despawn(myTransform);
		}
    }
}
