namespace VideoOS.Keyboards.PelcoKBD300APlugin.KeyboardSpec
{
    /// <summary>
    /// This enum contains the keyboard specific key names. 
    /// The key name is used in the keyboard configuration
    /// in order to bind keyboard keys to actions.
    /// </summary>
    public enum KeyCodes
    {
        /// <summary>
        /// GenericNumber Kind
        /// </summary>
        GenericNumber, 
        /// <summary>
        /// F1
        /// </summary>
        F1, 
        /// <summary>
        /// F2
        /// </summary>
        F2,
        /// <summary>
        /// F3
        /// </summary>
        F3,
        /// <summary>
        /// AUXON
        /// </summary>
        AUXON,
        /// <summary>
        /// AUXOFF
        /// </summary>
        AUXOFF,
        /// <summary>
        /// SHIFT_F1
        /// </summary>
        SHIFT_F1,
        /// <summary>
        /// SHIFT_F2
        /// </summary>
        SHIFT_F2,
        /// <summary>
        /// SHIFT_F3
        /// </summary>
        SHIFT_F3,
        /// <summary>
        /// SHIFT_AUXON
        /// </summary>
        SHIFT_AUXON,
        /// <summary>
        /// SHIFT_AUXOFF
        /// </summary>
        SHIFT_AUXOFF,
        /// <summary>
        /// MON
        /// </summary>
        MON,
        /// <summary>
        /// ACK
        /// </summary>
        ACK,
        /// <summary>
        /// CAM
        /// </summary>
        CAM,
        /// <summary>
        /// PREV
        /// </summary>
        PREV,
        /// <summary>
        /// REVERSE
        /// </summary>
        REVERSE,
        /// <summary>
        /// NEXT
        /// </summary>
        NEXT,
        /// <summary>
        /// FORWARD
        /// </summary>
        FORWARD,
        /// <summary>
        /// HOLD
        /// </summary>
        HOLD,
        /// <summary>
        /// PATTERN
        /// </summary>
        PATTERN,
        /// <summary>
        /// PRESET
        /// </summary>
        PRESET,
        /// <summary>
        /// SET_PRESET
        /// </summary>
        SET_PRESET,
        /// <summary>
        /// CLEAR_PRESET
        /// </summary>
        CLEAR_PRESET,
        /// <summary>
        /// MACRO
        /// </summary>
        MACRO,
        /// <summary>
        /// NEAR
        /// </summary>
        NEAR,
        /// <summary>
        /// FAR
        /// </summary>
        FAR,
        /// <summary>
        /// CLOSE
        /// </summary>
        CLOSE,
        /// <summary>
        /// OPEN
        /// </summary>
        OPEN,
        /// <summary>
        /// PTZ
        /// </summary>
        PTZ,
        /// <summary>
        /// Unknown Action
        /// </summary>
        Unknown,
    }
}
