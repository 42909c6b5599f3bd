/*
 * Gives the options dialog a page that edits a working copy of the keyboard plugin configuration
 * and sends that copy to the child settings controls. ShowProperties takes the stored
 * configuration, copies it and loads every tab from the copy. RetrieveProperties has each child
 * write its edits back into that same copy, then hands the copy to the plugin definition. The
 * profile and about controls can ask for a reload, which replaces the copy with a shared or
 * user-private configuration. The Default and Import buttons change the copy in place and then
 * redisplay it.
 */
using System;
using System.Windows.Forms;
using VideoOS.Keyboards.KeyboardPluginBase.ConfigBase;
using VideoOS.Keyboards.KeyboardPluginBase.UI;

namespace VideoOS.Keyboards.KeyboardPluginBase.PluginBase
{
    /// <summary>
    /// This UserControl object is inserted into the XProtect Smart Client's options dialog
    /// by the Keyboard plugin base.
    /// </summary>
    public partial class KeyboardPluginSetupUserControl : VideoOS.Platform.Client.OptionsDialogUserControl, ISettingUI
    {
        #region Variables

        /// <summary>
        /// Supplies the stored configuration and receives the edited one; only the second
        /// constructor sets it.
        /// </summary>
        protected IKeyboardPluginDefinition _pluginDefinition = null;
        /// <summary>
        /// Working copy created by ShowPluginConfig through Copy(), so child edits reach the plugin
        /// definition only when RetrieveProperties assigns it back.
        /// </summary>
        private KeyboardPluginConfigurationBase _config;

        #endregion Variables

        #region Constructors

        /// <summary>
        /// This default constructor is used by Calbevia to instantiate the user control
        /// </summary>
        public KeyboardPluginSetupUserControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// This constructor is for internal usage only.
        /// </summary>
        /// <param name="pluginDefinition"></param>
        public KeyboardPluginSetupUserControl(IKeyboardPluginDefinition pluginDefinition)
        {
            this._pluginDefinition = pluginDefinition;

            InitializeComponent();
        }

        #endregion Constructors

        #region VideoOS.Platform.Client.OptionsDialogUserControl methods

        /// <summary>
        /// This method is called by Calbevia to initialise the UserControl
        /// </summary>
        public override void Init()
        {
            // Show runs before subscribing, so a reload event cannot arrive before the tabs have
            // been filled.
            ShowProperties();

            this._userProfileSettingsUI.ReloadConfigurationRequested += ReloadKeyboardPluginConfiguration;
            this._aboutInfoUI.ReloadConfigurationRequested += ReloadKeyboardPluginConfiguration;
        }

        /// <summary>
        /// Called by Calbevia when closing the UserControl
        /// </summary>
        public override void Close()
        {
            // Removes exactly the handlers added in Init, so a closed page no longer reloads when
            // its child controls raise the event.
            this._userProfileSettingsUI.ReloadConfigurationRequested -= ReloadKeyboardPluginConfiguration;
            this._aboutInfoUI.ReloadConfigurationRequested -= ReloadKeyboardPluginConfiguration;
        }

        #endregion VideoOS.Platform.Client.OptionsDialogUserControl methods

        #region ISettingUI implementation

        public void Init(KeyboardPluginConfigurationBase config)
        {
            _config = config;
        }

        public void ShowProperties()
        {
            // The plugin definition's configuration is fetched only when no configuration was
            // given through Init(config); ShowPluginConfig then replaces _config with a copy.
            if (_config == null)
            {
                Init(_pluginDefinition.PluginConfig);
            }

            ShowPluginConfig(_config);
        }

        public void RetrieveProperties()
        {
            // Children must write into _config before it is published; reversing the two steps
            // would store the unedited copy.
            RetrievePluginConfig();

            _pluginDefinition.PluginConfig = _config;
        }

        public bool ValidateData()
        {
            return true;
        }

        #endregion ISettingUI implementation

        #region Private methods

        private void RetrievePluginConfig()
        {
            // Every child got this same _config object in ShowPluginConfig, so all their writes
            // land in one object.
            RetrieveDeviceSettings(_config);

            _actionsMappingSettingsUI.RetrieveProperties();
            _userProfileSettingsUI.RetrieveProperties();
        }

