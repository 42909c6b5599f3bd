using System;
using System.Linq;
using System.Threading;
using VideoOS.Common.Drivers;
using VideoOS.Keyboards.KeyboardPluginBase;
using VideoOS.Keyboards.KeyboardPluginBase.Actions;
using VideoOS.Keyboards.PelcoKBD300APlugin.KeyboardSpec;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType;
using Xunit;

namespace KeyboardPlugins.Tests
{
    /// <summary>
    /// Each keyboard action from DataHandler.HandleKeyCommand to the client stand-in, with the
    /// Pelco KBD300A's decoder and key map (keys mapped to other actions where a test says so).
    /// </summary>
    public class ActionTests
    {
        /// <summary>
        /// The handler is built with this instance, and tests change it afterwards (FlipTilt, the
        /// sensitivities, the mappings), so they expect the handler to read the configuration each
        /// time a key is handled.
        /// </summary>
        private readonly KeyboardPluginConfiguration _config;
        private readonly DataHandler _handler;
        private readonly CameraContentType.CameraViewItem _viewItem;

        /// <summary>
        /// xUnit creates a new instance for each test, so every test gets a fresh configuration and
        /// handler, and TestClient.Reset runs before it; the view item it returns is where camera
        /// selections show up.
        /// </summary>
        public ActionTests()
        {
            _viewItem = TestClient.Reset();
            _config = new KeyboardPluginConfiguration();
            _handler = new DataHandler(_config);
        }

        private static ApplicationController Application
        {
            get { return TestClient.Application; }
        }

        private static BrowseController Browse
        {
            get { return TestClient.Manager.BrowseController; }
        }

        /// <summary>
        /// Replaces the default action of a key with the action of the given type, looked up by the
        /// full name that Global.GetActionFullName builds.
        /// </summary>
        private void Map(string keyName, Type actionType)
        {
            _config.SetKeyNameActionNameMapping(keyName, Global.GetActionFullName(actionType), string.Empty);
        }

        /// <summary>Frames as the Pelco keyboard sends them, without the terminator.</summary>
        private void Keys(params string[] frames)
        {
            foreach (string frame in frames)
            {
                _handler.HandleKeyCommand(KeyDetector.GetKeyCommand(frame));
            }
        }

        /// <summary>
        /// Builds the command without the frame decoder, so a test can press or release a key by
        /// name with any number, including keys such as shift that no frame here produces.
        /// </summary>
        private void Key(string keyName, int number, bool isOn = true)
        {
            _handler.HandleKeyCommand(new KeyCommandBase(new KeyInformation(keyName, number, isOn)));
        }

        /// <summary>
        /// Reads the last entry that the stub ServerCommandController appended; Last throws if no
        /// move was sent at all.
        /// </summary>
        private PTZArgs LastPtzMove
        {
            get { return TestClient.Manager.ServerCommandController.PtzMoves.Last().Value; }
        }

        [Fact]
        public void JoystickMovesTheSelectedCameraAndRestStopsIt()
        {
            // The expected result is pan and tilt both at 1.0, with pan speed 1.0 and tilt speed
            // 0.5, on the camera that TestClient.Camera(1) gives.
            Keys("64R32D");
            Assert.Equal(TestClient.Camera(1).DeviceId, TestClient.Manager.ServerCommandController.PtzMoves.Last().Key);
            Assert.Equal(1.0, LastPtzMove.Pan);
            Assert.Equal(1.0, LastPtzMove.PanSpeed);
            Assert.Equal(1.0, LastPtzMove.Tilt);
            Assert.Equal(0.5, LastPtzMove.TiltSpeed);

            // The rest frame is expected to send one more move with zero pan and speeds, not
            // merely to stop sending moves, which is why LastPtzMove is read again.
            Keys("~R~D");
            Assert.Equal(0.0, LastPtzMove.Pan);
            Assert.Equal(0.0, LastPtzMove.PanSpeed);
            Assert.Equal(0.0, LastPtzMove.TiltSpeed);
        }

