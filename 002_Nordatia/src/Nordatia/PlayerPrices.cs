/*
 * Asset holding per-player price entries, creatable from Unity's asset menu.
 */
using UnityEngine;

namespace Nordatia {
    [CreateAssetMenu(fileName = "PlayerPrices")]
    public class PlayerPrices : ScriptableObject
    {
        public PricesForPlayers[] pricesOfPlayers;
    }
}
