// Stand-in for UnityEngine.Video.VideoPlayer (Unity engine); written for this project, no Unity code.
// Plays nothing: Prepare completes on the next frame, Play runs the clock on simulated time and raises loopPointReached at the end.
namespace UnityEngine.Video
{
    public enum VideoSource { VideoClip = 0, Url = 1 }
    public enum VideoRenderMode { CameraFarPlane = 0, CameraNearPlane = 1, RenderTexture = 2, MaterialOverride = 3, APIOnly = 4 }
    public enum VideoAudioOutputMode { None = 0, AudioSource = 1, Direct = 2, APIOnly = 3 }
    public enum VideoAspectRatio { NoScaling = 0, FitVertically = 1, FitHorizontally = 2, FitInside = 3, FitOutside = 4, Stretch = 5 }

    public sealed class VideoPlayer : Behaviour
    {
        public delegate void EventHandler(VideoPlayer source);
        public delegate void ErrorEventHandler(VideoPlayer source, string message);

        bool m_Playing, m_Paused, m_Prepared, m_Preparing;
        double m_Time;
        int m_LastFrame = -1;

        public VideoSource source { get; set; }
        public string url { get; set; }
        // a new clip stops the player and must be prepared again, as in Unity
        public VideoClip clip { get { return m_Clip; } set { if (value != m_Clip) Stop(); m_Clip = value; } }
        VideoClip m_Clip;
        public VideoRenderMode renderMode { get; set; }
        public RenderTexture targetTexture { get; set; }
        public Camera targetCamera { get; set; }
        public Renderer targetMaterialRenderer { get; set; }
        public string targetMaterialProperty { get; set; }
        public VideoAudioOutputMode audioOutputMode { get; set; }
        public VideoAspectRatio aspectRatio { get; set; }
        public bool playOnAwake { get; set; }
        public bool isLooping { get; set; }
        public bool waitForFirstFrame { get; set; }
        public bool skipOnDrop { get; set; }
        public float playbackSpeed { get; set; } = 1f;
        public Texture texture { get { return targetTexture; } }
        public bool isPlaying { get { return m_Playing && !m_Paused; } }
        public bool isPaused { get { return m_Paused; } }
        public bool isPrepared { get { return m_Prepared; } }
        /// <summary>
        /// Length comes only from clip, so a player reading a url has length 0 and never reaches
        /// loopPointReached; Unity takes the length from the url too.
        /// </summary>
        public double length { get { return clip != null ? clip.length : 0.0; } }
        public ulong frameCount { get { return clip != null ? clip.frameCount : 0; } }
        public float frameRate { get { return clip != null ? (float)clip.frameRate : 0f; } }
        public double time { get { return m_Time; } set { m_Time = value; } }
        public long frame { get { return (long)(time * (frameRate > 0 ? frameRate : 30f)); } set { m_Time = value / (double)(frameRate > 0 ? frameRate : 30f); } }

        /// <summary>
        /// Nothing here raises frameReady or errorReceived; Unity raises them for new frames when
        /// sendFrameReadyEvents is set and on playback errors.
        /// </summary>
        public event EventHandler prepareCompleted, started, loopPointReached, frameReady;
        public event ErrorEventHandler errorReceived;

        public void Prepare()
        {
            if (m_Prepared || m_Preparing) return;
            m_Preparing = true;
            m_LastFrame = Time.frameCount;
            EngineHost.FrameStarted += OnFrame;
        }
        public void Play()
        {
            if (!m_Prepared) Prepare();
            m_Playing = true; m_Paused = false;
            EngineHost.FrameStarted -= OnFrame;
            EngineHost.FrameStarted += OnFrame;
            m_LastFrame = Time.frameCount;
        }
        public void Pause() { if (m_Playing) m_Paused = true; }
        public void Stop()
        {
            m_Playing = false; m_Paused = false; m_Time = 0; m_Prepared = false; m_Preparing = false;
            EngineHost.FrameStarted -= OnFrame;
        }
        /// <summary>
        /// Always one track here; Unity reports the tracks found in the clip or url.
        /// </summary>
        public ushort audioTrackCount { get { return 1; } }
        /// <summary>
        /// trackIndex is ignored, so every track shares one AudioSource; Unity keeps one per track.
        /// </summary>
        public void SetTargetAudioSource(ushort trackIndex, AudioSource source) { m_AudioSource = source; }
        public AudioSource GetTargetAudioSource(ushort trackIndex) { return m_AudioSource; }
        AudioSource m_AudioSource;
        public void StepForward() { m_Time += 1.0 / (frameRate > 0 ? frameRate : 30f); }

        void OnFrame()
        {
            if (m_Destroyed) { EngineHost.FrameStarted -= OnFrame; return; }
            // a disabled player (or one on an inactive object) stops, and drops what it had prepared, as Unity's does
            if (!isActiveAndEnabled) { Stop(); return; }
            if (m_Preparing && Time.frameCount > m_LastFrame)
            {
                m_Preparing = false; m_Prepared = true;
                var h = prepareCompleted; if (h != null) h(this);
                if (m_Playing) { var s = started; if (s != null) s(this); }
            }
            if (!m_Prepared || !m_Playing || m_Paused) { if (!m_Preparing && !m_Playing) EngineHost.FrameStarted -= OnFrame; return; }
            m_Time += Time.deltaTime * playbackSpeed;
            double len = length;
            if (len > 0 && m_Time >= len)
            {
                var lp = loopPointReached; if (lp != null) lp(this);
                if (isLooping) m_Time -= len; else { m_Time = len; m_Playing = false; EngineHost.FrameStarted -= OnFrame; }
            }
        }
    }
}