        [Fact]
        public void FlipTiltAndSensitivitiesShapeTheMove()
        {
            _config.FlipTilt = true;
            _config.PanTiltSensitivity = 0.5;
            _config.ZoomSensitivity = 2.0;
            // With FlipTilt, the tilt from this frame is expected to be 1.0, and the pan and tilt
            // speeds to be 0.25 under sensitivity 0.5. With zoom sensitivity 2.0, the zoom speed
            // is expected to come out at 1.0.
            Keys("T32U32L");
            Assert.Equal(1.0, LastPtzMove.Tilt);
            Assert.Equal(0.25, LastPtzMove.TiltSpeed);
            Assert.Equal(0.25, LastPtzMove.PanSpeed);
            Assert.Equal(1.0, LastPtzMove.Zoom);
            Assert.Equal(1.0, LastPtzMove.ZoomSpeed);
        }

        [Fact]
        public void DigitalZoomStepsUntilTheJoystickRests()
        {
            DigitalZoomController digitalZoom = TestClient.Manager.DigitalZoomController;
            digitalZoom.SelectedDigitalZoomEnabled = true;
            Application.ApplicationMode = ApplicationController.ApplicationModeType.Playback;
            try
            {
                // Steps is cleared and read under its lock, the same lock DigitalZoomPtz takes,
                // because steps may be added from another thread while the joystick is held.
                lock (digitalZoom.Steps) digitalZoom.Steps.Clear();
                Keys("20U20L");
                // The half second lets repeated steps build up; at least two are expected, and
                // every one must be NorthWest.
                Thread.Sleep(500);
                Keys("~U~L");
                int steps;
                lock (digitalZoom.Steps) steps = digitalZoom.Steps.Count;
                Assert.True(steps >= 2);
                Assert.All(digitalZoom.Steps, step => Assert.Equal(PtzMoveRelativeTypes.NorthWest, step));
                // A second wait after the rest frame checks that the count no longer grows, so
                // stepping ends with the rest frame. No PTZ move may go to the server in this
                // mode.
                Thread.Sleep(500);
                lock (digitalZoom.Steps) Assert.Equal(steps, digitalZoom.Steps.Count);
                Assert.Empty(TestClient.Manager.ServerCommandController.PtzMoves);
            }
            finally
            {
                // The flag is cleared in finally, so that it is restored even when an assertion
                // fails.
                digitalZoom.SelectedDigitalZoomEnabled = false;
            }
        }

        [Fact]
        public void PtzInPlaybackWithoutDigitalZoomDoesNothing()
        {
            Application.ApplicationMode = ApplicationController.ApplicationModeType.Playback;
            Keys("20U");
            Assert.Empty(TestClient.Manager.ServerCommandController.PtzMoves);
        }

        [Fact]
        public void AuxOnAndOffInvokeTheClientsAuxActions()
        {
            Map("AUXON", typeof(AuxOnAction));
            Map("AUXOFF", typeof(AuxOffAction));
            // Each frame gives a number and a key; the logged names show that 3 on AUXON runs
            // PtzAux3 and 8 on AUXOFF runs PtzAux8Off, in the format ClientAction.Execute writes.
            Keys("3A", "8B");
            Assert.True(TestClient.Logged("Action Ptz.PtzAux3 invoked (number: 0)"));
            Assert.True(TestClient.Logged("Action Ptz.PtzAux8Off invoked (number: 0)"));
        }

        [Fact]
        public void AuxWithoutNumberOrAboveEightDoesNothing()
        {
            Map("CAM", typeof(AuxOnAction));
            // The client has PtzAux actions only for 1 to 8, so "9#" must log no PtzAux9, and "#"
            // without a number must not run a PtzAux0.
            Keys("#", "9#");
            Assert.DoesNotContain(VideoOS.RemoteClient.Application.ClientLog.Lines, line => line.Contains("PtzAux9"));
            Assert.False(TestClient.Logged("Action Ptz.PtzAux0 invoked (number: 0)"));
        }

