// Stand-in for UnityEngine.Time (Unity engine); written for this project, no Unity code.
namespace UnityEngine
{
    public static class Time
    {
        public const float FrameStep = 1f / 60f;
        static float s_TimeScale = 1f;
        internal static float s_Time, s_Unscaled, s_Delta, s_Fixed, s_LevelLoad;
        internal static int s_Frame;

        public static float time { get { return s_Time; } }
        public static float unscaledTime { get { return s_Unscaled; } }
        /// <summary>
        /// Advances 1/60 per simulated frame instead of following the wall clock as Unity's does.
        /// </summary>
        public static float realtimeSinceStartup { get { return s_Unscaled; } }
        public static float deltaTime { get { return s_Delta; } }
        public static float smoothDeltaTime { get { return s_Delta; } }
        public static float unscaledDeltaTime { get { return FrameStep; } }
        /// <summary>
        /// The setter is ignored, unlike Unity's, so the fixed step stays 1/60.
        /// </summary>
        public static float fixedDeltaTime { get { return FrameStep; } set { } }
        public static float fixedTime { get { return s_Fixed; } }
        public static float fixedUnscaledDeltaTime { get { return FrameStep; } }
        public static float timeScale { get { return s_TimeScale; } set { s_TimeScale = value < 0f ? 0f : value; } }
        public static int frameCount { get { return s_Frame; } }
        public static float timeSinceLevelLoad { get { return s_Time - s_LevelLoad; } }
        public static float maximumDeltaTime { get { return 0.3333333f; } set { } }

        internal static void Reset()
        {
            s_Time = s_Unscaled = s_Delta = s_Fixed = s_LevelLoad = 0f;
            s_Frame = 0;
            s_TimeScale = 1f;
        }
        internal static void Advance()
        {
            s_Frame++;
            s_Delta = FrameStep * s_TimeScale;
            s_Time += s_Delta;
            s_Fixed = s_Time;
            s_Unscaled += FrameStep;
        }
    }
}
