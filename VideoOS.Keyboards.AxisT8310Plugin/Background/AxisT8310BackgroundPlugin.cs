/*
 * Background-side plugin for the T8310 keyboard; it only passes its id and keyboard definition to
 * the base class.
 */
using VideoOS.Keyboards.KeyboardPluginBase.PluginBase;

namespace VideoOS.Keyboards.AxisT8310Plugin.Background
{
	public class AxisT8310BackgroundPlugin : KeyboardBackgroundPluginBase
	{
		public AxisT8310BackgroundPlugin(System.Guid id, IKeyboardPluginDefinition keyboardDefinition)
			: base(id, keyboardDefinition)
		{
		}
	}
}
