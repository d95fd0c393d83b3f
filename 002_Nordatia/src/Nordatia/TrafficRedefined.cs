/*
 * Runs the road traffic for a level as a Unity singleton. It builds waves of cars, buses, static
 * obstacles and an occasional dog on a grid of nine places ahead of the player: three rows by
 * three lanes. It spaces the waves by waiting until every tracked object has come within a set
 * distance of the player. Start launches myStart, which loads per-level limits and starts
 * GamePlayTImer, which turns the level's difficulty curve into difficultyOfGame every frame; after
 * one second it starts newSpawnner if traffic is enabled. Each newSpawnner wave removes one place
 * per row to use as lane-change targets, draws counts from the difficulty tables, and then spawns
 * lane-changing cars, buses and the remaining cars through newSpawn. newSpawn maps a place to a
 * lane and a distance and calls SpawnCar, SpawnStaticObjects or spawnDog. Public flags such as
 * pauseFOrMoment, playerCrashedWait, clearLane and waitFOrDogToStart, together with the crazy-girl
 * methods, let other code pause or shape the spawner.
 */
using UnityEngine;
using System.Collections;
using PathologicalGames;
using System;
using System.Collections.Generic;
using MovementEffects;
using System.Linq;

namespace Nordatia
{
    /// <summary>
    /// Start registers the instance in LevelManager.RestartGameObjects, so Restart is reached
    /// through IRestartGame. The static trafficRedefined field points at whichever instance ran
    /// Awake last.
    /// </summary>
    public class TrafficRedefined : MonoBehaviour,IRestartGame
    {
        /// <summary>
        /// The numeric values matter: GamePlayTImer rounds a curve value, clamps it to -1..2 and
        /// casts it straight to this enum. So -1 maps to Non_Moving_Easy, 0 to easy, 1 to medium
        /// and 2 to hard.
        /// </summary>
        public enum LevelDiff
        {
            easy,
            medium,
            hard,
			Non_Moving_Easy = -1
        }

        /// <summary>
        /// Rewritten every frame by GamePlayTImer. newSpawnner reads it once per wave to choose
        /// which counts, distances and tables apply.
        /// </summary>
        public LevelDiff difficultyOfGame;

        /// <summary>
        /// Each value doubles as an index into myCarPools and lastCarPrefabRandom. newSpawn casts
        /// whichCarTOSpawn to this enum, so 4 selects the bus pool and 3 the driving-girl pool.
        /// </summary>
        public enum CarPools
        {
            blue_truck,
            nano_car,
            bmw_car,
            driving_girl,
            bus
        }

		public CarPools currentCarPool;



        /// <summary>
        /// A normal wave can only turn into a static-obstacle wave while this is true.
        /// SpawnStaticObjects clears it on every static spawn, myStart clears it when the level
        /// allows no static patterns, and ActivateStatic sets it again.
        /// </summary>
        public bool canStartStaticPattern;

        /// <summary>
        /// Decides in newSpawn whether every fifth pick may include pool 3 (driving_girl). Start
        /// sets it once from the level and tutorial settings.
        /// </summary>
        bool canSpawnDrivingCarAsNormal;

        public static TrafficRedefined trafficRedefined;

        public SpawnPool StaticObjects;

        public SpawnPool poolOfHole;

		public Transform player;

        /// <summary>
        /// While true, SpawnCar sends any spawn in the far row (places 6 to 8) to the driving-girl
        /// pool. It is cleared after the girl spawn in newSpawn or when spawnDrivingGirlCoru
        /// finishes.
        /// </summary>
        public bool spawnCrazyGirl;

        /// <summary>
        /// SpawnCrazyGirl clears this and SpawnGirlAfterInterval sets it. No method in this class
        /// reads it.
        /// </summary>
        public bool couldSpawnAgain;

        


        /// <summary>
        /// Loaded from the level data in myStart. Each time newSpawnner turns a wave static it
        /// subtracts one, and once the count reaches 0 no further static wave starts.
        /// </summary>
        public int maxStaticPattern;
        /// <summary>
        /// Loaded in myStart. SpawnCar subtracts one for each driving-girl car it spawns from pool
        /// 3.
        /// </summary>
        public int maxCrazyGirlPattern;

        /// <summary>
        /// Awake runs before Start, so the singleton and the pool copies exist before myStart or
        /// any spawn call uses them.
        /// </summary>
        void Awake()
        {
            trafficRedefined = this;
            // Nine grid places is the most any of these lists holds in one wave, so a capacity of
            // 10 avoids regrowth.
            listOfAllPlaces.Capacity = 10;
            listOfLaneChanging.Capacity = 10;
            arrayOfRemoved.Capacity = 10;
            // Replaces the assigned pool references with instantiated copies, so all later spawns
            // go through these copies. myCarPools must already hold five entries here, because the
            // spawn code indexes pools 0 to 4.
            StaticObjects = Instantiate(StaticObjects);
            for (int i = 0; i < myCarPools.Length ; i++)
            {
                myCarPools[i] = Instantiate(myCarPools[i]);
            }
            
        }

        /// <summary>
        /// Stops both MEC coroutines by their stored handles. CancelInvoke drops a pending
        /// doSpawnBusses call, so doNotSpawnBus is not reset after the component is disabled.
        /// </summary>
        void OnDisable()
        {
            Timing.KillCoroutines(newSPawnnerCOrou);
            Timing.KillCoroutines(GamePlayTImerCOrout);
            CancelInvoke();
        }

        public TrafficRedefined myThis;

        public bool isTuts = false;

        /// <summary>
        /// spawns hole!
        /// </summary>
        public void spawnHoles()
        {
            // Spawns three holes ahead of the live player transform. The first sits at x 0,
            // changedDistanceSpawned + 175 ahead (400 with the default 225). Each later hole gets
            // a new random x between -10 and 10 and moves a further 30 to 50 forward, e.g. 440,
            // then about 480.
            float xPOs = 0;
            float distamce = 175;
            for (int i = 0; i < 3; i++)
            {
                poolOfHole.Spawn(poolOfHole._perPrefabPoolOptions[RandomNumber.provideRnd(0, poolOfHole._perPrefabPoolOptions.Count)].prefab, PlayerController.playerController.myTransform.position + Vector3.forward * (changedDistanceSpawned + distamce) + Vector3.right * xPOs, Quaternion.identity);
                  xPOs = RandomNumber.provideRnd(-10, 10);
                  distamce+= RandomNumber.provideRnd(30f, 50f);
            }   
        }

        /// <summary>
        /// Default extra forward distance added to every wave spawn. changedDistanceSpawned starts
        /// from it and is reset to it at the end of each wave.
        /// </summary>
        const float changedDistance = 225;

        private MovementEffects.CoroutineHandle newSPawnnerCOrou;
        private MovementEffects.CoroutineHandle GamePlayTImerCOrout;

        /// <summary>
        /// Arms a driving-girl spawn for the next far-row place in a wave. CrazyGIrlCOunter picks
        /// the path: 2 runs spawnDrivingGirlCoru for two cars, any other positive value spawns one.
        /// A level with maxAtATimeDrivingGirl above 1 draws the counter with provideRnd(1, 3);
        /// otherwise it copies that value. With a copied 0, newSpawn takes its normal car branch,
        /// but SpawnCar still sends far-row cars to pool 3 while spawnCrazyGirl stays true.
        /// </summary>
        public void SpawnCrazyGirl()
        {
            spawnCrazyGirl = true;
            couldSpawnAgain = false;

            if ( LevelDataLoader.levelDataLoader.myLevelData.featuresData.maxAtATimeDrivingGirl > 1)
            {
                CrazyGIrlCOunter = RandomNumber.provideRnd(1, 3);
            }
            else
            {
                CrazyGIrlCOunter = LevelDataLoader.levelDataLoader.myLevelData.featuresData.maxAtATimeDrivingGirl;
            }


        }

        public void SpawnGirlAfterInterval()
        {
            couldSpawnAgain = true;
        }

       

        /// <summary>
        /// Within this class, this is the only code that sets canStartStaticPattern back to true
        /// after SpawnStaticObjects cleared it.
        /// </summary>
        void ActivateStatic()
        {
            canStartStaticPattern = true;
        }

