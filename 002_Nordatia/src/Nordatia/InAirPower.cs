using System;
using UnityEngine;

namespace Nordatia
{
    /// <summary>
    /// In-air power-up. The follow camera listens to ResetFOV to put its field of view back when
    /// the power-up ends; nothing in the game raises it yet.
    /// </summary>
    public class InAirPower : MonoBehaviour
    {
        public static event Action ResetFOV;
    }
}
