/*
 * Internal contract for actions that also run a stop-to-hold step for a command.
 */
using VideoOS.Keyboards.KeyboardPluginBase.ConfigBase;


namespace VideoOS.Keyboards.KeyboardPluginBase.Actions
{
    internal interface IHoldableAction
    {
        void ExecuteStopToHold(KeyCommandBase command, ConfigurationBase config);
    }
}
