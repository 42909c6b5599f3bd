/*
 * Changes which camera a selected camera view item shows, treating camera shortcuts as numbers.
 * Execute takes the selected camera view item of the globally selected window and works out a
 * target shortcut in Global.SelectedCameraNr: either the key's number, or one above or below the
 * current shortcut. It then finds the camera with that shortcut and assigns its device id to the
 * view item. The counter lives on Global, so select, next and previous keys share it, and it
 * restarts whenever a different view item is selected.
 */
using System;
using System.Linq;
using VideoOS.RemoteClient.Application.Actions;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType;
using VideoOS.Keyboards.KeyboardPluginBase.ConfigBase;
using VideoOS.Shared.ServerAPI;

namespace VideoOS.Keyboards.KeyboardPluginBase.Actions
{
    public abstract class SelectCameraActionBase : KeyboardActionBase
    {
        private SelectCamTypes _type;
        /// <summary>
        /// Holds the view item seen on the previous call; when it changes, the shared counter is
        /// reset so that stepping starts from the new item's camera.
        /// </summary>
        private CameraContentType.CameraViewItem _selectedCameraViewItem;

        private void Reset()
        {
            Global.SelectedCameraNr = -1;
        }

        public override string DisplayName
        {
            get
            {
                string name = string.Empty;
                switch (_type)
                {
                    case SelectCamTypes.SelectCam:
                        name = StringResources.SelectCamDisplayName;
                        break;
                    case SelectCamTypes.NextCam:
                        name = StringResources.Next_CAMDisplayName;
                        break;
                    case SelectCamTypes.PreviousCam:
                        name = StringResources.Previous_CAMDisplayName;
                        break;
                }
                return name;
            }
        }

        private Camera FindCamera(string shortcut)
        {
            Camera cameraInfo = null;
            ControllerManager controllerMgr = ControllerManager.MultiWindowController.GetGlobalSelectedWindowControllerManager();
            CameraContentType.CameraViewItem selectedViewItem = controllerMgr.ApplicationController.SelectedViewItem as CameraContentType.CameraViewItem;

            if (null == selectedViewItem)
                return null;

            foreach (Camera camera in ControllerManager.ApplicationController.SystemInformation.ServerConfiguration.AllCameras)
            {
                // This is plain string equality: a counter of 5 does not match a camera whose
                // shortcut is "05" or " 5".
                if (shortcut.Equals(camera.Shortcut))
                {
                    cameraInfo = camera;
                    break;
                }
            }

            return cameraInfo;
        }

        private int FindCameraShortCut(Guid cameraId)
        {
            Camera cameraInfo;
            try
            {
                // Single throws when no camera, or more than one, has this id, and Int32.Parse
                // throws on a non-numeric shortcut; both cases fall into the empty catch and yield
                // -1.
                cameraInfo = ControllerManager.ApplicationController.SystemInformation.ServerConfiguration.AllCameras.Single(e => e.DeviceId == cameraId);
                if (null != (object)cameraInfo && !string.IsNullOrEmpty(cameraInfo.Shortcut))
                {
                    Logger.LogDebug(string.Format("Current Selected Camera(Name: {0}; Shortcut: {1};) ", cameraInfo.Name, cameraInfo.Shortcut));
                    return Int32.Parse(cameraInfo.Shortcut);
                }
            }
            catch {}

            return -1;
        }

        protected void Execute(KeyCommandBase command, ConfigurationBase config)
        {
            ControllerManager selectedWindowControllerManager = ControllerManager.MultiWindowController.GetGlobalSelectedWindowControllerManager();

            if (null == selectedWindowControllerManager)
                return;

            CameraContentType.CameraViewItem selectedViewItem = selectedWindowControllerManager.ApplicationController.SelectedViewItem as CameraContentType.CameraViewItem;

            if (null == selectedViewItem)
                return;

            if (_selectedCameraViewItem != selectedViewItem)
            {
                Reset();
                _selectedCameraViewItem = selectedViewItem;
            }

            // Next and Previous start from the current camera's shortcut only while the counter is
            // negative; after that they keep stepping the counter. Example: current shortcut "5"
            // and counter -1, so Next gives 6; Next again gives 7, because assigning a new camera
            // keeps the same view item. When the current camera has no usable shortcut, Next gives
            // 0 and Previous gives -2, which the check below skips.
            if (SelectCamTypes.NextCam == _type)
                Global.SelectedCameraNr = (Global.SelectedCameraNr < 0) ? 
                    FindCameraShortCut(selectedViewItem.CameraId) + 1 : Global.SelectedCameraNr + 1;
            else if (SelectCamTypes.PreviousCam == _type)
                Global.SelectedCameraNr = (Global.SelectedCameraNr < 0) ? 
                    FindCameraShortCut(selectedViewItem.CameraId) - 1 : Global.SelectedCameraNr - 1;
            else
                Global.SelectedCameraNr = (int)command.KeyInfo.Number;

            Logger.LogDebug(string.Format("Select camera by shortcut: {0};) ", Global.SelectedCameraNr));

            if (Global.SelectedCameraNr > -1)
            {
                // If no camera has the new shortcut, nothing changes but the counter keeps its
                // value. So with shortcuts 1, 2 and 4, a Next from 2 stores 3 with no effect, and
                // the following Next reaches 4.
                Camera camera = FindCamera(Global.SelectedCameraNr.ToString());
                if (null != (object)camera)
                {
                    Logger.LogDebug(string.Format("Invoke SetCameraViewItemCameraAction action(selectedViewItemIndex: {0}; camera.DeviceId: {1}; ) ", Global.SelectedCameraNr, camera.DeviceId));
                    selectedViewItem.CameraId = camera.DeviceId;
                }
            }
        }

        protected SelectCameraActionBase(string guidId, SelectCamTypes type) : base(guidId)
        {
            _type = type;
        }
    }
}
