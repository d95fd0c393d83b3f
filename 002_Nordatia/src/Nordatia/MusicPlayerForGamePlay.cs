using UnityEngine;

namespace Nordatia
{
    /// <summary>
    /// Plays the transformer's sound effects on one AudioSource (PlayerController.musicFOrGamePlay).
    /// </summary>
    public class MusicPlayerForGamePlay : MonoBehaviour
    {
        public AudioSource sfxSource;
        public AudioClip transformerPowerUpClip;
        public AudioClip transformerCrashClip;
        /// <summary>
        /// The flight ending without a crash.
        /// </summary>
        public AudioClip transformerExitClip;
        /// <summary>
        /// The vehicle changing back at the start of Finish.
        /// </summary>
        public AudioClip transformBackClip;

        public void TransformerPowerUpSFX()
        {
            PlayClip(transformerPowerUpClip);
        }

        public void TransformerCrash()
        {
            // KTM and bull crashes repeat every frame of contact: one line per crash.
            if (sfxSource == null || sfxSource.clip != transformerCrashClip || !sfxSource.isPlaying)
            {
                Debug.Log("Transformer crashed");
            }
            PlayClip(transformerCrashClip);
        }

        public void trnasfXit()
        {
            PlayClip(transformerExitClip);
        }

        public void TransformExit()
        {
            PlayClip(transformBackClip);
        }

        /// <summary>
        /// A new effect cuts off the one still playing.
        /// </summary>
        void PlayClip(AudioClip clip)
        {
            if (sfxSource == null)
            {
                return;
            }
            if (sfxSource.isPlaying)
            {
                sfxSource.Stop();
            }
            sfxSource.clip = clip;
            sfxSource.Play();
        }
    }
}
