/*
 * Scales an object up from nothing to its starting scale, or down from that scale to nothing, over
 * effectTime in fixed-time steps. StartPopEffect stores the current scale as the full size and
 * sets the type, duration, delay and end action. FixedUpdate grows or shrinks x and y linearly.
 * Once done, it returns to idle and runs the end action.
 */
using System;
using UnityEngine;

namespace UIAddons
{
    [RequireComponent (typeof(RectTransform))]
    [AddComponentMenu ("UI/UI Addons/Pop Effect", 6)]
    public class PopEffect : MonoBehaviour
    {
        public float effectTime = 1f;
        public PopEffectType effectType = PopEffectType.None;
        float effectTimeCounter = 0;
        Vector2 initScale = Vector2.zero;
        float percent;
        EffectEndType endAction;
        Action callback;

        float delay;
        public void StartPopEffect (PopEffectType type, float time, EffectEndType endEffect, Action callback = null, float delay = 0f)
        {
            effectTimeCounter = 0;
            initScale = transform.localScale;
            effectType = type;
            this.callback = callback;
            endAction = endEffect;
            effectTime = time;
            this.delay = delay;
        }

        void FixedUpdate ()
        {
            if (effectType == PopEffectType.None) {
                return;
            }
            if (delay > 0f) {
                delay -= Time.fixedDeltaTime;
                return;
            }
            // A type set without StartPopEffect starts here from the current scale, with no
            // callback.
            if (initScale == Vector2.zero) {
                StartPopEffect (effectType, effectTime, endAction);
            }
            effectTimeCounter += Time.fixedDeltaTime;
            // Up with effectTime 1 and 0.02 steps gives percent 0.5 after 25 ticks; Down runs the
            // same way from 1 toward 0.
            percent = effectType == PopEffectType.Down ? (1f - effectTimeCounter / effectTime) : (effectTimeCounter / effectTime);
            transform.localScale = new Vector3 (initScale.x * percent, initScale.y * percent, transform.localScale.z);
            // Up ends once percent reaches 1 and is clamped to full size. Down ends when percent
            // drops below 0 and hides the object.
            if (percent >= 1f || percent < 0f) {
                if (effectType == PopEffectType.Down) {
                    gameObject.SetActive (false);
                } else {
                    percent = 1f;
                    transform.localScale = new Vector3 (initScale.x * percent, initScale.y * percent, transform.localScale.z);
                }
                // Back to idle before the end action, so a callback may start a new pop. The next
                // start reads the scale again.
                effectType = PopEffectType.None;
                initScale = Vector2.zero;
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
}
