// Stand-in for UnityEngine.Screen (Unity engine); written for this project, no Unity code.
namespace UnityEngine
{
    public struct Resolution
    {
        public int width { get; set; }
        public int height { get; set; }
        public int refreshRate { get; set; }
        public override string ToString() { return width + " x " + height + " @ " + refreshRate + "Hz"; }
    }

    public static class Screen
    {
        static int s_Width = 1920, s_Height = 1080;

        internal static void SetSize(int w, int h) { s_Width = w > 0 ? w : 1; s_Height = h > 0 ? h : 1; }
        public static int width { get { return s_Width; } }
        public static int height { get { return s_Height; } }
        /// <summary>
        /// Fixed at 96, whereas Unity reports the display's actual DPI.
        /// </summary>
        public static float dpi { get { return 96f; } }
        public static bool fullScreen { get; set; }
        public static Resolution currentResolution { get { return new Resolution { width = s_Width, height = s_Height, refreshRate = 60 }; } }
        public static Resolution[] resolutions { get { return new[] { currentResolution }; } }
        public static void SetResolution(int width, int height, bool fullscreen) { SetSize(width, height); fullScreen = fullscreen; }
        /// <summary>
        /// preferredRefreshRate is ignored, and refreshRate stays 60.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen, int preferredRefreshRate) { SetResolution(width, height, fullscreen); }
        public static int sleepTimeout { get; set; }
    }
}
