using UnityEngine;

namespace Nordatia
{
    /// <summary>
    /// Per-bike feature holder; PlayerController only hands out the instance.
    /// </summary>
    public class BikefeatureManager : MonoBehaviour
    {
        public static BikefeatureManager bikefeatureManager;

        void Awake()
        {
            bikefeatureManager = this;
        }
    }
}