        void Start()
        {
            if (LevelDataLoader.levelDataLoader.myLevelData.isTutorial)
            {
                isTuts = true;
            }
            
            // Before level 14, or on a level with the driving-girl tutorial, newSpawn never widens
            // its pick to include driving_girl on the fifth call.
            if (LevelDataLoader.levelDataLoader.myLevelData.tutorials.DrivingGirl || SaveDataController.GetSaveData().selectedLevel < 14)
            {
                canSpawnDrivingCarAsNormal = false;
            }
            else
            {
                canSpawnDrivingCarAsNormal = true;
            }

            Timing.RunCoroutine(myStart());
            // Registering here lets LevelManager call Restart on this spawner.
            LevelManager.levelManager.RestartGameObjects.Add(this);
        }


        bool isReducedDifficultyAct;
         
        public event System.Action<Transform, int, int, bool> carLaneSett;

		/// <summary>
		/// The order of steps matters. The pattern limits and lists are set before anything spawns.
		/// GamePlayTImer starts before the wait, so difficultyOfGame and lastLevelDiff hold values
		/// before newSpawnner first compares them. The spawner starts only after the one-second
		/// wait, once player is cached, because every spawn position is measured from player.
		/// </summary>
		IEnumerator<float> myStart()
		{
            myThis = this;
            maxStaticPattern = LevelDataLoader.levelDataLoader.myLevelData.featuresData.maxStaticPattern;
            maxCrazyGirlPattern = LevelDataLoader.levelDataLoader.myLevelData.featuresData.maxCrazyGirlPattern;

            // The static-obstacle and driving-girl feature components are added only when the
            // level allows at least one such pattern. A level with no static patterns also keeps
            // canStartStaticPattern off, so no wave turns static.
            if (maxStaticPattern > 0)
            {
                gameObject.AddComponent<StaticObstkleFeatures>();
            }
            else
            {
                canStartStaticPattern = false;
            }

            if (LevelDataLoader.levelDataLoader.myLevelData.featuresData.maxCrazyGirlPattern > 0)
            {
                gameObject.AddComponent<DrivingGirlFeature>();
                
            }

            diffCurve = LevelDataLoader.levelDataLoader.myLevelData.difficulty;
			// staticCars, dynamicCars and carsContains are created fresh here. Restart relies on
			// this to empty carsContains, since it does not clear that list itself.
			dynamicCars = new List<int>();
			carsContains = new List<int>();
			staticCars = new List<int>();

			GamePlayTImerCOrout =  Timing.RunCoroutine(GamePlayTImer());

            yield return Timing.WaitForSeconds(1);

            player = PlayerController.playerController.myTransform;

            // Traffic switched off in the settings (TrafficOnOff stores 1 for off): no spawner.
            if (PlayerPrefs.GetInt("isActivateTraffic") == 0)
            {
                newSPawnnerCOrou = Timing.RunCoroutine(newSpawnner());
            }
			
		}

		/// <summary>
		/// Turns the difficulty curve, sampled at the share of gameplay completed, into a
		/// LevelDiff. Math.Round rounds halves to even, so 0.5 gives easy (0) and 1.5 gives hard
		/// (2). The reduced-difficulty pref then takes one step off: 1.5 becomes medium, and 0.5
		/// becomes Non_Moving_Easy (-1). The clamp keeps a curve value of 3.2 at hard and stops a
		/// reduced -1 from reaching -2.
		/// </summary>
		IEnumerator<float> GamePlayTImer()
		{
			int getCurrentTImeDiffFromCurve = (int)Math.Round(LevelDataLoader.levelDataLoader.myLevelData.difficulty.Evaluate(LevelManager.levelManager.PercentageOfGamePlayCOmpleted()));


            // The reduced-difficulty flag is stored per level number and read only once, before
            // the loop. A change to the pref while the coroutine runs has no effect until the next
            // myStart.
            if(SaveDataController.GetPlayPrefValue("is_lvl_dif_red"+LevelManager.levelManager.GetCurrentLevelNumber(),0) == 1)
            {
                isReducedDifficultyAct = true;
            }
            else
            {
                isReducedDifficultyAct = false;
            }

            if(isReducedDifficultyAct)
            {
                getCurrentTImeDiffFromCurve--;
            }

            getCurrentTImeDiffFromCurve = Mathf.Clamp(getCurrentTImeDiffFromCurve, -1, 2);
			difficultyOfGame = (LevelDiff)getCurrentTImeDiffFromCurve;

			// lastLevelDiff starts here. newSpawner compares it with difficultyOfGame and pauses
			// 0.15 s once when they differ, then takes the new difficulty.
			lastLevelDiff = difficultyOfGame;
            
			UIManager.uiManager.gamePlayTimerTM.text = ((int)LevelManager.levelManager.getTimeOfGamePlay()).ToString();

			// Repeats the same mapping and refreshes the on-screen timer every frame, since yield
			// return 0 resumes on the next frame. newSpawnner reads the result only at the start
			// of each wave.
			while (true)
			{
				getCurrentTImeDiffFromCurve = (int)Math.Round(LevelDataLoader.levelDataLoader.myLevelData.difficulty.Evaluate(LevelManager.levelManager.PercentageOfGamePlayCOmpleted()));

                if (isReducedDifficultyAct)
                {
                    getCurrentTImeDiffFromCurve--;
                }

                getCurrentTImeDiffFromCurve = Mathf.Clamp(getCurrentTImeDiffFromCurve, -1, 2);
				difficultyOfGame = (LevelDiff)getCurrentTImeDiffFromCurve;

				UIManager.uiManager.gamePlayTimerTM.text = ((int)LevelManager.levelManager.getTimeOfGamePlay()).ToString();

				yield return 0;
			}
		}

        /// <summary>
        /// will spawn a car at a fix point called distance...
        /// </summary>
        /// <param name="lane"></param>
        /// <param name="isArrowed"></param>
        /// <returns></returns>
        public Transform SpawnCrazyGirlTuts(int lane = 0 , bool isArrowed = false)
        {
            whichPRefab = RandomNumber.randomIntExcept(0, myCarPools[3]._perPrefabPoolOptions.Count, lastCarPrefabRandom[3]);
            lastCarPrefabRandom[3] = whichPRefab;


            if (isArrowed)
            {
                whichPRefab = 0;
            }
            Transform spawnnee = myCarPools[3].Spawn(myCarPools[3]._perPrefabPoolOptions[whichPRefab].prefab, player.position + Vector3.forward * 325, Quaternion.identity);
            spawnnee.GetComponent<CarController>().TrafficManager_carLaneSet(spawnnee, lane, -1, true);
            
            if(isArrowed)
            {
                spawnnee.GetComponent<CarController>().arrowForNearMiss.SetActive(true);
           }
            return spawnnee;
        }

        /// <summary>
        /// Spawns a single car in a given lane at distance ahead of player, or returns null when
        /// that lane is the clearLane. With isCarFixed it forces pool 2 and shows the near-miss
        /// arrow. The car joins allCars, so the spawner's distance waits include it.
        /// </summary>
        public Transform SpawnCars(int lane =0 , float distance = 325 , bool isCarFixed = false)
        {
            if(lane == clearLane)
            {
                return null;
            }

            // whichCarTOSpawn is passed as the value to avoid but is not updated here, so repeated
            // calls keep avoiding the pool that newSpawn last chose.
            int myCarToSpawn = RandomNumber.randomIntExcept(0, 3, whichCarTOSpawn);
            
            if (isCarFixed)
            {
                myCarToSpawn = 2;
            }
          
            // Whichever pool was chosen, the prefab pick is tracked in slot 2 of
            // lastCarPrefabRandom.
            whichPRefab = RandomNumber.randomIntExcept(0, myCarPools[myCarToSpawn]._perPrefabPoolOptions.Count, lastCarPrefabRandom[2]);
            lastCarPrefabRandom[2] = whichPRefab;


            Transform spawnnee = myCarPools[myCarToSpawn].Spawn(myCarPools[myCarToSpawn]._perPrefabPoolOptions[whichPRefab].prefab, player.position + Vector3.forward * distance, Quaternion.identity);
            allCars.Add(spawnnee);
            spawnnee.GetComponent<CarController>().TrafficManager_carLaneSet(spawnnee, lane, -1, false);

            if (isCarFixed)
            {
                spawnnee.GetComponent<CarController>().arrowForNearMiss.SetActive(true);
                spawnnee.GetComponent<CarController>().PlayArrow(false);

            }


            return spawnnee;

        }


