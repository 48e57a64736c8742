// Stands in for Unity's Handheld (full-screen movies): keeps the movie it is handed; no screen plays it here.
namespace UnityEngine
{
    public enum FullScreenMovieControlMode { Full, Minimal, CancelOnInput, Hidden }

    public enum FullScreenMovieScalingMode { None, AspectFit, AspectFill, Fill }

    public static partial class Handheld
    {
        public static string MoviePath { get; private set; }
        public static Color MovieBgColor { get; private set; }
        public static FullScreenMovieControlMode MovieControlMode { get; private set; }
        public static FullScreenMovieScalingMode MovieScalingMode { get; private set; }

        /// <summary>Keeps the movie and answers false: nothing plays on this machine.</summary>
        public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode, FullScreenMovieScalingMode scalingMode)
        {
            MoviePath = path;
            MovieBgColor = bgColor;
            MovieControlMode = controlMode;
            MovieScalingMode = scalingMode;
            return false;
        }
    }
}
