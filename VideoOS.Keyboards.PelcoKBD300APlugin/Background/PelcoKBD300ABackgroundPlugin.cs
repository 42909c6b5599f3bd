using VideoOS.Keyboards.KeyboardPluginBase.ConfigBase;
using VideoOS.Keyboards.KeyboardPluginBase.PluginBase;

namespace VideoOS.Keyboards.PelcoKBD300APlugin.Background
{
    /// <summary>
    /// PelcoKBD300A BackgroundPlugin class
    /// </summary>
    public class PelcoKBD300ABackgroundPlugin : KeyboardBackgroundPluginBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="T:PelcoKBD300ABackgroundPlugin"/> class.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <param name="keyboardDefinition">The keyboard definition.</param>
        public PelcoKBD300ABackgroundPlugin(System.Guid id, IKeyboardPluginDefinition keyboardDefinition)
            : base(id, keyboardDefinition)
        {
        }
    }
}