        /// <summary>
        /// where do we need to spawn this car!
        /// </summary>
        Transform SpawnCar(float distance , CarPools whichCar , int whichXPos = 0)
        {

            // Buses keep whatever offSet the previous spawn left. Other cars take the wave offset
            // stored at offsetValueArra, which the lane-change and bus loops set to the index they
            // drew.
            if (whichCar != CarPools.bus)
            {
                offSet = offsetssArry[offsetValueArra];
            }
            // The switch selects the memory slot by currentCarPool, while the prefab range comes
            // from the whichCar pool. Every caller here passes currentCarPool as whichCar, so both
            // name the same pool.
            switch (currentCarPool)
            {
                case CarPools.blue_truck:
                    whichPRefab = RandomNumber.randomIntExcept(0, myCarPools[((int)whichCar)]._perPrefabPoolOptions.Count, lastCarPrefabRandom[0]);
                    lastCarPrefabRandom[0] = whichPRefab;
                    break;
                case CarPools.nano_car:
                    whichPRefab = RandomNumber.randomIntExcept(0, myCarPools[((int)whichCar)]._perPrefabPoolOptions.Count, lastCarPrefabRandom[1]);
                    lastCarPrefabRandom[1] = whichPRefab;
                    break;
                case CarPools.bmw_car:
                    whichPRefab = RandomNumber.randomIntExcept(0, myCarPools[((int)whichCar)]._perPrefabPoolOptions.Count, lastCarPrefabRandom[2]);
                    lastCarPrefabRandom[2] = whichPRefab;
                    break;
                case CarPools.driving_girl:
                    whichPRefab = RandomNumber.randomIntExcept(0, myCarPools[((int)whichCar)]._perPrefabPoolOptions.Count, lastCarPrefabRandom[3]);
                    lastCarPrefabRandom[3] = whichPRefab;
                    break;

                case CarPools.bus:
                    whichPRefab = RandomNumber.randomIntExcept(0, myCarPools[((int)whichCar)]._perPrefabPoolOptions.Count, lastCarPrefabRandom[4]);
                    lastCarPrefabRandom[4] = whichPRefab;
                    break;


            }

            // Places 6 to 8 form the far row. While spawnCrazyGirl is set, any car placed there
            // comes from pool 3 instead. This counts down maxCrazyGirlPattern and sets
            // isDrivingGIrlSPawnned, which holds newSpawnner in its pause loop.
            if (spawnCrazyGirl)
            {
                if (whichXPos == 6 || whichXPos == 8 || whichXPos == 7)
                {
                    maxCrazyGirlPattern--;
                    isDrivingGIrlSPawnned = true;
                    whichPRefab = RandomNumber.randomIntExcept(0, myCarPools[3]._perPrefabPoolOptions.Count, lastCarPrefabRandom[3]);
                    lastCarPrefabRandom[3] = whichPRefab;

                    return myCarPools[3].Spawn(myCarPools[3]._perPrefabPoolOptions[whichPRefab].prefab, player.position + Vector3.forward * (changedDistanceSpawned + distance + offSet), Quaternion.identity);
                }
            }



            // z offset = changedDistanceSpawned + distance + offSet. With the default 225,
            // distance minDist*2 = 160 and offSet 30, a player at z 1000 gets a car at z 1415. x
            // stays 0 here; the lane comes later from TrafficManager_carLaneSet.
            return myCarPools[((int)whichCar)].Spawn(myCarPools[((int)whichCar)]._perPrefabPoolOptions[whichPRefab].prefab, player.position + Vector3.forward * (changedDistanceSpawned + distance + offSet), Quaternion.identity);


        }

        /// <summary>
        /// Passed to RandomNumber.probablityBased; the returned value becomes the wave's car count.
        /// The caller adds an offset per difficulty: +1 for easy, +3 for medium, +4 for hard.
        /// </summary>
        int[] howManyToSpawnEasy = new[] { 30, 50, 20 };
        int[] howManyToSpawnMedium = new[] { 20, 35, 45 };
        int[] howManyToSpawnHard = new[] { 30, 30, 40 };

        int[] howManyToSpawnReverse = new[] { 30, 30, 40 };

        /// <summary>
        /// Tables for howManyToChangeLane. The reverse table is also used for howManyRemainTOSpawn
        /// when traffic runs in reverse or the helicopter is going.
        /// </summary>
        int[] howManyToChangeLaneEasy = new[] {80, 20 };
        int[] howManyToChangeLaneMedium = new[] { 5, 65, 35 };
        int[] howManyToChangeLaneHard = new[] { 0, 5, 95 };
        int[] howManyToChangeLaneReverse = new[] { 60, 38, 2 };

        /// <summary>
        /// Tables for howManyBuses. Each value picked here also limits how many bus-loop passes the
        /// wave runs.
        /// </summary>
        int[] howManyBusesEasy = new[] { 95, 4  , 1};
        int[] howManyBusesMedium = new[] { 70,25 , 5 };
        int[] howManyBusesHard = new[] { 60, 33, 7 };
        int[] howManyBusesReverse = new[] { 70, 15, 10 };

        /// <summary>
        /// if -1 , the every lane will have some car..
        /// </summary>
        public int clearLane = -1;

        /// <summary>
        /// Reset to changedDistance after each wave's spawning. While playerCrashedWait is set it
        /// drops to 150, so the waves that follow a crash start nearer the player.
        /// </summary>
        float changedDistanceSpawned = changedDistance;

        /// <summary>
        /// Indexed by the CarPools values 0 to 4, so the inspector must fill five entries, despite
        /// the default length of 3.
        /// </summary>
        public SpawnPool[] myCarPools = new SpawnPool[3];

        /// <summary>
        /// One slot per CarPools value. Each holds the last prefab index drawn for that pool and is
        /// passed to randomIntExcept as the value to avoid.
        /// </summary>
        int[] lastCarPrefabRandom = new int[5];

        public Color mycolor = Color.red;

        /// <summary>
        /// Every car, bus and static object the spawner places is added here. Both distance waits
        /// in newSpawnner scan this list, and nothing in this class removes entries from it.
        /// </summary>
        public List<Transform> allCars = new List<Transform>();

        private List<int> seperateList = new List<int>();

        /// <summary>
        /// Free grid places of the current wave. Place p lies in lane p % 3 and row p / 3. The list
        /// is refilled with 0 to 8 at each wave start and emptied at wave end.
        /// </summary>
        public List<int> listOfAllPlaces = new List<int>();

        /// <summary>
        /// Records the place of each lane-changing car in the wave; it is emptied at wave end.
        /// </summary>
        public List<int> listOfLaneChanging = new List<int>();

        /// <summary>
        /// One removed place per row (or the three places of clearLane). These places are the
        /// targets that lane-changing cars and buses pick from.
        /// </summary>
        public List<int> arrayOfRemoved = new List<int>();

        /// <summary>
        /// Keeps the wave's three removed places, so they can be added to carsContains after the
        /// buses are placed.
        /// </summary>
        public int[] tempStore = new int[3];

        /// <summary>
        /// Sets the gap between waves. A wave starts once every tracked object is within
        /// lastPatternDistance - 15 of the player, and its end phase waits until all are within
        /// lastPatternDistance. Buses, static waves and the driving-girl coroutine lower it.
        /// </summary>
        float lastPatternDistance = 100;

        /// <summary>
        /// Base row spacing. Row 0 cars spawn at minDist, row 1 at twice and row 2 at three times
        /// that, with larger multiples for static objects.
        /// </summary>
        float minDist = 75;

        int howManyToChangeLane = 2;

        public bool waitFOrDogToStart;

        int howManyBuses = 2;

        /// <summary>
        /// Total spawns left in the wave. Lane-change, bus and fill loops all draw from this count.
        /// </summary>
        int howManyRemainTOSpawn = 5;

        /// <summary>
        /// here car going from left to right order is ,truck , nanoCar , SportsCar , last car will be DrivingGirl
        /// </summary>
        Transform lastSpawnned;

        /// <summary>
        /// The pool index of the previous newSpawn call, passed to randomIntExcept so the next pick
        /// avoids it. A bus call leaves it at 4.
        /// </summary>
        int whichCarTOSpawn;

        int whichStatToSP = -1;

        /// <summary>
        /// While pauseFOrMoment or playerCrashedWait is set, newSpawnner waits before starting a
        /// wave; crashes also shorten changedDistanceSpawned to 150.
        /// </summary>
        public bool pauseFOrMoment;

        public bool playerCrashedWait;

        /// <summary>
        /// Extra depth for static objects, added on top of a 40 to 50 random offset. It grows by 75
        /// with each static spawn, so the objects of one wave spread out, and it resets to 0 after
        /// a static wave.
        /// </summary>
        float staticDistance = 100;

        /// <summary>
        /// Marks the current wave as static: newSpawn places static objects instead of cars, and
        /// lane changes and buses are switched off.
        /// </summary>
        bool toSpawnStaticBool = false;

        int whichPRefab;

