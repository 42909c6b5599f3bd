/*
 * Edits the TCP port of the configuration's data communicator and accepts only ports from 80 to
 * 65535. The text box's Validating handler and RetrieveProperties both go through ValidateData, so
 * an out-of-range port is reported when focus leaves the box and is never written to the settings.
 */
using System.ComponentModel;
using System.Windows.Forms;
using VideoOS.Keyboards.KeyboardPluginBase.ConfigBase;

namespace VideoOS.Keyboards.KeyboardPluginBase.UI
{
    /// <summary>
    /// Settings page of a TCP communicator: the port on which the keyboard connects. A port out
    /// of range is refused.
    /// </summary>
    public class TcpCommunicationSettingsUI : SettingsUIBase
    {
        /// <summary>
        /// TcpDataCommunicator does not start below port 80.
        /// </summary>
        private const int MinPortNumber = 80;
        /// <summary>
        /// Highest port number a TCP port can have.
        /// </summary>
        private const int MaxPortNumber = 65535;

        public TcpCommunicationSettingsUI()
        {
            InitializeComponent();
        }

        private TcpCommunicationSettings Settings
        {
            // Null when there is no configuration or when the communicator's settings are not TCP
            // settings.
            get { return _config == null ? null : _config.DataCommunicator.DataCommunicatorSettings as TcpCommunicationSettings; }
        }

        public override void ShowProperties()
        {
            TcpCommunicationSettings settings = Settings;
            if (settings != null)
            {
                _portNumberTextBox.Text = settings.PortNumber.ToString();
            }
        }

        public override void RetrieveProperties()
        {
            TcpCommunicationSettings settings = Settings;
            // An invalid entry leaves the stored port as it was.
            if (settings != null && ValidateData())
            {
                settings.PortNumber = Util.ConvertStringToInt(_portNumberTextBox.Text);
            }
        }

        public override bool ValidateData()
        {
            int portNumber = Util.ConvertStringToInt(_portNumberTextBox.Text);
            // For example "8080" passes, while "79" and "70000" fail.
            return portNumber >= MinPortNumber && portNumber <= MaxPortNumber;
        }

        private void _portNumberTextBox_Validating(object sender, CancelEventArgs e)
        {
            if (!ValidateData())
            {
                MessageBox.Show(this, string.Format(StringResources.InvalidPortMsg, _portNumberTextBox.Text, MinPortNumber, MaxPortNumber),
                    string.Empty, MessageBoxButtons.OK, MessageBoxIcon.Error);
                // Cancelling keeps the focus in the text box until the port is valid.
                e.Cancel = true;
            }
        }

        #region Designer code

        private void InitializeComponent()
        {
            _portNumberTextBox = new TextBox();
            _portNumberTextBox.Validating += _portNumberTextBox_Validating;
            Name = "TcpCommunicationSettingsUI";
            AddSettingRows("TCP", new string[] { "Port number" }, new Control[] { _portNumberTextBox });
        }

        #endregion

        private TextBox _portNumberTextBox;
    }
}
