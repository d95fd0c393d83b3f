/*
 * Static helpers for Unity UI elements: re-anchoring a RectTransform without moving it on screen,
 * starting timed effects, resizing elements, and switching Image, RawImage and Text materials to
 * grayscale and back. SetElementAnchor works in world space: it reads the parent's and child's
 * corners, scales local sizes by the canvas scale, and writes normalized anchors plus local-unit
 * offsets. Each effect starter takes the matching component from the element, adds one if there is
 * none, then either calls its start method or fills its public fields. ResizeUIElementAbsolute
 * calls SetElementAnchor for instant resizes, and ResizeUIParentAbsolute builds on
 * ResizeUIElementAbsolute. The grayscale methods share two lazily created materials.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace UIAddons
{
    /// <summary>
    /// Every member is static, so callers never create an instance. The only state is the two
    /// cached grayscale materials.
    /// </summary>
    public class UITools
    {
        #region Fields

        /// <summary>
        /// Cached Image/RawImage grayscale material, created on the first read of
        /// GrayScaleMaterial. A single instance is shared by every element turned gray.
        /// </summary>
        private static Material _grayScaleMaterial;

        /// <summary>
        /// Cached Text grayscale material, created on the first read of GrayScaleFontMaterial and
        /// shared the same way.
        /// </summary>
        private static Material _grayScaleFontMaterial;

        #endregion

        #region Public Methods

        /// <summary>
        /// Sets the anchors of a RectTransform without moving the game object in screen space.
        /// </summary>
        /// <param name="localAnchorType"></param>
        /// <param name="uiElement"></param>
        public static void SetElementAnchor(LocalAnchor localAnchorType, GameObject uiElement)
        {
            RectTransform rt = uiElement.GetComponent<RectTransform>();

            // Without a RectTransform, or without a parent to measure against, there is no
            // rectangle to anchor, so the element is left as it is.
            if (rt == null || rt.parent == null)
            {
                return;
            }

            RectTransform parentRT = rt.parent.GetComponent<RectTransform>();
            // The parent must itself be a UI rectangle, because anchors are fractions of the
            // parent's rect.
            if (parentRT == null)
            {
                return;
            }

            // The canvas is needed only for its scale, which turns the local rect sizes into the
            // world units that GetWorldCorners reports.
            Canvas parentCanvas = uiElement.GetComponentInParent<Canvas>();

            if (parentCanvas == null)
            {
                Debug.Log("Parent canvas is null");
                return;
            }

            RectTransform canvasRT = parentCanvas.GetComponent<RectTransform>();

            // Only the canvas scale is applied. The scaled sizes match the world corners when the
            // parent chain adds no scale of its own. All anchors are later divided by parentWidth
            // and parentHeight, so the parent must have a non-zero size.
            float sX = canvasRT.localScale.x;
            float sY = canvasRT.localScale.y;

            //width and height of the parent ui element
            float parentWidth = parentRT.rect.width * sX;
            float parentHeight = parentRT.rect.height * sY;

            //width and height of the child ui element
            float childWidth = rt.rect.width * sX;
            float childHeight = rt.rect.height * sY;

            //Compute bottom left corner coordinates of parent
            Vector3[] corners = new Vector3[4];
            Vector3[] parentCorners = new Vector3[4];
            // Unity fills world corners in the order bottom-left, top-left, top-right,
            // bottom-right, so index 0 is bottom-left, 1 gives the top and 3 gives the right.
            parentRT.GetWorldCorners(parentCorners);
            Vector2 parentBottomLeft = parentCorners[0];
            // Half the parent's world height and width, measured from its corners.
            float pcent_y = (parentCorners[1].y - parentBottomLeft.y) / 2;
            float pcent_x = (parentCorners[3].x - parentBottomLeft.x) / 2;

            // The parent's center minus half its scaled rect size. When world size equals rect
            // size times canvas scale, this is the bottom-left corner. Example: bottom-left
            // (10,20), world size 800x600, scale 1: 10+400-400=10 and 20+300-300=20, giving
            // (10,20).
            Vector2 parentCoordinates = new Vector2(parentBottomLeft.x + (pcent_x) - (parentRT.rect.width * sX) / 2, parentBottomLeft.y + (pcent_y) - (parentRT.rect.height * sY) / 2);

            //Compute the bottom left coordinates of the child ui element
            rt.GetWorldCorners(corners);
            // The child's bottom-left offset from the parent's bottom-left, in world units.
            // corners[3] is bottom-right, and its y equals the bottom edge when the rect is not
            // rotated. Example: child corner (110,70) with parent at (10,20) gives (100,50).
            Vector2 childCoordinates = new Vector2(corners[0].x - parentCoordinates.x, corners[3].y - parentCoordinates.y);

            //anchors of the child ui element
            Vector2 anchorMax = Vector2.zero;
            Vector2 anchorMin = Vector2.zero;

            //the ui element offsets, to ensure that it remains the same after anchoring
            Vector2 offsetMax = Vector2.zero;
            Vector2 offsetMin = Vector2.zero;

            // Each case moves childCoordinates to a reference point or edge of the child, divides
            // by the parent size to get 0..1 anchors, and sets offsets in local units so the rect
            // covers the same area. Stretch cases give an anchor line or box. Corner and center
            // cases give a single point, where anchorMin equals anchorMax.
            switch (localAnchorType)
            {
                // The anchor box is the child's own rectangle, so both offsets stay zero. Example:
                // parent 800x600, child 200x100 at (100,50): anchorMin (0.125,0.083), anchorMax
                // (300/800,150/600) = (0.375,0.25).
                case LocalAnchor.FullStrech:
                    anchorMax.x = childCoordinates.x + childWidth;
                    anchorMax.y = childCoordinates.y + childHeight;

                    childCoordinates.x = childCoordinates.x / parentWidth;
                    childCoordinates.y = childCoordinates.y / parentHeight;

                    anchorMax.x = anchorMax.x / parentWidth;
                    anchorMax.y = anchorMax.y / parentHeight;

                    rt.anchorMin = childCoordinates;
                    rt.anchorMax = anchorMax;
                    rt.offsetMax = offsetMax;
                    rt.offsetMin = offsetMin;
                    break;
                // The anchors form a horizontal line along the child's top edge. offsetMin reaches
                // one rect height down from it. Example as above: the top is 50+100=150, so
                // anchorMin (0.125,0.25) and anchorMax (0.375,0.25).
                case LocalAnchor.TopStrech:
                    offsetMax = Vector2.zero;
                    offsetMin = new Vector2(0, -rt.rect.height);
                    childCoordinates.y = childCoordinates.y + childHeight;
                    anchorMax.x = childCoordinates.x + childWidth;
                    anchorMax.y = childCoordinates.y;
                    childCoordinates.x = childCoordinates.x / parentWidth;
                    childCoordinates.y = childCoordinates.y / parentHeight;
                    anchorMax.x = anchorMax.x / parentWidth;
                    anchorMax.y = anchorMax.y / parentHeight;

                    rt.anchorMin = childCoordinates;
                    rt.anchorMax = anchorMax;
                    rt.offsetMax = offsetMax;
                    rt.offsetMin = offsetMin;
                    break;
                // The anchor line runs through the child's vertical middle, and the offsets reach
                // half the height above and below it. Example: y 50+50=100, so both anchor y
                // values are 100/600≈0.167.
                case LocalAnchor.MiddleStrech:
                    offsetMax = new Vector2(0, rt.rect.height / 2);
                    offsetMin = new Vector2(0, -rt.rect.height / 2);

                    childCoordinates.y = childCoordinates.y + childHeight / 2;
                    anchorMax.x = childCoordinates.x + childWidth;
                    anchorMax.y = childCoordinates.y;

                    childCoordinates.x = childCoordinates.x / parentWidth;
                    childCoordinates.y = childCoordinates.y / parentHeight;
                    anchorMax.x = anchorMax.x / parentWidth;
                    anchorMax.y = anchorMax.y / parentHeight;

                    rt.anchorMin = childCoordinates;
                    rt.anchorMax = anchorMax;
                    rt.offsetMax = offsetMax;
                    rt.offsetMin = offsetMin;
                    break;
                // The anchor line lies on the bottom edge. childCoordinates already holds it, so y
                // is not shifted. offsetMax raises the top by one rect height.
                case LocalAnchor.BottomStrech:
                    offsetMax = new Vector2(0, rt.rect.height);
                    offsetMin = Vector2.zero;
                    anchorMax.x = childCoordinates.x + childWidth;
                    anchorMax.y = childCoordinates.y;
                    childCoordinates.x = childCoordinates.x / parentWidth;
                    childCoordinates.y = childCoordinates.y / parentHeight;
                    anchorMax.x = anchorMax.x / parentWidth;
                    anchorMax.y = anchorMax.y / parentHeight;

                    rt.anchorMin = childCoordinates;
                    rt.anchorMax = anchorMax;
                    rt.offsetMax = offsetMax;
                    rt.offsetMin = offsetMin;
                    break;
                // A vertical anchor line on the child's left edge, from its bottom to its top.
                // offsetMax widens the rect to the right by its width.
                case LocalAnchor.LeftStrech:
                    offsetMax = new Vector2(rt.rect.width, 0);
                    offsetMin = Vector2.zero;
                    anchorMax.x = childCoordinates.x;
                    anchorMax.y = childCoordinates.y + childHeight;
                    childCoordinates.x = childCoordinates.x / parentWidth;
                    childCoordinates.y = childCoordinates.y / parentHeight;
                    anchorMax.x = anchorMax.x / parentWidth;
                    anchorMax.y = anchorMax.y / parentHeight;

                    rt.anchorMin = childCoordinates;
                    rt.anchorMax = anchorMax;
                    rt.offsetMax = offsetMax;
                    rt.offsetMin = offsetMin;
                    break;
                // The vertical anchor line passes through the child's horizontal center, and the
                // offsets reach half the width to either side. Example: x 100+100=200, so both
                // anchor x values are 0.25.
                case LocalAnchor.CenterStrech:
                    offsetMax = new Vector2(rt.rect.width / 2, 0);
                    offsetMin = new Vector2(-rt.rect.width / 2, 0);
                    childCoordinates.x = childCoordinates.x + childWidth / 2;
                    anchorMax.x = childCoordinates.x;
                    anchorMax.y = childCoordinates.y + childHeight;
                    childCoordinates.x = childCoordinates.x / parentWidth;
                    childCoordinates.y = childCoordinates.y / parentHeight;
                    anchorMax.x = anchorMax.x / parentWidth;
                    anchorMax.y = anchorMax.y / parentHeight;

                    rt.anchorMin = childCoordinates;
                    rt.anchorMax = anchorMax;
                    rt.offsetMax = offsetMax;
                    rt.offsetMin = offsetMin;
                    break;
                // The vertical anchor line lies on the right edge, and offsetMin reaches one width
                // to the left.
                case LocalAnchor.RightStrech:
                    offsetMax = Vector2.zero;
                    offsetMin = new Vector2(-rt.rect.width, 0);
                    childCoordinates.x = childCoordinates.x + childWidth;
                    anchorMax.x = childCoordinates.x;
                    anchorMax.y = childCoordinates.y + childHeight;
                    childCoordinates.x = childCoordinates.x / parentWidth;
                    childCoordinates.y = childCoordinates.y / parentHeight;
                    anchorMax.x = anchorMax.x / parentWidth;
                    anchorMax.y = anchorMax.y / parentHeight;

                    rt.anchorMin = childCoordinates;
                    rt.anchorMax = anchorMax;
                    rt.offsetMax = offsetMax;
                    rt.offsetMin = offsetMin;
                    break;
                // The local anchorMin is copied before the division and then divided by the same
                // sizes. rt.anchorMin and rt.anchorMax therefore get the same point, here the
                // top-left corner. Example: (100,150) gives (0.125,0.25), and the offsets span the
                // width to the right and the height downward.
                case LocalAnchor.TopLeft:
                    offsetMax = new Vector2(rt.rect.width, 0);
                    offsetMin = new Vector2(0, -rt.rect.height);
                    childCoordinates.y = childCoordinates.y + childHeight;

                    anchorMin = childCoordinates;
                    childCoordinates.x = childCoordinates.x / parentWidth;
                    childCoordinates.y = childCoordinates.y / parentHeight;

                    anchorMin.x = anchorMin.x / parentWidth;
                    anchorMin.y = anchorMin.y / parentHeight;

                    rt.anchorMin = childCoordinates;
                    rt.anchorMax = anchorMin;
                    rt.offsetMax = offsetMax;
                    rt.offsetMin = offsetMin;
                    break;
                // Point anchor at the middle of the top edge. Example: (100+100,50+100) =
                // (200,150) gives (0.25,0.25), and the offsets reach half the width each way and
                // the full height down.
                case LocalAnchor.TopCenter:
                    offsetMax = new Vector2(rt.rect.width / 2, 0);
                    offsetMin = new Vector2(-rt.rect.width / 2, -rt.rect.height);
                    childCoordinates.x = childCoordinates.x + childWidth / 2;
                    childCoordinates.y = childCoordinates.y + childHeight;

                    anchorMin = childCoordinates;

                    childCoordinates.x = childCoordinates.x / parentWidth;
                    childCoordinates.y = childCoordinates.y / parentHeight;

                    anchorMin.x = anchorMin.x / parentWidth;
                    anchorMin.y = anchorMin.y / parentHeight;

                    rt.anchorMin = childCoordinates;
                    rt.anchorMax = anchorMin;
                    rt.offsetMax = offsetMax;
                    rt.offsetMin = offsetMin;
                    break;
                // Point anchor at the top-right corner. Both offsets reach back left and down by
                // the full size.
                case LocalAnchor.TopRight:
                    offsetMax = Vector2.zero;
                    offsetMin = new Vector2(-rt.rect.width, -rt.rect.height);
                    childCoordinates.x = childCoordinates.x + childWidth;
                    childCoordinates.y = childCoordinates.y + childHeight;

                    anchorMin = childCoordinates;
                    childCoordinates.x = childCoordinates.x / parentWidth;
                    childCoordinates.y = childCoordinates.y / parentHeight;
                    anchorMin.x = anchorMin.x / parentWidth;
                    anchorMin.y = anchorMin.y / parentHeight;

                    rt.anchorMin = childCoordinates;
                    rt.anchorMax = anchorMin;
                    rt.offsetMax = offsetMax;
                    rt.offsetMin = offsetMin;
                    break;
                // Point anchor at the middle of the left edge. The offsets reach the full width
                // right and half the height up and down.
                case LocalAnchor.MiddleLeft:
                    offsetMax = new Vector2(rt.rect.width, rt.rect.height / 2);
                    offsetMin = new Vector2(0, -rt.rect.height / 2);
                    childCoordinates.y = childCoordinates.y + childHeight / 2;

                    anchorMin = childCoordinates;

                    childCoordinates.x = childCoordinates.x / parentWidth;
                    childCoordinates.y = childCoordinates.y / parentHeight;

                    anchorMin.x = anchorMin.x / parentWidth;
                    anchorMin.y = anchorMin.y / parentHeight;

                    rt.anchorMin = childCoordinates;
                    rt.anchorMax = anchorMin;
                    rt.offsetMax = offsetMax;
                    rt.offsetMin = offsetMin;
                    break;
                // Point anchor at the child's center. Example: (100+100,50+50) = (200,100) gives
                // (0.25,0.167), with half-size offsets on every side.
                case LocalAnchor.MiddleCenter:
                    offsetMax = new Vector2(rt.rect.width / 2, rt.rect.height / 2);
                    offsetMin = new Vector2(-rt.rect.width / 2, -rt.rect.height / 2);
                    childCoordinates.x = childCoordinates.x + childWidth / 2;
                    childCoordinates.y = childCoordinates.y + childHeight / 2;

                    anchorMin = childCoordinates;

                    childCoordinates.x = childCoordinates.x / parentWidth;
                    childCoordinates.y = childCoordinates.y / parentHeight;

                    anchorMin.x = anchorMin.x / parentWidth;
                    anchorMin.y = anchorMin.y / parentHeight;

                    rt.anchorMin = childCoordinates;
                    rt.anchorMax = anchorMin;
                    rt.offsetMax = offsetMax;
                    rt.offsetMin = offsetMin;
                    break;
                // Point anchor at the middle of the right edge. The offsets reach the full width
                // left and half the height each way.
                case LocalAnchor.MiddleRight:
                    offsetMax = new Vector2(0, rt.rect.height / 2);
                    offsetMin = new Vector2(-rt.rect.width, -rt.rect.height / 2);
                    childCoordinates.x = childCoordinates.x + childWidth;
                    childCoordinates.y = childCoordinates.y + childHeight / 2;

                    anchorMin = childCoordinates;
                    childCoordinates.x = childCoordinates.x / parentWidth;
                    childCoordinates.y = childCoordinates.y / parentHeight;
                    anchorMin.x = anchorMin.x / parentWidth;
                    anchorMin.y = anchorMin.y / parentHeight;

                    rt.anchorMin = childCoordinates;
                    rt.anchorMax = anchorMin;
                    rt.offsetMax = offsetMax;
                    rt.offsetMin = offsetMin;
                    break;
                // Point anchor at the bottom-left corner, with no shift. offsetMin stays zero, so
                // offsetMax alone equals the rect size. ResizeUIElementAbsolute relies on this.
                case LocalAnchor.BottomLeft:
                    offsetMax = new Vector2(rt.rect.width, rt.rect.height);
                    offsetMin = Vector2.zero;

                    anchorMin = childCoordinates;
                    childCoordinates.x = childCoordinates.x / parentWidth;
                    childCoordinates.y = childCoordinates.y / parentHeight;
                    anchorMin.x = anchorMin.x / parentWidth;
                    anchorMin.y = anchorMin.y / parentHeight;

                    rt.anchorMin = childCoordinates;
                    rt.anchorMax = anchorMin;
                    rt.offsetMax = offsetMax;
                    rt.offsetMin = offsetMin;
                    break;
                // Point anchor at the middle of the bottom edge. The offsets reach half the width
                // each way and the full height up.
                case LocalAnchor.BottomCenter:
                    offsetMax = new Vector2(rt.rect.width / 2, rt.rect.height);
                    offsetMin = new Vector2(-rt.rect.width / 2, 0);
                    childCoordinates.x = childCoordinates.x + childWidth / 2;

                    anchorMin = childCoordinates;
                    childCoordinates.x = childCoordinates.x / parentWidth;
                    childCoordinates.y = childCoordinates.y / parentHeight;
                    anchorMin.x = anchorMin.x / parentWidth;
                    anchorMin.y = anchorMin.y / parentHeight;

                    rt.anchorMin = childCoordinates;
                    rt.anchorMax = anchorMin;
                    rt.offsetMax = offsetMax;
                    rt.offsetMin = offsetMin;
                    break;
                // Point anchor at the bottom-right corner. The offsets reach the full width left
                // and the full height up.
                case LocalAnchor.BottomRight:
                    offsetMax = new Vector2(0, rt.rect.height);
                    offsetMin = new Vector2(-rt.rect.width, 0);
                    childCoordinates.x = childCoordinates.x + childWidth;

                    anchorMin = childCoordinates;
                    childCoordinates.x = childCoordinates.x / parentWidth;
                    childCoordinates.y = childCoordinates.y / parentHeight;

                    anchorMin.x = anchorMin.x / parentWidth;
                    anchorMin.y = anchorMin.y / parentHeight;

                    rt.anchorMin = childCoordinates;
                    rt.anchorMax = anchorMin;
                    rt.offsetMax = offsetMax;
                    rt.offsetMin = offsetMin;
                    break;
                // Any other value leaves the element's anchors and offsets unchanged.
                default:
                    break;
            }
        }

        #region UI Effects
        /// <summary>
		/// Starts a UI fade effect.
		/// </summary>
		/// <param name="uiElement">UI element.</param>
		/// <param name="type">Fading type(In/Out).</param>
		/// <param name="time">Time to complete.</param>
		/// <param name="endEffectType">Behaviour on ending.</param>
		/// <param name="callback">Callback action to be called after the effect has ended.</param>
		/// <param name="delay">Delay time until the effect will start.</param>
		public static FadeEffectScript StartFadeEffect(RectTransform uiElement, FadingType type, float time, EffectEndType endEffectType = EffectEndType.None, Action callback = null, float delay = 0)
        {
            // Returns null without adding anything when there is no element.
            if (uiElement == null)
                return null;

            FadeEffectScript fadeScript = null;

            // Reuses an existing FadeEffectScript, so repeated calls on one element drive the same
            // component instead of stacking new ones.
            if (uiElement.gameObject.GetComponent<FadeEffectScript>() == null)
            {
                fadeScript = uiElement.gameObject.AddComponent<FadeEffectScript>();
            }
            else
            {
                fadeScript = uiElement.gameObject.GetComponent<FadeEffectScript>();
            }

            // FadingType has two values, so anything that is not In starts a fade out.
            if (type == FadingType.In)
            {
                fadeScript.StartFadeIn(time, endEffectType, callback, delay);
            }
            else
            {
                fadeScript.StartFadeOut(time, endEffectType, callback, delay);
            }

            return fadeScript;
        }


        /// <summary>
        /// Moves an UI element to a specific position.
        /// </summary>
        /// <returns>The ui element.</returns>
        /// <param name="uiElement">UI element.</param>
        /// <param name="targetCoordinates">Target coordinates.</param>
        /// <param name="time">Time to complete the movement.</param>
        /// <param name="Callback">Method to call when the target coordinates are reached.</param>
        /// <param name="removeComponentOnSlideEnd">Whether or not to destroy the "MovingItem" script on completion.</param>
        /// <param name="delay">Waiting time before the movement starts.</param>
        /// <param name="isSmooth">If set to <c>true</c> is smooth.</param>
        public static MovingItem MoveUIElement(RectTransform uiElement, Vector2 targetCoordinates, float time, Action Callback, bool removeComponentOnSlideEnd, float delay = 0, bool isSmooth = false)
        {
            // This starter has no null check, so uiElement must be non-null.
            MovingItem moveScr = null;

            if (uiElement.GetComponent<MovingItem>() != null)
            {
                moveScr = uiElement.GetComponent<MovingItem>();
            }
            else
            {
                moveScr = uiElement.gameObject.AddComponent<MovingItem>();
            }

            moveScr.delay = delay;
            moveScr.rectToMove = uiElement;
            // isRunning stays false while the fields are filled and is set true only after every
            // field is written.
            moveScr.isRunning = false;
            // Per-frame step: distance divided by an estimated frame count, which uses the current
            // frame's deltaTime. Example: distance 300, time 1 and deltaTime 0.02 give 50 frames,
            // so the step is 6. With a time of zero the divisor is zero, so the float result is
            // infinite, or NaN when the element is already at the target.
            moveScr.moveStep = Vector2.Distance(uiElement.anchoredPosition, targetCoordinates) / (time / Time.deltaTime);
            moveScr.targetCoordinates = targetCoordinates;
            moveScr.time = time;
            moveScr.Callback = Callback;
            moveScr.removeComponentOnSlideEnd = removeComponentOnSlideEnd;
            moveScr.isSmooth = isSmooth;
            moveScr.isRunning = true;

            return moveScr;
        }

        /// <summary>
        /// Starts a pop effect that can make the element bigger and bigger, smaller and smaller or none.
        /// </summary>
        /// <param name="uiElement">UI Element</param>
        /// <param name="time">Time.</param>
        /// <param name="type">Pop Effect Type(Up=>bigger/Down=>smaller/None=>Hold)</param>
        /// <param name="endEffect">End Effect.</param>
        /// <param name="callback">Callback.</param>
        /// <param name="delay">Delay.</param>
        public static PopEffect StartPopEffect(RectTransform uiElement, float time, PopEffectType type, EffectEndType endEffect, Action callback = null, float delay = 0)
        {
            if (uiElement == null)
                return null;

            PopEffect script = null;

            // Reuses an existing PopEffect on the element, or adds one.
            if (uiElement.gameObject.GetComponent<PopEffect>() == null)
            {
                script = uiElement.gameObject.AddComponent<PopEffect>();
            }
            else
            {
                script = uiElement.gameObject.GetComponent<PopEffect>();
            }

            // The enum type is passed before time here, while StartPopEffect's own parameters list
            // time first.
            script.StartPopEffect(type, time, endEffect, callback, delay);

            return script;
        }

        /// <summary>
        /// Starts a pulse effect that can scale up to a maximum factor.
        /// </summary>
        /// <param name="uiElement">UI element.</param>
        /// <param name="maxScaleFactor">Max scale factor.(default = 1.5)</param>
        public static PulseEffect StartPulseEffect(RectTransform uiElement, float maxScaleFactor = 1.5f, float switchScalingDirectionTime = 1f, float delay = 0)
        {
            if (uiElement == null)
                return null;

            PulseEffect script = null;

            // Reuses an existing PulseEffect on the element, or adds one.
            if (uiElement.gameObject.GetComponent<PulseEffect>() == null)
            {
                script = uiElement.gameObject.AddComponent<PulseEffect>();
            }
            else
            {
                script = uiElement.gameObject.GetComponent<PulseEffect>();
            }

            // scaleFactor and switchScaleDirectionTime are written before StartPulseEffect runs,
            // so the pulse starts with these values.
            script.scaleFactor = maxScaleFactor;
            script.switchScaleDirectionTime = switchScalingDirectionTime;
            script.StartPulseEffect(delay);

            return script;
        }

        /// <summary>
        /// Starts a text counting effect.
        /// </summary>
        /// <param name="uiElement">UI element.</param>
        /// <param name="text">Target text.</param>
        /// <param name="time">Time.</param>
        /// <param name="scaleEffect">If set to <c>true</c> scale effect.</param>
        /// <param name="endEffect">End effect.</param>
        /// <param name="callback">Callback.</param>
        /// <param name="delay">Delay.</param>
        public static RollingTextEffect StartTextRollingEffect(RectTransform uiElement, string text, float time, bool scaleEffect = true, bool isUsingSpecialEffect = true, EffectEndType endEffect = EffectEndType.None, Action callback = null, float delay = 0)
        {
            if (uiElement == null)
                return null;

            RollingTextEffect script = null;

            // Reuses an existing RollingTextEffect on the element, or adds one.
            if (uiElement.gameObject.GetComponent<RollingTextEffect>() == null)
            {
                script = uiElement.gameObject.AddComponent<RollingTextEffect>();
            }
            else
            {
                script = uiElement.gameObject.GetComponent<RollingTextEffect>();
            }

            // Arguments are passed in the order StartCounting takes them, which differs from this
            // method's parameter order.
            script.StartCounting(text, time, scaleEffect, isUsingSpecialEffect, endEffect, callback, delay);

            return script;
        }

        /// <summary>
        /// Starts a resize mechanism that can resize an UI element dynamically.
        /// </summary>
        /// <param name="uiElement">UI element.</param>
        /// <param name="newWidth">New element width.</param>
        /// <param name="newHeight">Nwe element height.</param>
        /// <param name="time">Resize Time.</param>
        /// <param name="endEffect">Behaviour on Resize ending.</param>
        /// <param name="callback">Callback Method to be executed.</param>
        /// <param name="delay">Effect delay.</param>
        public static void ResizeUIElementAbsolute(RectTransform uiElement, int newWidth, int newHeight, float time = 0f, EffectEndType endEffect = EffectEndType.None, Action callback = null, float delay = 0f)
        {
            if (uiElement == null)
                return;

            // A time of zero or less, with no delay and no end effect, resizes at once. After
            // BottomLeft anchoring, the anchors are one point and offsetMin is zero, so offsetMax
            // equals the new width and height.
            if (time <= 0 && delay <= 0 && endEffect == EffectEndType.None)
            {
                // BottomLeft anchoring gives a point anchor with offsetMin zero, so the line that
                // sets offsetMax below sets the size directly.
                SetElementAnchor(LocalAnchor.BottomLeft, uiElement.gameObject);
                // The local position is saved and restored around the size change, so the pivot
                // stays where it was while the rect grows or shrinks.
                Vector2 lpos = uiElement.localPosition;
                uiElement.localPosition = lpos;
                uiElement.offsetMax = new Vector2(newWidth, newHeight);
                uiElement.localPosition = lpos;
            }
            else
            {

                // Every other combination of time, delay or end effect goes to a DynamicResize
                // component, which is reused when the element already has one.
                var script = uiElement.GetComponent<DynamicResize>();

                if (script == null)
                {
                    script = uiElement.gameObject.AddComponent<DynamicResize>();
                }

                // The resize is passed as a change, not a target. Example: current width 200 and
                // newWidth 300 give +100, and current height 150 and newHeight 100 give -50.
                script.StartResize(time, newWidth - uiElement.rect.width, newHeight - uiElement.rect.height, endEffect, callback, delay);
            }
        }

        /// <summary>
        /// Resizes an UI element parent and all of its children absolutely.
        /// </summary>
        /// <param name="uiParent">UI parent.</param>
        /// <param name="newWidth">New width.</param>
        /// <param name="newHeight">New height.</param>
        public static void ResizeUIParentAbsolute(RectTransform uiParent, int newWidth, int newHeight, float delay = 0)
        {
            if (uiParent == null)
            {
                Debug.LogWarning("UI parent is null");
                return;
            }

            // childCount is read once. The resize calls below do not add or remove children, so
            // the indices stay valid across both loops.
            int childCount = uiParent.childCount;

            // One entry per child: x and y hold the local position, z the height and w the width.
            // Children without a RectTransform keep an all-zero entry and are skipped again in the
            // second loop.
            Vector4[] initUIData = new Vector4[childCount];

            //resize other UI elements
            for (int i = 0; i < childCount; i++)
            {
                RectTransform uiChild = uiParent.GetChild(i).GetComponent<RectTransform>();

                if (uiChild == null)
                    continue;

                // Sizes are truncated to int because ResizeUIElementAbsolute takes int sizes.
                // Example: a width of 120.7 is stored as 120.
                initUIData[i].w = (int)uiChild.rect.width;
                initUIData[i].z = (int)uiChild.rect.height;
                initUIData[i].x = uiChild.localPosition.x;
                initUIData[i].y = uiChild.localPosition.y;
            }

            // The parent is resized with time 0. With delay 0 this resizes at once. A positive
            // delay sends it to DynamicResize.
            ResizeUIElementAbsolute(uiParent, newWidth, newHeight, 0f, EffectEndType.None, null, delay);

            // Each child is set back to its recorded size and position, so it keeps its size
            // rather than following the parent's new rect through its anchors.
            for (int i = 0; i < childCount; i++)
            {
                RectTransform uiChild = uiParent.GetChild(i).GetComponent<RectTransform>();

                if (uiChild == null)
                    continue;

                // With a delay, each child goes through DynamicResize. The Callback end effect
                // runs the lambda, which puts the recorded position back.
                if (delay > 0)
                {
                    // A copy of the loop counter, because a lambda inside a for loop captures the
                    // variable itself, which changes before the callback runs. uiChild is declared
                    // inside the loop body, so each lambda gets its own.
                    int index = i;
                    ResizeUIElementAbsolute(uiChild, (int)initUIData[i].w, (int)initUIData[i].z, 0f, EffectEndType.Callback, () =>
                    {
                        uiChild.localPosition = new Vector3(initUIData[index].x, initUIData[index].y, uiChild.localPosition.z);
                    }, delay);
                }
                else
                {
                    // Without a delay, the child is resized at once, and its position is restored
                    // right after, because the BottomLeft re-anchoring inside the resize can shift
                    // it.
                    ResizeUIElementAbsolute(uiChild, (int)initUIData[i].w, (int)initUIData[i].z);
                    uiChild.localPosition = new Vector3(initUIData[i].x, initUIData[i].y, uiChild.localPosition.z);
                }
            }
        }

        /// <summary>
        /// Starts a text effect that presents a given text letter by letter.
        /// </summary>
        /// <param name="uiElement">UI element.</param>
        /// <param name="text">Target text.</param>
        /// <param name="time">Time.</param>
        /// <param name="delay">Delay time.</param>
        /// <param name="endEffectType">End effect type.</param>
        /// <param name="callback">Callback method.</param>
        public static TextAppearEffect StartTextAppearEffect(RectTransform uiElement, string text, float time, float delay = 0f, EffectEndType endEffectType = EffectEndType.None, Action callback = null)
        {
            if (uiElement == null)
                return null;

            TextAppearEffect effect = null;

            // Reuses an existing TextAppearEffect on the element, or adds one.
            if (uiElement.gameObject.GetComponent<TextAppearEffect>() == null)
            {
                effect = uiElement.gameObject.AddComponent<TextAppearEffect>();
            }
            else
            {
                effect = uiElement.gameObject.GetComponent<TextAppearEffect>();
            }

            // Arguments are passed in this method's own order: text, time, delay, end type,
            // callback.
            effect.StartTextAppear(text, time, delay, endEffectType, callback);
            return effect;
        }
        #endregion

        #region UI Grayscale
        
        /// <summary>
		/// Gets the GrayScale material.
		/// </summary>
		/// <value>The gray scale material.</value>
		public static Material GrayScaleMaterial
        {
            get
            {
                // Unity's equality check is also true for a destroyed material, so a destroyed
                // cache is created again on the next read.
                if (_grayScaleMaterial == null)
                {
                    // The material is built from the shader named "UI/UI Grayscale", looked up by
                    // name at runtime.
                    _grayScaleMaterial = new Material(Shader.Find("UI/UI Grayscale"));
                }
                return _grayScaleMaterial;
            }
        }

        /// <summary>
        /// Gets the GrayScale font material.
        /// </summary>
        /// <value>The gray scale font material.</value>
        public static Material GrayScaleFontMaterial
        {
            get
            {
                if (_grayScaleFontMaterial == null)
                {
                    // Text uses a separate shader, "UI/UI Grayscale Font", so fonts are rendered
                    // through their own material.
                    _grayScaleFontMaterial = new Material(Shader.Find("UI/UI Grayscale Font"));
                }
                return _grayScaleFontMaterial;
            }
        }

        /// <summary>
        /// Makes an UI element GrayScale.
        /// </summary>
        /// <param name="uiGameObject">User interface game object.</param>
        /// <param name="applyToChildren">If set to <c>true</c> apply to children.</param>
        public static void MakeGrayScale(GameObject uiGameObject, bool applyToChildren = true)
        {
            // Images and raw images get the image material, and texts get the font material.
            SetMaterial(uiGameObject, GrayScaleMaterial, GrayScaleFontMaterial, applyToChildren);
        }

        /// <summary>
        /// Removes the GrayScale.
        /// </summary>
        /// <param name="uiGameObject">User interface game object.</param>
        /// <param name="applyToChildren">If set to <c>true</c> apply to children.</param>
        public static void RemoveGrayscale(GameObject uiGameObject, bool applyToChildren = true)
        {
            // Passing null clears the custom material, so each Graphic goes back to its default
            // material.
            SetMaterial(uiGameObject, null, null, applyToChildren);
        }

        /// <summary>
        /// Sets the material.
        /// </summary>
        /// <param name="uiGameObject">User interface game object.</param>
        /// <param name="materialImage">Material image.</param>
        /// <param name="materialText">Material text.</param>
        /// <param name="includeChildren">If set to <c>true</c> include children.</param>
        private static void SetMaterial(GameObject uiGameObject, Material materialImage, Material materialText, bool includeChildren)
        {
            // The object's own components are handled first. The children pass below can visit
            // them again, because GetComponentsInChildren includes the object itself.
            Image img = uiGameObject.GetComponent<Image>();
            if (img != null)
            {
                img.material = materialImage;
            }

            RawImage rawImg = uiGameObject.GetComponent<RawImage>();
            if (rawImg != null)
            {
                rawImg.material = materialImage;
            }

            // GetComponent returns a single component, so only the first Outline and the first
            // Shadow on the object are toggled.
            Text txt = uiGameObject.GetComponent<Text>();
            if (txt != null)
            {
                txt.material = materialText;

                Outline outline = uiGameObject.GetComponent<Outline>();
                // Outline derives from Shadow in Unity UI, so this lookup can return the same
                // Outline component. Both assignments then write the same value.
                Shadow shadow = uiGameObject.GetComponent<Shadow>();
                if (outline != null)
                {
                    // Outline and Shadow are turned off while the text is gray and turned on when
                    // the material is cleared, whatever their state was before.
                    outline.enabled = materialText == null;
                }
                if (shadow != null)
                {
                    shadow.enabled = materialText == null;
                }
            }

            // When children are excluded, only the object's own components change.
            if (!includeChildren)
                return;

            // Passing true also includes components on inactive children, so they are already gray
            // when they are later enabled.
            Image[] imgs = uiGameObject.GetComponentsInChildren<Image>(true);
            int imgLength = imgs.Length;

            if (imgs != null && imgLength > 0)
            {
                for (int i = 0; i < imgLength; i++)
                {
                    imgs[i].material = materialImage;
                }
            }

            RawImage[] rawImgs = uiGameObject.GetComponentsInChildren<RawImage>(true);
            int rawImgLength = rawImgs.Length;

            if (rawImgs != null && rawImgLength > 0)
            {
                for (int i = 0; i < rawImgLength; i++)
                {
                    rawImgs[i].material = materialImage;
                }
            }

            // Each Text found, at any depth, gets the font material, and its first Outline and
            // Shadow are toggled the same way as on the root object.
            Text[] txts = uiGameObject.GetComponentsInChildren<Text>(true);
            int txtLength = txts.Length;

            if (txts != null && txtLength > 0)
            {
                for (int i = 0; i < txtLength; i++)
                {
                    txts[i].material = materialText;

                    Outline outline = txts[i].GetComponent<Outline>();
                    Shadow shadow = txts[i].GetComponent<Shadow>();
                    if (outline != null)
                    {
                        outline.enabled = materialText == null;
                    }
                    if (shadow != null)
                    {
                        shadow.enabled = materialText == null;
                    }
                }
            }
        }
        #endregion
        #endregion
    }
}
