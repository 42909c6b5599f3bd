/*
 * Options-dialog plugin for the T8310 keyboard that supplies the setup control. The control is
 * built from the plugin definition the base class keeps.
 */
using VideoOS.Keyboards.KeyboardPluginBase.PluginBase;
using VideoOS.Platform.Client;

namespace VideoOS.Keyboards.AxisT8310Plugin.Client
{
	public class AxisT8310OptionsDialogPlugin : KeyboardOptionsDialogPluginBase
	{
		public AxisT8310OptionsDialogPlugin(System.Guid id, IKeyboardPluginDefinition keyboardDefinition)
			: base(id, keyboardDefinition)
		{
		}

        public override OptionsDialogUserControl GenerateUserControl()
        {
            // A new control is built on each call, and it replaces the one stored in the
            // base-class field.
            _userControl = new KeyboardPluginSetupUserControl(_pluginDefinition);
            return _userControl;
        }
	}
}
