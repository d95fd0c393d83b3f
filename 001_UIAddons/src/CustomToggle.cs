/*
 * Shows one of two child objects to match a Toggle's state. offState defaults to child 0 and
 * onState to child 1. A listener on the toggle's value change activates the matching object and
 * deactivates the other. Awake only wires this up, so the display first changes on a value change.
 */
using UnityEngine;
using UnityEngine.UI;

namespace UIAddons
{
    [RequireComponent (typeof(Toggle))]
    [RequireComponent (typeof(RectTransform))]
    [AddComponentMenu ("UI/UI Addons/Custom Toggle", 3)]
    public class CustomToggle : MonoBehaviour
    {
        public GameObject offState;
        public GameObject onState;
        public Toggle parentToggle;

        void Awake ()
        {
            InitStates ();
        }

        public void OnValueChanged (bool newValue)
        {
            if (parentToggle == null || offState == null || onState == null) {
                InitStates ();
            }

            // The argument is ignored; the current isOn of parentToggle decides which object is
            // shown.
            if (parentToggle.isOn) {
                offState.gameObject.SetActive (false);
                onState.gameObject.SetActive (true);
            } else {
                offState.gameObject.SetActive (true);
                onState.gameObject.SetActive (false);
            }

        }

        void InitStates ()
        {

            //Get Toggle Component
            if (parentToggle == null) {
                parentToggle = GetComponent<Toggle> ();
            }

            //Connect the value changed event
            parentToggle.onValueChanged.AddListener (OnValueChanged);

            //Connect on/off gameobjects
            if (offState == null) {
                offState = transform.GetChild (0).gameObject;
            }

            if (onState == null) {
                onState = transform.GetChild (1).gameObject;
            }
        }
    }
}
