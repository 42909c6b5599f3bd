/*
 * Turns keyboard or joystick input into pan, tilt and zoom for the camera in the selected view
 * item. It drives either the camera's own PTZ or the client's digital zoom.
 * ExecuteKeyboardPtzAction picks the path. Physical PTZ scales, signs and clamps the joystick
 * values and sends one move-start command by reflection through CallAsyncPtzMove. Digital zoom
 * stores a compass direction in a field and repeats a zoom step every 200 ms from a timer until a
 * stop input disables it. Each step is marshalled onto the UI thread first. ExecuteStopToHold
 * re-runs the action with reset joystick values when a held key is released.
 */
using System;
using System.Reflection;
using System.Timers;
using VideoOS.Common.Drivers;
using VideoOS.Keyboards.KeyboardPluginBase.ConfigBase;
using VideoOS.RemoteClient.Application.Common;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Data;
using VideoOS.RemoteClient.Application.Data.ContentTypes;
using VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType;
using VideoOS.Shared.ServerAPI;


namespace VideoOS.Keyboards.KeyboardPluginBase.Actions
{
    /// <summary>
    /// Digital zoom/PTZ Action
    /// </summary>
    public class KeyboardPtzAction : KeyboardActionBase, IHoldableAction
    {
        /// <summary>
        /// Lets PerformDigitalZoomCrossThread post itself to the UI thread through BeginInvoke.
        /// </summary>
        private delegate void PerformDigitalZoomCrossThreadDelegate();

        /// <summary>
        /// System.Timers.Timer with a 200 ms interval. While enabled it repeats the last digital
        /// zoom step on a thread-pool thread. It is enabled and disabled only by
        /// ExecuteDigitalZoomPtzMoveAction.
        /// </summary>
        private Timer _digitalZoomStepTimer = new Timer(200);
        /// <summary>
        /// The direction of the current digital zoom hold, written by
        /// ExecuteDigitalZoomPtzMoveAction and read by every timer step.
        /// </summary>
        private PtzMoveRelativeTypes _digitalZoomPtzMoveType;


        /// <summary>
        /// Reference to display name
        /// </summary>
        public override string DisplayName
        {
            get
            {
                return "* PTZ";
            }
        }

        /// <summary>
        /// Defines the ID of this action as 'C15336AB-DDF1-4F55-A8D9-BE99D68D4DEA'
        /// </summary>
        public KeyboardPtzAction()
            : base("C15336AB-DDF1-4F55-A8D9-BE99D68D4DEA")
        {
            // The handler is attached once per instance, so a single action instance owns one
            // timer and one direction field.
            _digitalZoomStepTimer.Elapsed += new ElapsedEventHandler(_digitalZoomStepTimer_Elapsed);
        }

        /// <summary>
        /// Reference to method info
        /// </summary>
        public override MethodInfo MethodInfo
        {
            get
            {
                // The action framework finds the entry point by this exact method name, so
                // renaming ExecuteKeyboardPtzAction breaks the lookup.
                return this.GetType().GetMethod("ExecuteKeyboardPtzAction");
            }
        }
        
        public void ExecuteKeyboardPtzAction(KeyCommandBase command, ConfigurationBase config)
        {
            // Mode, selected view item and digital zoom state come from the controller manager of
            // the globally selected window, not from this action's own ControllerManager.
            ControllerManager controllerManager = ControllerManager.MultiWindowController.GetGlobalSelectedWindowControllerManager();

            // Any mode other than Live or Playback ignores the input.
            if (controllerManager.ApplicationController.ApplicationMode != ApplicationController.ApplicationModeType.Live &&
                controllerManager.ApplicationController.ApplicationMode != ApplicationController.ApplicationModeType.Playback)
            {
                return;
            }

            // Check selected ViewItem is Camera
            Camera camera = null;
            CameraContentType.CameraViewItem selectedCamera = controllerManager.ApplicationController.SelectedViewItem as CameraContentType.CameraViewItem;
            // The camera record is looked up through the action's own ControllerManager. If no
            // camera view item is selected, or system information is missing, camera stays null
            // and nothing happens.
            if (selectedCamera != null &&ControllerManager.ApplicationController.SystemInformation != null)
            {
                camera = ControllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetCamera(selectedCamera.CameraId);
            }
            
            if (camera != null)
            {
                // Cameras with Ipix enabled get no PTZ or digital zoom from this action.
                if (camera.IpixSettings.IpixEnabled)
                {
                    return;
                }

                // Digital zoom takes priority over physical PTZ and works in both Live and
                // Playback.
                if (controllerManager.DigitalZoomController.SelectedDigitalZoomEnabled)
                {
                    if (controllerManager.ApplicationController.ApplicationMode == ApplicationController.ApplicationModeType.Live ||
                        ControllerManager.ApplicationController.ApplicationMode == ApplicationController.ApplicationModeType.Playback)
                    {
                        ExecuteDigitalZoomPtzMoveAction(command.JoystickInfo);
                    }
                }
                else if (controllerManager.ApplicationController.ApplicationMode == ApplicationController.ApplicationModeType.Live)
                {
                    // Physical PTZ runs only in Live. In Playback with digital zoom off, the input
                    // is dropped.
                    ExecuteCameraPtzMoveAction(camera.DeviceId, command.JoystickInfo, config);
                }
            }
        }


