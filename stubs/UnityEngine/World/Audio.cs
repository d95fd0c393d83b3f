// Stand-in for UnityEngine audio: AudioSource, AudioClip, AudioListener and UnityEngine.Audio.AudioMixerSnapshot; they hold state and play nothing.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
            => new AudioClip { name = name, length = frequency > 0 ? (float)lengthSamples / frequency : 0f };
    }

    /// <summary>Plays for the clip's length in real time, or until stopped.</summary>
    public class AudioSource : Behaviour
    {
        float m_Start = float.NegativeInfinity, m_End = float.NegativeInfinity;

        public AudioClip clip { get; set; }

        public bool isPlaying => Time.unscaledTime >= m_Start && Time.unscaledTime < m_End;

        public void Play() => PlayDelayed(0f);

        public void PlayDelayed(float delay)
        {
            if (clip == null) { Stop(); return; }
            m_Start = Time.unscaledTime + delay;
            m_End = m_Start + Mathf.Max(clip.length, 0.0001f);
        }

        public void Stop() => m_Start = m_End = float.NegativeInfinity;

        // Called by the loop (as for any Behaviour): a source turned off or deactivated stops.
        void OnDisable() => Stop();
    }

    public static class AudioListener
    {
        public static float volume { get; set; } = 1f;
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixerSnapshot : Object
    {
        /// <summary>The snapshot last transitioned to (what the mixer would sound like).</summary>
        internal static AudioMixerSnapshot current;

        public void TransitionTo(float timeToReach) => current = this;
    }
}
