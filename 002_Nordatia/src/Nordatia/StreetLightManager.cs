using System.Collections.Generic;
using UnityEngine;

namespace Nordatia
{
    /// <summary>
    /// Keeps the street lights that are showing. They are the transformer's obstacles: a transform
    /// hides the current ones, and new ones come with the next road pieces.
    /// </summary>
    public class StreetLightManager : MonoBehaviour
    {
        public static StreetLightManager streetLightManager;

        public List<StreetLight> allActiveStreetLights = new List<StreetLight>();

        /// <summary>
        /// While set, lights alternate sides in order (tutorial layout); otherwise the side is
        /// random. On in tutorial levels.
        /// </summary>
        public bool isTuts;

        /// <summary>
        /// Set when the transformer crashes: no more lights show.
        /// </summary>
        public bool doNotSpawnSL;

        /// <summary>
        /// Seconds after halfLightningForX during which only every second light shows.
        /// </summary>
        public float halfLightTime = 5f;

        int lightIndex;
        int asked;
        float halfUntil;

        void Awake()
        {
            streetLightManager = this;
        }

        void Start()
        {
            isTuts = LevelDataLoader.levelDataLoader.myLevelData.isTutorial;
        }

        /// <summary>
        /// Whether a light being set up shows. "isStreetLight" is the settings toggle, 0 for on.
        /// </summary>
        public bool isActive()
        {
            if (doNotSpawnSL || PlayerPrefs.GetInt("isStreetLight") != 0)
            {
                return false;
            }
            asked++;
            return Time.time >= halfUntil || asked % 2 == 0;
        }

        /// <summary>
        /// Only the parity is used, to pick the right or the left side.
        /// </summary>
        public int currentIndexOfTus()
        {
            return isTuts ? lightIndex++ : Random.Range(0, 2);
        }

        public void ResetSLTuts()
        {
            lightIndex = 0;
        }

        public void DisableAllActiveLights()
        {
            for (int i = 0; i < allActiveStreetLights.Count; i++)
            {
                allActiveStreetLights[i].Disable();
            }
        }

        public void halfLightningForX()
        {
            halfUntil = Time.time + halfLightTime;
        }
    }
}
