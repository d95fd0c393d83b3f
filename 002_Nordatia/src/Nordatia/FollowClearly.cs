using UnityEngine;

namespace Nordatia
{
    /// <summary>
    /// Marker component of the clear-lane effect (OneLaneClear.followClearly); no code reads it.
    /// </summary>
    public class FollowClearly : MonoBehaviour
    {
    }
}
