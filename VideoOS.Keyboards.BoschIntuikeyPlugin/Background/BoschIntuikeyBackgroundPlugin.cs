/*
 * Background plugin for this keyboard; it only forwards its id and keyboard definition to
 * KeyboardBackgroundPluginBase.
 */
using System;
using VideoOS.Keyboards.KeyboardPluginBase.PluginBase;

namespace VideoOS.Keyboards.BoschIntuikeyPlugin.Background
{
	public class BoschIntuikeyBackgroundPlugin : KeyboardBackgroundPluginBase
	{
		public BoschIntuikeyBackgroundPlugin(Guid id, IKeyboardPluginDefinition keyboardDefinition)
			: base(id, keyboardDefinition)
		{}
	}
}
