using UnityEngine;

namespace Nordatia
{
    public class SoundOnOffUI : MonoBehaviour
    {

        public GameObject sound_off;
        public GameObject sound_on;

        void Start()
        {
            // A stored value of 1 shows the sound-off icon. 0, the default, or any other value
            // shows sound-on.
            if (SaveDataController.GetPlayPrefValue("OverallVolume", 0) == 1)
            {
                sound_off.SetActive(true);
                sound_on.SetActive(false);
            }
            else
            {
                sound_off.SetActive(false);
                sound_on.SetActive(true);
            }
        }
    }
}
