using System;
using UnityEngine;
using UnityEngine.UI;

namespace UIAddons
{
    [RequireComponent (typeof(RectTransform))]
    [AddComponentMenu ("UI/UI Addons/Text Appear Effect", 10)]
    public class TextAppearEffect : MonoBehaviour
    {
        Text textComponent;
        bool isAppearing = false;
        string targetText;
        float effectTime;
        float timeCounter;
        float delay;
        EffectEndType endAction;
        Action callback;

        /// <summary>
        /// Empties the Text, then after the delay shows text letter by letter, evenly over time.
        /// </summary>
        public void StartTextAppear (string text, float time, float delay = 0f, EffectEndType endEffectType = EffectEndType.None, Action callback = null)
        {
            if (textComponent == null) {
                textComponent = GetComponent<Text> ();
            }
            targetText = text ?? "";
            if (textComponent != null) {
                textComponent.text = "";
            }
            effectTime = time;
            timeCounter = 0f;
            this.delay = delay;
            endAction = endEffectType;
            this.callback = callback;
            isAppearing = true;
        }

        void FixedUpdate ()
        {
            // Nothing advances without a Text.
            if (!isAppearing || textComponent == null) {
                return;
            }
            if (delay > 0f) {
                delay -= Time.fixedDeltaTime;
                return;
            }
            timeCounter += Time.fixedDeltaTime;
            // Letters shown = length * elapsed / time, truncated. 10 letters over 1 s show 2
            // letters at 0.2 s.
            int shown = effectTime > 0f ? Mathf.Min (targetText.Length, (int)(targetText.Length * timeCounter / effectTime)) : targetText.Length;
            textComponent.text = targetText.Substring (0, shown);
            if (shown < targetText.Length) {
                return;
            }
            // Cleared before the end action, so a callback may start a new effect.
            isAppearing = false;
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
