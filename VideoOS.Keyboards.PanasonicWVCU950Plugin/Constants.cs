using System.Reflection;
using System.IO.Ports;

namespace VideoOS.Keyboards.PanasonicWVCU950Plugin
{
	/// <summary>
	/// As much as possible, do not overwrite the constant files.
	/// </summary>
	internal class Constants
	{
		#region DEFAULT VALUES
		internal const int DEFAULT_PORTNUMBER = 7001;

		internal const int DEFAULT_SERIALPORT_READTIMEOUT = 50;
		internal const int DEFAULT_SERIALPORT_BUFFERSIZE = 1024;

        internal const string DEFAULT_PORTNAME = "COM3";
		internal const int DEFAULT_BAUDRATE = 9600;

		internal const Parity DEFAULT_PARITY = Parity.None;
		internal const int DEFAULT_DATABITS = 8;
		internal const StopBits DEFAULT_STOPBITS = StopBits.One;
		internal const Handshake DEFAULT_HANDSHAKE = Handshake.None;
		#endregion

		#region PATTERN
        #region KEY_INDICATOR
        // key button
        //// INPUT == PushSwitchIndicator + keyCode + OnIndicator
        //// INPUT == PushSwitchIndicator + keyCode + OffIndicator
        internal const string NumberPattern = "^A[0-9]{1}[+-]$";

        internal const char PushSwitchIndicator = 'A';
        internal const char JoystickIndicator = 'B';
        internal const char JogShuttleIndicator = 'C';
        internal const char OnIndicator = '+';
        internal const char OffIndicator = '-';
        internal const string ProductCode = "@CU650";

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

        // key button
        //// INPUT == PushSwitchIndicator + keyCode + OnIndicator
        //// INPUT == PushSwitchIndicator + keyCode + OffIndicator
        internal const string PushSwitchPattern = "^A{0}[+-]$";

        // joystick
        //// INPUT == JoystickIndicator + keyCode + Stickdirection(6) + Tiltdirection(6) + Clockwise(1)
        internal const string JoystickPattern = "^B[@a-h]([\\d]{5})$";
        
        // jogshuttle
        //// INPUT == JogShuttleIndicator + OnOff + ShuttleSpeed
        ////// SHUTTLE_FORWARD
        //// INPUT == JogShuttleIndicator + 00(ON/OFF) + BetweenOnetoSix
        ////// SHUTTLE_REVERSE
        //// INPUT == JogShuttleIndicator + 01(ON/OFF) + BetweenOnetoSix
        ////// SHUTTLE_PLUS
        //// INPUT == JogShuttleIndicator + 1(PLUS) + 00(ON/OFF)
        ////// SHUTTLE_MINUS
        //// INPUT == JogShuttleIndicator + 2(MINUS) + 00(ON/OFF)
        ////// SHUTTLE_STOP
        //// INPUT == JogShuttleIndicator + 0(STOP) + 00(ON/OFF)
        internal const string JogShuttlePattern = "^C{0}{1}$";
        
        internal const char InputTerminator = '\u0002';
        internal const char Terminator = '\u0003';
		#endregion
		#endregion

		#region SPEED
		public const int MaxPanSpeed = 64;

		public const int MaxTiltSpeed = 64;

		public const int MaxZoomSpeed = 4;

		public const int MaxPlaySpeed = 6;

		public const int MaxNorPlaySpeed = 20;

		public const int MaxShutterSpeed = 8;

		internal static string ValidDataPattern = string.Format("{0}(.*?){1}", InputTerminator, Terminator);
		#endregion

		internal static readonly char[] InputTerminatorArray = new char[] { InputTerminator };
		internal static readonly char[] TerminatorArray = new char[] { Terminator };

		private static string _configurationPath = null;
	}
}
