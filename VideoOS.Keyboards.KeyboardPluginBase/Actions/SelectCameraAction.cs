/*
 * Handles numbered camera-selection keys by passing the key command to the shared Execute with the
 * SelectCam type, so the pressed key's number is used directly as the shortcut of the camera to
 * show in the selected view item.
 */
using System.Reflection;
using VideoOS.RemoteClient.Application.Actions;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType;
using VideoOS.Keyboards.KeyboardPluginBase.ConfigBase;

namespace VideoOS.Keyboards.KeyboardPluginBase.Actions
{
    public class SelectCameraAction : SelectCameraActionBase
    {
        public SelectCameraAction() : base("AEF592B6-ED94-4fca-8345-6BFA2513BFF7", SelectCamTypes.SelectCam) {}

        public void ExecuteSelectCameraAction(KeyCommandBase command, ConfigurationBase config)
        {
            Execute(command, config);
        }

        public override MethodInfo MethodInfo
        {
            // Resolved by name string; a renamed handler makes this property return null.
            get { return this.GetType().GetMethod("ExecuteSelectCameraAction"); }
        }
    }
}
