// Stand-in for UnityEngine.AudioClip (Unity engine); written for this project, no Unity code.
namespace UnityEngine
{
    public enum AudioDataLoadState { Unloaded = 0, Loading = 1, Loaded = 2, Failed = 3 }

    public sealed class AudioClip : Object
    {
        float[] m_Data = new float[0];
        int m_Channels = 1, m_Frequency = 44100, m_Samples;

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, m_Samples = lengthSamples, m_Channels = channels, m_Frequency = frequency, m_Data = new float[lengthSamples * channels] };
        }
        public float length { get { return m_Frequency > 0 ? (float)m_Samples / m_Frequency : 0f; } }
        public int samples { get { return m_Samples; } }
        public int channels { get { return m_Channels; } }
        public int frequency { get { return m_Frequency; } }
        public AudioDataLoadState loadState { get { return AudioDataLoadState.Loaded; } }
        public bool LoadAudioData() { return true; }
        public bool UnloadAudioData() { return true; }
        /// <summary>
        /// Reading and writing here stop at the clip's end, while Unity wraps a read that runs past
        /// the end round to the clip's start.
        /// </summary>
        public bool GetData(float[] data, int offsetSamples) { for (int i = 0; i < data.Length && offsetSamples + i < m_Data.Length; i++) data[i] = m_Data[offsetSamples + i]; return true; }
        public bool SetData(float[] data, int offsetSamples) { for (int i = 0; i < data.Length && offsetSamples + i < m_Data.Length; i++) m_Data[offsetSamples + i] = data[i]; return true; }
    }
}
