/*
 * Builds one shared client controller manager with twelve cameras and twelve views, then
 * initialises a keyboard extension plug-in with it. Tests call Reset to return the shared state to
 * live mode with view 1 and camera 1 selected, and to mark where the client log currently ends.
 * Logged then checks only lines written after that mark. Join wires a communicator and a
 * DataHandler to each other in both directions.
 */
using System;
using System.IO;
using System.Linq;
using VideoOS.Keyboards.KeyboardPluginBase;
using VideoOS.Keyboards.KeyboardPluginBase.ConfigBase;
using VideoOS.Keyboards.KeyboardPluginBase.DataCommunicators;
using VideoOS.RemoteClient.Application;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType;
using VideoOS.Shared.ServerAPI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace KeyboardPlugins.Tests
{
    /// <summary>
    /// The client stand-in as the host sets it up once: cameras and views with shortcuts 1 to 12,
    /// and the extension plug-ins initialised with its ControllerManager.
    /// </summary>
    public static class TestClient
    {
        /// <summary>
        /// The static initializer runs Create once, so every test shares this manager; running
        /// tests in parallel would race on it, which the assembly attribute prevents.
        /// </summary>
        public static readonly ControllerManager Manager = Create();
        /// <summary>
        /// Number of ClientLog lines present at the last Reset.
        /// </summary>
        private static int _logMark;

        private static ControllerManager Create()
        {
            // The options dialog plug-ins keep their property stores below this folder.
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(Path.GetTempPath(), "keyboard-plugins-tests"));
            ControllerManager manager = new ControllerManager(new System.Windows.Forms.Control());
            // Camera i and view i get shortcut i as a string, so Camera(5) looks up shortcut "5".
            for (int i = 1; i <= 12; i++)
            {
                manager.ApplicationController.SystemInformation.ServerConfiguration.AllCameras.Add(new Camera("Camera " + i, i.ToString()));
                manager.ApplicationController.Configuration.ViewGroupManager.Views.Add(new View("View " + i, i.ToString()));
            }
            // Init receives the manager only after the cameras and views are added.
            new VideoOS.RemoteClient.Plugin.PelcoKBD300A.KeyboardExtensionPlugin().Init(manager);
            return manager;
        }

        public static ApplicationController Application
        {
            get { return Manager.ApplicationController; }
        }

        public static Camera Camera(int shortcut)
        {
            // Single throws when no camera or more than one camera has the shortcut, so Camera(13)
            // throws.
            return Application.SystemInformation.ServerConfiguration.AllCameras.Single(c => c.Shortcut == shortcut.ToString());
        }

        /// <summary>Live mode, camera 1 in the selected view item, view 1 selected.</summary>
        public static CameraContentType.CameraViewItem Reset()
        {
            Application.ApplicationMode = ApplicationController.ApplicationModeType.Live;
            // Views[0] is "View 1" because the views were added in shortcut order.
            Application.SelectedView = Application.Configuration.ViewGroupManager.Views[0];
            CameraContentType.CameraViewItem viewItem = new CameraContentType.CameraViewItem();
            viewItem.CameraId = Camera(1).DeviceId;
            Application.SelectedViewItem = viewItem;
            Manager.ServerCommandController.PtzMoves.Clear();
            Global.SelectedCameraNr = -1;
            Global.SelectedViewNr = -1;
            _logMark = ClientLog.Lines.Length;
            return viewItem;
        }

        /// <summary>Whether the client logged the line since the last Reset.</summary>
        public static bool Logged(string line)
        {
            // Lines before the mark are skipped, and a line counts only if it matches exactly.
            return ClientLog.Lines.Skip(_logMark).Contains(line);
        }

        /// <summary>Joins a communicator to a DataHandler as KeyboardPluginWorker does.</summary>
        public static DataHandler Join(KeyboardPluginConfigurationBase config, DataCommunicatorBase communicator)
        {
            config.DataCommunicator = communicator;
            DataHandler handler = new DataHandler(config);
            // Received data goes to the handler, and the messages it produces go back out through
            // the same communicator. Each call adds new subscriptions, and none are removed.
            communicator.DataReceived += (sender, e) => handler.HandleKeyCommand(e.Data);
            handler.ActionInvokedCallback += (sender, e) => communicator.SendData(e.Message, e.KeyCommand);
            return handler;
        }
    }
}