        /// <summary>
        /// Method to start PTZ of the camera
        /// </summary>
        protected void ExecuteCameraPtzMoveAction(Guid deviceId, JoystickInformation joyInfo, ConfigurationBase config)
        {
            // Changes the joyInfo object passed in, replacing its raw values with scaled speeds
            // before building the command.
            Logger.LogDebug(string.Format("PTZActionBase.ExecuteCameraPtzMoveAction is called (deviceId: {0}; {1};)", deviceId, joyInfo));

            // Normalize
            joyInfo.Left = Util.NormalizeValue(joyInfo.Left, 0.0, 1.0, 0.0, config.MaxPanSpeed);
            // Each axis goes through Util.NormalizeValue with an input range of 0 to 1 and an
            // output range of 0 to the configured maximum for pan, tilt or zoom.
            joyInfo.Right = Util.NormalizeValue(joyInfo.Right, 0.0, 1.0, 0.0, config.MaxPanSpeed);
            joyInfo.Up = Util.NormalizeValue(joyInfo.Up, 0.0, 1.0, 0.0, config.MaxTiltSpeed);
            joyInfo.Down = Util.NormalizeValue(joyInfo.Down, 0.0, 1.0, 0.0, config.MaxTiltSpeed);
            joyInfo.ZoomIn = Util.NormalizeValue(joyInfo.ZoomIn, 0.0, 1.0, 0.0, config.MaxZoomSpeed);
            joyInfo.ZoomOut = Util.NormalizeValue(joyInfo.ZoomOut, 0.0, 1.0, 0.0, config.MaxZoomSpeed);

            Logger.LogDebug(string.Format("PTZ Action is called ({0};)", joyInfo));

            // Starts from all zeros, so an axis with no input keeps direction 0 and speed 0 in the
            // command.
            PTZArgs ptzArgs = new PTZArgs();

            ptzArgs.Tilt = 0.0;
            ptzArgs.TiltSpeed = 0.0;
            ptzArgs.Pan = 0.0;
            ptzArgs.PanSpeed = 0.0;
            ptzArgs.Zoom = 0.0;
            ptzArgs.ZoomSpeed = 0.0;

            if (joyInfo.Up > 0.0)
            {
                // Up maps to Tilt -1 and Down to +1. If both are above zero, Up wins because it is
                // tested first.
                ptzArgs.Tilt = -1.0;
                ptzArgs.TiltSpeed = joyInfo.Up;
            }
            else if (joyInfo.Down > 0.0)
            {
                ptzArgs.Tilt = 1.0;
                ptzArgs.TiltSpeed = joyInfo.Down;
            }

            if (joyInfo.Left > 0.0)
            {
                // Left maps to Pan -1 and Right to +1, with Left taking precedence.
                ptzArgs.Pan = -1.0;
                ptzArgs.PanSpeed = joyInfo.Left;
            }
            else if (joyInfo.Right > 0.0)
            {
                ptzArgs.Pan = 1.0;
                ptzArgs.PanSpeed = joyInfo.Right;
            }

            if (joyInfo.ZoomOut > 0.0)
            {
                // Zoom out is tested before zoom in. Out gives Zoom -1 and in gives Zoom +1.
                ptzArgs.Zoom = -1.0;
                ptzArgs.ZoomSpeed = joyInfo.ZoomOut;
            }
            else if (joyInfo.ZoomIn > 0.0)
            {
                ptzArgs.Zoom = 1.0;
                ptzArgs.ZoomSpeed = joyInfo.ZoomIn;
            }

            // Flip
            if (config.FlipTilt)
            {
                // FlipTilt reverses only the tilt direction. Speeds and the pan and zoom
                // directions are left alone.
                ptzArgs.Tilt *= -1.0;
            }

            // Sensitivity
            ptzArgs.TiltSpeed = SpeedWithSensitivity(ptzArgs.TiltSpeed, config.PanTiltSensitivity);
            ptzArgs.PanSpeed = SpeedWithSensitivity(ptzArgs.PanSpeed, config.PanTiltSensitivity);
            // Pan and tilt share one sensitivity and zoom has its own. Each speed is then clamped
            // to 0–1.
            ptzArgs.ZoomSpeed = SpeedWithSensitivity(ptzArgs.ZoomSpeed, config.ZoomSensitivity);

            // Execute
            CallAsyncPtzMove("AsyncPtzMoveStart", deviceId, ptzArgs); 
        }

