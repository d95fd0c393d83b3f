using UnityEngine;
using UnityEngine.Audio;

namespace Nordatia
{
    /// <summary>
    /// Menu music: a quieter mixer snapshot while a dialog is open, and the sound setting
    /// ("OverallVolume" 1 means sound off).
    /// </summary>
    public class MainmenuMusic : MonoBehaviour
    {
        public static MainmenuMusic mainmenuMusic;
        public AudioMixerSnapshot normalSnap;
        public AudioMixerSnapshot dialogsSnap;

        void Awake()
        {
            mainmenuMusic = this;
        }

        void Start()
        {
            AudioListener.volume = SaveDataController.GetPlayPrefValue(PlayerPrefStorage.OverallVolume, 0) == 1 ? 0f : 1f;
        }

        public void TransToDialogsSNap(bool isDialogOpen)
        {
            (isDialogOpen ? dialogsSnap : normalSnap).TransitionTo(0.5f);
        }

        /// <summary>
        /// Settings sound button: true turns sound on.
        /// </summary>
        public void SetSound(bool isOn)
        {
            SaveDataController.SetPlayerPrefValue(PlayerPrefStorage.OverallVolume, isOn ? 0 : 1);
            AudioListener.volume = isOn ? 1f : 0f;
        }
    }
}
