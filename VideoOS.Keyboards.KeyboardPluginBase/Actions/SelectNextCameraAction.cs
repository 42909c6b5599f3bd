/*
 * Handles the next-camera key by calling the shared Execute with the NextCam type. This moves the
 * selected view item to the camera whose shortcut is one above the current, or last stepped-to,
 * shortcut; the key's own number is not used.
 */
using System.Reflection;
using VideoOS.RemoteClient.Application.Actions;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType;
using VideoOS.Keyboards.KeyboardPluginBase.ConfigBase;

namespace VideoOS.Keyboards.KeyboardPluginBase.Actions
{
    public class SelectNextCameraAction : SelectCameraActionBase
    {
        public SelectNextCameraAction() : base("350D39E3-2F93-4eac-9528-0531E1C84403", SelectCamTypes.NextCam) { }

        public void ExecuteSelectNextCameraAction(KeyCommandBase command, ConfigurationBase config)
        {
            Execute(command, config);
        }

        public override MethodInfo MethodInfo
        { 
            // Found by name string; renaming the handler makes this property null.
            get { return this.GetType().GetMethod("ExecuteSelectNextCameraAction"); } 
        }
    }
}
