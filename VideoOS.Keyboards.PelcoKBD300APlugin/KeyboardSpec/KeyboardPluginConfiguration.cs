using VideoOS.Keyboards.KeyboardPluginBase.Actions;
using VideoOS.Keyboards.KeyboardPluginBase.ConfigBase;
using VideoOS.Keyboards.KeyboardPluginBase.DataCommunicators;
using VideoOS.RemoteClient.Application.Actions;

namespace VideoOS.Keyboards.PelcoKBD300APlugin.KeyboardSpec
{
    /// <summary>
    /// This is the keyboard configuration class, which must be different between all keyboards. <br>
    /// It defines the keyboard "variant" that is in the keyboard list when configuring a keyboard (for instance "Standard", "Garage" and "Reception") </br>
    /// It is possible to maintain more than one keyboard type in the same assembly, but in such a case you must either implement CreateKeyboardPluginConfigurations
    /// yourself or use more than one IKeyboardPluginDefinition implementations. <br>
    /// It is also possible to take keyboard type into the option dialog, as such we can reconfigure the keyboard digital output.</br>
    /// </summary>
    public class KeyboardPluginConfiguration : KeyboardPluginConfigurationBase
    {
        private DataCommunicatorBase _dataCommunicator;

        /// <summary>
        /// Initializes a new instance of the <see cref="T:KeyboardPluginConfiguration"/> class.
        /// </summary>
        public KeyboardPluginConfiguration()
        {
        }

        /// <summary>
        /// Creates a new instance of the configuration
        /// </summary>
        /// <returns>An Instance of a keyboard plugin configuration (keyboard spec.), </returns>
        public override KeyboardPluginConfigurationBase CreateInstance()
        {
            return new KeyboardPluginConfiguration();
        }

        /// <summary>
        /// Gets the data communicator.
        /// </summary>
        /// <value>The data communicator.</value>
        public override DataCommunicatorBase DataCommunicator
        {
            get
            {
                if (_dataCommunicator == null)
                {
                    _dataCommunicator = new DataCommunicator(this);
                }
                return _dataCommunicator;
            }
            set
            {
                _dataCommunicator = value;
            }
        }

        /// <summary>
        /// Gets the max pan speed.
        /// </summary>
        /// <value>The max pan speed.</value>
        public override int MaxPanSpeed
        {
            get { return Constants.MaxPanSpeed; }
        }

        /// <summary>
        /// Gets the max tilt speed.
        /// </summary>
        /// <value>The max tilt speed.</value>
        public override int MaxTiltSpeed
        {
            get { return Constants.MaxTiltSpeed; }
        }
        
        /// <summary>
        /// Gets the max zoom speed.
        /// </summary>
        /// <value>The max zoom speed.</value>
        public override int MaxZoomSpeed
        {
            get { return Constants.MaxZoomSpeed; }
        }
        
        /// <summary>
        /// Gets the max play speed.
        /// </summary>
        /// <value>The max play speed.</value>
        public override int MaxPlaySpeed
        {
            get { return Constants.MaxPlaySpeed; }
        }
        
        /// <summary>
        /// Gets the max nor play speed.
        /// </summary>
        /// <value>The max nor play speed.</value>
        public override int MaxNorPlaySpeed
        {
            get { return Constants.MaxNorPlaySpeed; }
        }
       
        /// <summary>
        /// Gets the max shutter speed.
        /// </summary>
        /// <value>The max shutter speed.</value>
        public override int MaxShutterSpeed
        {
            get { return Constants.MaxShutterSpeed; }
        }

        /// <summary>
        /// Path to the plugin dll including filename
        /// </summary>
        public override string ConfigPath
        {
            get { return Constants.ConfigurationPath; }
        }

        /// <summary>
        /// Gets the version of this plugin.
        /// </summary>
        /// <value>The version.</value>
        public override string Version
        {
            get
            {
                return "3.0.0.0";
            }
        }

        /// <summary>
        /// Gets the id of the product.
        /// </summary>
        /// <value>The id of the product.</value>
        public override string ProductID
        {
            get { return ProductInfo.ProductID; }
        }

        /// <summary>
        /// Gets the name of the product.
        /// </summary>
        /// <value>The name of the product.</value>
        public override string KeyboardName
        {
            get { return ProductInfo.ProductName; }
        }        

        /// <summary>
        /// The key will be visible in Options dialog
        /// </summary>
        protected override string[] VisibleKeyNames
        {
            get
            {
                return KeyDetector.VisibleKeyNames;
            }
        }

        /// <summary>
        /// Fills the default key action mapping. <br>
        /// Used to create default Key to Action mapping.</br>
        /// </summary>
        protected override void FillDefaultKeyActionMappings()
        {
            SetKeyActionMapping(KeyCodes.PTZ, typeof(KeyboardPtzAction));
            
            SetKeyActionMapping(KeyCodes.OPEN, "Ptz.PtzIrisUp");
            SetKeyActionMapping(KeyCodes.CLOSE, "Ptz.PtzIrisDown");
            SetKeyActionMapping(KeyCodes.NEAR, "Ptz.PtzFocusUp");
            SetKeyActionMapping(KeyCodes.FAR, "Ptz.PtzFocusDown");
            
            SetKeyActionMapping(KeyCodes.MON, typeof(SelectMonitorAction));
            SetKeyActionMapping(KeyCodes.CAM, typeof(SelectCameraAction));
            
            SetKeyActionMapping(KeyCodes.F1, "Application.ShowLive");
            SetKeyActionMapping(KeyCodes.F2, "Application.ShowBrowse");
            SetKeyActionMapping(KeyCodes.F3, "Application.ShowSetup");
            SetKeyActionMapping(KeyCodes.HOLD, "Browse.PlayStop");
            SetKeyActionMapping(KeyCodes.REVERSE, "Browse.PlayReverse");
            SetKeyActionMapping(KeyCodes.FORWARD, "Browse.PlayForward");
            SetKeyActionMapping(KeyCodes.NEXT, "Browse.Next");
            SetKeyActionMapping(KeyCodes.PREV, "Browse.Previous");
            SetKeyActionMapping(KeyCodes.ACK, GenericCommandAction.Instance);
        }

        private void SetKeyActionMapping(string keyaction)
        {
            SetKeyNameActionNameMapping(keyaction, keyaction);
        }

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

        private void SetKeyActionMapping(KeyCodes key, System.Type keyboardActionType)
        {
            string actionFullName = VideoOS.Keyboards.KeyboardPluginBase.Global.GetActionFullName(keyboardActionType);
            SetKeyNameActionNameMapping(key.ToString(), actionFullName);
        }
    }
}
