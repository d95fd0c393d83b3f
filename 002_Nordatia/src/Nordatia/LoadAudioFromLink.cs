using System.Collections;
using UnityEngine;
using TMPro;

namespace Nordatia
{
    public class LoadAudioFromLink : MonoBehaviour
    {
        public TMP_InputField getLinkText;
        public TextMeshProUGUI statusTxt;
        public static AudioClip musicTrack;

        string filePath;

        public void DOwnloadMusic()
        {
            statusTxt.text = "Downloading";
            StartCoroutine(Example());
        }
        /// <summary>
        /// Only text containing "://" is requested; anything else shows "Not working".
        /// </summary>
        IEnumerator Example()
        {
            filePath = getLinkText.text;
            if (filePath.Contains("://"))
            {
                WWW www = new WWW(filePath);
                while (!www.isDone)
                    yield return 0;
                statusTxt.text = "Loaded";
                // false asks for a 2D clip; the static field keeps it after this object is gone.
                musicTrack = www.GetAudioClip(false);
                
            }
            else
            {
                statusTxt.text = "Not working";
            }
        }
    }
}
