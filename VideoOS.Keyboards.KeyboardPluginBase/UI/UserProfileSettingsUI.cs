using System;
using System.Windows.Forms;

namespace VideoOS.Keyboards.KeyboardPluginBase.UI
{
    /// <summary>
    /// Settings page of the profile: the configuration is either shared by all users or private
    /// to the user. A switch is confirmed first, then the configuration of the chosen profile is
    /// requested.
    /// </summary>
    public class UserProfileSettingsUI : SettingsUIBase
    {
        public UserProfileSettingsUI()
        {
            InitializeComponent();
        }

        public bool LoadAsUserPrivate
        {
            get { return _userPrivateRadioButton.Checked; }
            set
            {
                _userPrivateRadioButton.Checked = value;
                _sharedRadioButton.Checked = !value;
            }
        }

        public override void ShowProperties()
        {
            if (_config != null)
            {
                LoadAsUserPrivate = _config.LoadAsUserPrivate;
            }
        }

        public override void RetrieveProperties()
        {
            if (_config != null)
            {
                _config.LoadAsUserPrivate = LoadAsUserPrivate;
            }
        }

        private void ProfileRadioButton_Click(object sender, EventArgs e)
        {
            if (_config == null || LoadAsUserPrivate == _config.LoadAsUserPrivate)
            {
                return;
            }

            // PrivateToShared holds the text for a switch to the user-private profile, and
            // SharedToPrivate the one for a switch to the shared profile.
            string question = LoadAsUserPrivate ? StringResources.PrivateToShared : StringResources.SharedToPrivate;
            if (MessageBox.Show(this, question, StringResources.ProfileChangeTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                OnReloadConfigurationRequested(LoadAsUserPrivate);
            }
            else
            {
                LoadAsUserPrivate = _config.LoadAsUserPrivate;
            }
        }

        #region Designer code

        private void InitializeComponent()
        {
            _sharedRadioButton = new RadioButton();
            _sharedRadioButton.Text = "Shared";
            _sharedRadioButton.Click += ProfileRadioButton_Click;
            _userPrivateRadioButton = new RadioButton();
            _userPrivateRadioButton.Text = "User-private";
            _userPrivateRadioButton.Click += ProfileRadioButton_Click;
            Name = "UserProfileSettingsUI";
            AddSettingRows("Keyboard profile", new string[] { string.Empty, string.Empty },
                new Control[] { _sharedRadioButton, _userPrivateRadioButton });
        }

        #endregion

        private RadioButton _sharedRadioButton;
        private RadioButton _userPrivateRadioButton;
    }
}
