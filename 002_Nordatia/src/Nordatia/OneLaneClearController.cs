/*
 * A pooled lane piece removes itself once it is too far from the player along z. If it falls more
 * than zDist behind the player, it despawns, and while OneLaneClear's clear-lane run is going it
 * asks for another piece at 100. Once that run has stopped, it also despawns when more than 225
 * ahead. myPool is set only by OnSpawned, so the pool must spawn the piece before Update can use
 * it.
 */
using UnityEngine;

 

namespace Nordatia

{

    public class OneLaneClearController : MonoBehaviour

    {

        Transform myTransform;

        PathologicalGames.SpawnPool myPool;

 

        public bool isBig;

 

        float zDist;

 

        void Awake()

        {

            myTransform = transform;

 

            // isBig is read once here, so changing it after Awake has no effect on the distance.
            if (!isBig)

            {

                zDist = 120f;

            }

            else

            {

                zDist = 330f;

            }

        }

 

        void OnSpawned(PathologicalGames.SpawnPool pool)

        {

            myPool = pool;

        }

        private void Update()

        {

            // Example: the player is at z 500 and a small piece at z 370, so the gap is -130,
            // which is below -120 and the piece is despawned.
            if ((myTransform.position.z - PlayerController.playerController.myTransform.position.z) < -zDist)

            {

                // The IsSpawned check stops a second Despawn of a piece the pool already holds as
                // inactive.
                if (myPool.IsSpawned(myTransform))

                {

                    myPool.Despawn(myTransform);

                }

                if (OneLaneClear.oneLaneClear.isClearLaneGoing)

                {

                    OneLaneClear.oneLaneClear.InstantiateClearLane(100f);

                }

            }

            if (!OneLaneClear.oneLaneClear.isClearLaneGoing)

            {

                if ((myTransform.position.z - PlayerController.playerController.myTransform.position.z) > 225f)

                {

                    if (myPool.IsSpawned(myTransform))

                    {

                        myPool.Despawn(myTransform);

                    }

                }

            }

        }

    }

}
