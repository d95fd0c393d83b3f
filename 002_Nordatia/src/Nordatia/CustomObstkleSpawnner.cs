using System;
using UnityEngine;

namespace Nordatia
{
    /// <summary>
    /// Custom obstacle spawner. Vehicles with VechicleMovement listen to toChangeLaneEve: the
    /// Transform names the obstacle parent and the bool lets it change lane or not. Nothing in the
    /// game raises it yet.
    /// </summary>
    public class CustomObstkleSpawnner : MonoBehaviour
    {
        public static event Action<Transform, bool> toChangeLaneEve;
    }
}
