using System.Collections;
using System.Globalization;
using UnityEngine;

namespace Nordatia
{
    /// <summary>
    /// Base of the tutorial components that TutorialManager adds: the running step coroutine, the
    /// slow-motion lerp the hint panels use, and the per-step timing and retry count reported by
    /// SaveAnalytics.
    /// </summary>
    public class TutorialsBase : MonoBehaviour
    {
        public const string STEP_1 = "Step_1";
        public const string STEP_2 = "Step_2";
        public const string STEP_3 = "Step_3";
        public const string STEP_4 = "Step_4";

        /// <summary>
        /// Seconds of real time the slow motion takes to reach its target scale.
        /// </summary>
        const float LerpDuration = 0.5f;

        /// <summary>
        /// The step coroutine now running; subclasses stop and restart it after a crash.
        /// </summary>
        protected IEnumerator runningStep;

        /// <summary>
        /// Time.fixedDeltaTime saved before a slow motion; the UI reset handlers restore it. It
        /// starts at the normal physics step so a restore before any slow motion is harmless.
        /// </summary>
        public float previousScale = 0.02f;

        /// <summary>
        /// Set by the hint panels' reset handlers to end a running LerpToTimeScale.
        /// </summary>
        public bool stopLerpingScale;

        public bool isLerpingScale;

        public float startRealTimeOfStep;
        public float startTimeOfStep;
        public int numberOfTimesUseCrashed;

        /// <summary>
        /// Eases Time.timeScale from its current value to targetScale over half a second of real
        /// time, keeping the physics step at previousScale × timeScale. A new lerp clears
        /// stopLerpingScale, so a reset pressed for an earlier hint does not cancel this one.
        /// </summary>
        public IEnumerator LerpToTimeScale(float targetScale)
        {
            stopLerpingScale = false;
            isLerpingScale = true;
            float startScale = Time.timeScale;
            float t = 0f;
            while (t < 1f && !stopLerpingScale)
            {
                t += Time.unscaledDeltaTime / LerpDuration;
                Time.timeScale = Mathf.Lerp(startScale, targetScale, t);
                Time.fixedDeltaTime = previousScale * Time.timeScale;
                yield return null;
            }
            isLerpingScale = false;
        }

        /// <summary>
        /// Reports how long the finished step took in real and game time and how many attempts
        /// (crashes or wrong throws) it needed.
        /// </summary>
        public void SaveAnalytics(string stepName)
        {
            TutorialsInformationAnalytics info = new TutorialsInformationAnalytics
            {
                StepName = stepName,
                RealTimeTaken = Time.realtimeSinceStartup - startRealTimeOfStep,
                ActualTimeTaken = Time.time - startTimeOfStep,
                Attempts = numberOfTimesUseCrashed
            };
            CultureInfo c = CultureInfo.InvariantCulture;
            Debug.Log("Tutorial " + GetType().Name + " " + info.StepName + " done: "
                + info.RealTimeTaken.ToString("0.0", c) + " s real, "
                + info.ActualTimeTaken.ToString("0.0", c) + " s game, attempts " + info.Attempts);
        }
    }
}
