using UnityEngine;

namespace Nordatia
{
    public class StarsSOund : MonoBehaviour
    {
        public AudioSource myAudioSource;
        public AudioClip stars1Audio;

        public static StarsSOund starsSound;

        void Awake()
        {
            // The last instance to wake overwrites the static reference.
            starsSound = this;

        }

        // Use this for initialization
        void Start()
        {

        }

        public void Stars1PlayAudio()
        {
            // Plays whatever clip myAudioSource holds, 0.2 seconds late.
            myAudioSource.PlayDelayed(0.2f);
        }

        public void Stars2PlayAudio()
        {
        }

        public void Stars3PlayAudio()
        {
        }

    }
}
