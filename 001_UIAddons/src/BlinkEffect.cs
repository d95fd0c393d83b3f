/*
 * Makes a UI element blink by switching its own Image and Text on and off, together with the
 * active flag of its direct children, every blinkInterval seconds of fixed time. Blinking runs
 * while isBlinking is set. StartBlinking reads the child count and components and can add a start
 * delay, and FixedUpdate calls it itself if it has not run yet. Clearing isBlinking makes the next
 * tick show everything again.
 */
using UnityEngine;
using UnityEngine.UI;

namespace UIAddons
{
    [RequireComponent (typeof(RectTransform))]
    [AddComponentMenu ("UI/UI Addons/Blink Effect", 1)]
    public class BlinkEffect : MonoBehaviour
    {

        public float blinkInterval = 0.5f;
        public bool isBlinking = false;

        float delay = 0f;
        float blinkTimer = 0f;
        bool state = true;

        /// <summary>
        /// -1 marks that StartBlinking has not run yet, which FixedUpdate checks to set things up
        /// lazily.
        /// </summary>
        int childCount = -1;
        Image image;
        Text text;
        /// <summary>
        /// Inits the render component.
        /// </summary>
        /// <param name="delay">Delay before blinking starts.</param>
        public void StartBlinking (float delay = 0f)
        {
            this.delay = delay;
            // Only this cached count is walked, so children added after this call are not toggled.
            childCount = transform.childCount;
            state = true;
            blinkTimer = 0f;
            image = GetComponent<Image> ();
            text = GetComponent<Text> ();
        }

        /// <summary>
        /// Toggles the visible state of all renderes in our hierarchy.
        /// </summary>
        void SwitchState ()
        {
            state = !state;
            if (image != null) {
                image.enabled = state;
            }
            if (text != null) {
                text.enabled = state;
            }
            if (childCount > 0) {
                for (int i = 0; i < childCount; i++) {
                    transform.GetChild (i).gameObject.SetActive (state);
                }
            }
        }

        void FixedUpdate ()
        {
            if (isBlinking) {
                if (delay > 0f) {
                    delay -= Time.fixedDeltaTime;
                    return;
                }
                if (childCount == -1) {
                    StartBlinking ();
                }

                blinkTimer += Time.fixedDeltaTime;
                // With blinkInterval 0.5 and a fixed step of 0.02, the state flips roughly every
                // 25 ticks.
                if (blinkTimer >= blinkInterval) {
                    blinkTimer = 0f;
                    SwitchState ();
                }
            } else {
                if (state == false) {
                    SwitchState ();
                    state = true;
                }
            }

        }
    }
}
