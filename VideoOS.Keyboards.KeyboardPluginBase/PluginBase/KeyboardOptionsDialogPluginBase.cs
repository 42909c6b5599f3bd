/*
 * Provides the options dialog for a keyboard plugin and owns loading and saving its configuration
 * through the plugin's stored properties. A per-user flag named after the keyboard decides whether
 * the configuration is read from and written to user-private or shared properties. SaveChanges
 * pulls values from the user control, saves them, and posts the configuration-changed message that
 * restarts the background worker. The definition delegates its load and save calls here.
 */
using System;
using VideoOS.Keyboards.KeyboardPluginBase.ConfigBase;
using VideoOS.Keyboards.KeyboardPluginBase.UI;
using VideoOS.Platform;
using VideoOS.Platform.Client;

namespace VideoOS.Keyboards.KeyboardPluginBase.PluginBase
{
    public abstract class KeyboardOptionsDialogPluginBase : OptionsDialogPlugin
    {
        protected IKeyboardPluginDefinition _pluginDefinition;
        protected OptionsDialogUserControl _userControl;
        private Guid _id;
        private string _lastSaveErrorText;

        /// <summary>
        /// For example, KeyboardName "Pad" gives the tag "PadLoadAsUserPrivate".
        /// </summary>
        private string LoadAsUserPrivateTag { get { return string.Format("{0}LoadAsUserPrivate", _pluginDefinition.KeyboardName); } }

        public KeyboardOptionsDialogPluginBase(Guid id, IKeyboardPluginDefinition pluginDefinition)
        {
            _pluginDefinition = pluginDefinition;
            _id = id;
        }

        #region Abstract option dialog plugin overrides
        public override Guid Id
        {
            get { return _id; }
        }

        public override string Name
        {
            get { return _pluginDefinition.KeyboardName + " Setup"; }
        }

        public override void Init()
        {
            // Init, Close and SaveChanges do nothing until a derived class has assigned a user
            // control that is not yet disposed.
            if (_userControl != null && !_userControl.IsDisposed)
            {
                _userControl.Init();
            }
        }

        public override void Close()
        {
            if (_userControl != null && !_userControl.IsDisposed)
            {
                _userControl.Close();
            }
        }

        public override bool SaveChanges()
        {
            if (_userControl != null && !_userControl.IsDisposed)
            {
                ISettingUI settingUI = _userControl as ISettingUI;
                if (settingUI != null)
                {
                    settingUI.RetrieveProperties();

                    _lastSaveErrorText = SavePluginConfiguration(_pluginDefinition.PluginConfig);

                    // The change message is posted even when the save reported an error.
                    _pluginDefinition.TriggerPluginConfigurationChangedEvent();
                }
            }
            // Success means the last save produced no error text.
            return string.IsNullOrEmpty(_lastSaveErrorText);
        }

        public override string GetLastSaveError()
        {
            return _lastSaveErrorText;
        }

        public override bool ShowHelp()
        {
            return false;
        }
        #endregion

        #region IKeyboardOptionsDialogPluginBase
        public KeyboardPluginConfigurationBase LoadKeyboardPluginConfiguration()
        {
            // The flag itself is always read from user-private properties and defaults to true
            // when not stored.
            bool userPrivate = LoadUserPrivate(LoadAsUserPrivateTag);

            return LoadKeyboardPluginConfiguration(userPrivate);
        }

        public KeyboardPluginConfigurationBase LoadKeyboardPluginConfiguration(bool userPrivate)
        {
            Logger.LogDebug("LoadKeyboardPluginConfiguration is called");
            string keyboardPluginConfigString = string.Empty;
            try
            {
                if (LoadProperties(userPrivate))
                {
                    // The configuration string stays empty if properties fail to load or the read
                    // throws.
                    keyboardPluginConfigString = GetProperty(_pluginDefinition.KeyboardPluginConfigurationName);
                }
            }
            catch (Exception ex)
            {
                Logger.LogException(GetType().Name, "Failed to load KeyboardPluginConfigurationBase", ex);
            }

            KeyboardPluginConfigurationBase config = _pluginDefinition.CreateKeyboardPluginConfiguration();

            // An empty string leaves the new object exactly as its constructor built it.
            config.Deserialize(keyboardPluginConfigString);
            config.LoadAsUserPrivate = userPrivate;

            return config;
        }

        /// <summary>
        /// Returns an empty string on success, otherwise the message of the last failing step; a
        /// null config saves nothing and reports success.
        /// </summary>
        public string SavePluginConfiguration(KeyboardPluginConfigurationBase config)
        {
            string lastSaveErrorText = string.Empty;

            if (config!=null)
            {
                //save "LoadAsUserPrivate" settings
                try
                {
                    // The flag is always stored user-private, so the load path can find it before
                    // it knows where the rest of the configuration lives.
                    LoadProperties(true);
                    SetProperty(LoadAsUserPrivateTag, config.LoadAsUserPrivate.ToString());
                    SaveProperties(true);
                }
                catch (Exception ex)
                {
                    lastSaveErrorText = ex.Message;
                    Logger.LogException(GetType().Name, "SavePluginConfiguration: UserPrivateProperties", ex);
                }


                //save the rest of th setting according the LoadAsUserPrivate value
                string configText;
                try
                {
                    configText = config.Serialize().OuterXml;
                    if (!string.IsNullOrEmpty(configText))
                    {
                        // For user-private saves the private properties are already loaded from
                        // the step above; shared properties must be loaded before being modified
                        // and saved.
                        if (!config.LoadAsUserPrivate)
                        {
                            LoadProperties(false);
                        }
                        SetProperty(_pluginDefinition.KeyboardPluginConfigurationName, configText);
                        SaveProperties(config.LoadAsUserPrivate);
                    }
                }
                catch (Exception ex)
                {
                    // An error here replaces any error text from saving the flag.
                    lastSaveErrorText = ex.Message;
                    Logger.LogException(GetType().Name, "Failed to save SavePluginConfiguration", ex);
                }
            }

            return lastSaveErrorText;
        }

        #endregion

        #region Private methods
        private bool LoadUserPrivate(string tag)
        {
            return LoadUserPrivate(tag, true);
        }

        /// <summary>
        /// A stored value replaces the default; on any exception the default is returned.
        /// </summary>
        private bool LoadUserPrivate(string tag, bool defaultVal)
        {
            bool userPrivate = defaultVal;
            try
            {
                if (LoadProperties(true))
                {
                    string s = GetProperty(tag);
                    if (!string.IsNullOrEmpty(s))
                    {
                        userPrivate = Util.ConvertStringToBool(s);
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.LogException(GetType().Name, "LoadUserPrivate", ex);
            }
            return userPrivate;
        }
        #endregion
    }
}
