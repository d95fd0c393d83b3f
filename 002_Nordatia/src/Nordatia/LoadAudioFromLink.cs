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
            StartCoroutine(DownloadMusicClip());
        }
        /// <summary>
        /// Only text containing "://" is requested; anything else shows "Not working", and so do a failed request and
        /// data that is no audio clip (the music track stays).
        /// </summary>
        IEnumerator DownloadMusicClip()
        {
            filePath = getLinkText.text;
            if (filePath.Contains("://"))
            {
                WWW www = new WWW(filePath);
                while (!www.isDone)
                    yield return 0;
                // false asks for a 2D clip; the static field keeps it after this object is gone.
                AudioClip clip = string.IsNullOrEmpty(www.error) ? www.GetAudioClip(false) : null;
                www.Dispose();
                if (clip != null)
                {
                    statusTxt.text = "Loaded";
                    musicTrack = clip;
                }
                else
                {
                    statusTxt.text = "Not working";
                }
                
            }
            else
            {
                statusTxt.text = "Not working";
            }
        }
    }
}
