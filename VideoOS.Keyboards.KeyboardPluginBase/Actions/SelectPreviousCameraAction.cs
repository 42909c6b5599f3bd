/*
 * Handles the previous-camera key by calling the shared Execute with the PreviousCam type. This
 * moves the selected view item to the camera whose shortcut is one below the current, or last
 * stepped-to, shortcut; a result below zero is ignored.
 */
using System.Reflection;
using VideoOS.RemoteClient.Application.Actions;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType;
using VideoOS.Keyboards.KeyboardPluginBase.ConfigBase;

namespace VideoOS.Keyboards.KeyboardPluginBase.Actions
{
    public class SelectPreviousCameraAction : SelectCameraActionBase
    {
        public SelectPreviousCameraAction() : base("936F263E-2E33-4e4d-8F28-818D6FF52ED3", SelectCamTypes.PreviousCam) { }

        public void ExecuteSelectPreviousCameraAction(KeyCommandBase command, ConfigurationBase config)
        {
            Execute(command, config);
        }

        public override MethodInfo MethodInfo
        { 
            // Found by name string; renaming the handler makes this property null.
            get { return this.GetType().GetMethod("ExecuteSelectPreviousCameraAction"); } 
        }
    }
}
