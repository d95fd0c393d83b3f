// Stand-in for CnControls: CnInputManager, the virtual-joystick axes.
using UnityEngine;

namespace CnControls
{
    /// <summary>No on-screen joystick exists here: "Horizontal" reads the host's tilt (HostLoop.Tilt),
    /// as a keyboard axis would in the editor; every other axis is 0.</summary>
    public static class CnInputManager
    {
        public static float GetAxis(string axisName)
        {
            return axisName == "Horizontal" ? Mathf.Clamp(HostLoop.Tilt, -1f, 1f) : 0f;
        }
    }
}
