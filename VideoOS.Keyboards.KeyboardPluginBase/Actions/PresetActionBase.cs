/*
 * Holds the shared logic for preset keys: a subclass supplies a preset type, and Execute turns the
 * pressed key's number into a preset name and routes it by that type. Nothing happens unless the
 * globally selected window is in Live mode. Goto requests go to the client's PtzPresetAction
 * through the actions manager, while set requests end in SetPreset, which writes a log line and
 * nothing else.
 */
using VideoOS.RemoteClient.Application.Actions;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType;
using VideoOS.Keyboards.KeyboardPluginBase.ConfigBase;

namespace VideoOS.Keyboards.KeyboardPluginBase.Actions
{
    public abstract class PresetActionBase : KeyboardActionBase
    {
        /// <summary>
        /// Set once by the constructor; it picks both the display name and the branch that Execute
        /// takes.
        /// </summary>
        private PresetTypes _type;

        public override string DisplayName
        {
            get
            {
                string name = string.Empty;
                // A type other than the two handled cases leaves the name empty.
                switch (_type)
                {
                    case PresetTypes.SetPreset:
                        name = StringResources.PRESETDisplayName;
                        break;
                    case PresetTypes.GotoPreset:
                        name = StringResources.Goto_PRESETDisplayName;
                        break;
                }
                return name;
            }
        }

        protected void Execute(KeyCommandBase command, ConfigurationBase config)
        {
            ControllerManager selectedWindowControllerManager = ControllerManager.MultiWindowController.GetGlobalSelectedWindowControllerManager();

            if (selectedWindowControllerManager.ApplicationController.ApplicationMode != ApplicationController.ApplicationModeType.Live)
                return;

            // The key number becomes the preset name as plain text; for example, key number 7 is
            // passed on as "7".
            int shortcut = (int)command.KeyInfo.Number;

            // Zero is accepted; negative numbers are dropped without a log entry.
            if (shortcut > -1)
            {
                string name = shortcut.ToString();
                switch (_type)
                {
                    case PresetTypes.SetPreset:
                        Logger.LogDebug(string.Format("PresetActionBase: Invoke Preset action(method: {0}; name: {1};) ", PresetTypes.SetPreset.ToString(), name));
                        SetPreset(name);
                        break;
                    case PresetTypes.GotoPreset:
                        Logger.LogDebug(string.Format("PresetActionBase: Invoke Preset action(method: {0}; name: {1};) ", PresetTypes.GotoPreset.ToString(), name));
                        GoToPreset(name);
                        break;
                }
            }
        }

        protected void SetPreset(string name)
        {
            //Currently, you can not set a preset with the PtzPresetAction
            Logger.LogDebug("PresetActionBase: Unable to handle SetPreset");
        }

        protected void GoToPreset(string preset)
        {
            // The action is looked up by type on every call rather than cached; when the lookup
            // returns null, the request is only logged.
            IAction PTZAction = ActionsManager.GetAction(typeof(PtzPresetAction));
            if (null != PTZAction)
                this.SafeInvokeAction(PTZAction, new object[] { preset });
            else
                Logger.LogDebug("GoToPreset: Unable to find action by name: PtzPresetAction");
        }

        protected PresetActionBase(string guidId, PresetTypes type) : base(guidId)
        {
            _type = type;
        }
    }
}
