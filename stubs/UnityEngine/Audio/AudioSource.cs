// Stand-in for UnityEngine.AudioSource (Unity engine); written for this project, no Unity code.
// Plays nothing: isPlaying is true from Play until the clip's length has passed on simulated time (always, if looping).
namespace UnityEngine
{
    public enum AudioRolloffMode { Logarithmic = 0, Linear = 1, Custom = 2 }

    public sealed class AudioSource : Behaviour
    {
        float m_Volume = 1f, m_Pitch = 1f, m_StartTime;
        bool m_Playing, m_Paused;
        float m_PausedAt;

        public AudioClip clip { get; set; }
        public float volume { get { return m_Volume; } set { m_Volume = Mathf.Clamp01(value); } }
        public float pitch { get { return m_Pitch; } set { m_Pitch = value; } }
        public bool loop { get; set; }
        public bool mute { get; set; }
        public bool playOnAwake { get; set; } = true;
        public float spatialBlend { get; set; }
        public int priority { get; set; } = 128;
        public float minDistance { get; set; } = 1f;
        public float maxDistance { get; set; } = 500f;
        public AudioRolloffMode rolloffMode { get; set; }
        public bool ignoreListenerPause { get; set; }
        public bool bypassEffects { get; set; }

        float Elapsed { get { return (m_Paused ? m_PausedAt : Time.time) - m_StartTime; } }
        public bool isPlaying
        {
            get
            {
                if (!m_Playing || m_Paused || clip == null) return false;
                if (loop) return true;
                if (Elapsed * Mathf.Abs(m_Pitch) >= clip.length) m_Playing = false;
                return m_Playing;
            }
        }
        public float time
        {
            get { if (!m_Playing || clip == null) return 0f; float t = Elapsed * Mathf.Abs(m_Pitch); return loop && clip.length > 0f ? t % clip.length : Mathf.Min(t, clip.length); }
            set { m_StartTime = (m_Paused ? m_PausedAt : Time.time) - value; }
        }

        public void Play() { m_Playing = clip != null; m_Paused = false; m_StartTime = Time.time; }
        /// <summary>
        /// The delay in samples is ignored and playback starts at once; in Unity it postpones the
        /// start.
        /// </summary>
        public void Play(ulong delay) { Play(); }
        public void PlayDelayed(float delay) { Play(); m_StartTime += delay; }
        /// <summary>
        /// One-shot plays do nothing here and leave isPlaying untouched; Unity plays the clip once
        /// through this source.
        /// </summary>
        public void PlayOneShot(AudioClip clip) { }
        public void PlayOneShot(AudioClip clip, float volumeScale) { }
        public void Stop() { m_Playing = false; m_Paused = false; }
        public void Pause() { if (m_Playing && !m_Paused) { m_Paused = true; m_PausedAt = Time.time; } }
        public void UnPause() { if (m_Paused) { m_StartTime += Time.time - m_PausedAt; m_Paused = false; } }
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { }
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume) { }
    }
}
