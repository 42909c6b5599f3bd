/*
 * Describes the Bosch Intuikey keyboard to the plugin base class through overridden members. These
 * supply speed limits taken from Constants, the display text length, the product identity, key
 * names taken from KeyDetector, and a set of default key-to-action mappings. The data communicator
 * is created on first access and receives this configuration. FillDefaultKeyActionMappings binds
 * each KeyCodes name to an action in one of three ways: by action name, by keyboard action type,
 * or by action instance. Each way ends in SetKeyNameActionNameMapping, along with a display name
 * looked up from Global.
 */
using System;
using VideoOS.Keyboards.KeyboardPluginBase.Actions;
using VideoOS.Keyboards.KeyboardPluginBase.ConfigBase;
using VideoOS.Keyboards.KeyboardPluginBase.DataCommunicators;
using VideoOS.Platform;
using VideoOS.RemoteClient.Application;
using VideoOS.RemoteClient.Application.Actions;
using VideoOS.Keyboards.KeyboardPluginBase;

namespace VideoOS.Keyboards.BoschIntuikeyPlugin.KeyboardSpec
{
    /// <summary>
    /// Summary description for KeyboardPluginConfiguration.
    /// </summary>
    public class KeyboardPluginConfiguration : KeyboardPluginConfigurationBase
    {
        /// <summary>
        /// Backing field for DataCommunicator; it stays null until the getter first runs or a value
        /// is assigned.
        /// </summary>
        private DataCommunicatorBase _dataCommunicator;

        public override bool SupportsGenericMappingDisplayText
        {
            get { return true; }
        }

        public override int MaxDisplayTextLength
        {
            // Display text for generic mappings is limited to 18 characters for this keyboard.
            get { return 18; }
        }

        public KeyboardPluginConfiguration()
        {
        }

        /// <summary>
        /// The new instance carries none of this object's state; its communicator is created again
        /// on first access.
        /// </summary>
        public override KeyboardPluginConfigurationBase CreateInstance()
        {
            return new KeyboardPluginConfiguration();
        }

        #region Properties and fields

        public override DataCommunicatorBase DataCommunicator
        {
            get
            {
                // Assigning null through the setter makes the next read build a fresh
                // DataCommunicator.
                if (_dataCommunicator == null)
                    _dataCommunicator = new KeyboardSpec.DataCommunicator(this);
                return _dataCommunicator;
            }
            set { _dataCommunicator = value; }
        }

        #endregion

        #region PTZ settings

        public override int MaxPanSpeed
        {
            get { return Constants.MaxPanSpeed; }
        }

        public override int MaxTiltSpeed
        {
            get { return Constants.MaxTiltSpeed; }
        }

        public override int MaxZoomSpeed
        {
            get { return Constants.MaxZoomSpeed; }
        }

        public override int MaxPlaySpeed
        {
            get { return Constants.MaxPlaySpeed; }
        }

        public override int MaxNorPlaySpeed
        {
            get { return Constants.MaxNorPlaySpeed; }
        }

        public override int MaxShutterSpeed
        {
            get { return Constants.MaxShutterSpeed; }
        }

        public override string ConfigPath
        {
            get { return Constants.ConfigurationPath; }
        }

        #endregion

        public override string Version
        {
            get { return "4.1.0.0"; }
        }

        #region Logo, Product name, Version and Description

        /// <summary>
        /// Identifies the keyboard in both server side (license activation) and client side, 
        /// such as to decide whether this keyboard supports current installed VMS version.
        /// </summary>
        public override string ProductID
        {
            get { return ProductInfo.ProductID; }
        }

        public override string KeyboardName
        {
            get { return ProductInfo.ProductName; }
        }

        /// <summary>
        /// The first call makes KeyDetector build its table; digit keys and the Unknown key are not
        /// included in the result.
        /// </summary>
        protected override string[] VisibleKeyNames
        {
            get
            {
                return KeyDetector.VisibleKeyNames;
            }
        }

        #endregion

        /// <summary>
        /// Soft keys LEFTSOFTKEY5, RIGHTSOFTKEY2, RIGHTSOFTKEY5 and RIGHTSOFTKEY7 are given no
        /// default action here.
        /// </summary>
        protected override void FillDefaultKeyActionMappings()
        {
            SetKeyActionMapping(KeyCodes.PTZ, typeof(KeyboardPtzAction));
            SetKeyActionMapping(KeyCodes.IRIS_PLUS, "Ptz.PtzIrisUp");
            SetKeyActionMapping(KeyCodes.IRIS_MINUS, "Ptz.PtzIrisDown");
            SetKeyActionMapping(KeyCodes.FOCUS_PLUS, "Ptz.PtzFocusUpStart");
            SetKeyActionMapping(KeyCodes.FOCUS_MINUS, "Ptz.PtzFocusDownStart");
            SetKeyActionMapping(KeyCodes.CLR, "Ptz.PtzFocusStop");
            SetKeyActionMapping(KeyCodes.LEFTSOFTKEY1, "Browse.PlayReverse");
            SetKeyActionMapping(KeyCodes.RIGHTSOFTKEY1, "Browse.PlayForward");
            SetKeyActionMapping(KeyCodes.LEFTSOFTKEY2, typeof(VcrPlayStopAction));
            SetKeyActionMapping(KeyCodes.LEFTSOFTKEY3, "Browse.Previous");
            SetKeyActionMapping(KeyCodes.RIGHTSOFTKEY3, "Browse.Next");
            SetKeyActionMapping(KeyCodes.LEFTSOFTKEY4, "Browse.Begin");
            SetKeyActionMapping(KeyCodes.RIGHTSOFTKEY4, "Browse.End");
            SetKeyActionMapping(KeyCodes.LEFTSOFTKEY6, "Application.ShowLive");
            SetKeyActionMapping(KeyCodes.RIGHTSOFTKEY6, "Application.ShowBrowse");
            SetKeyActionMapping(KeyCodes.LEFTSOFTKEY7, "Application.ShowSetup");
            SetKeyActionMapping(KeyCodes.MON, typeof(SelectMonitorAction));
            SetKeyActionMapping(KeyCodes.SHOT, typeof(SelectCameraAction));
            // ENTER is bound to a shared action instance, so the IAction overload is used and its
            // DisplayName is read directly.
            SetKeyActionMapping(KeyCodes.ENTER, GenericCommandAction.Instance);
        }

        /// <summary>
        /// Maps a key to an action by its registered name string.
        /// </summary>
        private void SetKeyActionMapping(KeyCodes key, string actionName)
        {
            // If no action has this name, the mapping is still stored with an empty display name.
            IAction action = Global.GetActionByName(actionName);
            string displayName = string.Empty;
            if (action != null)
            {
                displayName = action.DisplayName;
            }

            SetKeyNameActionNameMapping(key.ToString(), actionName, displayName);
        }

        /// <summary>
        /// The action must not be null, because DisplayName is read without a check.
        /// </summary>
        private void SetKeyActionMapping(KeyCodes key, IAction action)
        {
            SetKeyNameActionNameMapping(key.ToString(), action, action.DisplayName);
        }

        /// <summary>
        /// Converts the action type to its full name with Global.GetActionFullName, then follows
        /// the same steps as the name-string overload.
        /// </summary>
        private void SetKeyActionMapping(KeyCodes key, Type keyboardActionType)
        {
            string actionID = Global.GetActionFullName(keyboardActionType);
            IAction action = Global.GetActionByName(actionID);
            string displayName = string.Empty;
            if (action != null)
            {
                displayName = action.DisplayName;
            }
            SetKeyNameActionNameMapping(key.ToString(), actionID, displayName);
        }
    }
}
