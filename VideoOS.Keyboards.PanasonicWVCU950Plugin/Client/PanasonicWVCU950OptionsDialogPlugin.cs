/*
 * Supplies the options-dialog setup control for this keyboard.
 */
#region Using Directives
using System;
using VideoOS.Keyboards.KeyboardPluginBase.PluginBase;
using VideoOS.Platform.Client;
#endregion
namespace VideoOS.Keyboards.PanasonicWVCU950Plugin.Client
{
	public class PanasonicWVCU950OptionsDialogPlugin
		: KeyboardOptionsDialogPluginBase
	{
		public PanasonicWVCU950OptionsDialogPlugin(Guid id, IKeyboardPluginDefinition keyboardDefinition)
			: base(id, keyboardDefinition)
		{
		}

		public override OptionsDialogUserControl GenerateUserControl()
		{
			// Each call builds a new control from the base's plugin definition and stores it in
			// _userControl, replacing any earlier one.
			_userControl = new KeyboardPluginSetupUserControl(_pluginDefinition);
			return _userControl;
		}
	}
}
