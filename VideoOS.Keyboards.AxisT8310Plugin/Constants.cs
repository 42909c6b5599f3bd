/*
 * Fixed limits for jog dial positions and for pan, tilt, zoom, playback and shutter speeds, plus a
 * lazily cached configuration path.
 */
using System.Reflection;

namespace VideoOS.Keyboards.AxisT8310Plugin
{
    public class Constants
    {
        /// <summary>
        /// MIN and MAX bound the shuttle dial positions that T8310KeyCommand accepts. Positions
        /// outside this range map to Unknown.
        /// </summary>
        public const int MAX_JOGDIAL_DIALSTATE = 8;
        public const int MIN_JOGDIAL_DIALSTATE = -8;
        public const int MaxPanSpeed = 64;
        public const int MaxTiltSpeed = 64;
        public const int MaxZoomSpeed = 4;
        public const int MaxPlaySpeed = 6;
        public const int MaxNorPlaySpeed = 20;
        public const int MaxShutterSpeed = 8;

        private static string _configurationPath;

        public static string ConfigurationPath
        {
            get
            {
                // The value is resolved on first read and reused after that. It is the file
                // location of the executing assembly itself, not its folder.
                if (string.IsNullOrEmpty(_configurationPath))
                {
                    _configurationPath = Assembly.GetExecutingAssembly().Location;
                }
                return _configurationPath;
            }
        }
    }
}
