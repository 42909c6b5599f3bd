/*
 * Options dialog plugin for this keyboard: it passes its id and definition to
 * KeyboardOptionsDialogPluginBase and builds the settings control from the plugin definition when
 * the dialog asks for one.
 */
using VideoOS.Keyboards.KeyboardPluginBase.PluginBase;
using VideoOS.Platform.Client;
using System;

namespace VideoOS.Keyboards.BoschIntuikeyPlugin.Client
{
	public class BoschIntuikeyOptionsDialogPlugin : KeyboardOptionsDialogPluginBase
	{
		public BoschIntuikeyOptionsDialogPlugin(Guid id, IKeyboardPluginDefinition keyboardDefinition) :
			base(id, keyboardDefinition)
        {}
        /// <summary>
		/// method to generate an instance of the KeyboardPluginSetupUserControl
		/// </summary>
		/// <returns>Un-initialized KeyboardPluginSetupUserControl</returns>
		public override OptionsDialogUserControl GenerateUserControl()
		{
			// Each call creates a new control and stores it in _userControl, replacing any earlier
			// one, before returning it.
			_userControl = new KeyboardPluginSetupUserControl(_pluginDefinition);
			return _userControl;
		}
	}
}
