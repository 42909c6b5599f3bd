/*
 * Edits the serial port settings of the configuration's data communicator. The Settings property
 * yields them only when the communicator's settings are serial settings, so with no configuration
 * or with TCP settings both ShowProperties and RetrieveProperties do nothing. Values are shown as
 * text in combo boxes whose item lists come from Util, and are read back through Util's
 * converters.
 */
using System.Windows.Forms;
using VideoOS.Keyboards.KeyboardPluginBase.ConfigBase;

namespace VideoOS.Keyboards.KeyboardPluginBase.UI
{
    /// <summary>
    /// Settings page of a serial port communicator: port, baud rate, parity, data bits, stop bits
    /// and handshake.
    /// </summary>
    public class SerialCommunicationSettingsUI : SettingsUIBase
    {
        public SerialCommunicationSettingsUI()
        {
            InitializeComponent();
        }

        private SerialCommunicationSettings Settings
        {
            // The as-cast gives null for any other settings type rather than throwing.
            get { return _config == null ? null : _config.DataCommunicator.DataCommunicatorSettings as SerialCommunicationSettings; }
        }

        public override void ShowProperties()
        {
            SerialCommunicationSettings settings = Settings;
            if (settings != null)
            {
                _portNameComboBox.Text = settings.PortName;
                _baudRateComboBox.Text = settings.BaudRate.ToString();
                _parityComboBox.Text = settings.Parity.ToString();
                _dataBitsComboBox.Text = settings.DataBits.ToString();
                _stopBitsComboBox.Text = settings.StopBits.ToString();
                _handshakeComboBox.Text = settings.Handshake.ToString();
            }
        }

        public override void RetrieveProperties()
        {
            SerialCommunicationSettings settings = Settings;
            if (settings != null)
            {
                // Spaces around a typed port name are dropped.
                settings.PortName = _portNameComboBox.Text.Trim();
                // Baud rate and data bits are converted with the current setting passed as the
                // second argument of ConvertStringToInt.
                settings.BaudRate = Util.ConvertStringToInt(_baudRateComboBox.Text, settings.BaudRate);
                settings.Parity = Util.ConvertToParity(_parityComboBox.Text);
                settings.DataBits = Util.ConvertStringToInt(_dataBitsComboBox.Text, settings.DataBits);
                settings.StopBits = Util.ConvertToStopBits(_stopBitsComboBox.Text);
                settings.Handshake = Util.ConvertToHandshake(_handshakeComboBox.Text);
            }
        }

        #region Designer code

        /// <summary>
        /// Builds a combo box with the given style and items; DropDownList only allows picking a
        /// listed item, while DropDown also allows typing.
        /// </summary>
        private static ComboBox CreateComboBox(ComboBoxStyle style, string[] items)
        {
            ComboBox comboBox = new ComboBox();
            comboBox.DropDownStyle = style;
            comboBox.Items.AddRange(items);
            return comboBox;
        }

        private void InitializeComponent()
        {
            // The port name can be typed, since not every port the system has is listed.
            _portNameComboBox = CreateComboBox(ComboBoxStyle.DropDown, Util.GetPortNames());
            _baudRateComboBox = CreateComboBox(ComboBoxStyle.DropDownList, Util.GetBauds());
            _parityComboBox = CreateComboBox(ComboBoxStyle.DropDownList, Util.GetParityNames());
            _dataBitsComboBox = CreateComboBox(ComboBoxStyle.DropDownList, Util.GetDataBits());
            _stopBitsComboBox = CreateComboBox(ComboBoxStyle.DropDownList, Util.GetStopBits());
            _handshakeComboBox = CreateComboBox(ComboBoxStyle.DropDownList, Util.GetHandshakes());
            Name = "SerialCommunicationSettingsUI";
            AddSettingRows("Serial port",
                new string[] { "Port", "Baud rate", "Parity", "Data bits", "Stop bits", "Handshake" },
                new Control[] { _portNameComboBox, _baudRateComboBox, _parityComboBox, _dataBitsComboBox, _stopBitsComboBox, _handshakeComboBox });
        }

        #endregion

        private ComboBox _portNameComboBox;
        private ComboBox _baudRateComboBox;
        private ComboBox _parityComboBox;
        private ComboBox _dataBitsComboBox;
        private ComboBox _stopBitsComboBox;
        private ComboBox _handshakeComboBox;
    }
}
