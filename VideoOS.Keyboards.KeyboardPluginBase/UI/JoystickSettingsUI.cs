/*
 * Edits the joystick settings of the configuration: tilt flipping and the pan/tilt and zoom
 * sensitivities. ShowProperties copies the values into the controls, clamped to the controls'
 * range, and RetrieveProperties writes them back unchanged.
 */
using System;
using System.Windows.Forms;

namespace VideoOS.Keyboards.KeyboardPluginBase.UI
{
    /// <summary>
    /// Settings page of the joystick: tilt flipped or not, and the pan/tilt and zoom sensitivity
    /// by which KeyboardPtzAction multiplies the speeds.
    /// </summary>
    public class JoystickSettingsUI : SettingsUIBase
    {
        public JoystickSettingsUI()
        {
            InitializeComponent();
        }

        public override void ShowProperties()
        {
            if (_config != null)
            {
                _flipTiltCheckBox.Checked = _config.FlipTilt;
                _panTiltSensitivityUpDown.Value = ToUpDownValue(_panTiltSensitivityUpDown, _config.PanTiltSensitivity);
                _zoomSensitivityUpDown.Value = ToUpDownValue(_zoomSensitivityUpDown, _config.ZoomSensitivity);
            }
        }

        public override void RetrieveProperties()
        {
            if (_config != null)
            {
                _config.FlipTilt = _flipTiltCheckBox.Checked;
                _config.PanTiltSensitivity = (double)_panTiltSensitivityUpDown.Value;
                _config.ZoomSensitivity = (double)_zoomSensitivityUpDown.Value;
            }
        }

        /// <summary>
        /// Clamps a stored sensitivity into the control's range, because assigning
        /// NumericUpDown.Value outside Minimum..Maximum throws; with the range set up below, 12.5
        /// becomes 10 and -1 becomes 0.
        /// </summary>
        private static decimal ToUpDownValue(NumericUpDown upDown, double value)
        {
            return Math.Min(upDown.Maximum, Math.Max(upDown.Minimum, (decimal)value));
        }

        #region Designer code

        /// <summary>
        /// Sensitivities run from the default minimum of 0 up to 10, in steps of 0.1 and shown with
        /// one decimal.
        /// </summary>
        private static NumericUpDown CreateSensitivityUpDown()
        {
            NumericUpDown upDown = new NumericUpDown();
            upDown.DecimalPlaces = 1;
            upDown.Increment = 0.1M;
            upDown.Maximum = 10M;
            return upDown;
        }

        private void InitializeComponent()
        {
            _flipTiltCheckBox = new CheckBox();
            _panTiltSensitivityUpDown = CreateSensitivityUpDown();
            _zoomSensitivityUpDown = CreateSensitivityUpDown();
            Name = "JoystickSettingsUI";
            AddSettingRows("Joystick", new string[] { "Flip tilt", "Pan/tilt sensitivity", "Zoom sensitivity" },
                new Control[] { _flipTiltCheckBox, _panTiltSensitivityUpDown, _zoomSensitivityUpDown });
        }

        #endregion

        private CheckBox _flipTiltCheckBox;
        private NumericUpDown _panTiltSensitivityUpDown;
        private NumericUpDown _zoomSensitivityUpDown;
    }
}
