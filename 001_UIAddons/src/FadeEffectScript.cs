/*
 * Fades the alpha of this object's Image in fixed-time steps. Each start method sets a per-tick
 * alpha step from the duration, plus a start delay, a target alpha and what to do at the end.
 * FixedUpdate waits out the delay, then adds the step each tick while counting the timer down.
 * When the timer runs out, it snaps alpha to the target and then deactivates the object, destroys
 * it or calls back. Each start enables the Image and changes only its alpha.
 */
using UnityEngine;
using UnityEngine.UI;

namespace UIAddons
{
    [RequireComponent (typeof(RectTransform))]
    [AddComponentMenu ("UI/UI Addons/Fade Effect", 0)]
    public class FadeEffectScript : MonoBehaviour
    {

        private float fadeTimer;
        private float fadeStep;
        private bool isFadingOut = false;
        private bool isFadingIn = false;
        private float endValue;
        public EffectEndType endAction = EffectEndType.None;
        float delay;

        #region initialization

        private Image imageComponent;

        void Awake ()
        {
            imageComponent = GetComponent<Image> ();
            if (imageComponent == null) {
                Debug.Log ("imageComponent is null");
            }
        }

        Color tempColor;
        System.Action callback;
        #endregion

        #region startEffects
        /// <summary>
        /// Fades the out.
        /// </summary>
        /// <param name="time">Time the effect to be applied.</param>
        public void StartFadeOut (float time, EffectEndType endEffectType = EffectEndType.None, System.Action callback = null, float delay = 0f)
        {
            if (imageComponent == null) {
                imageComponent = GetComponent<Image> ();
            }
            this.delay = delay;
            // With time 1 and a fixed step of 0.02, the step is -0.02 per tick, so full alpha
            // reaches 0 in about 50 ticks. It starts from the current alpha.
            fadeStep = -(Time.fixedDeltaTime / time);
            imageComponent.enabled = true;
            fadeTimer = time;
            isFadingOut = true;
            endAction = endEffectType;
            this.callback = callback;
            endValue = 0f;
        }

        /// <summary>
        /// Fades the in.
        /// </summary>
        /// <param name="time">Time the effect to be applied.</param>
        public void StartFadeIn (float time, EffectEndType endEffectType = EffectEndType.None, System.Action callback = null, float delay = 0f)
        {
            if (imageComponent == null) {
                imageComponent = GetComponent<Image> ();
            }
            this.delay = delay;
            fadeStep = (Time.fixedDeltaTime / time);
            imageComponent.enabled = true;
            fadeTimer = time;
            isFadingIn = true;
            endAction = endEffectType;
            this.callback = callback;
            Color tempColor = imageComponent.color;
            // Fading in always starts from alpha 0, while fading out starts from the current
            // alpha.
            tempColor.a = 0f;
            imageComponent.color = tempColor;
            endValue = 1f;
        }

        /// <summary>
        /// Start Custom fade effect.
        /// </summary>
        /// <param name="startValue">Start alpha value.</param>
        /// <param name="endValue">Target alpha value.</param>
        /// <param name="time">Time for effect to be finished.</param>
        public void StartCustomFade (float startValue, float endValue, float time, float delay = 0f, EffectEndType endEffectType = EffectEndType.None, System.Action callback = null)
        {
            // The step covers the gap over the duration: 0.2 to 0.8 in 2 s with a 0.02 step is
            // 0.006 per tick, negated when fading down.
            float distance = Mathf.Abs (startValue - endValue);
            fadeStep = (Time.fixedDeltaTime * distance / time);
            this.delay = delay;
            this.endValue = endValue;

            imageComponent.enabled = true;
            fadeTimer = time;
            endAction = endEffectType;
            this.callback = callback;

            Color tempColor = imageComponent.color;
            tempColor.a = startValue;
            imageComponent.color = tempColor;

            // Equal values fall to the fade-out branch with a step of 0.
            if (startValue < endValue) {
                isFadingIn = true;
            } else {
                fadeStep = -fadeStep;
                isFadingOut = true;
            }
        }

        #endregion

        void FixedUpdate ()
        {
            // The delay is only counted while a fade flag is set and the Image exists.
            if ((isFadingOut || isFadingIn) && imageComponent != null) {
                if (delay > 0f) {
                    delay -= Time.fixedDeltaTime;
                    return;
                }
                fadeTimer -= Time.fixedDeltaTime;
                tempColor = imageComponent.color;
                tempColor.a = tempColor.a + fadeStep;
                imageComponent.color = tempColor;

                // The final snap to endValue absorbs any gap between the summed steps and the
                // target.
                if (fadeTimer <= 0f) {
                    tempColor = imageComponent.color;
                    tempColor.a = endValue;
                    imageComponent.color = tempColor;
                    // Cleared before the end action, so a callback may start a new fade.
                    isFadingOut = isFadingIn = false;
                    if (endAction == EffectEndType.Deactivate) {
                        gameObject.SetActive (false);
                    } else if (endAction == EffectEndType.Destroy) {
                        // Destroys the whole GameObject, not just this component.
                        Destroy (gameObject);
                    } else if (endAction == EffectEndType.Callback) {
                        if (callback != null) {
                            callback ();
                        }
                    }
                }
            }
        }
    }
}
