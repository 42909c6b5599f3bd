/*
 * Handles the previous-view key by calling the shared Execute with the PreviousMon type. This
 * switches the selected window to the view whose shortcut is one below the current view's; a
 * result below zero does nothing.
 */
using System.Reflection;
using VideoOS.RemoteClient.Application.Actions;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType;
using VideoOS.Keyboards.KeyboardPluginBase.ConfigBase;

namespace VideoOS.Keyboards.KeyboardPluginBase.Actions
{
    public class SelectPreviousMonitorAction : SelectMonitorActionBase
    {
        internal SelectPreviousMonitorAction() : base("CB520E51-D6C0-4725-A148-6C842C75DEDC", SelectMonTypes.PreviousMon) { }

        public void ExecuteSelectPreviousMonitorAction(KeyCommandBase command, ConfigurationBase config)
        {
            Execute(command, config);
        }

        public override MethodInfo MethodInfo
        { 
            // Looked up by name; returns null if the handler is renamed.
            get { return this.GetType().GetMethod("ExecuteSelectPreviousMonitorAction"); } 
        }
    }
}