        /// <summary>
        /// Scales only positive speeds. Example: speed 0.6 with sensitivity 2.0 gives 1.2, which
        /// clamps to 1.0. Speed 0 stays 0. A negative speed skips scaling and clamps to 0, and so
        /// does any product made negative by a negative sensitivity.
        /// </summary>
        private double SpeedWithSensitivity(double speed, double sensitivity)
        {
            double value = speed;

            if (speed > 0.0)
            {
                value = speed * sensitivity;
            }
           
            if (value > 1.0) return 1.0;
            if (value < 0.0) return 0.0;
            
            return value;
        }


        /// <summary>
        /// Method to digital zoom
        /// </summary>
        private void ExecuteDigitalZoomPtzMoveAction(JoystickInformation joyInfo)
        {
            // A stop input disables the timer. Any step already posted to the UI thread sees
            // Enabled false and does nothing.
            if (joyInfo.IsPTZStop)
            {
                // Stop
                _digitalZoomStepTimer.Enabled = false;
                return;
            }

            PtzMoveRelativeTypes ptzMoveRelativeType;
            // Vertical input is tested first and combined with horizontal input to give diagonals.
            // For example, Up plus Right gives NorthEast. Zoom is considered only when there is no
            // pan or tilt input.
            if (joyInfo.Up > 0.0)
            {
                if (joyInfo.Left > 0.0)
                {
                    ptzMoveRelativeType = PtzMoveRelativeTypes.NorthWest;
                }
                else if (joyInfo.Right > 0.0)
                {
                    ptzMoveRelativeType = PtzMoveRelativeTypes.NorthEast;
                }
                else
                {
                    ptzMoveRelativeType = PtzMoveRelativeTypes.North;
                }
            }
            else if (joyInfo.Down > 0.0)
            {
                if (joyInfo.Left > 0.0)
                {
                    ptzMoveRelativeType = PtzMoveRelativeTypes.SouthWest;
                }
                else if (joyInfo.Right > 0.0)
                {
                    ptzMoveRelativeType = PtzMoveRelativeTypes.SouthEast;
                }
                else
                {
                    ptzMoveRelativeType = PtzMoveRelativeTypes.South;
                }
            }
            else if (joyInfo.Left > 0.0)
            {
                ptzMoveRelativeType = PtzMoveRelativeTypes.West;
            }
            else if (joyInfo.Right > 0.0)
            {
                ptzMoveRelativeType = PtzMoveRelativeTypes.East;
            }
            else if (joyInfo.ZoomIn > 0.0)
            {
                ptzMoveRelativeType = PtzMoveRelativeTypes.ZoomIn;
            }
            else if (joyInfo.ZoomOut > 0.0)
            {
                ptzMoveRelativeType = PtzMoveRelativeTypes.ZoomOut;
            }
            else
            {
                ptzMoveRelativeType = PtzMoveRelativeTypes.None;
            }

            // Stored before the timer is enabled, so every later timer step repeats this
            // direction.
            _digitalZoomPtzMoveType = ptzMoveRelativeType;

            // Setting Enabled to true starts the timer if it is stopped. The step right after it
            // makes the first move happen at once instead of after 200 ms.
            _digitalZoomStepTimer.Enabled = true;

            PerformDigitalZoomCrossThread();
        }

        /// <summary>
        /// Runs on a thread-pool thread on every 200 ms interval while the timer is enabled.
        /// </summary>
        private void _digitalZoomStepTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            PerformDigitalZoomCrossThread();
        }

        internal virtual void PerformDigitalZoomCrossThread()
        {
            // Enabled is checked again when the posted call runs on the UI thread. A stop that
            // arrives in between cancels the pending step.
            if (_digitalZoomStepTimer.Enabled)
            {
                // If called off the UI thread, the method posts itself with BeginInvoke and
                // returns at once. The actual step always runs on the UI thread.
                if (_controllerManager.ApplicationController.ControlOnUiThread.InvokeRequired)
                {
                    PerformDigitalZoomCrossThreadDelegate method = new PerformDigitalZoomCrossThreadDelegate(PerformDigitalZoomCrossThread);
                    _controllerManager.ApplicationController.ControlOnUiThread.BeginInvoke(method);
                    return;
                }

                // The selected window is resolved again on every step, so switching windows during
                // a hold moves the zoom in the newly selected window.
                ControllerManager c = ControllerManager.MultiWindowController.GetGlobalSelectedWindowControllerManager();
                c.DigitalZoomController.DigitalZoomPtz(_digitalZoomPtzMoveType);
            }
        }


        #region IHoldableAction implementation

        /// <summary>
        /// OnStop method to execute when action has completed while command is pressed (hold is actived)
        /// </summary>
        public void ExecuteStopToHold(KeyCommandBase command, ConfigurationBase config)
        {
            // Needs to be executed to stop
            if (null != command)
            {
                // Clears the joystick values and runs the normal dispatch again. The reset input
                // then goes down the same digital zoom or physical PTZ path as the original press.
                command.JoystickInfo.Reset();
                ExecuteKeyboardPtzAction(command, config);
            }
        }

        #endregion

    }
}