        [Fact]
        public void PlayStopTogglesPlaybackAtTheTypedSpeed()
        {
            Application.ApplicationMode = ApplicationController.ApplicationModeType.Playback;
            Browse.PlaybackMode = BrowseController.PlaybackModeType.Stop;
            Map("HOLD", typeof(VcrPlayStopAction));
            // With the play/stop action on HOLD, typing 2 is expected to start forward playback at
            // 2/3 speed, and a second press to stop it and put the speed back to 1.0.
            Keys("2e");
            Assert.Equal(BrowseController.PlaybackModeType.Forward, Browse.PlaybackMode);
            // The third argument of Assert.Equal is the number of decimal places compared, needed
            // because 2.0 / 3 has no exact double.
            Assert.Equal(2.0 / 3, Browse.PlaybackSpeed, 6);
            Keys("e");
            Assert.Equal(BrowseController.PlaybackModeType.Stop, Browse.PlaybackMode);
            Assert.Equal(1.0, Browse.PlaybackSpeed);
        }

        [Fact]
        public void ForwardAndReverseTakeTheSpeedFromTheNumberAndZeroStops()
        {
            Application.ApplicationMode = ApplicationController.ApplicationModeType.Playback;
            Map("FORWARD", typeof(VcrForwardAction));
            Map("REVERSE", typeof(VcrReverseAction));
            // Expected speeds: 5 forward gives 40/3 and 3 in reverse gives 1.0, while 0 stops
            // playback.
            Keys("5q");
            Assert.Equal(BrowseController.PlaybackModeType.Forward, Browse.PlaybackMode);
            Assert.Equal(40.0 / 3, Browse.PlaybackSpeed, 6);
            Keys("3b");
            Assert.Equal(BrowseController.PlaybackModeType.Reverse, Browse.PlaybackMode);
            Assert.Equal(1.0, Browse.PlaybackSpeed);
            Keys("0b");
            Assert.Equal(BrowseController.PlaybackModeType.Stop, Browse.PlaybackMode);
        }

        [Fact]
        public void PlaybackActionsDoNothingInLiveMode()
        {
            // The mode is not set here, so the test runs in whatever mode TestClient.Reset leaves,
            // which the test's name takes to be Live.
            Browse.PlaybackMode = BrowseController.PlaybackModeType.Stop;
            Map("FORWARD", typeof(VcrForwardAction));
            Keys("5q");
            Assert.Equal(BrowseController.PlaybackModeType.Stop, Browse.PlaybackMode);
        }

        [Fact]
        public void GotoPresetInvokesThePresetActionInLiveModeOnly()
        {
            Map("PRESET", typeof(GotoPresetAction));
            // The C# string is the digit 5 followed by one backslash. The preset action is
            // expected to get the typed number as the preset name "5".
            Keys("5\\");
            Assert.True(TestClient.Logged("Action Ptz.PtzPresetAction invoked (preset: 5)"));
            Application.ApplicationMode = ApplicationController.ApplicationModeType.Playback;
            Keys("6\\");
            Assert.False(TestClient.Logged("Action Ptz.PtzPresetAction invoked (preset: 6)"));
        }

        [Fact]
        public void CameraKeysSelectTheCameraByShortcutThenNextAndPrevious()
        {
            Map("NEXT", typeof(SelectNextCameraAction));
            Map("PREV", typeof(SelectPreviousCameraAction));
            // 7 selects the camera whose shortcut TestClient.Camera(7) has; then next moves one
            // camera up and two previous moves move two down, ending at 6.
            Keys("7#");
            Assert.Equal(TestClient.Camera(7).DeviceId, _viewItem.CameraId);
            Keys("+");
            Assert.Equal(TestClient.Camera(8).DeviceId, _viewItem.CameraId);
            Keys("-", "-");
            Assert.Equal(TestClient.Camera(6).DeviceId, _viewItem.CameraId);
        }

