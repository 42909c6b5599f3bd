/*
 * Holds the keyboard's serial-port defaults (COM1, 19200 baud, 8 data bits, no parity, one stop
 * bit, no handshake), speed limits and a lazily cached configuration path. DataCommunicator builds
 * its default serial settings from the port constants.
 */
using System.IO.Ports;
using System.Reflection;

namespace VideoOS.Keyboards.BoschIntuikeyPlugin
{
    #region Class Constants

    internal class Constants
    {
        #region StructConstants

        internal const int DEFAULT_SERIALPORT_READTIMEOUT = 50;
        internal const int DEFAULT_SERIALPORT_BUFFERSIZE = 1024;

        internal const string DEFAULT_PORTNAME = "COM1";
        internal const int DEFAULT_BAUDRATE = 19200;
        internal const Parity DEFAULT_PARITY = Parity.None;
        internal const int DEFAULT_DATABITS = 8;
        internal const StopBits DEFAULT_STOPBITS = StopBits.One;
        internal const Handshake DEFAULT_HANDSHAKE = Handshake.None;
        internal const int DEFAULT_SERIALPORT_READ_TIMEOUT = 60;
        internal const int DEFAULT_SERIALPORT_WRITE_TIMEOUT = 60;
        internal const int DEFAULT_SERIALPORT_READ_BUFFERSIZE = 1024;
        internal const int DEFAULT_SERIALPORT_WRITE_BUFFERSIZE = 1024;

        #endregion

        /// <summary>
        /// Upper limits of the pan, tilt and zoom speed ranges.
        /// </summary>
        public const int MaxPanSpeed = 15;
        public const int MaxTiltSpeed = 15;
        public const int MaxZoomSpeed = 7;

        public const int MaxPlaySpeed = 6;
        public const int MaxNorPlaySpeed = 20;
        public const int MaxShutterSpeed = 8;

        private static string _configurationPath;

        /// <summary>
        /// Caches the full file path of the executing assembly, not its folder, on first read. If
        /// Location comes back empty, it is looked up again on every read.
        /// </summary>
        public static string ConfigurationPath
        {
            get
            {
                if (string.IsNullOrEmpty(_configurationPath))
                {
                    _configurationPath = Assembly.GetExecutingAssembly().Location;
                }

                return _configurationPath;
            }
        }
    }

    #endregion
}
