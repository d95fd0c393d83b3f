/*
 * Tints a sprite-based level button: Awake caches the SpriteRenderer and a grey pressed colour,
 * and Start registers pointer listeners on the object's EventTrigger. Those listeners call
 * ButtonDown(false), which puts the sprite back to opaque white and raises isGoBack.
 * ButtonDown(true) applies the grey tint instead. When enabled with toPlaybtnAnim set, the button
 * also asks the parent ButtonBehaviour to play its play-button animation.
 */
using MovementEffects;
using System.Collections.Generic;
using UnityEngine; 
using UnityEngine.EventSystems;

namespace Nordatia
{
    [RequireComponent(typeof(SpriteRenderer))]
    public class LevelButton_Features : MonoBehaviour
    {
        public Animator myAniamtor;

        SpriteRenderer mySprite;

        /// <summary>
        /// Filled in Awake from the hex string, so it is black until then.
        /// </summary>
        Color btnDownClr = new Color();
        bool isGoBack;
        Color toGo = new Color(0f, 0f, 0f);

        CoroutineHandle fadeSprites;
        public ButtonBehaviour myButtonBehaviour;
        public bool toPlaybtnAnim;
        public bool isLockImage;

        void Awake()
        {
            ColorUtility.TryParseHtmlString("#5C5C5CFF", out btnDownClr);
            mySprite = GetComponent<SpriteRenderer>();
        }

        [ContextMenu("get components")]
        public void getCOmps()
        {
            // Editor context-menu helper that looks up the ButtonBehaviour on this object or its
            // parents. OnEnable needs it whenever toPlaybtnAnim is set.
            myButtonBehaviour = GetComponentInParent<ButtonBehaviour>();
        }

        private void OnEnable()
        {
            // OnEnable runs before Start and again on every re-enable, so the animation plays each
            // time the button appears. If myButtonBehaviour is unassigned, this throws.
            if (toPlaybtnAnim)
                myButtonBehaviour.PlayPlayButonAnim();
        }

        void Start()
        {
            // Requires an EventTrigger on the same GameObject, since GetComponent returns null
            // otherwise. Start runs once, so each entry is added a single time.
            EventTrigger trigger = GetComponent<EventTrigger>();
            EventTrigger.Entry entry = new EventTrigger.Entry();
            entry.eventID = EventTriggerType.PointerClick;
            entry.callback.AddListener((data) => { OnClickData((PointerEventData)data); });
            trigger.triggers.Add(entry);
            // Lock images also reset on pointer up, so releasing the press restores the colour
            // even when no click completes.
            if(isLockImage)
            {
                EventTrigger trigger1 = GetComponent<EventTrigger>();
                EventTrigger.Entry pointerUpEntry = new EventTrigger.Entry();
                pointerUpEntry.eventID = EventTriggerType.PointerUp;
                pointerUpEntry.callback.AddListener((data) => { OnPointerUpx((PointerEventData)data); });
                trigger.triggers.Add(pointerUpEntry);
            }

            
        }

        public void  OnClickData(PointerEventData data)
        {
            ButtonDown(false);
        }

        public void OnPointerUpx(PointerEventData data)
        {
            ButtonDown(false) ;
        }


        /// <summary>
        /// Passing true tints the sprite grey. Passing false restores full white and sets isGoBack.
        /// </summary>
        public void ButtonDown(bool isTrue)
        {
            if(!isTrue)
            {
                mySprite.color = new Color(1f, 1f, 1f);
                isGoBack = true;
            }
            else
            {
                mySprite.color = btnDownClr;
            }
        }

        IEnumerator<float> FadeDownCoro()
        {
            float duration = 0.1f;
            float elpsedTime = 0f;
            float currentTime = 0f;
            Color currentCOlor = mySprite.color;
            while (currentTime != 1f)
            {
                currentTime = elpsedTime / duration;
                mySprite.color = Color.Lerp(currentCOlor, toGo, currentTime);
                elpsedTime += Time.deltaTime;
                if (elpsedTime > duration)
                    elpsedTime = duration ;
                yield return 0;
            }

            while(!isGoBack)
            {
                yield return 0;
            }
            mySprite.color = new Color(mySprite.color.r, mySprite.color.g,mySprite.color.b, 1f);
            isGoBack = false;
            yield return 0;
        }

        private void OnDisable()
        {
        }
    }
}
