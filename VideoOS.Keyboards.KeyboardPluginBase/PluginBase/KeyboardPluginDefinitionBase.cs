/*
 * Supplies the plugin definition shared by a keyboard's options dialog and background plugin,
 * deriving message and property names from KeyboardName. It caches the configuration and delegates
 * loading and saving to the options dialog plugin, which derived classes assign. Posting
 * PropertiesUpdated through TriggerPluginConfigurationChangedEvent is what makes the background
 * plugin restart with reloaded settings.
 */
using VideoOS.Keyboards.KeyboardPluginBase.ConfigBase;
using VideoOS.Keyboards.KeyboardPluginBase.UI;
using VideoOS.Platform;
using VideoOS.Platform.Messaging;

namespace VideoOS.Keyboards.KeyboardPluginBase.PluginBase
{
    public abstract class KeyboardPluginDefinitionBase : PluginDefinition, IKeyboardPluginDefinition
    {
        private KeyboardPluginConfigurationBase _config;
        protected KeyboardOptionsDialogPluginBase _optionsDialogPluginBase;
        protected KeyboardBackgroundPluginBase _backgroundPluginBase;

        #region Abstract interfaces-IKeyboardPluginDefinition
        public abstract string KeyboardId { get; }
        public abstract string KeyboardName { get; }
        public abstract KeyboardPluginConfigurationBase CreateKeyboardPluginConfiguration();
        #endregion

        #region IKeyboardPluginDefinition
        /// <summary>
        /// For example, KeyboardName "Pad" gives "PadPluginConfiguration" as the property key and
        /// "Pad.PropertiesUpdated" as the message id.
        /// </summary>
        public string KeyboardPluginConfigurationName { get { return string.Format("{0}PluginConfiguration", KeyboardName); } }
        public string PropertiesUpdatedMessageId { get { return string.Format("{0}.PropertiesUpdated", KeyboardName); } }

        public KeyboardPluginConfigurationBase PluginConfig
        {
            get
            {
                // Setting this property to null, as the background plugin does on stop, makes the
                // next read load the configuration again.
                if (_config == null)
                {
                    Logger.LogDebug("LoadConfiguration is called");
                    _config = LoadKeyboardPluginConfiguration();
                }
                return _config;
            }
            set
            {
                _config = value;
            }
        }

        public KeyboardPluginConfigurationBase LoadKeyboardPluginConfiguration()
        {
            // These methods dereference _optionsDialogPluginBase, so a derived class must assign
            // it before the configuration is first read or saved.
            return _optionsDialogPluginBase.LoadKeyboardPluginConfiguration();
        }

        public KeyboardPluginConfigurationBase LoadKeyboardPluginConfiguration(bool userPrivate)
        {
            return _optionsDialogPluginBase.LoadKeyboardPluginConfiguration(userPrivate);
        }

        public string SaveKeyboardPluginConfiguration(KeyboardPluginConfigurationBase config)
        {
            return _optionsDialogPluginBase.SavePluginConfiguration(config);
        }

        public void TriggerPluginConfigurationChangedEvent()
        {
            // The background plugin filters on this message id and restarts its worker when the
            // message arrives.
            EnvironmentManager.Instance.PostMessage(new VideoOS.Platform.Messaging.Message(PropertiesUpdatedMessageId), null, null);
        }
        #endregion
    }
}
