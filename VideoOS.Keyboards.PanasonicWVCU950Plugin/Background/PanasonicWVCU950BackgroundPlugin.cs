/*
 * Background-side plugin for this keyboard. It adds no behaviour of its own and passes its id and
 * keyboard definition to KeyboardBackgroundPluginBase.
 */
#region Using Directives
using System;
using VideoOS.Keyboards.KeyboardPluginBase.PluginBase;
#endregion
namespace VideoOS.Keyboards.PanasonicWVCU950Plugin.Background
{
    public class PanasonicWVCU950BackgroundPlugin
        : KeyboardBackgroundPluginBase
    {
        public PanasonicWVCU950BackgroundPlugin(Guid id, IKeyboardPluginDefinition keyboardDefinition)
            : base(id, keyboardDefinition)
        {
        }
    }
}
