// Stand-in for the Axis T8310 device library (AxisJoystickModuleLib, a COM library of the keypad
// and jog dial on the original platform): the members the Axis plug-in calls, written from its
// callers, plus Attach and the Push/Move/Turn methods with which a try or a test plays a device.
// See README.md, "Stand-ins".
using System.Collections.Generic;
using System.Linq;

namespace AxisJoystickModuleLib
{
    public delegate void ButtonEventHandler(int deviceId, int buttonIndex);

    public delegate void MoveEventHandler(int deviceId, int state);

    public delegate void ErrorEventHandler(int deviceId, int errorCode, string errorInfo);

    /// <summary>A device on the USB bus. Attached devices are listed by the handlers.</summary>
    public abstract class AxisDevice
    {
        private static readonly List<AxisDevice> _attached = new List<AxisDevice>();

        public event ButtonEventHandler ButtonDown;
        public event ButtonEventHandler ButtonUp;
        public event ErrorEventHandler Error;

        protected AxisDevice(int id)
        {
            Id = id;
        }

        public int Id { get; private set; }

        /// <summary>Open while a handler has handed it out and it is not released.</summary>
        public bool IsOpen { get; internal set; }

        public void Release()
        {
            IsOpen = false;
        }

        /// <summary>Presses and lets go of a button.</summary>
        public void PushButton(int buttonIndex)
        {
            if (ButtonDown != null) ButtonDown(Id, buttonIndex);
            if (ButtonUp != null) ButtonUp(Id, buttonIndex);
        }

        protected static T Attach<T>(T device) where T : AxisDevice
        {
            lock (_attached) _attached.Add(device);
            return device;
        }

        public void Detach()
        {
            lock (_attached) _attached.Remove(this);
        }

        /// <summary>Opens the attached devices of a kind and hands them out.</summary>
        internal static T[] Open<T>() where T : AxisDevice
        {
            lock (_attached)
            {
                T[] devices = _attached.OfType<T>().ToArray();
                foreach (T device in devices) device.IsOpen = true;
                return devices;
            }
        }
    }

    public class AxisKeyPad : AxisDevice
    {
        private readonly Dictionary<int, bool> _backLights = new Dictionary<int, bool>();

        private AxisKeyPad(int id) : base(id)
        {
        }

        public static AxisKeyPad Attach(int id)
        {
            return Attach(new AxisKeyPad(id));
        }

        public void SetBackLight(int key, bool on)
        {
            lock (_backLights) _backLights[key] = on;
        }

        public bool IsBackLightOn(int key)
        {
            bool on;
            lock (_backLights) return _backLights.TryGetValue(key, out on) && on;
        }
    }

    public class AxisJogDial : AxisDevice
    {
        public event MoveEventHandler ShuttleMove;
        public event MoveEventHandler JogMove;

        private AxisJogDial(int id) : base(id)
        {
        }

        public static AxisJogDial Attach(int id)
        {
            return Attach(new AxisJogDial(id));
        }

        /// <summary>Turns the shuttle ring to a state from -8 (full reverse) to 8 (full forward).</summary>
        public void MoveShuttle(int dialState)
        {
            if (ShuttleMove != null) ShuttleMove(Id, dialState);
        }

        /// <summary>Turns the jog wheel one step: positive clockwise, negative counter-clockwise.</summary>
        public void TurnJog(int jogState)
        {
            if (JogMove != null) JogMove(Id, jogState);
        }
    }

    public interface IAxisKeyPadHandler
    {
        AxisKeyPad[] GetKeyPads();
    }

    public interface IAxisJogDialHandler
    {
        AxisJogDial[] GetJogDials();
    }

    /// <summary>Opens the attached keypads.</summary>
    public class AxisKeyPadHandler : IAxisKeyPadHandler
    {
        public AxisKeyPad[] GetKeyPads()
        {
            return AxisDevice.Open<AxisKeyPad>();
        }
    }

    /// <summary>Opens the attached jog dials.</summary>
    public class AxisJogDialHandler : IAxisJogDialHandler
    {
        public AxisJogDial[] GetJogDials()
        {
            return AxisDevice.Open<AxisJogDial>();
        }
    }
}
