/*
 * Describes the T8310 keyboard to the plugin base. It reports speed limits from Constants, product
 * identity from ProductInfo and a data communicator. It also builds the default table that maps
 * key names to client actions. Key names are the ToString text of T8310KeyCodes members, the same
 * strings T8310KeyCommand returns. A mapping only matches when both sides use the same enum
 * member.
 */
using VideoOS.Keyboards.KeyboardPluginBase;
using VideoOS.Keyboards.KeyboardPluginBase.Actions;
using VideoOS.Keyboards.KeyboardPluginBase.ConfigBase;
using VideoOS.Keyboards.KeyboardPluginBase.DataCommunicators;

namespace VideoOS.Keyboards.AxisT8310Plugin.KeyboardSpec
{
	/// <summary>
	/// Keyboard commands are the base of keyboard plugin. It is used to define all actions which user's keyboard supports. 
	/// </summary>
	public class KeyboardPluginConfiguration : KeyboardPluginConfigurationBase
	{
		/// <summary>
		/// Filled on first read of DataCommunicator unless a value was set earlier.
		/// </summary>
		private DataCommunicatorBase _dataCommunicator;

		public KeyboardPluginConfiguration()
		{
		}

		public override KeyboardPluginConfigurationBase CreateInstance()
		{
			return new KeyboardPluginConfiguration();
		}

		public override DataCommunicatorBase DataCommunicator
		{
			get
			{
			    // The communicator is created with this configuration and then cached. Setting
			    // null makes the next read create a fresh one.
			    return _dataCommunicator ?? (_dataCommunicator = new DataCommunicator(this));
			}
			set
			{
				_dataCommunicator = value;
			}
		}

		public override int MaxPanSpeed
		{
			get
			{
				return Constants.MaxPanSpeed;
			}
		}

		public override int MaxTiltSpeed
		{
			get
			{
				return Constants.MaxTiltSpeed;
			}
		}

		public override int MaxZoomSpeed
		{
			get
			{
				return Constants.MaxZoomSpeed;
			}
		}

		public override int MaxPlaySpeed
		{
			get
			{
				return Constants.MaxPlaySpeed;
			}
		}

		public override int MaxNorPlaySpeed
		{
			get
			{
				return Constants.MaxNorPlaySpeed;
			}
		}

		public override int MaxShutterSpeed
		{
			get
			{
				return Constants.MaxShutterSpeed;
			}
		}

		public override string ConfigPath
		{
			get
			{
				return Constants.ConfigurationPath;
			}
		}

		public override string Version
		{
            get { return "4.1.0.0"; }
		}

		public override string ProductID
		{
			get { return ProductInfo.ProductID; }
		}

		public override string KeyboardName
		{
			get { return ProductInfo.ProductName; }
		}

		/// <summary>
		/// Visible key names come from KeyDetector rather than from this class.
		/// </summary>
		protected override string[] VisibleKeyNames
		{
			get { return KeyDetector.VisibleKeyNames; }
		}

        /// <summary>
        /// Actions are mapped in three ways. Types are turned into full action names through
        /// Global. Plain strings name client commands directly. KEYPAD_ALT is bound to the
        /// GenericCommandAction instance. Keys left out here, such as KEYPAD_TAB or JOGDIAL_L, get
        /// no default action.
        /// </summary>
        protected override void FillDefaultKeyActionMappings()
        {
			SetKeyActionMapping(T8310KeyCodes.KEYPAD_VIEW, typeof(SelectMonitorAction));
			SetKeyActionMapping(T8310KeyCodes.KEYPAD_CAMERA, typeof(SelectCameraAction));
            
			SetKeyActionMapping(T8310KeyCodes.JOGDIAL_SHUTTLE_FORWARD, typeof(VcrForwardAction));
			SetKeyActionMapping(T8310KeyCodes.JOGDIAL_SHUTTLE_REVERSE, typeof(VcrReverseAction));
			// Shuttle stop and the play/pause button trigger the same action.
			SetKeyActionMapping(T8310KeyCodes.JOGDIAL_SHUTTLE_STOP, typeof(VcrPlayStopAction));
			SetKeyActionMapping(T8310KeyCodes.JOGDIAL_PLAY_PAUSE, typeof(VcrPlayStopAction));
			
			SetKeyActionMapping(T8310KeyCodes.JOGDIAL_NEXT, "Views.MoveViewItemSelectionUp");
			SetKeyActionMapping(T8310KeyCodes.JOGDIAL_PREVIOUS, "Views.MoveViewItemSelectionDown");

			SetKeyActionMapping(T8310KeyCodes.JOGDIAL_JOG_PLUS, "Browse.Next");
			SetKeyActionMapping(T8310KeyCodes.JOGDIAL_JOG_MINUS, "Browse.Previous");
			
			SetKeyActionMapping(T8310KeyCodes.KEYPAD_F1, "Application.ShowLive");
			SetKeyActionMapping(T8310KeyCodes.KEYPAD_F2, "Application.ShowBrowse");
			SetKeyActionMapping(T8310KeyCodes.KEYPAD_F3, "Application.ShowSetup");
			
            SetKeyActionMapping(T8310KeyCodes.KEYPAD_ALT, GenericCommandAction.Instance);
        }

        /// <summary>
        /// Maps a name to an action of the same name.
        /// </summary>
        private void SetKeyActionMapping(string keyaction)
        {
            SetKeyNameActionNameMapping(keyaction, keyaction);
        }

        private void SetKeyActionMapping(T8310KeyCodes key)
        {
            SetKeyNameActionNameMapping(key.ToString(), key.ToString());
        }

        private void SetKeyActionMapping(T8310KeyCodes key, string actionName)
        {
            SetKeyNameActionNameMapping(key.ToString(), actionName);
        }

        private void SetKeyActionMapping(T8310KeyCodes key, VideoOS.RemoteClient.Application.Actions.IAction action)
        {
            SetKeyNameActionNameMapping(key.ToString(), action);
        }

        /// <summary>
        /// Example: typeof(SelectCameraAction) is resolved by Global.GetActionFullName to the name
        /// stored for KEYPAD_CAMERA.
        /// </summary>
        private void SetKeyActionMapping(T8310KeyCodes key, System.Type type)
        {
			var actionName = Global.GetActionFullName(type);
            SetKeyNameActionNameMapping(key.ToString(), actionName);
        }
	}
}
