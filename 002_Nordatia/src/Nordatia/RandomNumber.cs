using System.Collections.Generic;
using UnityEngine;

namespace Nordatia
{
    /// <summary>
    /// Random picks shared by the game. Int ranges leave the upper bound out, as Unity's int
    /// Random.Range does; float ranges include it.
    /// </summary>
    public static class RandomNumber
    {
        public static int provideRnd(int min, int max)
        {
            return Random.Range(min, max);
        }

        public static float provideRnd(float min, float max)
        {
            return Random.Range(min, max);
        }

        /// <summary>
        /// A value in [min, max) other than except, so the same lane or prefab is not picked twice
        /// in a row. An except outside the range changes nothing; a range of one value returns it.
        /// </summary>
        public static int randomIntExcept(int min, int max, int except)
        {
            if (max - min <= 1)
            {
                return min;
            }
            if (except < min || except >= max)
            {
                return Random.Range(min, max);
            }
            int value = Random.Range(min, max - 1);
            return value >= except ? value + 1 : value;
        }

        /// <summary>
        /// Index i with probability weights[i] / sum; {0, 5, 95} gives 2 most of the time.
        /// </summary>
        public static int probablityBased(int[] weights)
        {
            int sum = 0;
            for (int i = 0; i < weights.Length; i++)
            {
                sum += weights[i];
            }
            if (sum <= 0)
            {
                return 0;
            }
            int pick = Random.Range(0, sum);
            for (int i = 0; i < weights.Length; i++)
            {
                pick -= weights[i];
                if (pick < 0)
                {
                    return i;
                }
            }
            return weights.Length - 1;
        }

        /// <summary>
        /// Key: count different slots in [0, slots). Value: changeCount of those slots, the cars
        /// that are to change lane.
        /// </summary>
        public static KeyValuePair<int[], int[]> getPointsToSpawn(int count, int slots, int changeCount)
        {
            List<int> free = new List<int>();
            for (int i = 0; i < slots; i++)
            {
                free.Add(i);
            }
            int[] points = new int[Mathf.Clamp(count, 0, slots)];
            for (int i = 0; i < points.Length; i++)
            {
                int at = Random.Range(0, free.Count);
                points[i] = free[at];
                free.RemoveAt(at);
            }
            int[] changers = new int[Mathf.Clamp(changeCount, 0, points.Length)];
            System.Array.Copy(points, changers, changers.Length);
            return new KeyValuePair<int[], int[]>(points, changers);
        }
    }
}
