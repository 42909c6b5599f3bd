/*
 * Contract a keyboard plugin exposes to the host: identifying names and a message id, creating a
 * default configuration, loading or saving one, raising a configuration-changed notification, and
 * holding the current configuration in PluginConfig.
 */
using VideoOS.Keyboards.KeyboardPluginBase.ConfigBase;

namespace VideoOS.Keyboards.KeyboardPluginBase.PluginBase
{
    public interface IKeyboardPluginDefinition
    {
        string KeyboardId { get; }

        string KeyboardName { get; }

        string KeyboardPluginConfigurationName { get; }

        string PropertiesUpdatedMessageId { get; }

        /// <summary>
        /// Create a default KeyboardPluginConfiguration.
        /// </summary>
        KeyboardPluginConfigurationBase CreateKeyboardPluginConfiguration();
        KeyboardPluginConfigurationBase LoadKeyboardPluginConfiguration();
        KeyboardPluginConfigurationBase LoadKeyboardPluginConfiguration(bool userPrivate);

        string SaveKeyboardPluginConfiguration(KeyboardPluginConfigurationBase config);

        void TriggerPluginConfigurationChangedEvent();

        KeyboardPluginConfigurationBase PluginConfig { get; set; }
    }
}
