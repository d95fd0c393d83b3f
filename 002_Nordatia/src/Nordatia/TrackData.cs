/*
 * Pooled road segment that registers itself with LevelManager's restart list and RoadSPawnner's
 * active roads when PathologicalGames spawns it. While play is running, and not paused or
 * restarting in place, each frame checks whether the player has passed far enough beyond it. If
 * so, it despawns itself and asks RoadSPawnner for a new road.
 */
using UnityEngine;
using System.Collections.Generic;
using PathologicalGames;

namespace Nordatia{
public class TrackData : MonoBehaviour,IRestartGame
{
    public TrackName trackName;
    public float start;
    public float end;
    public Transform myTransform;
    public SpawnPool myPool;
    public GameObject selfObj;
    float speed;
    bool startMoving;
    Rigidbody myRIgid;
    Vector3 vOne = new Vector3(0,0,1);
  public bool isCity;

    void Awake()
    {
        myRIgid = GetComponent<Rigidbody>();
        myTransform = transform;
    }
    void OnSpawned(SpawnPool pool)
    {
        myPool = pool;

       LevelManager.levelManager.RestartGameObjects.Add(this);
        RoadSPawnner.roadSPawnner.ActiveRoads.Add(this);
        startMoving = true;
   

    }
    void OnDisable()
    {

        startMoving = false;
        
    }
    void Update()
     {
         if(LevelManager.levelManager.isGameOver() ||LevelManager.levelManager.gameoverWait || LevelManager.levelManager.isGameWon()|| LevelManager.levelManager.IsPlayerCrash){
             return;
         }
         if(!isCity)
         checkIfCanBeDisable(-140f);
         else
         checkIfCanBeDisable(-340f);
           
     }

    public void checkIfCanBeDisable(float maxDistance)
    {
        if (LevelManager.levelManager.RestartInPlace || LevelManager.levelManager.isGamePause)
            return;

        // Despawns once the segment's origin is more than end + 40 behind the player; with end 100
        // that means 140 units.
        if (myTransform.position.z - PlayerController.playerController.myTransform.position.z < (end + 40) * -1)
        {
            DeSpawnMe();
            RoadSPawnner.roadSPawnner.SpawnNewRoad();
        }


    }

    /// <summary>
    /// A segment still tracked by its pool is removed from both lists and despawned. One that is
    /// already inactive and not spawned is only removed from whichever lists still hold it.
    /// </summary>
    public void DeSpawnMe()
    {

        if (myPool.IsSpawned(myTransform))
        {
            RoadSPawnner.roadSPawnner.ActiveRoads.Remove(this);
            LevelManager.levelManager.RestartGameObjects.Remove(this);
              myPool.Despawn(myTransform);
        }
        else if (!myTransform.gameObject.activeInHierarchy)
        {
            if (RoadSPawnner.roadSPawnner.ActiveRoads.Contains(this))
                RoadSPawnner.roadSPawnner.ActiveRoads.Remove(this);
            if (LevelManager.levelManager.RestartGameObjects.Contains(this))
            {
                LevelManager.levelManager.RestartGameObjects.Remove(this);
            }
        }
    }

    public void Restart()
    {
    }
    void Start()
    {
    }
}
}
