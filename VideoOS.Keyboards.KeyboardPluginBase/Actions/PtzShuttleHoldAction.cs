/*
 * Toggles a hold on a preceding PTZ action. The first key press captures the action of the
 * previous key command if that action supports holding, and the next press tells that action to
 * stop and releases it. The held action lives in a static property, so this state is shared by
 * every instance.
 */
using System;
using System.Reflection;
using VideoOS.RemoteClient.Application.Actions;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType;
using VideoOS.Keyboards.KeyboardPluginBase.ConfigBase;

namespace VideoOS.Keyboards.KeyboardPluginBase.Actions
{
    public class PtzShuttleHoldAction : KeyboardActionBase
    {
        public override string DisplayName
        {
            get { return StringResources.HoldActionDisplayName; }
        }

        public override MethodInfo MethodInfo
        {
            get { return this.GetType().GetMethod("ExecutePtzShuttleHoldAction"); }
        }

        public static IAction HoldAction { get; private set; }

        public static bool IsOnHold { get { return null != HoldAction; } }

        public void ExecutePtzShuttleHoldAction(KeyCommandBase command, ConfigurationBase config)
        {
            // Only key-down (IsOn) events count; releases and null commands are ignored, so each
            // press flips the state once.
            if (command != null && command.KeyInfo.IsOn)
            {
                if (!IsOnHold)
                {
                    // If the previous action is not an IHoldableAction, HoldAction stays null, and
                    // the next press tries again to start a hold instead of stopping one.
                    HoldAction = GetHoldAction(command);
                    if (IsOnHold)
                        Logger.LogDebug("HoldActionBase.Execute: HoldAction: Start hold...");
                }
                else
                {
                    ((IHoldableAction)HoldAction).ExecuteStopToHold(command, config);
                    HoldAction = null;
                    Logger.LogDebug("HoldActionBase.Execute: HoldAction: Stop hold...");
                }
            }
        }

        private IAction GetHoldAction(KeyCommandBase command)
        {
            if (command != null && command.PreviousKeyCommand != null && command.PreviousKeyCommand.Action is IHoldableAction)
                return command.PreviousKeyCommand.Action;

            return null;
        }

        public PtzShuttleHoldAction() : base("1B28F8E5-0469-431f-AAF1-EB4A933B112F") {}
    }
}
