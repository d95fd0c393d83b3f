/*
 * Moves a RectTransform's anchored position toward targetCoordinates once per frame while
 * isRunning is set. Its public fields are filled in from outside. After waiting out delay, it
 * either eases with SmoothDamp or moves a fixed moveStep units per frame. Within 2 units of the
 * target it snaps there, runs Callback and can remove itself.
 */
using UnityEngine;

namespace UIAddons
{
    [RequireComponent (typeof(RectTransform))]
    [AddComponentMenu ("UI/UI Addons/Moving Item", 6)]
    public class MovingItem : MonoBehaviour
    {

        public RectTransform rectToMove;
        public bool isRunning;
        public float moveStep;
        public Vector2 targetCoordinates;
        public float time;
        public System.Action Callback;
        public bool removeComponentOnSlideEnd = false;
        public float delay;
        public bool isSmooth = false;

        #region tick

        void Update ()
        {
            if (isRunning) {
                if (delay > 0f) {
                    delay -= Time.deltaTime;
                    return;
                }
                if (isSmooth) {
                    // speed keeps the SmoothDamp velocity between frames, which is why it is a
                    // field.
                    rectToMove.anchoredPosition = Vector2.SmoothDamp (rectToMove.anchoredPosition, targetCoordinates, ref speed, time / 3.2f);
                } else {
                    // moveStep is a distance per frame, not scaled by frame time.
                    rectToMove.anchoredPosition = Vector2.MoveTowards (rectToMove.anchoredPosition, targetCoordinates, moveStep);
                }
                if (Vector2.Distance (rectToMove.anchoredPosition, targetCoordinates) < 2) {
                    isRunning = false;
                    rectToMove.anchoredPosition = targetCoordinates;
                    moveStep = 0f;
                    if (Callback != null) {
                        Callback ();
                    }
                    // A move started by the callback runs this component again, so it is kept.
                    if (removeComponentOnSlideEnd && !isRunning) {
                        Destroy (this);
                    }
                }
            }
        }
        #endregion

        Vector2 speed = Vector2.zero;
    }
}
