/*
 * Handles numbered view-selection keys by passing the key command to the shared Execute with the
 * SelectMon type, so the key's number is used directly as the shortcut of the view to switch the
 * globally selected window to.
 */
using System.Reflection;
using VideoOS.RemoteClient.Application.Actions;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType;
using VideoOS.Keyboards.KeyboardPluginBase.ConfigBase;

namespace VideoOS.Keyboards.KeyboardPluginBase.Actions
{
    public class SelectMonitorAction : SelectMonitorActionBase
    {
        internal SelectMonitorAction() : base("76B9FCFD-1715-4210-A737-D55FE2C18D8F", SelectMonTypes.SelectMon) { }

        public void ExecuteSelectMonitorAction(KeyCommandBase command, ConfigurationBase config)
        {
            Execute(command, config);
        }

        public override MethodInfo MethodInfo
        {   
            // Resolved by name string; returns null if the handler is renamed.
            get { return this.GetType().GetMethod("ExecuteSelectMonitorAction"); } 
        }
    }
}
