namespace VideoOS.Keyboards.KeyboardPluginBase
{
    public class Constants
    {
        /// <summary>
        /// The tag of the settings, such as PanTiltSensitivity, ZoomSensitivity, FlipTilt.
        /// </summary>
        public const string CommunicatorSettingsTag = "CommunicationSettings";

        /// <summary>
        /// The tag of the setting such as PanTiltSensitivity, ZoomSensitivity, FlipTilt.
        /// </summary>
        public const string CommunicatorSettingTag = "CommunicationSetting";

        /// <summary>
        /// The tag of the setting name.
        /// </summary>
        public const string CommunicatorSettingNameTag = "PropertyName";

        /// <summary>
        /// The tag of the setting value.
        /// </summary>
        public const string CommunicatorSettingValueTag = "PropertyValue";

        #region PanTilt, Zoom, FlipTilt percent used by HighSpeedPtzJoystickCommunicator translation.
        /// <summary>
        /// PanTilt percent used by HighSpeedPtzJoystickCommunicator.
        /// </summary>
        public const string PanTiltSensitivityTag = "PanTiltSensitivity";

        /// <summary>
        /// Zoom percent used by HighSpeedPtzJoystickCommunicator.
        /// </summary>
        public const string ZoomSensitivityTag = "ZoomSensitivity";
        /// <summary>
        /// // Use Joystick or Mouse to simulate the PTZ camera or not.
        /// </summary>
        public const string JoystickTag = "Joystick";

        /// <summary>
        /// FlipTilt used by HighSpeedPtzJoystickCommunicator.
        /// </summary>
        public const string FlipTiltTag = "FlipTilt";
        #endregion

        public const string GenericCommandNumTag = "GenericCommandNum";

        public const string KeyActionMappingsTag = "KeyActionMappings";
        public const string KeyActionMappingTag = "KeyActionMapping";

        public const string KeyNameTag = "KeyName";
        public const string ActionNameTag = "ActionFullName";

        public const string ActionDisplayTextTag = "ActionDisplayText";
        public const string NoActionString = "No Action";

        public const string CommunicationIndexTag = "CommunicationIndex"; //For CommunicateSettingsForm.
        public const string PortNameTag = "PortName"; //For serial communication, e.g. COM1.
        public const string BaudRateTag = "BaudRate";    //For serial communication, e.g. 9600 bd.
        public const string ParityTag = "Parity";    //For serial communication, e.g. None.
        public const string DataBitsTag = "DataBits";    //For serial communication, e.g. 8.
        public const string StopBitsTag = "StopBits";    //For serial communication, e.g. One.
        public const string HandshakeTag = "Handshake";    //For serial communication, e.g. None.

        //TCP communication parameters
        public const string HOST_KEY = "Host";
        public const string IPADDRESSINDEX_KEY = "IPAddressIndex";
        public const string PORTNUMBER_KEY = "PortNumber";
        public const string IDLETIMEOUT_KEY = "IdleTimeout";
        public const string READTIMEOUT_KEY = "ReadTimeOut";
        public const string RECEIVEBUFFERSIZE_KEY = "ReceiveBuffersize";
        public const string TCP_PROPERTIES_KEY = "TCPProperties";
        internal const int DEFAULT_IDLETIMEOUT_INTERVAL = 20; //Second
        internal const int DEFAULT_READTIMEOUT_INTERVAL = 3600000; //Millisecond
        internal const int DEFAULT_RECEIVE_BUFFERSIZE = 1024; //Byte
        internal const int CONNECT_CHECK_INTERVAL = 30; //Second

        public const string KeyboardActionGroupName = "KeyboardPluginActions";
        public const string KeyboardPluginsFolderName = "SCKeyboardPlugins";
        public const string ShiftKeyName = "SHIFT";
        public const string GenericNumberKeyName = "GENERIC";
        public const string GenericCommandsTag = "GenericCommands";

        public const int MaxGenericCommandsNumber = 5000;   //A reference value, maintain the max number in system.
        public const int DefaultGenericCommandsNumber = 12;
        public const int MaxAuxNr = 8;  // Max aux camammand number supported.
        public const int MaxPTZStep = 100;  //The maximum PTZ step supported.
        public const int Heartbeat_TIMEINMINSECOND = 0;

        public const string ConfigurationNameStringFormat = "{0}_Configuration";
        public const string ContextMenuNameStringFormat = "{0} Setup";
    }
}