        private void ShowPluginConfig(KeyboardPluginConfigurationBase config)
        {
            if (config != null)
            {
                // Each show begins from a fresh copy, and every child is re-initialised with it
                // below, so all tabs share one object.
                _config = config.Copy();

                _keyboardPluginTabControl.SuspendLayout();
                this.SuspendLayout();

                // Import is offered only when an imported configuration file exists for this
                // configuration.
                _importButton.Visible = _config.ImportedConfigFileExists;

                ShowDeviceSettings(_config);

                _actionsMappingSettingsUI.Init(_config);
                _actionsMappingSettingsUI.ShowProperties();

                _userProfileSettingsUI.Init(_config);
                _userProfileSettingsUI.ShowProperties();

                _aboutInfoUI.Init(_config);
                _aboutInfoUI.ShowProperties();

                _keyboardPluginTabControl.ResumeLayout(false);
                this.ResumeLayout(false);
                this.PerformLayout();
            }
        }

        private void ShowDeviceSettings(KeyboardPluginConfigurationBase config)
        {
            // The communication settings control comes from the configuration's data communicator;
            // when there is none, the whole device tab is dropped.
            SettingsUIBase communicationsUI = config.DataCommunicator.DataCommunicatorSettingsUI;
           

            if (communicationsUI != null)
            {
                // Clearing before adding stops repeated shows from stacking duplicate controls;
                // the joystick control is added again because Clear also removes it.
                _deviceSettingsTabPage.Controls.Clear();
                _deviceSettingsTabPage.Controls.Add(communicationsUI);
                _deviceSettingsTabPage.Controls.Add(_joystickSettingsUI);

                communicationsUI.Dock = DockStyle.Top;
                communicationsUI.Init(config);
                communicationsUI.ShowProperties();

                _joystickSettingsUI.Dock = DockStyle.Top;
                _joystickSettingsUI.Init(config);
                _joystickSettingsUI.ShowProperties();
            }
            else
            {
                // The tab is removed from the tab control, and no path in this class adds it back
                // on a later show.
                _keyboardPluginTabControl.TabPages.Remove(_deviceSettingsTabPage);
            }
        }

        private void RetrieveDeviceSettings(KeyboardPluginConfigurationBase config)
        {
            if (config != null)
            {
                // Uses the same check as ShowDeviceSettings, so neither device control is read
                // when the device tab was removed.
                SettingsUIBase communicationsUI = config.DataCommunicator.DataCommunicatorSettingsUI;
                if (communicationsUI != null)
                {
                    _joystickSettingsUI.RetrieveProperties();
                    communicationsUI.RetrieveProperties();
                }
            }
        }

        /// <summary>
        /// Requested by either:
        /// - Profile settings ui or
        /// - about info ui
        /// Here we only reload the config base from private/shared
        /// </summary>
        /// <param name="loadAsUserPrivate">
        /// True  = switch from shared to user-private
        /// False = switch from user-private to shared
        /// null  = restore default
        /// </param>
        private void ReloadKeyboardPluginConfiguration(bool? loadAsUserPrivate)
        {
            // Without a plugin definition, as after the parameterless constructor, reload requests
            // are ignored.
            if (_pluginDefinition != null)
            {
                if (loadAsUserPrivate.HasValue)
                {
                    // switch from shared to user-private settings
                    // or switch from user-private to shared
                    var config = _pluginDefinition.LoadKeyboardPluginConfiguration(loadAsUserPrivate.Value);

                    // The loaded flag is overwritten with the profile control's current choice, so
                    // the page reflects what the user selected.
                    config.LoadAsUserPrivate = _userProfileSettingsUI.LoadAsUserPrivate;

                    // Copies the loaded configuration and refreshes every tab; nothing is stored
                    // until RetrieveProperties.
                    ShowPluginConfig(config);
                }
                else
                {
                    // reset to default
                    _pluginDefinition.TriggerPluginConfigurationChangedEvent();
                }
            }
        }

        private void ImportKeyboardPluginConfiguration()
        {
            if (this._config != null)
            {
                this._config.ImportKeyboardPluginConfiguration();
                // _config is non-null at this point, so ShowProperties goes straight to
                // ShowPluginConfig, which copies the changed object and re-initialises all tabs.
                this.ShowProperties();
            }
        }

        private void SetToDefaultSettings()
        {
            if (_config != null)
            {
                _config.ResetToDefault();
                ShowProperties();
            }
        }

        private void _defaultButton_Click(object sender, EventArgs e)
        {
            SetToDefaultSettings();
        }

        private void _importButton_Click(object sender, EventArgs e)
        {
            ImportKeyboardPluginConfiguration();
        }

        #endregion Private methods
    }
}
