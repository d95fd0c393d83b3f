// Stand-in for Curved World (VacuumShaders.CurvedWorld): the controller component holding the bend values.
using UnityEngine;

namespace VacuumShaders.CurvedWorld
{
    /// <summary>Holds the bend sizes; nothing is drawn here.</summary>
    public class CurvedWorld_Controller : MonoBehaviour
    {
        public float _V_CW_Bend_X;
        public float _V_CW_Bend_Y;
    }
}
