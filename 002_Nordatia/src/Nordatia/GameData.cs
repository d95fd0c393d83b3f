/*
 * Holds tuning values for timing, player and track speed ranges, car speed and lane changing, plus
 * a nested block of traffic settings. It can be filled from a dictionary of parsed JSON values or
 * from explicit arguments. Both constructors create a fresh nested traffic object, so traffiAIJson
 * is never null after construction. The Serializable attributes let Unity's serialization read and
 * write the same public fields.
 */
using System.Collections.Generic;
namespace Nordatia
{
    [System.Serializable]
    public class GameData
    {
        public float minTime;
        public float maxTime;
        public float playerMinSpeed;
        public float playerMaxSpeed;
        public float trackMinSpeed;
        public float trackMaxSpeed;
        public float carSpeed;
        public float carSpeedWithBreak;
        public float carLaneChanging;
        public float carLaneWithBreak;
        public trafficAILogicJS traffiAIJson;

        /// <summary>
        /// The casts assume JSON numbers arrive boxed as double for floats and long for ints. A
        /// missing key or an int-typed float value throws, and a missing traffiAIJson object makes
        /// trafficAIDict null.
        /// </summary>
        public GameData(Dictionary<string,object>dict)
        {
            // Each key is read on its own, so the order of these lines only decides which missing
            // or mistyped key throws first.
            playerMaxSpeed =(float)(double) dict["playerMaxSpeed"];
            playerMinSpeed = (float)(double)dict["playerMinSpeed"];
            trackMinSpeed = (float)(double)dict["trackMinSpeed"];
            trackMaxSpeed = (float)(double)dict["trackMaxSpeed"];
            minTime = (float)(double)dict["minTime"];
            maxTime = (float)(double)dict["maxTime"];
            carSpeed = (float)(double)dict["carSpeed"];
            carSpeedWithBreak = (float)(double)dict["carSpeedWithBreak"];
            carLaneChanging = (float)(double)dict["carLaneChanging"];
            carLaneWithBreak = (float)(double)dict["carLaneWithBreak"];
            traffiAIJson = new trafficAILogicJS();
            // The as cast gives null instead of throwing when the key holds something other than a
            // dictionary.
            Dictionary<string, object> trafficAIDict = dict["traffiAIJson"]as Dictionary<string,object>;
            traffiAIJson.lastCarPosition =(float)(double)trafficAIDict["lastCarPosition"];
            traffiAIJson.distanceBetweenCars = (float)(double)trafficAIDict["distanceBetweenCars"];
            // Integer fields unbox through long, so these values must have been parsed as whole
            // numbers; a value written as 3.0 arrives as double and the cast throws.
            traffiAIJson.repetations =(int) (long)trafficAIDict["repetations"];
            traffiAIJson.trafficDificultyMin = (int)(long)trafficAIDict["trafficDificultyMin"];
            traffiAIJson.trafficDificultyMax = (int)(long)trafficAIDict["trafficDificultyMax"];
        }
        /// <summary>
        /// Arguments map one to one onto fields, with player speed taken max before min.
        /// carLaneChang and carLaneChangeWithBrk fill carLaneChanging and carLaneWithBreak, and the
        /// last five fill the nested traffic object.
        /// </summary>
        public GameData(float playerMaxSpeed, float playerMinSpeed,float trackMinSpeed, float trackMaxSpeed, float minTime, float maxTime, float carSpeed, float carSpeedWithBreak,float carLaneChang, float carLaneChangeWithBrk, float lastCarPosition, float distanceBetweenCars, int repetations, int trafficDificultyMin, int trafficDificultyMax)
        {
            this.playerMaxSpeed = playerMaxSpeed;
            this.playerMinSpeed = playerMinSpeed;
            this.trackMinSpeed = trackMinSpeed;
            this.trackMaxSpeed = trackMaxSpeed;
            this.minTime = minTime;
            this.maxTime = maxTime;
            this.carSpeed = carSpeed;
            this.carSpeedWithBreak = carSpeedWithBreak;
            this.carLaneChanging = carLaneChang;
            this.carLaneWithBreak = carLaneChangeWithBrk;
            this.traffiAIJson = new trafficAILogicJS();
            this.traffiAIJson.lastCarPosition = lastCarPosition;
            this.traffiAIJson.distanceBetweenCars = distanceBetweenCars;
            this.traffiAIJson.repetations = repetations;
            this.traffiAIJson.trafficDificultyMin = trafficDificultyMin;
            this.traffiAIJson.trafficDificultyMax = trafficDificultyMax;
        }
        /// <summary>
        /// Traffic settings read from the traffiAIJson key; nothing here checks that
        /// trafficDificultyMin is at most trafficDificultyMax.
        /// </summary>
        [System.Serializable]
        public class  trafficAILogicJS
        {
            public float lastCarPosition;
            public float distanceBetweenCars;
            public int repetations;
            public int trafficDificultyMin;
            public int trafficDificultyMax;
        }
        }
}
