/*
 * Spawns waves of traffic cars from pooled prefabs ahead of the player, sizing and pacing each
 * wave by the play time reported by LevelManager. Start waits 3 seconds, then loops forever: it
 * runs SpawningCar to completion and then sleeps for an interval chosen by time tier. SpawningCar
 * first holds until the tracked cars are close enough to the player, then gets spawn points from
 * RandomNumber, spawns one car per point from a randomly chosen pool and records each car in
 * activeCars. minDIstanceReq, lastSpawn and activeCars carry state from one wave to the next.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Nordatia
{
    public class NewTrafficGenerator : MonoBehaviour
    {

        /// <summary>
        /// This script controlls all car traffic generated Over many lanes
        /// </summary>

        #region Private Fields

        public static NewTrafficGenerator newTrafficGenrator;

        /// <summary>
        /// Set for the length of a SpawningCar run and cleared at its end; Start only launches a
        /// wave while it is false.
        /// </summary>
        bool isSpawning;
        /// <summary>
        /// Most recently spawned car; while it is still null, before the first wave, SpawningCar
        /// skips the distance wait.
        /// </summary>
        Transform lastSpawn;

        public Material myMat;

        /// <summary>
        /// Car pools, indexed by the pool number each spawn draws from RandomNumber.
        /// </summary>
        public PathologicalGames.SpawnPool[] myCarPools = new PathologicalGames.SpawnPool[3];
        /// <summary>
        /// Each spawned car is appended here, and the distance wait scans this list; if the list is
        /// empty the wave starts at once.
        /// </summary>
        public List<Transform> activeCars = new List<Transform>();


        Color myCOlr = Color.red;


        /// <summary>
        /// Largest z gap any active car may keep ahead of the player before a new wave may spawn.
        /// It starts at 100 and drops by 20 on each wave that begins while the player is braking.
        /// Tiers from 12 seconds onward overwrite it with a fixed value.
        /// </summary>
        float minDIstanceReq = 100;

        #endregion

        #region Private Methods

        private void Awake()
        {
            // Static handle for other scripts; if several instances exist, the last one to wake is
            // kept.
            newTrafficGenrator = this;
        }
        // Use this for initialization
        IEnumerator Start()
        {
            yield return new WaitForSeconds(3f);

            while (true)
            {
                if (!isSpawning)
                {
                    // Yielding on StartCoroutine holds this loop until the whole wave, including
                    // its distance wait, has finished.
                    yield return StartCoroutine(SpawningCar());
                }
                // Pause tiers between waves by play time: below 12 s, 12–20, 20–32, 32–45 and
                // 45–60. Each uses its own provideRnd range, and the ranges shrink as time passes.
                if (LevelManager.levelManager.getTimeOfGamePlay() < 12f)
                {
                    yield return Yielders.Get(RandomNumber.provideRnd(5.5f, 6.5f));
                }

                else if (LevelManager.levelManager.getTimeOfGamePlay() >= 12f && LevelManager.levelManager.getTimeOfGamePlay() < 20f)
                {
                    yield return Yielders.Get(RandomNumber.provideRnd(5f, 5.2f));
                }
                else if (LevelManager.levelManager.getTimeOfGamePlay() >= 20f && LevelManager.levelManager.getTimeOfGamePlay() < 32f)
                {
                    yield return Yielders.Get(RandomNumber.provideRnd(4.22f, 4.5f));
                }
                else if (LevelManager.levelManager.getTimeOfGamePlay() >= 32f && LevelManager.levelManager.getTimeOfGamePlay() < 45f)
                {
                    yield return Yielders.Get(RandomNumber.provideRnd(4f, 4.6f));
                }
                else if ((LevelManager.levelManager.getTimeOfGamePlay() >= 45f && LevelManager.levelManager.getTimeOfGamePlay() < 60f))
                {
                    yield return Yielders.Get(RandomNumber.provideRnd(3.8f, 4f));
                }

                else
                {
                    // At 60 seconds and beyond, the pause range drops to 1–1.2, so waves follow
                    // almost back to back.
                    yield return Yielders.Get(RandomNumber.provideRnd(1f, 1.2f));

                }
                yield return Yielders.FixedUpdate;
            }

        }

        IEnumerator SpawningCar()
        {
            isSpawning = true;

            // While the player is braking, this wave's gap requirement drops by 20. For example,
            // 100 becomes 80, and a second braking wave in the first tier makes it 60.
            if (PlayerController.playerController.isBrkCoro)
            {
                minDIstanceReq -= 20;
            }
            // Spawns Car After last car is only few meteres away from player
            if (lastSpawn != null)
            {
                bool canContinue = false;
                // Repeats once per fixed step until no car is more than minDIstanceReq ahead of
                // the player. Any single car beyond the gap breaks out with canContinue false. The
                // loop exits only when the scan reaches the end with every car inside the gap, or
                // when the list is empty.
                while (!canContinue)
                {
                    if (activeCars.Count <= 0) break;

                    for (int i = 0; i < activeCars.Count; i++)
                    {
                        // Example: a car at z 250 with the player at z 100 gives a gap of 150,
                        // which is more than 100, so the wave keeps waiting.
                        if ((activeCars[i].position.z - PlayerController.playerController.myTransform.position.z) > minDIstanceReq)
                        {
                            canContinue = false;
                            break;
                        }
                        else
                        {
                            canContinue = true;
                            continue;
                        }

                    }
                    yield return Yielders.FixedUpdate;
                }
            }

            int howManyCarsToSpawn = 0;

            // Zero-length defaults: if play time is 180 or more, no tier below matches, and the
            // spawn loop runs zero times.
            int[] pointsOnWhichToSpawn = new int[howManyCarsToSpawn];
            int[] carsTOChangeLane = new int[howManyCarsToSpawn];
            int howManyToChangeLane = 0;

            if (LevelManager.levelManager.getTimeOfGamePlay() < 12f)
            {
                howManyToChangeLane = 1;
                howManyCarsToSpawn = RandomNumber.provideRnd(1, 5);
                // Key holds the spawn point indices for this wave, and Value is stored in
                // carsTOChangeLane. Later tiers raise the car count and the second argument (9,
                // 12, 15, 18).
                KeyValuePair<int[], int[]> keyValuePair = RandomNumber.getPointsToSpawn(howManyCarsToSpawn, 9, RandomNumber.provideRnd(0, 3));
                pointsOnWhichToSpawn = keyValuePair.Key;
                carsTOChangeLane = keyValuePair.Value;

            }
            else if (LevelManager.levelManager.getTimeOfGamePlay() >= 12f && LevelManager.levelManager.getTimeOfGamePlay() < 20f)
            {
                howManyToChangeLane = 2;

                // From this tier on, the gap is set outright, so any braking reduction from
                // earlier waves is discarded.
                minDIstanceReq = 70f;
                howManyCarsToSpawn = RandomNumber.provideRnd(2, 7);
                KeyValuePair<int[], int[]> keyValuePair = RandomNumber.getPointsToSpawn(howManyCarsToSpawn, 9, RandomNumber.provideRnd(1, 3));
                pointsOnWhichToSpawn = keyValuePair.Key;
                carsTOChangeLane = keyValuePair.Value;
            }
            else if (LevelManager.levelManager.getTimeOfGamePlay() >= 20f && LevelManager.levelManager.getTimeOfGamePlay() < 32f)
            {
                howManyToChangeLane = 2;

                minDIstanceReq = 70f;
                howManyCarsToSpawn = RandomNumber.provideRnd(2, 6);
                KeyValuePair<int[], int[]> keyValuePair = RandomNumber.getPointsToSpawn(howManyCarsToSpawn, 12, RandomNumber.provideRnd(2, 3));
                pointsOnWhichToSpawn = keyValuePair.Key;
                carsTOChangeLane = keyValuePair.Value;
            }
            else if (LevelManager.levelManager.getTimeOfGamePlay() >= 32f && LevelManager.levelManager.getTimeOfGamePlay() < 45f)
            {
                howManyToChangeLane = 3;

                minDIstanceReq = 80f;
                howManyCarsToSpawn = RandomNumber.provideRnd(3, 9);
                KeyValuePair<int[], int[]> keyValuePair = RandomNumber.getPointsToSpawn(howManyCarsToSpawn, 12, RandomNumber.provideRnd(2, 5));
                pointsOnWhichToSpawn = keyValuePair.Key;
                carsTOChangeLane = keyValuePair.Value;

            }
            else if ((LevelManager.levelManager.getTimeOfGamePlay() >= 45f && LevelManager.levelManager.getTimeOfGamePlay() < 60f))
            {
                howManyToChangeLane = 3;

                minDIstanceReq = 85f;
                howManyCarsToSpawn = RandomNumber.provideRnd(7, 11);
                KeyValuePair<int[], int[]> keyValuePair = RandomNumber.getPointsToSpawn(howManyCarsToSpawn, 15, RandomNumber.provideRnd(4, 8));
                pointsOnWhichToSpawn = keyValuePair.Key;
                carsTOChangeLane = keyValuePair.Value;
            }
            else if (LevelManager.levelManager.getTimeOfGamePlay() >= 60f && LevelManager.levelManager.getTimeOfGamePlay() < 75f)
            {
                howManyToChangeLane = 3;

                minDIstanceReq = 87f;
                howManyCarsToSpawn = RandomNumber.provideRnd(9, 13);
                KeyValuePair<int[], int[]> keyValuePair = RandomNumber.getPointsToSpawn(howManyCarsToSpawn, 18, RandomNumber.provideRnd(4, 9));
                pointsOnWhichToSpawn = keyValuePair.Key;
                carsTOChangeLane = keyValuePair.Value;
            }
            else if (LevelManager.levelManager.getTimeOfGamePlay() >= 75f && LevelManager.levelManager.getTimeOfGamePlay() < 180f)
            {
                howManyToChangeLane = 3;

                minDIstanceReq = 87f;
                howManyCarsToSpawn = RandomNumber.provideRnd(10, 13);
                KeyValuePair<int[], int[]> keyValuePair = RandomNumber.getPointsToSpawn(howManyCarsToSpawn, 18, RandomNumber.provideRnd(4, 8));
                pointsOnWhichToSpawn = keyValuePair.Key;
                carsTOChangeLane = keyValuePair.Value;
            }

            int tempPositioNChecker = 0;

            bool doneBus = false;
            // Point indices are bucketed in threes into rows 1–6, and each row pushes the car
            // about 40 units further ahead. An index outside 0–17 keeps the previous car's row, or
            // row 0 for the first car.
            for (int i = 0; i < pointsOnWhichToSpawn.Length; i++)
            {
                // Example: index 7 falls in 6–8, so the row is 3.
                if (pointsOnWhichToSpawn[i] >= 0 && pointsOnWhichToSpawn[i] < 3)
                {
                    tempPositioNChecker = 1;
                }
                else if (pointsOnWhichToSpawn[i] >= 3 && pointsOnWhichToSpawn[i] < 6)
                {
                    tempPositioNChecker = 2;
                }
                else if (pointsOnWhichToSpawn[i] >= 6 && pointsOnWhichToSpawn[i] < 9)
                {
                    tempPositioNChecker = 3;
                }
                else if (pointsOnWhichToSpawn[i] >= 9 && pointsOnWhichToSpawn[i] < 12)
                {
                    tempPositioNChecker = 4;
                }
                else if (pointsOnWhichToSpawn[i] >= 12 && pointsOnWhichToSpawn[i] < 15)
                {
                    tempPositioNChecker = 5;
                }
                else if (pointsOnWhichToSpawn[i] >= 15 && pointsOnWhichToSpawn[i] < 18)
                {
                    tempPositioNChecker = 6;
                }
                int tempCarPool = 0;
                if (!doneBus)
                {
                    tempCarPool = RandomNumber.provideRnd(1, 4);

                    if (tempCarPool == 0)
                    {
                        doneBus = true;
                    }
                }
                else
                {
                    tempCarPool = RandomNumber.provideRnd(1, 4);

                }
                // The car is placed ahead of the player at 90 plus a 40–41 draw multiplied by the
                // row. For row 3 that is roughly 90 + 40×3 = 210 units forward. A random prefab is
                // chosen from the pool's prefab options, and the car has no rotation.
                lastSpawn = myCarPools[tempCarPool].Spawn(myCarPools[tempCarPool]._perPrefabPoolOptions[RandomNumber.provideRnd(0, myCarPools[tempCarPool]._perPrefabPoolOptions.Count)].prefab, PlayerController.playerController.myTransform.position + Vector3.forward * (90f + RandomNumber.provideRnd(40f, 41f) * (tempPositioNChecker)), Quaternion.identity);


                activeCars.Add(lastSpawn);
                // Waiting for the end of the frame after each car spreads a wave of N cars over N
                // frames.
                yield return Yielders.EndOfFrame;

            }

            if (myCOlr == Color.red) myCOlr = Color.blue;
            else myCOlr = Color.red;


            // Cleared only after every car in the wave is spawned, so Start cannot overlap two
            // waves.
            isSpawning = false;
        }

        #endregion

    }
}
