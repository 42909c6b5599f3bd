/*
 * Keyboard-specific configuration. It supplies the base configuration with this keyboard's data
 * communicator, speed limits, config path, version, product identity and the visible key names
 * from KeyDetector, and it fills the default mapping of key names to client actions. Key names are
 * always the KeyCodes member's ToString, the same strings KeyDetector returns. Actions are given
 * by name, by IAction instance or by type, in which case Global.GetActionFullName supplies the
 * name.
 */
using VideoOS.Keyboards.KeyboardPluginBase;
using VideoOS.Keyboards.KeyboardPluginBase.PluginBase;
using VideoOS.Keyboards.KeyboardPluginBase.ConfigBase;
using VideoOS.Keyboards.KeyboardPluginBase.DataCommunicators;
using VideoOS.Keyboards.KeyboardPluginBase.Actions;
using VideoOS.RemoteClient.Application.Actions;

namespace VideoOS.Keyboards.PanasonicWVCU950Plugin.KeyboardSpec
{
	public class KeyboardPluginConfiguration
		: KeyboardPluginConfigurationBase
	{
		/// <summary>
		/// Created on the first read of DataCommunicator and kept until it is replaced through the
		/// setter.
		/// </summary>
		private DataCommunicatorBase _dataCommunicator;

		public override KeyboardPluginConfigurationBase CreateInstance()
		{
			// Returns a new configuration of this same type.
			return new KeyboardPluginConfiguration();
		}

        public override DataCommunicatorBase DataCommunicator
        {
            get
            {
                if (_dataCommunicator == null)
                {
                    // CommunicationIndex 1 selects the serial communicator; any other value,
                    // including 0, selects TCP. The choice is made once, so changing the index
                    // later has no effect until the property is set to null.
                    if (CommunicationIndex == 1)
                    {
                        _dataCommunicator = new PanasonicWVCU950SerialPortDataCommunicator(this);
                    }
                    else
                    {
                        _dataCommunicator = new PanasonicWVCU950TcpDataCommunicator(this);
                    }
                }
                return _dataCommunicator;
            }
            set { _dataCommunicator = value; }
        }

		/// <summary>
		/// Speed limits come from Constants and are fixed for this keyboard.
		/// </summary>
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

		public override string Version
		{
			get { return "4.1.0.0"; }
		}

		/// <summary>
		/// Where this is the configuration the About page holds, a licence file is imported only
		/// when its product ID equals this value.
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
		/// Hands the base class the keys that KeyDetector registered as visible.
		/// </summary>
		protected override string[] VisibleKeyNames
		{
			get { return KeyDetector.VisibleKeyNames; }
		}

        /// <summary>
        /// PLAY and SHUTTLE_STOP share VcrPlayStopAction, PLUS maps to
        /// Views.MoveViewItemSelectionUp and MINUS to Views.MoveViewItemSelectionDown, and keys not
        /// listed here, such as F4, MENU or SHIFT, get no default mapping from this method.
        /// </summary>
        protected override void FillDefaultKeyActionMappings()
        {
            SetKeyActionMapping(KeyCodes.PTZ, typeof(KeyboardPtzAction));
            SetKeyActionMapping(KeyCodes.HOLD, typeof(PtzShuttleHoldAction));

            // Built-in client actions are named by their command strings.
            SetKeyActionMapping(KeyCodes.NEAR, "Ptz.PtzFocusUp");
            SetKeyActionMapping(KeyCodes.FAR, "Ptz.PtzFocusDown");
            SetKeyActionMapping(KeyCodes.AUTOFOCUS, "Ptz.PtzFocusAuto");
            SetKeyActionMapping(KeyCodes.OPEN, "Ptz.PtzIrisUp");
            SetKeyActionMapping(KeyCodes.CLOSE, "Ptz.PtzIrisDown");
            SetKeyActionMapping(KeyCodes.AUX1ON, "Ptz.PtzAux1");
            SetKeyActionMapping(KeyCodes.AUX2ON, "Ptz.PtzAux2");
            SetKeyActionMapping(KeyCodes.WIPER, "Ptz.PtzAux3");
            SetKeyActionMapping(KeyCodes.DEFON, "Ptz.PtzAux4");

            SetKeyActionMapping(KeyCodes.STOP, "Browse.PlayStop");
            SetKeyActionMapping(KeyCodes.PLAY, typeof(VcrPlayStopAction));

            SetKeyActionMapping(KeyCodes.REC, "Camera.StartRecordingOnSelectedCamera");

            SetKeyActionMapping(KeyCodes.MON, typeof(SelectMonitorAction));
            SetKeyActionMapping(KeyCodes.CAM, typeof(SelectCameraAction));
            
            SetKeyActionMapping(KeyCodes.SHUTTLE_FORWARD, typeof(VcrForwardAction));
            SetKeyActionMapping(KeyCodes.SHUTTLE_REVERSE, typeof(VcrReverseAction));
            SetKeyActionMapping(KeyCodes.SHUTTLE_STOP, typeof(VcrPlayStopAction));
            SetKeyActionMapping(KeyCodes.SHUTTLE_PLUS, "Browse.Next");
            SetKeyActionMapping(KeyCodes.SHUTTLE_MINUS, "Browse.Previous");

            SetKeyActionMapping(KeyCodes.PLUS, "Views.MoveViewItemSelectionUp");
            SetKeyActionMapping(KeyCodes.MINUS, "Views.MoveViewItemSelectionDown");

            SetKeyActionMapping(KeyCodes.F1, "Application.ShowLive");
            SetKeyActionMapping(KeyCodes.F2, "Application.ShowBrowse");
            SetKeyActionMapping(KeyCodes.F3, "Application.ShowSetup");
            // ENTER gets the shared GenericCommandAction instance rather than an action name.
            SetKeyActionMapping(KeyCodes.ENTER, GenericCommandAction.Instance);
        }

        /// <summary>
        /// Maps a key to an action of the same name.
        /// </summary>
        private void SetKeyActionMapping(KeyCodes key)
        {
            SetKeyNameActionNameMapping(key.ToString(), key.ToString());
        }

        private void SetKeyActionMapping(KeyCodes key, string actionName)
        {
            SetKeyNameActionNameMapping(key.ToString(), actionName);
        }

        private void SetKeyActionMapping(KeyCodes key, IAction action)
        {
            SetKeyNameActionNameMapping(key.ToString(), action);
        }

        /// <summary>
        /// Stores the full name that Global.GetActionFullName gives the action type, so type
        /// mappings end up stored as names, like the string mappings.
        /// </summary>
        private void SetKeyActionMapping(KeyCodes key, System.Type type)
        {
            string actionName = Global.GetActionFullName(type);
            SetKeyNameActionNameMapping(key.ToString(), actionName);
        }

	}
}
