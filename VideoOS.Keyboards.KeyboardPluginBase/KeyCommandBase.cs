/*
 * Represents one input event from a keyboard or joystick, with an optional bound action and a link
 * to the event before it. Joystick events are marked by the key name PTZ, so the same type carries
 * either key data or joystick data. The Is properties classify the event by its key name.
 */
using System;
using VideoOS.RemoteClient.Application.Actions;

namespace VideoOS.Keyboards.KeyboardPluginBase
{
    public class KeyCommandBase
    {
        public IAction Action = null;
        /// <summary>
        /// The IsPrevious properties read only this command's key name and return false when it is
        /// null.
        /// </summary>
        public KeyCommandBase PreviousKeyCommand;

        /// <summary>
        /// Key Information.
        /// </summary>
        public KeyInformation KeyInfo;

        /// <summary>
        /// Joystick Information.
        /// </summary>
        public JoystickInformation JoystickInfo;

        /// <summary>
        /// JoystickInfo keeps its default of all zeros; a KeyInformation named PTZ still makes this
        /// a joystick command.
        /// </summary>
        public KeyCommandBase(KeyInformation ki)
        {
            KeyInfo = ki;
        }

        public KeyCommandBase(JoystickInformation joyInfo)
        {
            KeyInfo = new KeyInformation("PTZ");
            JoystickInfo = joyInfo;
        }

        public string DisplayName
        {
            get {
                if (!IsJoystickCommand)
                    return KeyInfo.DisplayName;
                return JoystickInfo.DisplayName;
            }
        }

        public bool IsJoystickCommand
        {
            get
            {
                // Case-sensitive, unlike the other checks, which upper-case the name first.
                return KeyInfo.KeyName == "PTZ";
            }
        }

        public bool IsShift
        {
            get
            {
                // Throws NullReferenceException when KeyName is null, as do IsProductCode and
                // IsGenericNumber.
                return KeyInfo.KeyName.ToUpper() == Constants.ShiftKeyName;
            }
        }

        public bool IsProductCode
        {
            get
            {
                return KeyInfo.KeyName.ToUpper() == "PRODUCTCODE"; 
            }
        }

        public bool IsPreviousCommandShift
        {
            get
            {
                return (PreviousKeyCommand != null && PreviousKeyCommand.KeyInfo.KeyName.ToUpper() == Constants.ShiftKeyName);
            }
        }

        public bool IsUnknown
        {
            get
            {
                // IsValid is tested first, so a null or empty key name counts as unknown without
                // reaching ToUpper.
                return !KeyInfo.IsValid || KeyInfo.KeyName.ToUpper() == "UNKNOWN"; 
            }
        }

        public bool IsGenericNumber
        {
            get
            {
                return KeyInfo.KeyName.ToUpper() == "GENERICNUMBER"; 
            }
        }

        public bool IsPreviousCommandGenericNumber
        {
            get
            {
                return (PreviousKeyCommand != null && PreviousKeyCommand.KeyInfo.KeyName.ToUpper() == "GENERICNUMBER");
            }
        }
        #region ToString
        public override string ToString()
        {
            return string.Format("KeyCommandBase({0}; PreviousKeyCommandName: {1};)",
                (IsJoystickCommand ? JoystickInfo.ToString() : KeyInfo.ToString()), (PreviousKeyCommand != null ? PreviousKeyCommand.DisplayName : "NULL"));
        }
        #endregion
    }
}
