using System;
using System.IO;
using System.Windows.Forms;
using VideoOS.Keyboards.KeyboardPluginBase.ConfigBase;

namespace VideoOS.Keyboards.KeyboardPluginBase.UI
{
    /// <summary>
    /// About page: keyboard name, version, copyright, the licence state and the MAC addresses a
    /// licence can be bound to. A licence file for this keyboard can be imported; afterwards the
    /// configuration is requested anew.
    /// </summary>
    public class AboutInfoUI : SettingsUIBase
    {
        public AboutInfoUI()
        {
            InitializeComponent();
        }

        public override void ShowProperties()
        {
            // With no configuration assigned, the controls keep whatever they showed before.
            if (_config != null)
            {
                LicenseInformation license = _config.PluginLicenseInfo;
                _keyboardNameLabel.Text = _config.KeyboardName;
                _versionLabel.Text = _config.Version;
                _copyrightLabel.Text = _config.Copyright;
                // A valid licence shows its type, expiration and licensee separated by single
                // spaces; an invalid one shows only its error text.
                _licenseLabel.Text = license.IsValid
                    ? string.Format("{0} {1} {2}", license.DisplayLicenseType, license.DisplayExpirationDate, license.Licensee)
                    : license.ErrorDescription;
                // The MAC addresses come from a static list on the base configuration, one per
                // line.
                _macAddressesTextBox.Text = string.Join(Environment.NewLine, KeyboardPluginConfigurationBase.MacAddresses);
            }
        }

        private void _importLicenseButton_Click(object sender, EventArgs e)
        {
            // Nothing happens without a configuration or when the warning is not answered Yes.
            if (_config == null ||
                MessageBox.Show(this, StringResources.ImportLicenseWrnTxt, string.Empty, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) != DialogResult.Yes)
            {
                return;
            }

            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                dialog.Filter = "License files (*.lic)|*.lic";
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    ImportLicense(dialog.FileName);
                }
            }
        }

        private void ImportLicense(string fileName)
        {
            try
            {
                ConsultancyLicensing.ConsultancyLicensing.LicenseInfo licenseInfo = new ConsultancyLicensing.ConsultancyLicensing.LicenseInfo();
                string errorDescription;
                // A file is refused when it can't be read as a licence or when its product ID
                // differs from the configuration's, so a licence for another product is never
                // copied in.
                if (!ConsultancyLicensing.ConsultancyLicensing.GetLicenseInfo(fileName, licenseInfo, out errorDescription) ||
                    licenseInfo.productID != _config.ProductID)
                {
                    MessageBox.Show(this, StringResources.LicenseFileNotSuit, string.Empty, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                // Overwrites any licence file already at the plug-in's licence path.
                File.Copy(fileName, _config.PluginLicenseInfo.LicenseFileFullPath, true);
                OnReloadConfigurationRequested(null);
            }
            catch (Exception ex)
            {
                // Failures in reading, copying or the reload request are logged and reported in a
                // message box instead of propagating.
                Logger.LogException(GetType().Name, "ImportLicense", ex);
                MessageBox.Show(this, StringResources.FailedToImportLicense, string.Empty, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        #region Designer code

        private static Label CreateLabel()
        {
            Label label = new Label();
            label.AutoSize = true;
            return label;
        }

        /// <summary>
        /// Label texts and controls are paired by position; the two empty texts leave the logo and
        /// the import button without a caption.
        /// </summary>
        private void InitializeComponent()
        {
            _logoPictureBox = new PictureBox();
            _logoPictureBox.Image = StringResources.calbevia;
            _logoPictureBox.SizeMode = PictureBoxSizeMode.AutoSize;
            _keyboardNameLabel = CreateLabel();
            _versionLabel = CreateLabel();
            _copyrightLabel = CreateLabel();
            _licenseLabel = CreateLabel();
            _macAddressesTextBox = new TextBox();
            _macAddressesTextBox.Multiline = true;
            _macAddressesTextBox.ReadOnly = true;
            _macAddressesTextBox.Height = 60;
            _importLicenseButton = new Button();
            _importLicenseButton.Text = "Import license...";
            _importLicenseButton.AutoSize = true;
            _importLicenseButton.Click += _importLicenseButton_Click;
            Name = "AboutInfoUI";
            AddSettingRows("About",
                new string[] { string.Empty, "Keyboard", "Version", "Copyright", "License", "MAC addresses", string.Empty },
                new Control[] { _logoPictureBox, _keyboardNameLabel, _versionLabel, _copyrightLabel, _licenseLabel, _macAddressesTextBox, _importLicenseButton });
        }

        #endregion

        private PictureBox _logoPictureBox;
        private Label _keyboardNameLabel;
        private Label _versionLabel;
        private Label _copyrightLabel;
        private Label _licenseLabel;
        private TextBox _macAddressesTextBox;
        private Button _importLicenseButton;
    }
}
