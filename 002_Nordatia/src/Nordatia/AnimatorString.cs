/*
 * Caches Animator parameter hashes so callers skip string lookups at runtime.
 */
using UnityEngine;

namespace Nordatia
{
    public static class AnimatorString
    {
        public static int isTimerLowAnim = Animator.StringToHash("isTimerLow");
        public static int start = Animator.StringToHash("start");
    }
}
