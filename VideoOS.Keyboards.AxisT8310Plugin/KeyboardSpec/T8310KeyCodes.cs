/*
 * Names the T8310 keyboard's keys in one enum, grouped as a generic number entry, keypad keys and
 * jog dial controls, with Unknown last.
 */
#region

using VideoOS.Keyboards.KeyboardPluginBase.ConfigBase;

#endregion

namespace VideoOS.Keyboards.AxisT8310Plugin.KeyboardSpec
{
    /// <summary>
    ///  Key Codes for Keyboard
    /// </summary>
    public enum T8310KeyCodes
    {
        /// <summary>
        /// Values are implicit and start at 0, so inserting or reordering members shifts every
        /// later value. For example, Unknown is 24.
        /// </summary>
        GenericNumber,
        
        KEYPAD_F1,
        KEYPAD_F2,
        KEYPAD_F3,
        KEYPAD_F4,
        KEYPAD_F5,
        KEYPAD_VIEW,
        KEYPAD_CAMERA,
        KEYPAD_PRESET,
        KEYPAD_TIME,
        KEYPAD_ALARM,
        KEYPAD_TAB,
        KEYPAD_ALT,

        JOGDIAL_L,
        JOGDIAL_BOOKMARK,
        JOGDIAL_PREVIOUS,
        JOGDIAL_PLAY_PAUSE,
        JOGDIAL_NEXT,
        JOGDIAL_R,
        JOGDIAL_SHUTTLE_FORWARD,
        JOGDIAL_SHUTTLE_REVERSE,
        JOGDIAL_SHUTTLE_STOP,
        JOGDIAL_JOG_PLUS,
        JOGDIAL_JOG_MINUS,

        Unknown
    }

}
