/*
 * Makes an object pulse by adding a fixed step to its x and y scale each fixed tick and reversing
 * direction every switchScaleDirectionTime seconds. It starts from the scale read by
 * StartPulseEffect. StopPulseEffect restores that scale, either at once or after a delay counted
 * down in FixedUpdate while pulsing. If pulsing is turned off another way, the next tick restores
 * the scale.
 */
using UnityEngine;

namespace UIAddons
{
    [RequireComponent (typeof(RectTransform))]
    [AddComponentMenu ("UI/UI Addons/Pulse Effect", 7)]
    public class PulseEffect : MonoBehaviour
    {

        public bool isPulsing = false;

        public float scaleFactor = 1.5f;
        public float switchScaleDirectionTime = 1f;

        Vector2 initialLocalScale;
        Vector2 currentLocalScale;
        float pulseStep;
        float timeCounter;
        float delay;
        float stopDelay;

        #region startfunctions

        /// <summary>
        /// Calling with default parameters will make the object vary from his initial local scale to initialScale*scaleFactor        
        /// </summary>
        /// <param name="delay">Delay before pulsing starts.</param>
        public void StartPulseEffect (float delay = 0f)
        {
            initialLocalScale = transform.localScale;
            Vector2 maxPulseScale = initialLocalScale * scaleFactor;
            // The step reaches the maximum in switchScaleDirectionTime: scale 1, factor 1.5 and 1
            // s with a 0.02 step give 0.01 per tick. Only the y difference is used, for both axes.
            pulseStep = (maxPulseScale.y - initialLocalScale.y) * Time.fixedDeltaTime / switchScaleDirectionTime;
            timeCounter = 0f;
            this.delay = delay;
            isPulsing = true;
        }
        #endregion

        #region endPulse
        public void StopPulseEffect (float delay = 0f)
        {
            stopDelay = delay;
            // A positive delay only arms the countdown; FixedUpdate calls this again without a
            // delay when it runs out.
            if (stopDelay > 0f) {
                return;
            }
            isPulsing = false;
            pulseStep = 0f;
            currentLocalScale = Vector2.zero;
            timeCounter = 0f;
            transform.localScale = initialLocalScale;
        }

        #endregion

        #region updateFunction
        // Update is called once per frame
        void FixedUpdate ()
        {
            if (!isPulsing) {
                if (initialLocalScale != Vector2.zero && transform.localScale.x != initialLocalScale.x) {
                    StopPulseEffect ();
                }
                return;
            }
            if (stopDelay > 0f) {
                stopDelay -= Time.fixedDeltaTime;
                // The stop runs once the counter reaches zero.
                if (stopDelay <= 0f) {
                    StopPulseEffect ();
                    return;
                }
            }

            if (delay > 0f) {
                delay -= Time.fixedDeltaTime;
                return;
            }
            // If pulseStep is still 0, as when isPulsing was set without StartPulseEffect, the
            // pulse starts here from the current scale.
            if (pulseStep == 0f) {
                StartPulseEffect ();
            }
            //if time to switch direction
            timeCounter += Time.fixedDeltaTime;
            if (timeCounter >= switchScaleDirectionTime) {
                timeCounter = 0f;
                // After growing for one period, the scale shrinks for the next, back to about the
                // start, so it swings between the initial scale and scaleFactor times it.
                pulseStep = -pulseStep;
            }
            //extend or shrink
            currentLocalScale = transform.localScale;
            currentLocalScale.x += pulseStep;
            currentLocalScale.y += pulseStep;
            transform.localScale = currentLocalScale;
        }
    }

    #endregion
}