		/// <summary>
		/// Set at wave end from waitFOrDogToStart. The next newSpawn call places a dog instead of a
		/// car or static object at its place, then clears the flag, so a wave gets at most one dog.
		/// </summary>
		public bool isDog;

		/// <summary>
		/// Counts newSpawn calls, not waves.
		/// </summary>
		int counterOfSpawnPattern;

        /// <summary>
        /// Read only in the far-row branch of newSpawn, which sets it to 0 once the girl spawn has
        /// been handled.
        /// </summary>
        int CrazyGIrlCOunter = 2;


        public float offSet;

		/// <summary>
		/// Holds a per-wave forward offset for each index. At wave start even indexes get 0 to 40
		/// and odd ones 0. SpawnCar reads it through offsetValueArra.
		/// </summary>
		public int[] offsetssArry = new int[6];

		AnimationCurve diffCurve;

        bool toIncreaseSpeed;

        LevelDiff lastLevelDiff;

        LevelDiff start;

        bool lastSPawnStatick;


        /// <summary>
        /// Keeps buses out of waves; doSpawnBusses clears it. Hard difficulty sets it after a bus
        /// wave and schedules the reset 7 to 10 seconds later.
        /// </summary>
        public bool doNotSpawnBus;

        /// <summary>
        /// Records that the wave just built had buses. A wave with buses cannot be followed by a
        /// static wave.
        /// </summary>
        bool wasBus;

        /// <summary>
        /// Set by SpawnCar when it spawns a driving girl. This class never clears it, so
        /// newSpawnner stays paused until other code resets it.
        /// </summary>
        public bool isDrivingGIrlSPawnned;

        /// <summary>
        /// Index into offsetssArry for the next non-bus SpawnCar. The fill loop does not update it,
        /// so its cars reuse the last index drawn by the lane-change or bus loop.
        /// </summary>
        int offsetValueArra = 0;


        /// <summary>
        /// spawn static object...
        /// </summary>
        /// <param name="xPos"></param>
        /// <param name="distanceWithOffset"></param>
        /// <returns></returns>
        Transform SpawnStaticObjects(float xPos, float distanceWithOffset)
        {
            // Sample trace for place 7 with minDist 80 and staticDistance 100. offSet = 45 + 100 =
            // 145, and the z passed on is 225 + 800 + 145 = 1170 past the player. staticDistance
            // becomes 175 for the next object in the same wave.
            whichStatToSP = RandomNumber.provideRnd(0, StaticObjects._perPrefabPoolOptions.Count);
            offSet = RandomNumber.provideRnd(40, 50);
            offSet += staticDistance;
            staticDistance += 75;

            // Each static spawn closes canStartStaticPattern again, so a later static wave needs
            // ActivateStatic or other code to reopen it.
            canStartStaticPattern = false;
          
            return spawnStaticReturn(whichStatToSP, xPos, changedDistanceSpawned +  distanceWithOffset + offSet  );

        }
        Transform spawnStaticReturn(int whichPref, float xPos, float zPoz)
        {
            // x is absolute, y is ground level 0, and z is measured from the live player
            // transform, not from the cached player field.
            return StaticObjects.Spawn(StaticObjects._perPrefabPoolOptions[whichPref].prefab, new Vector3(xPos, 0, PlayerController.playerController.myTransform.position.z + zPoz), Quaternion.identity);
        }

        /// <summary>
        /// spawn static dog before starting...
        /// </summary>
        /// <param name="xPos"></param>
        /// <param name="distanceWithOffset"></param>
        public void spawnDogTutorial(float xPos, float distanceWithOffset)
        {
            // Unlike spawnDog, this places the dog at exactly distanceWithOffset. It adds neither
            // changedDistanceSpawned nor a random offset, and it also puts DogStarter into its
            // road state.
            DogStarter.dogStarter.myTransform.parent = null;
            DogFeature.dogFeature.dogTrans.position = new Vector3(xPos, 2.13f, PlayerController.playerController.myTransform.position.z + (distanceWithOffset) );
            DogFeature.dogFeature.dogTrans.rotation = Quaternion.identity;
            DogFeature.dogFeature.dog.SetActive(true);
            PlayerController.playerController.DisableUnWantedObjects.Add(DogFeature.dogFeature.dog.GetComponent<IDespawn>());
            DogStarter.dogStarter.SetLane();
            DogStarter.dogStarter.SetState(DogStarter.DogSpawnState.road);
        }

        /// <summary>
        /// spawn dogs...
        /// </summary>
        /// <param name="xPos"></param>
        /// <param name="distanceWithOffset"></param>
        void spawnDog(float xPos , float distanceWithOffset)
        {
            // Same placement as a car in that row, plus a random 0 to 40 so the dog does not line
            // up with the row. Detaching DogStarter from its parent lets the dog stay where it is
            // put while the player moves. Registering it in DisableUnWantedObjects hands it to the
            // player's despawn list.
            float distanceOffset = RandomNumber.provideRnd(0f, 40f);
            DogStarter.dogStarter.myTransform.parent = null;
            DogFeature.dogFeature.dogTrans.position = new Vector3(xPos, 2.13f,PlayerController.playerController.myTransform.position.z+ (changedDistanceSpawned + distanceWithOffset + distanceOffset ));
            DogFeature.dogFeature.dogTrans.rotation = Quaternion.identity;
            DogFeature.dogFeature.dog.SetActive(true);
            PlayerController.playerController.DisableUnWantedObjects.Add(DogFeature.dogFeature.dog.GetComponent<IDespawn>());
            DogStarter.dogStarter.SetLane();
        }

        /// <summary>
        /// Spawns two far-row cars one frame apart, at minDist*5 and then minDist*3, each in a
        /// random lane. spawnCrazyGirl stays true until both are placed, so SpawnCar takes both
        /// from pool 3. Setting lastPatternDistance to -20 makes the wave-end wait last until every
        /// tracked object is more than 20 behind the player.
        /// </summary>
        IEnumerator spawnDrivingGirlCoru(int value)
        {
            int i = 0;
            int distnceMulti = 5;
            lastPatternDistance = -20;
            while (i < 2)
            {
                Transform spawnnedCasr = SpawnCar(minDist * distnceMulti, currentCarPool, value);
                allCars.Add(spawnnedCasr);
                spawnnedCasr.GetComponent<CarController>().TrafficManager_carLaneSet(spawnnedCasr, RandomNumber.provideRnd(0, 3), -1, true);
                distnceMulti -= 2;
                i++;
                yield return 0;
            }
            spawnCrazyGirl = false;
        }

