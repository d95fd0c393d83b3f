/*
 * Serializable spawn pattern: a car count, per-car positions and target lanes, optional bus lanes
 * and flag, plus lane and difficulty. It is built from a dictionary of parsed values or directly
 * from lists.
 */
namespace Nordatia
{
    using Nordatia;
    using System.Collections.Generic;
    using UnityEngine;

    [System.Serializable]
    public class PatternDesigner
    {
        public int howManyToSpawn;
        public List<int> positions = new List<int>();

        public List<int> newTargetLane = new List<int>();
        public List<int> busLane = new List<int>();

        public bool isBus;

        /// <summary>
        /// Every key must exist, and each number must be a boxed long, because unboxing any other
        /// type throws. Each list must be a List&lt;object&gt;, otherwise the as-cast gives null
        /// and Count throws.
        /// </summary>
        public PatternDesigner(Dictionary<string, object> dict)
        {
            whichLane = (int)(long)dict["whichLane"];
            difficulty = (int)(long)dict["difficulty"];
            howManyToSpawn = (int)(long)dict["howManyToSpawn"];

            List<object> pos = dict["positions"] as List<object>;
            for (int i = 0; i < pos.Count; i++)
                positions.Add((int)(long)(pos[i]));

            pos = dict["newTargetLane"] as List<object>;
            for (int i = 0; i < pos.Count; i++)
                newTargetLane.Add((int)(long)(pos[i]));

            pos = dict["busLane"] as List<object>;
            for (int i = 0; i < pos.Count; i++)
                busLane.Add((int)(long)(pos[i]));

            isBus = (bool)(dict["isBus"]);
        }

        public PatternDesigner(int totalCars,
            List<int> pos,
            List<int> lanesToGo, List<int> busLaneLis = null, bool isBusd = false,
            int WhichLane = -1, int Difficulty = -1)
        {
            // A length mismatch only logs and pauses the editor; construction still continues.
            if (pos.Count != lanesToGo.Count)
            {
                Debug.LogError("Err in list of pattern design " + pos.Count + " " + lanesToGo.Count);
                Debug.Break();
            }
            whichLane = WhichLane;
           difficulty = Difficulty;
            howManyToSpawn = totalCars;
            // The caller's lists are kept by reference, and busLane stays null when none is given.
            positions = pos;
            newTargetLane = lanesToGo;
            busLane = busLaneLis;
            isBus = isBusd;
        }

        public int whichLane;
        public int difficulty;
    }
}
