/*
 * Spawns a short random row of traffic cars from a pool ahead of a track piece. generateTraffic
 * seeds per-lane distances and starts the spawn coroutine on the supplied MonoBehaviour. The
 * coroutine picks a car count from the play time, and spawnTraffic places each car, remembering
 * its lane so the next random pick can exclude it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using PathologicalGames;
using UnityEngine;

namespace Nordatia
{
    public class TrafficGenerator
    {
        public float[] posX = {-7f, -3f, 3f, 7f};
        public MonoBehaviour mb;
        public SpawnPool pool;
        /// <summary>
        /// Set true when the coroutine starts and false after its last yield, so callers can tell a
        /// generation is still under way.
        /// </summary>
        public bool running = false;
        private float[] laneDistance;
        private int laneToIgnore;
        private int lastLaneSpawnned;
        private int laneNo;
        private float trafficLength;

        public TrafficGenerator(MonoBehaviour mbs, SpawnPool sPool)
        {
            mb = mbs;
            pool = sPool;
        }

        public void generateTraffic(Transform track, bool oneWay, float timeSinceUserPlaying)
        {
            laneDistance = new float[4]
            {
                UnityEngine.Random.Range(0f, 12f), UnityEngine.Random.Range(0f, 12f), UnityEngine.Random.Range(0f, 12f),
                UnityEngine.Random.Range(0f, 12f)
            };

            // The coroutine runs on mb, so spawning continues across frames instead of finishing
            // inside this call.
            mb.StartCoroutine(spawn(track, oneWay, timeSinceUserPlaying));
        }

        private void spawnTraffic(int i, Transform track, int lane = -1)
        {
            // A lane the caller chose is kept; otherwise the lane of the previous car is passed as
            // the excluded lane.
            laneNo = lane != -1 ? lane : RandomNumber.randomIntExcept(0, posX.Length, lastLaneSpawnned);
            lastLaneSpawnned = laneNo;

            // Cars sit 3 units up and 12 units further forward per index; for example, i = 2 in
            // lane 3 gives an offset of (7, 3, 24) from the track.
            Transform instance = pool.Spawn(pool._perPrefabPoolOptions[0].prefab,
                track.position + UnityEngine.Vector3.up * 3 + UnityEngine.Vector3.forward * i * 12 +
                UnityEngine.Vector3.right * posX[laneNo], Quaternion.identity);

            laneDistance[laneNo] += UnityEngine.Random.Range(12f, 24f);
            // Unparents the spawned car, leaving it at the scene root.
            instance.parent = null;
        }

        public int RandomExcept(int min, int max, int except)
        {
            // Unity's integer Range excludes max, so this draws from min to max - 2 and shifts
            // values at or above except up by one; with 0, 4, 1 the results are 0, 2 or 3.
            int num = UnityEngine.Random.Range(min, max - 1);
            if (num >= except)
                num = num + 1;
            return num;
        }

        private IEnumerator spawn(Transform track, bool oneWay, float timeOfGamePlay)
        {
            lastLaneSpawnned = UnityEngine.Random.Range(0, posX.Length);
            running = true;
            laneToIgnore = UnityEngine.Random.Range(0, posX.Length);
            // One-way tracks spawn nothing: the coroutine yields once and clears running.
            if (oneWay == false)
            {
                if (timeOfGamePlay < 30)
                {
                    // Integer Range excludes the upper bound, so this gives 1 to 3 cars here, 2 to
                    // 4 in the next branch and 3 to 4 after 60 seconds.
                    trafficLength = UnityEngine.Random.Range(1, 4);

                    for (int i = 0; trafficLength > i; i++)
                    {
                        spawnTraffic(i, track);
                        yield return Yielders.FixedUpdate;
                    }
                }
                else if (timeOfGamePlay > 30 && timeOfGamePlay < 60)
                {
                    trafficLength = UnityEngine.Random.Range(2, 5);

                    for (int i = 0; trafficLength > i; i++)
                    {
                        spawnTraffic(i, track);
                        yield return Yielders.FixedUpdate;
                    }
                }
                else if(timeOfGamePlay > 60)
                {
                    trafficLength = UnityEngine.Random.Range(3, 5);

                    for (int i = 0; trafficLength > i; i++)
                    {
                        // With at most four cars, car i takes lane i; if that is the ignored lane,
                        // it is rerolled with one yield per attempt.
                        int lane = i;
                        if (lane >= posX.Length)
                            lane = UnityEngine.Random.Range(0, posX.Length);
                        while (lane == laneToIgnore)
                        {
                            lane = UnityEngine.Random.Range(0, posX.Length);
                            yield return Yielders.FixedUpdate;
                        }
                        spawnTraffic(i, track, lane);
                        yield return Yielders.FixedUpdate;
                    }
                }
            }

            yield return Yielders.FixedUpdate;
            running = false;
        }
    }
}
