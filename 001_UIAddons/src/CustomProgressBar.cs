/*
 * Turns a Slider into a segmented bar. The first child of this object holds the piece Images. On
 * each value change, the leading pieces, in proportion to value over maxValue, get the active
 * color and the rest get the inactive one. Awake strips the slider's fill and handle and makes it
 * non-interactive, so only changes to the value made from script drive the bar. The pieces keep
 * their colors until the first change.
 */
using UnityEngine;
using UnityEngine.UI;

namespace UIAddons
{

    [RequireComponent (typeof(RectTransform))]
    [RequireComponent (typeof(Slider))]
    [AddComponentMenu ("UI/UI Addons/Custom Progress Bar", 2)]
    public class CustomProgressBar : MonoBehaviour
    {
        public Slider slider;
        Image[] pieces;
        Transform grid;
        int allProgressPieces;

        public Color acitveColor = new Color (1, 1, 1, 1);
        /// <summary>
        /// The components are given on a 0–255 scale and divided into the 0–1 range Color uses.
        /// </summary>
        public Color inAcitveColor = new Color (73, 106, 114, 255) / 255;

        void Awake ()
        {
            slider = GetComponent<Slider> ();
            if (slider == null) {
                Debug.LogWarning (string.Format ("UI game object {0} has no slider component attached.Custom progress bar won't work", name));
                return;
            }
            //Remove reference to fillrect
            slider.fillRect = null;
            slider.handleRect = null;
            slider.interactable = false;

            //Get reference to all pieces
            grid = transform.GetChild (0);
            allProgressPieces = grid.childCount;
            pieces = new Image[allProgressPieces];
            for (int i = 0; i < allProgressPieces; i++) {
                //child object must have an Image component on it
                pieces [i] = grid.GetChild (i).GetComponent<Image> ();
            }

            //Bind the value changed function to the slider's value 
            slider.onValueChanged.AddListener (UpdateProgress);
        }

        public void UpdateProgress (float newValue)
        {
            // newValue is not used; the count is read from the slider and truncated. With 10
            // pieces, value 3.7 and maxValue 10, pieces 0 to 2 light up.
            int currentProgres = (int)(allProgressPieces * (slider.value / slider.maxValue));
            for (int i = 0; i < allProgressPieces; i++) {
                pieces [i].color = i < currentProgres ? acitveColor : inAcitveColor;
            }
        }
    }
}
