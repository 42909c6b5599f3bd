/*
 * Internal contract for a settings UI: initialise it with a configuration, then show, read back
 * and validate values.
 */
using System.Windows.Forms;
using VideoOS.Keyboards.KeyboardPluginBase.ConfigBase;

namespace VideoOS.Keyboards.KeyboardPluginBase.UI
{
    internal interface ISettingUI
    {
        void Init(KeyboardPluginConfigurationBase config);

        void ShowProperties();

        void RetrieveProperties();

        bool ValidateData();
    }
}
