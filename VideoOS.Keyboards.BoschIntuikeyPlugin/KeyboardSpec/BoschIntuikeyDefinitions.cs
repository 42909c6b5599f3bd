namespace VideoOS.Keyboards.BoschIntuikeyPlugin.KeyboardSpec
{
    /// <summary>
    /// This stucture holds the complete version information of the 
    /// keyboard. 
    /// </summary>
    public struct VersionInfo
    {
        public byte FirmwareMajVer;          // Firmware Major Version number.
        public byte FirmwareMinVer;          // Firmware Minor Version number.
        public byte HardVer;                 // Hardware Version number.
        public byte ModelType;               // Model Type
        public byte TMSchema;                // TM Schema Version number
    }

    /// <summary>
    /// This structure holds the complete Joystick pan and tilt values of 
    /// the keyboard. 
    /// </summary>
    public struct JoystickInfo
    {
        public byte LeftDeflection;
        public byte RightDeflection;
        public byte UpDeflection;
        public byte DownDeflection;
        public byte CwDeflection;
        public byte CcwDeflection;
    }

    /// <summary>
    /// This enumeration holds the character sets available in 
    /// the keyboard. 
    /// </summary>
    public enum IntuikeyCharSet
    {
        /// <summary>
        /// The values count up from zero in this order, so adding or reordering members changes the
        /// number each name maps to.
        /// </summary>
        LATIN1_1252 =0,         // Latin 1 Character set.
        CYRILLIC_1251,          // Cyrillic Character set.
        LATIN2_1250,            // Latin 2 Character set.
        GREEK_1253,             // Greek Character set.
        ICONIC_CHARSET,         // Iconic Character set.
        LATIN5_1254,            // Latin 5 Character set
    }

    /// <summary>
    /// Describes a block of character set ids held outside managed memory, given by a pointer and a
    /// count.
    /// </summary>
    public struct CharSetInfo
    {
        /// <summary>
        /// Raw pointer to NoOfCharSet entries; it stays valid only as long as whatever owns that
        /// memory keeps it.
        /// </summary>
        public System.IntPtr CharSetIDs;
        /// <summary>
        /// Number of entries at CharSetIDs; zero means there are no character sets to read.
        /// </summary>
        public int NoOfCharSet;
    }
    /// <summary>
    /// This structure holds the complete information of keyboard settable 
    /// parameters. 
    /// </summary>
    public struct ResponseInfo
    {
        public VersionInfo VerInfo;
        public JoystickInfo JoyInfo;
        public CharSetInfo FontInfo;

        /// <summary>
        /// These three fields come from one received message, while the nested structures hold
        /// keyboard settings.
        /// </summary>
        public byte MsgID;                   // Message ID contained in received message.
        public byte RetResponse;             // Return response contained in received message.
        public byte KeyCode;                 // Keycode contained in received message.
    }

    /// <summary>
    /// This enumeration types holds the complete keycodes list available in the 
    /// keyboard. 
    /// </summary>
    public enum KeyCodes
    {
        /// <summary>
        /// Values are consecutive from zero, so inserting a member shifts every later code.
        /// </summary>
        GenericNumber = 0,
        ENTER,
        MON,
        CLR,
        ACK,
        SHOT,
        LEFTSOFTKEY1,
        LEFTSOFTKEY2,
        LEFTSOFTKEY3,
        LEFTSOFTKEY4,
        LEFTSOFTKEY5,
        LEFTSOFTKEY6,
        LEFTSOFTKEY7,
        RIGHTSOFTKEY1,
        RIGHTSOFTKEY2,
        RIGHTSOFTKEY3,
        RIGHTSOFTKEY4,
        RIGHTSOFTKEY5,
        RIGHTSOFTKEY6,
        RIGHTSOFTKEY7,
        FOCUS_PLUS,
        FOCUS_MINUS,
        IRIS_PLUS,
        IRIS_MINUS,
        PTZ,
        /// <summary>
        /// Unknown comes last and so has the highest value, one past PTZ.
        /// </summary>
        Unknown
    }
}
