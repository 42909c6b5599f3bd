/*
 * Handles the next-view key by calling the shared Execute with the NextMon type. This switches the
 * selected window to the view whose shortcut is one above the current view's; the pressed key's
 * number is ignored.
 */
using System.Reflection;
using VideoOS.RemoteClient.Application.Actions;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType;
using VideoOS.Keyboards.KeyboardPluginBase.ConfigBase;

namespace VideoOS.Keyboards.KeyboardPluginBase.Actions
{
    public class SelectNextMonitorAction : SelectMonitorActionBase
    {
        internal SelectNextMonitorAction() : base("31B791A5-04A4-40a4-92FB-2E469777FA55", SelectMonTypes.NextMon) { }

        public void ExecuteSelectNextMonitorAction(KeyCommandBase command, ConfigurationBase config)
        {
            Execute(command, config);
        }

        public override MethodInfo MethodInfo
        { 
            // Looked up by name; returns null if the handler is renamed.
            get { return this.GetType().GetMethod("ExecuteSelectNextMonitorAction"); } 
        }
    }
}
