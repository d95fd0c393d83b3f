using System.Collections.Generic;
using PathologicalGames;
using UnityEngine;

namespace Nordatia
{
    /// <summary>
    /// Lays road pieces end to end ahead of the rider. TrackData adds and removes itself in
    /// ActiveRoads and asks for the next piece when it is recycled behind the rider.
    /// </summary>
    public class RoadSPawnner : MonoBehaviour, IRestartGame
    {
        public static RoadSPawnner roadSPawnner;

        public List<TrackData> ActiveRoads = new List<TrackData>();

        /// <summary>
        /// One pool asset per environment, indexed like TrackName (snow, green, desert, city);
        /// each is instantiated in Awake as TrafficRedefined does with its pools. The level's
        /// enviornmentSpawnner curve picks the environment by progress.
        /// </summary>
        public SpawnPool[] enviornmentPools = new SpawnPool[4];
        public int roadsAtStart = 6;
        public float firstRoadZ = -100f;

        float nextZ;
        int lastPiece = -1;

        void Awake()
        {
            roadSPawnner = this;
            for (int i = 0; i < enviornmentPools.Length; i++)
            {
                enviornmentPools[i] = Instantiate(enviornmentPools[i]);
            }
        }

        void Start()
        {
            LevelManager.levelManager.RestartGameObjects.Add(this);
            LayFirstRoads();
        }

        void LayFirstRoads()
        {
            nextZ = firstRoadZ;
            for (int i = 0; i < roadsAtStart; i++)
            {
                SpawnNewRoad();
            }
        }

        /// <summary>
        /// Spawns the next piece so that its start meets the end of the last one.
        /// </summary>
        public void SpawnNewRoad()
        {
            SpawnPool pool = PoolForProgress();
            int piece = RandomNumber.randomIntExcept(0, pool._perPrefabPoolOptions.Count, lastPiece);
            lastPiece = piece;
            Transform prefab = pool._perPrefabPoolOptions[piece].prefab;
            TrackData data = prefab.GetComponent<TrackData>();
            pool.Spawn(prefab, new Vector3(0f, 0f, nextZ - data.start), Quaternion.identity);
            nextZ += data.end - data.start;
        }

        SpawnPool PoolForProgress()
        {
            AnimationCurve curve = LevelDataLoader.levelDataLoader.myLevelData.enviornmentSpawnner;
            int env = Mathf.RoundToInt(curve.Evaluate(LevelManager.levelManager.PercentageOfGamePlayCOmpleted()));
            env = Mathf.Clamp(env, 0, enviornmentPools.Length - 1);
            return enviornmentPools[env];
        }

        /// <summary>
        /// A level restart puts the rider back at the start, so the road is laid again from there.
        /// </summary>
        public void Restart()
        {
            TrackData[] roads = ActiveRoads.ToArray();
            for (int i = 0; i < roads.Length; i++)
            {
                roads[i].DeSpawnMe();
            }
            ActiveRoads.Clear();
            LayFirstRoads();
        }
    }
}
