// Stand-in for the video client application's data: views, cameras, camera view items and PTZ
// arguments, as the keyboard plug-ins use them. See README.md, "Stand-ins".
using System;
using System.Collections.Generic;
using VideoOS.Shared.ServerAPI;

namespace VideoOS.RemoteClient.Application
{
    /// <summary>The client's log: every line is written to the console and kept.</summary>
    public static class ClientLog
    {
        private static readonly List<string> _lines = new List<string>();

        public static void Write(string line)
        {
            lock (_lines)
            {
                _lines.Add(line);
            }
            Console.WriteLine("Client: " + line);
        }

        public static string[] Lines
        {
            get { lock (_lines) { return _lines.ToArray(); } }
        }
    }
}

namespace VideoOS.RemoteClient.Application.Data.Configuration
{
    public class View
    {
        public View(string name, string shortcut)
        {
            FullDisplayName = name;
            Shortcut = shortcut;
        }

        public string FullDisplayName { get; private set; }
        public string Shortcut { get; private set; }

        public override string ToString()
        {
            return FullDisplayName;
        }
    }

    public class ViewGroupManager
    {
        public readonly List<View> Views = new List<View>();

        public List<View> GetAllViews()
        {
            return Views;
        }
    }

    public class ClientConfiguration
    {
        public ClientConfiguration()
        {
            ViewGroupManager = new ViewGroupManager();
        }

        public ViewGroupManager ViewGroupManager { get; private set; }
    }
}

namespace VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType
{
    public class CameraContentType
    {
        /// <summary>A view item that shows one camera.</summary>
        public class CameraViewItem
        {
            private Guid _cameraId;

            public Guid CameraId
            {
                get { return _cameraId; }
                set { _cameraId = value; ClientLog.Write("Camera view item shows camera " + value); }
            }

            public override string ToString()
            {
                return "camera view item of camera " + _cameraId;
            }
        }
    }
}

namespace VideoOS.Shared.ServerAPI
{
    public class IpixSettings
    {
        public bool IpixEnabled { get; set; }
    }

    public class Camera
    {
        public Camera(string name, string shortcut)
        {
            Name = name;
            Shortcut = shortcut;
            DeviceId = Guid.NewGuid();
            IpixSettings = new IpixSettings();
        }

        public Guid DeviceId { get; private set; }
        public string Name { get; private set; }
        public string Shortcut { get; private set; }
        public IpixSettings IpixSettings { get; private set; }
    }

    public class ServerConfiguration
    {
        public readonly List<Camera> AllCameras = new List<Camera>();

        public Camera GetCamera(Guid deviceId)
        {
            return AllCameras.Find(camera => camera.DeviceId == deviceId);
        }
    }

    public class SystemInformation
    {
        public SystemInformation()
        {
            ServerConfiguration = new ServerConfiguration();
        }

        public ServerConfiguration ServerConfiguration { get; private set; }
    }
}

namespace VideoOS.Common.Drivers
{
    public class PTZArgs
    {
        public double Pan { get; set; }
        public double PanSpeed { get; set; }
        public double Tilt { get; set; }
        public double TiltSpeed { get; set; }
        public double Zoom { get; set; }
        public double ZoomSpeed { get; set; }
    }

    public enum PtzMoveRelativeTypes
    {
        None,
        North,
        NorthEast,
        East,
        SouthEast,
        South,
        SouthWest,
        West,
        NorthWest,
        ZoomIn,
        ZoomOut
    }
}
