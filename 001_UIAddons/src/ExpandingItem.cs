/*
 * Expands and folds a list item whose own RectTransform acts as a mask over its first child, the
 * content. InitExpandData measures how far the mask's lower anchor and the content's bottom offset
 * must travel. The button switches between OnStartExpanding and OnStartFolding, which either let
 * FixedUpdate step both values each fixed tick until time runs out or jump straight to the end
 * state. With hasNeighbours, the item uses or adds an ExpandItemParent on its parent to push the
 * following siblings; otherwise it resizes resizeableParent itself.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

namespace UIAddons
{
    [RequireComponent (typeof(RectTransform))]
    [AddComponentMenu ("UI/UI Addons/Expanding Item", 4)]
    public class ExpandingItem : MonoBehaviour
    {

        public bool isExpanded = false;
        public System.Action onFoldEndAction;
        public System.Action onExpandEndAction;
        public Button expandButton;
        public float time;
        public bool isUsingSlide = true;
        public bool hasNeighbours = false;
        public RectTransform resizeableParent;
        [HideInInspector]
        public RectTransform maskRect;
        [HideInInspector]
        public RectTransform itemRect;

        bool isExpanding = false, isFolding = false;
        /// <summary>
        /// time counts down during a slide, so transitionTime keeps the configured duration and
        /// restores time at each end.
        /// </summary>
        float foldKoef, maskStep, itemStep, maskDistance, itemDistance, relativeSizeMask, foldMaskTarget, foldItemTarget, transitionTime;
        ExpandItemParent expandParent;
        Vector2 maskRectAnchorMinInitial;

        #region init
        // Use this for initialization
        void Awake ()
        {
            InitExpandData ();

        }

        // Use this for initialization
        void Start ()
        {
            //Look for expand parent
            if (hasNeighbours && transform.parent != null && transform.parent.GetComponent<ExpandItemParent> () == null) {
                // The new parent lists its children at once, so this item is found when MoveChilds
                // looks it up.
                expandParent = transform.parent.gameObject.AddComponent<ExpandItemParent> ();
                expandParent.RefreshChilds ();
            } else {
                expandParent = transform.parent.GetComponent<ExpandItemParent> ();
            }
            //Resize parent is controlled by expand parent
            if (expandParent != null && resizeableParent != null) {
                // With an ExpandItemParent present, the end methods never resize the container;
                // only MoveChilds resizes the parent's own resizeableParent.
                resizeableParent = null;
            }

            //Need a button with on click event at least to react any way.
            if (expandButton == null) {
                // Without a button, no click listener is bound and the data is not measured a
                // second time.
                return;
            }

            //Bind the expand on click to button
            expandButton.onClick.AddListener (OnStartExpanding);
            InitExpandData ();
        }

        #endregion

        #region tick
        void FixedUpdate ()
        {


            if (isExpanding) {
                // Expanding lowers anchorMin.y by maskStep and moves the content's bottom offset
                // by itemStep each tick; folding reverses both.
                maskRect.anchorMin -= new Vector2 (0, maskStep);
                itemRect.offsetMin += new Vector2 (0, itemStep);
                time -= Time.fixedDeltaTime;
                if (time <= 0f) {
                    EndOfExpanding ();
                }
            }
            if (isFolding) {
                maskRect.anchorMin += new Vector2 (0, maskStep);
                itemRect.offsetMin += new Vector2 (0, -itemStep);
                time -= Time.fixedDeltaTime;
                if (time <= 0f) {
                    EndOfFolding ();
                }
            }

        }
        #endregion

        #region expand-fold


        /// <summary>
        /// Starts the expanding routine or ends it at once if slide is not used.
        /// This function is binded to the expandButton or can be called via scripting.
        /// </summary>
        void OnStartExpanding ()
        {
            if (expandParent != null) {
                isUsingSlide = expandParent.isUsingSlide;
            }

            //If using institie expansion
            if (isUsingSlide) {
                isExpanding = true;
                expandButton.interactable = false;

            } else {
                EndOfExpanding ();
            }
            //Move down expaning item's neighbours.
            if (hasNeighbours && expandParent != null) {
                expandParent.slideItemTime = transitionTime;
                // Followers slide by the content distance over the same duration. With neighbours,
                // the parent, not EndOfExpanding, hands onExpandEndAction to the first moved
                // sibling.
                expandParent.MoveChilds (1, maskRect, itemDistance, onExpandEndAction);
            }
        }

        /// <summary>
        /// Inits the expand data.
        /// </summary>
        public void InitExpandData ()
        {
            maskRect = GetComponent<RectTransform> ();
            // A zero sizeDelta makes the rect follow its anchors exactly, so changing anchorMin
            // alone resizes it.
            maskRect.sizeDelta = Vector2.zero;
            maskRectAnchorMinInitial = maskRect.anchorMin;

            if (itemRect == null) {
                itemRect = transform.GetChild (0).GetComponent<RectTransform> ();
            }
            //Folding radio
            foldKoef = itemRect.rect.height / maskRect.rect.height;
            //current relative cordinates;
            relativeSizeMask = (maskRect.anchorMax - maskRect.anchorMin).y;
            //Target mask point
            maskDistance = relativeSizeMask * foldKoef - relativeSizeMask;
            //Each frame mask jump
            maskStep = (Time.fixedDeltaTime * maskDistance / time);
            //item distance
            itemDistance = Mathf.Abs (itemRect.offsetMin.y);
            //Each frame item jump
            itemStep = (Time.fixedDeltaTime * (itemDistance / time));
            //Cache fold target
            foldMaskTarget = maskRect.anchorMin.y;
            // These values are where EndOfFolding snaps back to. They are read from the current
            // layout each time this runs, so it has to run while the item is folded.
            foldItemTarget = itemRect.offsetMin.y;

            transitionTime = time;

        }

        void OnStartFolding ()
        {
            if (expandParent != null) {
                isUsingSlide = expandParent.isUsingSlide;
            }
            //Use folding effect
            if (isUsingSlide) {

                isFolding = true;
                expandButton.interactable = false;
            } else {
                EndOfFolding ();
            }

            if (hasNeighbours && expandParent != null) {
                expandParent.slideItemTime = transitionTime;
                expandParent.MoveChilds (2, maskRect, itemDistance, onFoldEndAction);
            }
        }

        void EndOfExpanding ()
        {
            // Snapping to exact values ends on the expanded layout however many ticks ran.
            itemRect.offsetMin = new Vector2 (itemRect.offsetMin.x, 0);
            maskRect.anchorMin = maskRectAnchorMinInitial - new Vector2 (0, maskDistance);
            isExpanding = false;

            expandButton.interactable = true;
            // Removing script-added listeners and binding OnStartFolding turns the same button
            // into a fold button; any other listener added from code to this button is dropped
            // too.
            expandButton.onClick.RemoveAllListeners ();
            expandButton.onClick.AddListener (OnStartFolding);
            time = transitionTime;


            // With neighbours, this action goes through MoveChilds instead, so it runs once.
            if (!hasNeighbours && onExpandEndAction != null) {

                onExpandEndAction ();
            }
            //Resize if we don't have an expand parent
            if (!hasNeighbours && resizeableParent != null) {
                UITools.ResizeUIParentAbsolute (resizeableParent, (int)resizeableParent.rect.width, (int)(resizeableParent.rect.height + itemDistance), 0);
            }
            isExpanded = true;
            if (expandParent != null) {
                expandParent.expandedItems++;
            }
        }

        void EndOfFolding ()
        {

            maskRect.anchorMin = new Vector2 (maskRect.anchorMin.x, foldMaskTarget);
            itemRect.offsetMin = new Vector2 (itemRect.offsetMin.x, foldItemTarget);
            isFolding = false;
            expandButton.interactable = true;
            expandButton.onClick.RemoveAllListeners ();
            expandButton.onClick.AddListener (OnStartExpanding);
            time = transitionTime;

            if (!hasNeighbours && onFoldEndAction != null) {
                onFoldEndAction ();
            }
            if (!hasNeighbours && resizeableParent != null) {
                UITools.ResizeUIParentAbsolute (resizeableParent, (int)resizeableParent.rect.width, (int)(resizeableParent.rect.height - itemDistance), 0);
            }
            isExpanded = false;
            if (expandParent != null) {
                expandParent.expandedItems--;
            }
        }

        #endregion
    }
}
