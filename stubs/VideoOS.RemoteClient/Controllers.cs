// Stand-in for the video client application's controllers (VideoOS.RemoteClient.Application.Controllers):
// each keeps what the keyboard plug-ins ask of it and writes it to the client log. See README.md.
using System;
using System.Collections.Generic;
using VideoOS.Common.Drivers;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.Shared.ServerAPI;

namespace VideoOS.RemoteClient.Application.Controllers
{
    /// <summary>The controllers of one client window.</summary>
    public class ControllerManager
    {
        public ControllerManager(System.Windows.Forms.Control controlOnUiThread)
        {
            ApplicationController = new ApplicationController(controlOnUiThread);
            MultiWindowController = new MultiWindowController(this);
            ServerCommandController = new ServerCommandController();
            DigitalZoomController = new DigitalZoomController();
            BrowseController = new BrowseController();
        }

        public ApplicationController ApplicationController { get; private set; }
        public MultiWindowController MultiWindowController { get; private set; }
        public ServerCommandController ServerCommandController { get; private set; }
        public DigitalZoomController DigitalZoomController { get; private set; }
        public BrowseController BrowseController { get; private set; }
    }

    public class ApplicationController
    {
        public enum ApplicationModeType
        {
            Live,
            Playback,
            Setup
        }

        private ApplicationModeType _applicationMode = ApplicationModeType.Live;
        private View _selectedView;
        private object _selectedViewItem;

        public ApplicationController(System.Windows.Forms.Control controlOnUiThread)
        {
            ControlOnUiThread = controlOnUiThread;
            SystemInformation = new SystemInformation();
            Configuration = new ClientConfiguration();
        }

        public System.Windows.Forms.Control ControlOnUiThread { get; private set; }
        public SystemInformation SystemInformation { get; private set; }
        public ClientConfiguration Configuration { get; private set; }

        public ApplicationModeType ApplicationMode
        {
            get { return _applicationMode; }
            set { _applicationMode = value; ClientLog.Write("Application mode: " + value); }
        }

        public View SelectedView
        {
            get { return _selectedView; }
            set { _selectedView = value; ClientLog.Write("Selected view: " + value); }
        }

        public object SelectedViewItem
        {
            get { return _selectedViewItem; }
            set { _selectedViewItem = value; ClientLog.Write("Selected view item: " + value); }
        }
    }

    /// <summary>The client's windows; this stand-in has one, which is always the selected one.</summary>
    public class MultiWindowController
    {
        private readonly ControllerManager _mainWindow;

        public MultiWindowController(ControllerManager mainWindow)
        {
            _mainWindow = mainWindow;
        }

        public ControllerManager GetGlobalSelectedWindowControllerManager()
        {
            return _mainWindow;
        }
    }

    /// <summary>Sends commands to the recording server; the PTZ moves are kept in order.</summary>
    public class ServerCommandController
    {
        public delegate void ResultCallbackEventHandler(bool succeeded, string message);

        public readonly List<KeyValuePair<Guid, PTZArgs>> PtzMoves = new List<KeyValuePair<Guid, PTZArgs>>();

        public void AsyncPtzMoveStart(Guid deviceId, PTZArgs ptzArgs, bool checkedBefore, ResultCallbackEventHandler resultCallback)
        {
            PtzMoves.Add(new KeyValuePair<Guid, PTZArgs>(deviceId, ptzArgs));
            ClientLog.Write(string.Format("PTZ move {0}: pan {1} at {2}, tilt {3} at {4}, zoom {5} at {6}", deviceId,
                ptzArgs.Pan, ptzArgs.PanSpeed, ptzArgs.Tilt, ptzArgs.TiltSpeed, ptzArgs.Zoom, ptzArgs.ZoomSpeed));
            if (resultCallback != null)
            {
                resultCallback(true, string.Empty);
            }
        }
    }

    public class DigitalZoomController
    {
        public readonly List<PtzMoveRelativeTypes> Steps = new List<PtzMoveRelativeTypes>();

        public bool SelectedDigitalZoomEnabled { get; set; }

        public void DigitalZoomPtz(PtzMoveRelativeTypes moveType)
        {
            lock (Steps)
            {
                Steps.Add(moveType);
            }
            ClientLog.Write("Digital zoom step: " + moveType);
        }
    }

    public class BrowseController
    {
        public enum PlaybackModeType
        {
            Stop,
            Forward,
            Reverse
        }

        private PlaybackModeType _playbackMode;
        private double _playbackSpeed = 1;

        public PlaybackModeType PlaybackMode
        {
            get { return _playbackMode; }
            set { _playbackMode = value; ClientLog.Write("Playback mode: " + value); }
        }

        public double PlaybackSpeed
        {
            get { return _playbackSpeed; }
            set { _playbackSpeed = value; ClientLog.Write("Playback speed: " + value); }
        }
    }
}
