using UnityEngine;

namespace Nordatia
{
    /// <summary>
    /// Small maths helpers for the camera.
    /// </summary>
    public static class Matfx
    {
        /// <summary>
        /// Linear step from a toward b by t, with t clamped to 0..1 (as Mathf.Lerp).
        /// </summary>
        public static float Lerp(float a, float b, float t)
        {
            return a + (b - a) * Mathf.Clamp01(t);
        }
    }
}
