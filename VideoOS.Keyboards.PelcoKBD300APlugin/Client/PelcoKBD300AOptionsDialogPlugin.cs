using VideoOS.Keyboards.KeyboardPluginBase.ConfigBase;
using VideoOS.Keyboards.KeyboardPluginBase.PluginBase;
using VideoOS.Platform.Client;

namespace VideoOS.Keyboards.PelcoKBD300APlugin.Client
{
    /// <summary>
    /// PelcoKBD300A OptionsDialogPlugin class
    /// </summary>
    public class PelcoKBD300AOptionsDialogPlugin : KeyboardOptionsDialogPluginBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="T:PelcoKBD300AOptionsDialogPlugin"/> class.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <param name="keyboardDefinition">The keyboard definition.</param>
        public PelcoKBD300AOptionsDialogPlugin(System.Guid id, IKeyboardPluginDefinition keyboardDefinition)
            : base(id, keyboardDefinition)
        {
        }

        /// <summary>
        /// Generates the user control.
        /// </summary>
        /// <returns></returns>
        public override OptionsDialogUserControl GenerateUserControl()
        {
            _userControl = new KeyboardPluginSetupUserControl(_pluginDefinition);
            return _userControl;
        }
    }
}
