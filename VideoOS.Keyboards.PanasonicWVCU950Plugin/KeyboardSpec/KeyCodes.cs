/*
 * Names of the keyboard's keys, joystick, product code reply and jog shuttle positions.
 * KeyDetector and the configuration turn each member into a string with ToString, and that string
 * is the key name stored in the mappings.
 */
namespace VideoOS.Keyboards.PanasonicWVCU950Plugin.KeyboardSpec
{
    /// <summary>
    /// Key names of the keyboard, as stored in the key action mappings.
    /// </summary>
    public enum KeyCodes
    {
        /// <summary>
        /// Renaming a member changes the key name that KeyDetector reports and that the
        /// configuration maps.
        /// </summary>
        GenericNumber,

        MON,
        CAM,
        RECORDER,
        PRESET,
        CAMPOSI,
        HISTORY,
        MINUS,
        PLUS,
        HOLD,
        STOP,
        PLAY,
        REC,
        CLEAR,
        WIPER,
        DEFON,
        MONLOCK,
        AUX1ON,
        AUX2ON,
        SEARCH,
        MULTISCREEN,
        ELZOOM,
        GOTOLAST,
        MARK,
        SEQPAUSE,
        TOURSEQ,
        OSD,
        ALMRECALL,
        CAMFUNC,
        ALARM,
        ACK,
        ALMRESET,
        LCDAdjust,
        MENU,
        F1,
        F2,
        F3,
        F4,
        EXIT,
        ENTER,
        AUTOFOCUS,
        CLOSE,
        OPEN,
        NEAR,
        FAR,
        A,
        B,

        PTZ,
        PRODUCTCODE,
        SHIFT,

        SHUTTLE_FORWARD,
        SHUTTLE_REVERSE,
        SHUTTLE_PLUS,
        SHUTTLE_MINUS,
        SHUTTLE_STOP
    }
}
