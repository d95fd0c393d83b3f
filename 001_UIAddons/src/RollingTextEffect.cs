using System;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

namespace UIAddons
{
    [RequireComponent (typeof(RectTransform))]
    [AddComponentMenu ("UI/UI Addons/Rolling Text Effect", 8)]
    public class RollingTextEffect : MonoBehaviour
    {
        Text textComponent;
        bool isCounting = false;
        string targetText;
        // Text around the number in the target is kept while the number rolls, so "Score 40"
        // to "Score 250" shows "Score 40", ..., "Score 250".
        string prefix;
        string suffix;
        long startValue;
        long endValue;
        float effectTime;
        float timeCounter;
        float delay;
        bool scaleEffect;
        bool isUsingSpecialEffect;
        Vector3 initScale;
        EffectEndType endAction;
        Action callback;

        /// <summary>
        /// Rolls the number shown by the Text up (or down) to the number in text over time. The
        /// count starts from the number now shown, or 0 if there is none. scaleEffect swells the
        /// element by up to a fifth while counting; the special effect slows the count near the
        /// end.
        /// </summary>
        public void StartCounting (string text, float time, bool scaleEffect, bool isUsingSpecialEffect, EffectEndType endEffect, Action callback = null, float delay = 0f)
        {
            if (textComponent == null) {
                textComponent = GetComponent<Text> ();
            }
            // A restart in the middle of a swell starts from the unswollen scale.
            if (!(isCounting && this.scaleEffect)) {
                initScale = transform.localScale;
            }
            targetText = text ?? "";
            Match target = Regex.Match (targetText, @"-?\d+");
            prefix = target.Success ? targetText.Substring (0, target.Index) : targetText;
            suffix = target.Success ? targetText.Substring (target.Index + target.Length) : "";
            long.TryParse (target.Value, out endValue);
            startValue = 0;
            if (textComponent != null) {
                long.TryParse (Regex.Match (textComponent.text, @"-?\d+").Value, out startValue);
            }
            effectTime = time;
            timeCounter = 0f;
            this.scaleEffect = scaleEffect;
            this.isUsingSpecialEffect = isUsingSpecialEffect;
            endAction = endEffect;
            this.callback = callback;
            this.delay = delay;
            isCounting = true;
        }

        void FixedUpdate ()
        {
            // Nothing advances without a Text.
            if (!isCounting || textComponent == null) {
                return;
            }
            if (delay > 0f) {
                delay -= Time.fixedDeltaTime;
                return;
            }
            timeCounter += Time.fixedDeltaTime;
            float percent = effectTime > 0f ? Mathf.Clamp01 (timeCounter / effectTime) : 1f;
            if (percent < 1f) {
                float countPercent = isUsingSpecialEffect ? 1f - (1f - percent) * (1f - percent) : percent;
                textComponent.text = prefix + (startValue + (long)Math.Round ((endValue - startValue) * (double)countPercent)) + suffix;
                if (scaleEffect) {
                    float s = 1f + 0.2f * Mathf.Sin (percent * Mathf.PI);
                    transform.localScale = new Vector3 (initScale.x * s, initScale.y * s, initScale.z);
                }
                return;
            }
            // Ends on the exact target text and the original scale.
            textComponent.text = targetText;
            if (scaleEffect) {
                transform.localScale = initScale;
            }
            // Cleared before the end action, so a callback may start a new count.
            isCounting = false;
            if (endAction == EffectEndType.Deactivate) {
                gameObject.SetActive (false);
            } else if (endAction == EffectEndType.Destroy) {
                Destroy (gameObject);
            } else if (endAction == EffectEndType.Callback) {
                if (callback != null) {
                    callback ();
                }
            }
        }
    }
}