        [Fact]
        public void MonitorKeysSelectTheViewByShortcutThenNextAndPrevious()
        {
            Map("NEXT", typeof(SelectNextMonitorAction));
            Map("PREV", typeof(SelectPreviousMonitorAction));
            // 4 selects the view with shortcut "4"; two next presses and one previous press are
            // expected to end on "5".
            Keys("4M");
            Assert.Equal("4", Application.SelectedView.Shortcut);
            Keys("+", "+");
            Assert.Equal("6", Application.SelectedView.Shortcut);
            Keys("-");
            Assert.Equal("5", Application.SelectedView.Shortcut);
        }

        [Fact]
        public void HoldLatchesTheShuttleIgnoresOtherKeysAndStopsOnTheSecondPress()
        {
            Application.ApplicationMode = ApplicationController.ApplicationModeType.Playback;
            Map("FORWARD", typeof(VcrForwardAction));
            Map("HOLD", typeof(PtzShuttleHoldAction));
            // Forward is started first, because HOLD latches only after a key that can be held.
            Keys("4q", "e");
            Assert.True(PtzShuttleHoldAction.IsOnHold);
            // While the hold is latched, other keys are ignored, so the view stays at "1" instead
            // of going to view 9. The second HOLD press both unlatches and stops playback.
            Keys("9M");
            Assert.Equal("1", Application.SelectedView.Shortcut);
            Keys("e");
            Assert.False(PtzShuttleHoldAction.IsOnHold);
            Assert.Equal(BrowseController.PlaybackModeType.Stop, Browse.PlaybackMode);
        }

        [Fact]
        public void HoldAfterAKeyThatCannotBeHeldDoesNotLatch()
        {
            Map("HOLD", typeof(PtzShuttleHoldAction));
            // Selecting a view is not a key that can be held, so HOLD after it must leave IsOnHold
            // false.
            Keys("3M", "e");
            Assert.False(PtzShuttleHoldAction.IsOnHold);
        }

        [Fact]
        public void GenericCommandKeyRunsTheActionMappedToTheTypedNumber()
        {
            // Here the key name is the number itself: "5I" is expected to run the action mapped to
            // "5".
            _config.SetKeyNameActionNameMapping("5", "Application.ShowSetup", string.Empty);
            Keys("5I");
            Assert.True(TestClient.Logged("Action Application.ShowSetup invoked (number: 0)"));
        }

        [Fact]
        public void ClientActionByNameGetsTheNumber()
        {
            // With the default map, "3+" runs Browse.Next with number 3. The lone "9" that follows
            // is expected not to carry over to "-", which is logged with number 0.
            Keys("3+", "9");
            Assert.True(TestClient.Logged("Action Browse.Next invoked (number: 3)"));
            Keys("-");
            Assert.True(TestClient.Logged("Action Browse.Previous invoked (number: 0)"));
        }

        [Fact]
        public void ShiftTurnsAuxOnIntoAuxOff()
        {
            Map("AUXON", typeof(AuxOnAction));
            // The mapping goes through Serialize and Deserialize, so the test also checks that it
            // survives the XML round trip.
            _config.Deserialize(_config.Serialize().OuterXml);
            // Shift is expected to act on the next key only: "2A" runs PtzAux2Off, while "4A"
            // after it runs the plain PtzAux4.
            Key(Constants.ShiftKeyName, 0);
            Keys("2A");
            Assert.True(TestClient.Logged("Action Ptz.PtzAux2Off invoked (number: 0)"));
            Keys("4A");
            Assert.True(TestClient.Logged("Action Ptz.PtzAux4 invoked (number: 0)"));
        }

        [Fact]
        public void DigitsPressedBeforeAKeyGiveItTheirNumber()
        {
            // Digit keys pressed and released in turn are expected to build the number 12, so "#"
            // selects the camera with that shortcut.
            Key("GenericNumber", 1);
            Key("GenericNumber", 1, false);
            Key("GenericNumber", 2);
            Key("GenericNumber", 2, false);
            Keys("#");
            Assert.Equal(TestClient.Camera(12).DeviceId, _viewItem.CameraId);
        }
    }
}
