/*
 * Holds fixed values for the keyboard plugin: the terminator characters and pattern used to split
 * and recognize incoming data, default serial port settings, the assembly location cached as the
 * configuration path, and the upper speed bounds for PTZ and playback.
 */
using System.IO.Ports;
using System.Reflection;

namespace VideoOS.Keyboards.PelcoKBD300APlugin
{
    /// <summary>
    /// This class contains members that are hard coded
    /// </summary>
    public class Constants
    {
        internal const char OffIndicator = '~';
        internal const char InputTerminator = 'a';
        internal const char Terminator = 'a';
        internal static readonly char[] InputTerminatorArray = new char[] { InputTerminator };
        internal static readonly char[] TerminatorArray = new char[] { Terminator };
        /// <summary>
        /// Lazily captures the text before the first run of terminator characters; for input "12a",
        /// group 1 is "12".
        /// </summary>
        internal const string ValidDataPattern = "(.*?)[a|m]+";

        internal const string DEFAULT_PORTNAME = "COM3";
        internal const int DEFAULT_BAUDRATE = 9600;
        internal const Parity DEFAULT_PARITY = Parity.Odd;
        internal const int DEFAULT_DATABITS = 8; 
        internal const StopBits DEFAULT_STOPBITS = StopBits.One;
        internal const Handshake DEFAULT_HANDSHAKE = Handshake.RequestToSend;//if hardware support this, then RequestToSend is fine, otherwise choose None

        internal const int DEFAULT_SERIALPORT_READTIMEOUT = 50;//ms
        internal const int DEFAULT_SERIALPORT_BUFFERSIZE = 1024;//byte

        private static string _configurationPath = null;
        public static string ConfigurationPath
        {
            get
            {
                // An empty cached value counts as unset, so the location is looked up again on the
                // next read.
                if (string.IsNullOrEmpty(_configurationPath))
                {
                    _configurationPath = Assembly.GetExecutingAssembly().Location;
                }
                return _configurationPath;
            }
        }

        /// <summary>
        /// These are returned by the keyboard configuration's MaxPanSpeed and related speed
        /// properties.
        /// </summary>
        internal const int MaxPanSpeed = 64;
        internal const int MaxTiltSpeed = 64;
        internal const int MaxZoomSpeed = 4;

        internal const int MaxPlaySpeed = 6;
        internal const int MaxNorPlaySpeed = 20;
        internal const int MaxShutterSpeed = 8;
    }
}
