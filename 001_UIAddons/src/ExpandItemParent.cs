/*
 * Keeps the direct children of a vertical list in place when one of them grows or shrinks.
 * RefreshChilds records every child RectTransform in order and notes which carry an ExpandingItem.
 * MoveChilds shifts all children listed after a given one by a height, sliding them through
 * UITools or setting positions at once, and then resizes an optional parent by the same amount.
 * The list is only rebuilt by RefreshChilds, so it has to run again after the children change.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

namespace UIAddons
{
    [RequireComponent (typeof(RectTransform))]
    [AddComponentMenu ("UI/UI Addons/Expanding Item Parent", 5)]

    public class ExpandItemParent : MonoBehaviour
    {

        public RectTransform resizeableParent;
        public bool isUsingSlide = true;
        public float slideItemTime = .15f;
        public List<RectTransform> childs;
        public List<ExpandingItem> allExpandingItems;

        /// <summary>
        /// Counted here from the children's isExpanded flags and kept up afterwards by the items
        /// themselves.
        /// </summary>
        public int expandedItems;
        // Use this for initialization
        void Awake ()
        {
            RefreshChilds ();
        }

        public void RefreshChilds ()
        {

            expandedItems = 0;
            RectTransform tempRect;
            childs = new List<RectTransform> ();
            allExpandingItems = new List<ExpandingItem> ();
            int childCount = transform.childCount;
            for (int i = 0; i < childCount; i++) {
                tempRect = transform.GetChild (i).GetComponent<RectTransform> ();
                if (tempRect == null) {
                    continue;
                }
                childs.Add (tempRect);
                if (tempRect.GetComponent<ExpandingItem> () != null) {
                    if (tempRect.GetComponent<ExpandingItem> ().isExpanded) {

                        expandedItems++;
                    }
                    allExpandingItems.Add (tempRect.GetComponent<ExpandingItem> ());
                }
            }
        }


        public void MoveChilds (int moveType, RectTransform openingRect, float increment, System.Action callbackAtEnd = null)
        {
            if (!childs.Contains (openingRect)) {
                return;
            }
            // Only children after the opening one move. If it is the last child, nothing moves and
            // callbackAtEnd never runs.
            int index = childs.IndexOf (openingRect) + 1;

            // moveType 1 gives koef -1: with increment 80, each later child's y drops by 80 and
            // the parent grows by 80. Any other value moves them up and shrinks the parent.
            int koef = moveType == 1 ? -1 : 1;
            int length = childs.Count;
            for (int i = index; i < length; i++) {
                if (childs [i] == null) {
                    continue;
                }
                if (isUsingSlide) {
                    UITools.MoveUIElement (childs [i], new Vector2 (childs [i].anchoredPosition.x, childs [i].anchoredPosition.y + koef * increment), slideItemTime, callbackAtEnd, false, 0f, false);
                    // Only the first moved child's slide carries the callback, so it runs once.
                    callbackAtEnd = null;
                } else {
                    childs [i].anchoredPosition = new Vector2 (childs [i].anchoredPosition.x, childs [i].anchoredPosition.y + koef * increment);
                    if (callbackAtEnd != null) {
                        callbackAtEnd ();
                        // Run once, by the first moved child, as when sliding.
                        callbackAtEnd = null;
                    }
                }
            }
            if (resizeableParent != null) {
                UITools.ResizeUIParentAbsolute (resizeableParent, (int)resizeableParent.rect.width, (int)(resizeableParent.rect.height + (-koef) * increment), 0);
            }

        }
    }
}
