using UnityEngine;

namespace UIAddons
{
    /// <summary>
    /// This script is used in real time for resizeing objects. (solution for making a smooth transition when chaning ui element's width and height dynamically)
    /// </summary>

    [RequireComponent (typeof(RectTransform))]
    [AddComponentMenu ("UI/UI Addons/Dynamic Resize Effect", 9)]

    public class DynamicResize : MonoBehaviour
    {

        float timer;
        float currentTime;
        float widthDifference;
        float heightDifference;
        float originalWidth;
        float originalHeight;
        float targetWidth;
        float targetHeight;
        RectTransform rectTransform;
        /// <summary>
        /// Invoked only when endAction is Callback.
        /// </summary>
        System.Action callback;
        EffectEndType endAction;
        float delay;
        bool isResizing;
        // Use this for initialization
        void Start ()
        {

            if (rectTransform == null) {
                rectTransform = GetComponent<RectTransform> ();
            }

        }

        /// <summary>
        /// Starts the dynamic resize effect.
        /// </summary>
        public void StartResize (float time, float widthIncrement, float heightIncrement, EffectEndType endEffectType = EffectEndType.None, System.Action callback = null, float delay = 0f)
        {
            // StartResize can be called before Start, so the RectTransform is fetched here as
            // well.
            if (rectTransform == null) {
                rectTransform = GetComponent<RectTransform> ();
            }
            this.delay = delay;
            timer = time;
            currentTime = 0;
            originalWidth = rectTransform.rect.width;
            originalHeight = rectTransform.rect.height;
            widthDifference = widthIncrement;
            heightDifference = heightIncrement;
            // Absolute target = size now + increment. Width 100 with increment -30 gives 70.
            targetWidth = rectTransform.rect.width + widthDifference;
            targetHeight = rectTransform.rect.height + heightDifference;
            endAction = endEffectType;
            this.callback = callback;
            isResizing = true;
        }

        // Update is called once per frame
        void Update ()
        {
            if (rectTransform == null) {
                return;
            }
            if (delay > 0f) {
                delay -= Time.deltaTime;
                return;
            }
            // Idle until StartResize is called. The end actions run once currentTime has reached
            // the timer, so a timer of 0 resizes at once after the delay.
            if (!isResizing || currentTime >= timer) {
                if (isResizing) {

                    // Cleared before the end actions, so later frames stay idle until StartResize
                    // is called again, from the callback too.
                    isResizing = false;
                    timer = 0f;
                    currentTime = 0f;
                    //Round target values to fix problems with unsaved pixels
                    UITools.ResizeUIElementAbsolute (rectTransform, (int)targetWidth, (int)targetHeight, 0, EffectEndType.None);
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
                return;
            } else {
                currentTime += Time.deltaTime;

                // Linear progress. With timer 0.5, currentTime 0.125 and widthDifference 40, widthChange is
                // 10.
                float widthChange = (currentTime / timer) * widthDifference;
                float heightChange = (currentTime / timer) * heightDifference;

                UITools.ResizeUIElementAbsolute (rectTransform, (int)(originalWidth + widthChange), (int)(originalHeight + heightChange), 0, EffectEndType.None);
            }

        }
    }
}
