/*
 * Binds a key to the goto-preset behavior. The constructor fixes the identifier string and the
 * GotoPreset type, and the public handler passes the key command to the shared Execute in
 * PresetActionBase.
 */
using System.Reflection;
using VideoOS.RemoteClient.Application.Actions;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType;
using VideoOS.Keyboards.KeyboardPluginBase.ConfigBase;

namespace VideoOS.Keyboards.KeyboardPluginBase.Actions
{
    public class GotoPresetAction : PresetActionBase
    {
        internal GotoPresetAction() : base("8125C571-26E4-43fd-A477-792F37F4266A", PresetTypes.GotoPreset)
        {

        }

        public void ExecuteGotoPresetAction(KeyCommandBase command, ConfigurationBase config)
        {
            Execute(command, config);
        }

        public override MethodInfo MethodInfo
        {
            // GetMethod finds the handler by its name string, so renaming ExecuteGotoPresetAction
            // without changing this string makes the property return null.
            get { return this.GetType().GetMethod("ExecuteGotoPresetAction"); }
        }
    }
}