        /// <summary>
        /// value is a grid place from 0 to 8, and laneToGo is -1 for a car that keeps its lane.
        /// isBus forces the bus pool. The pool pick, the lane from provideCurrentLane and the row
        /// branch below together decide what appears and how far ahead.
        /// </summary>
        void newSpawn(int value, int laneToGo = -1, bool isBus = false)
        {
            //if its the 5th pattern, we need to have a driving  car!
            counterOfSpawnPattern++;

            // On every fifth call, if driving cars are allowed, the upper bound widens from 3 to
            // 4. That lets pool 3 (driving_girl) be chosen, still avoiding the previous pick.
            if ((counterOfSpawnPattern % 5) == 0 && canSpawnDrivingCarAsNormal)
            {
                whichCarTOSpawn = RandomNumber.randomIntExcept(0, 4, whichCarTOSpawn);
            }
            else
            {
                whichCarTOSpawn = RandomNumber.randomIntExcept(0, 3, whichCarTOSpawn);
            }

            

            if (isBus)
            {
                whichCarTOSpawn = 4;
            }

            currentCarPool = (CarPools)whichCarTOSpawn;

            int currentLane = provideCurrentLane(value);
            // Empty case labels fall through, so places 0 to 2, 3 to 5 and 6 to 8 each share one
            // row body. Only the distance multiple and the x of the dog or static object change
            // with the place.
            switch (value)
            {
                case 0:



                case 1:



                case 2:

                    // Only one kind is placed per call. A dog replaces the car when isDog is set,
                    // and static objects replace it during a static wave.
                    if (!isDog && !toSpawnStaticBool)
                    {
                        Transform spawned = SpawnCar(minDist, currentCarPool, value);
                        allCars.Add(spawned);
                        spawned.GetComponent<CarController>().TrafficManager_carLaneSet(spawned, currentLane, laneToGo, false);
                    }
                  

                    if (isDog)
                    {
                        if (value == 0)
                        {
                            spawnDog(-7.5f, minDist);
                        }
                        else if (value == 1)
                        {
                            spawnDog(0, minDist);
                        }
                        else
                        {
                            spawnDog(7.5f, minDist);
                        }
                        isDog = false;
                    }

                    // Static objects in row 0 sit at minDist, in row 1 at minDist*5 and in row 2
                    // at minDist*10. They are much deeper than cars, and SpawnStaticObjects adds
                    // its own growing offset.
                    if(toSpawnStaticBool)
                    {
                        if (value == 0)
                        {
                            allCars.Add(SpawnStaticObjects(-7.5f, minDist));
                        }
                        else if (value == 1)
                        {
                            allCars.Add(SpawnStaticObjects(0, minDist));
                        }
                        else
                        {
                            allCars.Add(SpawnStaticObjects(7.5f, minDist));

                        }
                    }
                    break;
      case 3:



                case 4:


                case 5:
                    // Row 1: cars, dogs and static objects use the same lane x values as row 0, at
                    // twice minDist for cars and dogs.
                    if (!isDog && !toSpawnStaticBool)
                    {
                        Transform spawned = SpawnCar(minDist * 2, currentCarPool, value);
                        allCars.Add(spawned);
                        spawned.GetComponent<CarController>().TrafficManager_carLaneSet(spawned, currentLane, laneToGo, false);
                    }
                    

					if (isDog)
					{
						if (value == 3)
						{
							spawnDog(-7.5f, minDist * 2);
						}
						else if (value == 4)
						{
							spawnDog(0, minDist * 2);
						}
						else 
						{
							spawnDog(7.5f, minDist * 2);
						}
						isDog = false;
					}

                    if (toSpawnStaticBool)
                    {
                        if (value == 3)
                        {

                            allCars.Add(SpawnStaticObjects(-7.5f, minDist * 5));
                        }
                        else if (value == 4)
                        {
                            allCars.Add(SpawnStaticObjects(0, minDist * 5));
                        }
                        else
                        {
                            allCars.Add(SpawnStaticObjects(7.5f, minDist * 5));

                        }
                    }
                    break;
                case 6:




                case 7:




                case 8:

                    if (!isDog && !toSpawnStaticBool)
                    {
                        // With the counter at 2 the coroutine places two girls. Otherwise one car
                        // at minDist*3 goes through SpawnCar; because spawnCrazyGirl is still set
                        // and the place is in row 2, it comes from pool 3. Its lane-set flag is
                        // true and laneToGo is ignored. Afterwards the counter is 0, so later
                        // far-row places take the normal branch.
                        if (spawnCrazyGirl && CrazyGIrlCOunter>0)
                        {
                            int distnceMulti = 0;
                            if(CrazyGIrlCOunter == 2)
                            {
                                StartCoroutine(spawnDrivingGirlCoru(value));
                            }
                            else
                            {
                                distnceMulti = 3;
                                Transform spawnnedCasr = SpawnCar(minDist * distnceMulti, currentCarPool, value);
                                allCars.Add(spawnnedCasr);
                                spawnnedCasr.GetComponent<CarController>().TrafficManager_carLaneSet(spawnnedCasr, currentLane, -1, true);
                                spawnCrazyGirl = false;
                            }
                           
                            CrazyGIrlCOunter = 0;
                            
                        }
                        else
                        {
                            Transform spawned = SpawnCar(minDist * 3, currentCarPool, value);
                            allCars.Add(spawned);
                            spawned.GetComponent<CarController>().TrafficManager_carLaneSet(spawned, currentLane, laneToGo, false);
                        }
                    }
                    
                    

					if (isDog)
					{
						if (value == 6)
						{
							spawnDog(-7.5f, minDist * 3);
						}
						else if (value == 7)
						{
							spawnDog(0, minDist * 3);
						}
						else
						{
							spawnDog(7.5f, minDist * 3);
						}
						isDog = false;
					}

                    if (toSpawnStaticBool)
                    {
                        
                        if (value == 6)
                        {
                            allCars.Add(SpawnStaticObjects(-7.5f, minDist * 10));
                        }
                        else if (value == 7)
                        {
                            allCars.Add(SpawnStaticObjects(0, minDist * 10));
                        }
                        else
                        {
                            allCars.Add(SpawnStaticObjects(7.5f, minDist * 10));

                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Target of the delayed Invoke in the hard case. Once it runs, the next waves may draw
        /// buses again.
        /// </summary>
        void doSpawnBusses()
        {
            doNotSpawnBus = false;
        }

     

        /// <summary>
        /// Each pass of the outer loop builds one wave. It waits for a pause condition to clear,
        /// waits until the previous objects are close enough, and reserves one place per row. Then
        /// it draws counts, spawns lane-changers, buses and fillers, decides whether the next wave
        /// is static, waits for the gap again and empties the per-wave lists.
        /// </summary>
        IEnumerator<float> newSpawnner()
        {

			if(TutorialManager.tutorialManager.isWaitTraffic)
			{
				yield return Timing.WaitForSeconds(2);
			}
            while (true)
            {
                
                // The spawner also stays here while isDrivingGIrlSPawnned is set. During a crash
                // wait it shortens the spawn distance to 150 for the wave that follows.
                while (LevelManager.levelManager.isGameWon() || LevelManager.levelManager.isGameOver() || playerCrashedWait || pauseFOrMoment || isDrivingGIrlSPawnned)
                {
                    if(playerCrashedWait && changedDistanceSpawned != 0)
                    {
                        changedDistanceSpawned = 150;
                    }

                    yield return 0;
                }

                if (lastLevelDiff != difficultyOfGame)
                {
                    yield return Timing.WaitForSeconds(0.15f);
                    lastLevelDiff = difficultyOfGame;
                }

                // The nine grid places. Place p is lane p % 3 of row p / 3, e.g. 7 is the middle
                // lane of the far row.
                listOfAllPlaces.Add(0);
                listOfAllPlaces.Add(1);
                listOfAllPlaces.Add(2);
                listOfAllPlaces.Add(3);
                listOfAllPlaces.Add(4);
                listOfAllPlaces.Add(5);
                listOfAllPlaces.Add(6);
                listOfAllPlaces.Add(7);
                listOfAllPlaces.Add(8);

                bool canExitCOunter = false;
                // The loop ends when allCars is empty or every entry is at most
                // lastPatternDistance - 15 ahead of the player. For example, with
                // lastPatternDistance 200, no wave starts while any object is more than 185 ahead.
                // Any farther object restarts the scan on a later frame.
                while (!canExitCOunter)
                {
                    if (allCars.Count <= 0)
                    {
                        canExitCOunter = true;
                        break;
                    }
                    else
                    {
                        for (int i = 0; i < allCars.Count; i++)
                        {
                            if (allCars[i].position.z - player.position.z > lastPatternDistance-15)
                            {
                                canExitCOunter = false;
                                yield return 0;
                                break;
                            }
                            else
                            {
                                canExitCOunter = true;
                            }
                        }

                        yield return 0;
                    }
                }

                int tempIndex = 0;
                int countOfStaticObj = RandomNumber.provideRnd(1, 3);
                if(!toSpawnStaticBool)
                {
                    countOfStaticObj = 0;
                }

                int intOffsetAr = 0;


                // Draws one place from each row, picking from i - 3 up to below i for i = 3, 6 and
                // 9. For example, drawing 1, 5 and 6 leaves free places {0, 2, 3, 4, 7, 8}. The
                // drawn places go to arrayOfRemoved for lane changes and buses and to tempStore
                // for carsContains.
                if (clearLane == -1)
                {
                    for (int i = 3; i < 10; i += 3)
                    {
                        int t = RandomNumber.provideRnd(i - 3, i);        //check clearlane is -1

                        arrayOfRemoved.Add(t);
                        tempStore[tempIndex] = t;
                        tempIndex++;
                        listOfAllPlaces.Remove(t);
                        yield return 0;
                    }
                }
                else   //else means some or one of the lane to be clear.
                {
                    // With a clear lane, that lane's three places are the ones removed. For
                    // clearLane 0 these are 0, 3 and 6, so ordinary fill cars never use that lane.
                    if (clearLane == 0)
                    {
                        int t = 0;

                        arrayOfRemoved.Add(t);
                        tempStore[tempIndex] = t;
                        tempIndex++;
                        listOfAllPlaces.Remove(t);

                        t = 3;

                        arrayOfRemoved.Add(t);
                        tempStore[tempIndex] = t;
                        tempIndex++;
                        listOfAllPlaces.Remove(t);

                        t = 6;

                        arrayOfRemoved.Add(t);
                        tempStore[tempIndex] = t;
                        tempIndex++;
                        listOfAllPlaces.Remove(t);
                    }
                    else if (clearLane == 1)
                    {
                        int t = 1;

                        arrayOfRemoved.Add(t);
                        tempStore[tempIndex] = t;
                        tempIndex++;
                        listOfAllPlaces.Remove(t);

                        t = 4;

                        arrayOfRemoved.Add(t);
                        tempStore[tempIndex] = t;
                        tempIndex++;
                        listOfAllPlaces.Remove(t);

                        t = 7;

                        arrayOfRemoved.Add(t);
                        tempStore[tempIndex] = t;
                        tempIndex++;
                        listOfAllPlaces.Remove(t);
                    }
                    else if (clearLane == 2)
                    {
                        int t = 2;

                        arrayOfRemoved.Add(t);
                        tempStore[tempIndex] = t;
                        tempIndex++;
                        listOfAllPlaces.Remove(t);

                        t = 5;

                        arrayOfRemoved.Add(t);
                        tempStore[tempIndex] = t;
                        tempIndex++;
                        listOfAllPlaces.Remove(t);

                        t = 8;

                        arrayOfRemoved.Add(t);
                        tempStore[tempIndex] = t;
                        tempIndex++;
                        listOfAllPlaces.Remove(t);
                    }
                }


                // After three removals six places remain, so indexes 0, 2 and 4 get a random 0 to
                // 40 and 1, 3 and 5 get 0. The array has exactly six entries, matching that count.
                for (int i = 0; i < listOfAllPlaces.Count; i++)
                {
                    if (i % 2 == 0)
                    {
                        offsetssArry[i] = RandomNumber.provideRnd(0, 40);

                    }
                    else
                    {
                        offsetssArry[i] = 0;
                    }
                }

                // Each case sets the wave's spawn count, lane-change count, bus count,
                // lastPatternDistance and minDist. Reverse traffic, helicopter, bull-transformer
                // and static-wave rules can then override parts of it. The minDist picked in this
                // switch is replaced after it by the level's minDistanceBetweenCars curve.
                switch (difficultyOfGame)
                {
                    case LevelDiff.Non_Moving_Easy:

                         if(!toSpawnStaticBool)
                        {
                            howManyRemainTOSpawn = RandomNumber.probablityBased(howManyToSpawnEasy) + 1;
                            howManyToChangeLane = 0;
                        }

                        // Rounded lane-change adjuster: 0 turns lane changes off, 1 keeps the
                        // count already drawn, and 2 sets it to 1.
                        switch ((int)Math.Round(LevelDataLoader.levelDataLoader.myLevelData.carLaneChangeAdjuster.Evaluate(LevelManager.levelManager.PercentageOfGamePlayCOmpleted())))
                        {
                            case 0:
                                howManyToChangeLane = 0;
                                break;
                            case 1:
                                break;
                            case 2:
                                howManyToChangeLane = 1;
                                break;
                        }


                        if (!doNotSpawnBus)
                        {
                            // While the bull transformer is going, the wave gets more cars and 1
                            // or 2 buses by provideRnd(1, 3), and no lane changes in this mode.
                            if (PlayerController.playerController.isTransformerGoing && PlayerController.playerController.myBikeName == BikeName.bull)
                            {
                                howManyRemainTOSpawn = RandomNumber.probablityBased(howManyToSpawnMedium) + 3;
                                howManyBuses = RandomNumber.provideRnd(1, 3);
                                howManyToChangeLane = 0;
                            }
                            else
                            {
                                howManyBuses = RandomNumber.probablityBased(howManyBusesEasy);
                            }
                        }
                        else
                        {
                            howManyBuses = 0;
                        }

                        // In this mode the wave gap is a fixed random 150 to 160 rather than the
                        // level's pattern distance curve.
                        lastPatternDistance = RandomNumber.provideRnd(100f, 110f) + 50;
                        minDist = RandomNumber.provideRnd(85f, 90f);


                        // Reverse traffic or the helicopter swap in the reverse tables; lane
                        // changes stay off in this mode.
                        if (ReverseControlFeature.reverseControl.trafficInReverse || (HelicopterFeature.heliLevel.heliGoing))
                        {
                            howManyRemainTOSpawn = RandomNumber.probablityBased(howManyToChangeLaneReverse);
                            howManyToChangeLane = 0;
                            if (!doNotSpawnBus)
                            {
                                howManyBuses = RandomNumber.probablityBased(howManyBusesReverse);
                            }
                            else
                            {
                                howManyBuses = 0;
                            }
                            minDist = RandomNumber.provideRnd(85f, 90f);
                        }

                        if (toSpawnStaticBool)
                        {
                            howManyRemainTOSpawn = RandomNumber.provideRnd(4, 6);
                            howManyToChangeLane = 0;
                        }

                        break;
                    case LevelDiff.easy:

                        if (!toSpawnStaticBool)
                        {
                            howManyRemainTOSpawn = RandomNumber.probablityBased(howManyToSpawnEasy) + 1;
                            howManyToChangeLane = RandomNumber.probablityBased(howManyToChangeLaneEasy);
                        }

                        // Same adjuster rule as the other modes: 0 turns lane changes off, 1 keeps
                        // the drawn count and 2 sets it to 1.
                        switch ((int)Math.Round(LevelDataLoader.levelDataLoader.myLevelData.carLaneChangeAdjuster.Evaluate(LevelManager.levelManager.PercentageOfGamePlayCOmpleted())))
                        {
                            case 0:
                                howManyToChangeLane = 0;
                                break;
                            case 1:
                                break;
                            case 2:
                                howManyToChangeLane = 1;
                                break;
                        }


                        if (!doNotSpawnBus)
                        {
                            if (PlayerController.playerController.isTransformerGoing && PlayerController.playerController.myBikeName == BikeName.bull)
                            {
                                howManyRemainTOSpawn = RandomNumber.probablityBased(howManyToSpawnMedium) + 3;
                                howManyBuses = RandomNumber.provideRnd(1, 3);
                                howManyToChangeLane = RandomNumber.probablityBased(howManyToChangeLaneHard);

                            }
                            else
                            {
                                howManyBuses = RandomNumber.probablityBased(howManyBusesEasy);
                            }
                        }
                        else
                        {
                            howManyBuses = 0;
                        }

                        // The level curve sets the gap, clamped to 175..270; a curve value of 300
                        // gives 270. In reverse or helicopter mode the gap is clamped again, to at
                        // most 210 here.
                        lastPatternDistance = Mathf.Clamp(LevelDataLoader.levelDataLoader.myLevelData.patternDistanceCurve.Evaluate(LevelManager.levelManager.PercentageOfGamePlayCOmpleted()), 175, 270);
                        minDist = RandomNumber.provideRnd(80f, 85f);


                        if (ReverseControlFeature.reverseControl.trafficInReverse || (HelicopterFeature.heliLevel.heliGoing))
                        {
                            lastPatternDistance = Mathf.Clamp(lastPatternDistance, 175, 210);
                            howManyRemainTOSpawn = RandomNumber.probablityBased(howManyToChangeLaneReverse);
                            howManyToChangeLane = RandomNumber.probablityBased(howManyToChangeLaneReverse);
                            if (!doNotSpawnBus)
                            {
                                howManyBuses = RandomNumber.probablityBased(howManyBusesReverse);
                            }
                            else
                            {
                                howManyBuses = 0;
                            }
                            minDist = RandomNumber.provideRnd(85f, 90f);
                        }

                        if (toSpawnStaticBool)
                        {
                            howManyRemainTOSpawn = RandomNumber.provideRnd(4, 6);
                            howManyToChangeLane = 0;
                        }
                        break;
                    case LevelDiff.medium:
                        if (!toSpawnStaticBool)
                        {
                            howManyRemainTOSpawn = RandomNumber.probablityBased(howManyToSpawnMedium) + 3;
                            howManyToChangeLane = RandomNumber.probablityBased(howManyToChangeLaneMedium);
                        }

                        switch ((int)Math.Round(LevelDataLoader.levelDataLoader.myLevelData.carLaneChangeAdjuster.Evaluate(LevelManager.levelManager.PercentageOfGamePlayCOmpleted())))
                        {
                            case 0:
                                howManyToChangeLane = 0;
                                break;
                            case 1:
                                break;
                            case 2:
                                // At adjuster value 2, medium and hard draw 1 or 2 lane changes
                                // with provideRnd(1, 3) instead of a fixed 1.
                                howManyToChangeLane = RandomNumber.provideRnd(1, 3);
                                break;
                        }


                        if (!doNotSpawnBus)
                        {
                            if (PlayerController.playerController.isTransformerGoing && PlayerController.playerController.myBikeName == BikeName.bull)
                            {
                                howManyRemainTOSpawn = RandomNumber.probablityBased(howManyToSpawnHard) + 4;
                                howManyBuses = RandomNumber.provideRnd(1, 3);
                                howManyToChangeLane = RandomNumber.probablityBased(howManyToChangeLaneHard);
                            }
                            else
                            {
                                howManyBuses = RandomNumber.probablityBased(howManyBusesMedium);
                            }
                        }
                        else
                        {
                            howManyBuses = 0;
                        }

                        lastPatternDistance = Mathf.Clamp(LevelDataLoader.levelDataLoader.myLevelData.patternDistanceCurve.Evaluate(LevelManager.levelManager.PercentageOfGamePlayCOmpleted()), 175, 270);
                        minDist = RandomNumber.provideRnd(75f, 85f);

                        if (ReverseControlFeature.reverseControl.trafficInReverse || (HelicopterFeature.heliLevel.heliGoing))
                        {
                            lastPatternDistance = Mathf.Clamp(lastPatternDistance, 175, 225);
                            howManyRemainTOSpawn = RandomNumber.probablityBased(howManyToChangeLaneReverse) + 1;
                            howManyToChangeLane = RandomNumber.probablityBased(howManyToChangeLaneReverse);
                            if (!doNotSpawnBus)
                            {
                                howManyBuses = RandomNumber.probablityBased(howManyBusesReverse);
                            }
                            else
                            {
                                howManyBuses = 0;
                            }
                            minDist = RandomNumber.provideRnd(85f, 90f);
                        }

                        if (toSpawnStaticBool)
                        {
                            howManyRemainTOSpawn = RandomNumber.provideRnd(5, 7);
                            howManyToChangeLane = 0;
                        }

                        break;
                    case LevelDiff.hard:

                        if (!toSpawnStaticBool)
                        {
                            howManyRemainTOSpawn = RandomNumber.probablityBased(howManyToSpawnHard) + 4;
                            howManyToChangeLane = RandomNumber.probablityBased(howManyToChangeLaneHard);
                            howManyToChangeLane = RandomNumber.probablityBased(howManyToChangeLaneHard);
                        }

                        switch ((int)Math.Round(LevelDataLoader.levelDataLoader.myLevelData.carLaneChangeAdjuster.Evaluate(LevelManager.levelManager.PercentageOfGamePlayCOmpleted())))
                        {
                            case 0:
                                howManyToChangeLane = 0;
                                break;
                            case 1:
                                break;
                            case 2:
                                howManyToChangeLane = RandomNumber.provideRnd(1, 3);
                                break;
                        }


                        if (!doNotSpawnBus)
                        {
                            if (PlayerController.playerController.isTransformerGoing && PlayerController.playerController.myBikeName == BikeName.bull)
                            {
                                howManyBuses = RandomNumber.provideRnd(1, 3);
                            }
                            else
                            {
                                howManyBuses = RandomNumber.probablityBased(howManyBusesHard);

                                // After a hard wave with buses, further buses are blocked until
                                // doSpawnBusses runs 7 to 10 seconds later. The bull-transformer
                                // path skips this block.
                                if (howManyBuses > 0)
                                {
                                    Invoke("doSpawnBusses", RandomNumber.provideRnd(7, 10));
                                    doNotSpawnBus = true;
                                }
                            }
                           
                        }
                        else
                        {
                            howManyBuses = 0;
                        }

                        lastPatternDistance = Mathf.Clamp(LevelDataLoader.levelDataLoader.myLevelData.patternDistanceCurve.Evaluate(LevelManager.levelManager.PercentageOfGamePlayCOmpleted()), 175, 270);
                        minDist = RandomNumber.provideRnd(75f, 80f);

                        if (ReverseControlFeature.reverseControl.trafficInReverse || (HelicopterFeature.heliLevel.heliGoing))
                        {
                            lastPatternDistance = Mathf.Clamp(lastPatternDistance, 175, 235);
                            howManyRemainTOSpawn = RandomNumber.probablityBased(howManyToChangeLaneReverse) + 2;
                            howManyToChangeLane = RandomNumber.probablityBased(howManyToChangeLaneReverse);
                            if (!doNotSpawnBus)
                            {
                                howManyBuses = RandomNumber.probablityBased(howManyBusesReverse);
                            }
                            else
                            {
                                howManyBuses = 0;
                            }
                            minDist = RandomNumber.provideRnd(80f, 85f);
                        }

                        if (toSpawnStaticBool)
                        {
                            howManyRemainTOSpawn = RandomNumber.provideRnd(5, 7);
                            howManyToChangeLane = 0;
                        }
                        break;

                }

                // The colour alternates between red and blue with every wave.
                if (mycolor == Color.red)
                {
                    mycolor = Color.blue;
                }
                else
                {
                    mycolor = Color.red;
                }
                // Static waves and tutorials never mix in lane changes or buses, whatever the
                // difficulty switch chose.
                if (toSpawnStaticBool)
                {
                    howManyToChangeLane = 0;
                    howManyBuses = 0;
                }

                if(isTuts)
                {
                    howManyToChangeLane = 0;
                    howManyBuses = 0;
                }

                // Overrides every minDist chosen in the switch. Row spacing therefore follows the
                // level curve at the current completion, and only the bus adjustment below changes
                // it further.
                minDist = LevelDataLoader.levelDataLoader.myLevelData.minDistanceBetweenCars.Evaluate(LevelManager.levelManager.PercentageOfGamePlayCOmpleted());

				if (isDog)
				{
					howManyToChangeLane = 0;
				}

                yield return 0;

                // A bus wave widens the rows by 40 and shortens the gap by 75. For example,
                // minDist 80 and lastPatternDistance 200 become 120 and 125.
                if (howManyBuses > 0)
                {
                    minDist += 40;
                    lastPatternDistance -= 75;
                    wasBus = true;
                    toIncreaseSpeed = false;
                }
                else
                {
                    wasBus = false;
                    toIncreaseSpeed = true;
                }

                // Takes a random removed place and spawns the car in the neighbouring lane of the
                // same row, passing the removed place number as laneToGo. A lane-0 place shifts
                // right, a lane-2 place shifts left and a lane-1 place goes either way. For
                // example, removed place 5 gives newSpawn(4, 5). The spawn place then leaves the
                // free list.
                while (howManyToChangeLane > 0 && howManyRemainTOSpawn > 0)
                {
                    int temp = RandomNumber.provideRnd(0, arrayOfRemoved.Count);

                    offsetValueArra = temp;

                    temp = arrayOfRemoved[temp];
                    arrayOfRemoved.Remove(temp);


                    if (temp == 0 || temp == 3 || temp == 6)
                    {
                        temp++;
                        newSpawn(temp, temp - 1);
                    }
                    else if (temp == 1 || temp == 4 || temp == 7)
                    {

                        if (RandomNumber.provideRnd(0, 2) == 0)
                        {
                            temp -= 1;
                            newSpawn(temp, temp + 1);
                        }
                        else
                        {
                            temp += 1;
                            newSpawn(temp, temp - 1);
                        }
                    }
                    else if (temp == 2 || temp == 5 || temp == 8)
                    {
                        temp -= 1;
                        newSpawn(temp, temp + 1);
                    }


                    listOfLaneChanging.Add(temp);

                    listOfAllPlaces.Remove(temp);
                    carsContains.Add(temp);


                    howManyToChangeLane--;
                    howManyRemainTOSpawn--;

                    // When buses are due, only one lane-changing car is placed here. Any remaining
                    // lane changes are used by the bus loop.
                    if (howManyBuses > 0)
                    {
                        break;
                    }

                    yield return 0;

                }

                // Buses use the removed places first and are given the same neighbour shift. Each
                // bus also blocks a second place in its row. For example, removed place 3 puts a
                // bus at 4 and frees neither 4 nor 5, while removed place 8 puts it at 7 and
                // blocks 7 and 6. A lane-changing bus uses up one howManyToChangeLane.
                while (howManyBuses > 0 && howManyRemainTOSpawn > 0)
                {
                    if (arrayOfRemoved.Count > 0)
                    {
                        int temp = RandomNumber.provideRnd(0, arrayOfRemoved.Count);

						offsetValueArra = temp;

						temp = arrayOfRemoved[temp];
                        arrayOfRemoved.Remove(temp);

                        if (temp == 0 || temp == 3 || temp == 6)
                        {
                            temp++;
                            if (howManyToChangeLane > 0)
                            {
                                newSpawn(temp, temp - 1, true);
                                howManyToChangeLane -= 1;
                            }
                            else
                            {
                                newSpawn(temp, -1, true);
                            }
                            listOfAllPlaces.Remove(temp);
                            listOfAllPlaces.Remove(temp + 1);
                            carsContains.Add(temp + 1);
                            carsContains.Add(temp);

                        }
                        else if (temp == 1 || temp == 4 || temp == 7)
                        {

                            // From a middle removed place the bus goes left or right at random.
                            // The third place in the row is blocked only when the bus also changes
                            // lane, e.g. a bus at 3 moving toward 4 also blocks 5.
                            if (RandomNumber.provideRnd(0, 2) == 0)
                            {
                                temp -= 1;
                                if (howManyToChangeLane > 0)
                                {
                                    newSpawn(temp, temp + 1, true);
                                    howManyToChangeLane--;
                                    listOfAllPlaces.Remove(temp + 2);
                                    carsContains.Add(temp + 2);
                                }
                                else
                                {
                                    newSpawn(temp, -1, true);
                                }
                                listOfAllPlaces.Remove(temp);

                                carsContains.Add(temp);
                            }
                            else
                            {
                                temp += 1;
                                if (howManyToChangeLane > 0)
                                {
                                    newSpawn(temp, temp - 1, true);
                                    howManyToChangeLane--;
                                    listOfAllPlaces.Remove(temp - 2);
                                    carsContains.Add(temp - 2);
                                }
                                else
                                {
                                    newSpawn(temp, -1, true);
                                }
                                listOfAllPlaces.Remove(temp);

                                carsContains.Add(temp);
                            }

                        }
                        else if (temp == 2 || temp == 5 || temp == 8)
                        {
                            temp -= 1;
                            if (howManyToChangeLane > 0)
                            {
                                newSpawn(temp, temp + 1, true);
                                howManyToChangeLane -= 1;
                            }
                            else
                            {
                                newSpawn(temp, -1, true);
                            }

                            listOfAllPlaces.Remove(temp);
                            listOfAllPlaces.Remove(temp - 1);
                            carsContains.Add(temp - 1);
                            carsContains.Add(temp);
                        }

						yield return 0;
                    }
                    else
                    {
                        // Once the removed places are used up, a bus goes to a random free place
                        // without changing lane. It blocks its neighbours in the row: place 4
                        // blocks 3, 4 and 5, and place 0 blocks 0 and 1.
                        int temp = RandomNumber.provideRnd(0, listOfAllPlaces.Count);

						offsetValueArra = temp;

						temp = listOfAllPlaces[temp];

                        if (temp == 0 || temp == 3 || temp == 6)
                        {
                            newSpawn(temp, -1, true);
                            listOfAllPlaces.Remove(temp);
                            listOfAllPlaces.Remove(temp + 1);
                        }
                        else if (temp == 1 || temp == 4 || temp == 7)
                        {
                            newSpawn(temp, -1, true);
                            listOfAllPlaces.Remove(temp);
                            listOfAllPlaces.Remove(temp - 1);
                            listOfAllPlaces.Remove(temp + 1);
                        }
                        else if (temp == 2 || temp == 5 || temp == 8)
                        {
                            newSpawn(temp, -1, true);
                            listOfAllPlaces.Remove(temp);
                            listOfAllPlaces.Remove(temp - 1);
                        }
						yield return 0;

                    }
                    howManyRemainTOSpawn--;
                    howManyBuses--;

                    yield return 0;
                }
                // The removed places are added to carsContains only after buses and lane-changers,
                // one per frame.
                int y = 0;
                while (y < tempStore.Length)
                {
                    carsContains.Add(tempStore[y]);
                    yield return 0;
                    y++;
                }

                // Fills the remaining count from random free places, with no lane change. It stops
                // early if the row places run out, so at most the free count is spawned even when
                // howManyRemainTOSpawn is larger.
                while (howManyRemainTOSpawn > 0 && listOfAllPlaces.Count > 0)
                {
                    int temp = RandomNumber.provideRnd(0, listOfAllPlaces.Count);
                  
                        if (!toSpawnStaticBool)
                        {
                            newSpawn(listOfAllPlaces[temp], -1);
                        }
                        else if (toSpawnStaticBool)
                        {
                                newSpawn(listOfAllPlaces[temp], -1);
                        }
                  

                    carsContains.Add(listOfAllPlaces[temp]);

                    listOfAllPlaces.RemoveAt(temp);


                    howManyRemainTOSpawn--;

                    yield return 0;
                }

                
                // A static wave is followed by a normal one, with staticDistance back to 0.
                // Otherwise, if static waves are open, this wave had no bus and the level limit
                // allows more, a random draw decides whether the next wave is static. Either way,
                // lastPatternDistance 50 shortens the end wait below and the next wave's start
                // wait (to 35).
                if(toSpawnStaticBool)
                {
                    staticDistance = 0;
                    lastPatternDistance = 50;
                    toSpawnStaticBool = false;
                }
                else if (canStartStaticPattern && !wasBus && maxStaticPattern > 0)
                {
                    // A draw of 3 or less keeps the next wave normal; anything higher makes it
                    // static and uses up one of maxStaticPattern.
                    toSpawnStaticBool = RandomNumber.provideRnd(0, 10) <= 3 ? false : true;
                    if (toSpawnStaticBool)
                    {
                        lastPatternDistance = 50;
                        maxStaticPattern--;
                    }



                }
                else if (toSpawnStaticBool)
                {
                    toSpawnStaticBool = false;
                }



                yield return 0;

                // This is the wave-end wait. It lasts until every tracked object is within
                // lastPatternDistance of the player, after which the next wave still has to pass
                // the tighter start wait. A crash during this wait sets the spawn distance to 150
                // for the next wave.
                bool toExit = false;
                changedDistanceSpawned = changedDistance;
                while (!toExit)
                {
                    if (playerCrashedWait)
                    {
                        changedDistanceSpawned = 150;
                    }

                    if (allCars.Count <= 0)
                    {
                        toExit = true;
                        yield return 0;
                    }
                    else
                    {
                        for (int i = 0; i < allCars.Count; i++)
                        {
                            if (allCars[i].position.z - player.position.z > lastPatternDistance)
                            {
                                toExit = false;
                                break;
                            }
                            else
                            {
                                toExit = true;
                                yield return 0;
                            }
                        }

                        yield return 0;
                    }
                }

				// A dog request made during this wave is turned into isDog here, so it takes
				// effect on the next wave.
				if (waitFOrDogToStart)
				{
					waitFOrDogToStart = false;
					isDog = true;
				}

                // Emptying these lists is what lets the next wave start from all nine places and a
                // fresh set of removed places.
                listOfAllPlaces.Clear();
                listOfLaneChanging.Clear();
                arrayOfRemoved.Clear();
                carsContains.Clear();

            }

        }

        /// <summary>
        /// Stops both coroutines and reruns the start sequence, which reloads limits and difficulty
        /// and restarts spawning after its 1 s wait. The stopped wave's places are emptied, as the
        /// end of a wave does, so the next wave starts from all nine places.
        /// </summary>
        public void Restart()
        {
            Timing.KillCoroutines(newSPawnnerCOrou);
            Timing.KillCoroutines(GamePlayTImerCOrout);
            listOfAllPlaces.Clear();
            listOfLaneChanging.Clear();
            arrayOfRemoved.Clear();
            // myStart replaces carsContains with a new list and reloads maxStaticPattern and
            // maxCrazyGirlPattern before it waits.
            Timing.RunCoroutine(myStart());
        }


        /// <summary>
        /// allTheCarsThatAreNotSpawned and their list will be here.. which place they can occupy...
        /// </summary>
        #region JunkAreaOne
        public List<int> staticCars;

        public List<int> dynamicCars ;

        /// <summary>
        /// Holds the places filled in the current wave: lane-changers, bus places, removed places
        /// and fill cars. It is emptied at wave end.
        /// </summary>
        public List<int> carsContains;

        /// <summary>
        /// Maps a grid place to its lane, 0 for left, 1 for middle and 2 for right; this equals
        /// place % 3 for 0 to 8, and any value outside that range gives lane 0.
        /// </summary>
        int provideCurrentLane(int value)
        {
            if (value == 0 || value == 3 || value == 6)
            {
                return 0;
            }
            else if (value == 1 || value == 4 || value == 7)
            {
                return 1;
            }
            else if (value == 2 || value == 5 || value == 8)
            {
                return 2;
            }
            else
            {
                return 0;
            }
        }

        #endregion
    }
}
