/*
 * Drives the Axis T8310 keypad and jog dial plug-in end to end. Each test attaches the two
 * devices, resets the shared TestClient, joins a fresh configuration and DataCommunicator to it
 * and starts the communicator. It then presses buttons, turns the jog ring or moves the shuttle.
 * It checks the client's selected view item, playback state, action log or the keypad's
 * backlights. Dispose stops the communicator first and then detaches both devices.
 */
using System;
using System.Threading;
using AxisJoystickModuleLib;
using VideoOS.Keyboards.AxisT8310Plugin.KeyboardSpec;
using VideoOS.RemoteClient.Application.Controllers;
using Xunit;

namespace KeyboardPlugins.Tests
{
    /// <summary>
    /// The Axis T8310 keypad and jog dial, attached as stand-in devices, through its
    /// DataCommunicator started as the plug-in worker starts it.
    /// </summary>
    public class AxisTests : IDisposable
    {
        private readonly AxisKeyPad _keyPad = AxisKeyPad.Attach(1);
        private readonly AxisJogDial _jogDial = AxisJogDial.Attach(2);
        private readonly DataCommunicator _communicator;

        /// <summary>
        /// xUnit builds a new instance for each test, so every test gets freshly attached devices
        /// and a freshly started communicator.
        /// </summary>
        public AxisTests()
        {
            TestClient.Reset();
            KeyboardPluginConfiguration config = new KeyboardPluginConfiguration();
            _communicator = new DataCommunicator(config);
            TestClient.Join(config, _communicator);
            // Start must succeed here, because every test below relies on a started communicator.
            Assert.True(_communicator.Start());
        }

        public void Dispose()
        {
            _communicator.Stop();
            _keyPad.Detach();
            _jogDial.Detach();
        }

        [Fact]
        public void KeypadDigitsThenCameraSelectTheCamera()
        {
            _keyPad.PushButton(1);
            _keyPad.PushButton(2);
            // Digits 1 and 2 followed by button 13 are expected to select the camera with shortcut
            // 12.
            _keyPad.PushButton(13);
            CameraViewItemShows(12);
        }

        private static void CameraViewItemShows(int shortcut)
        {
            // The cast throws InvalidCastException, and so fails the test, if the selected view
            // item is not a camera view item.
            var viewItem = (VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType.CameraContentType.CameraViewItem)TestClient.Application.SelectedViewItem;
            Assert.Equal(TestClient.Camera(shortcut).DeviceId, viewItem.CameraId);
        }

        [Fact]
        public void ShuttleDrivesForwardAndReversePlaybackSpeed()
        {
            BrowseController browse = TestClient.Manager.BrowseController;
            TestClient.Application.ApplicationMode = ApplicationController.ApplicationModeType.Playback;
            _jogDial.MoveShuttle(2);
            Assert.Equal(BrowseController.PlaybackModeType.Forward, browse.PlaybackMode);
            // Speeds are compared to six decimal places because 2/3 and 40/3 have no exact double
            // value. Shuttle position 2 is expected to give 2/3 forward, and position -5 to give
            // 40/3 in reverse.
            Assert.Equal(2.0 / 3, browse.PlaybackSpeed, 6);
            _jogDial.MoveShuttle(-5);
            Assert.Equal(BrowseController.PlaybackModeType.Reverse, browse.PlaybackMode);
            Assert.Equal(40.0 / 3, browse.PlaybackSpeed, 6);
            // Back at position 0, playback is expected to stop.
            _jogDial.MoveShuttle(0);
            Assert.Equal(BrowseController.PlaybackModeType.Stop, browse.PlaybackMode);
        }

        [Fact]
        public void JogRingBrowsesNextAndPrevious()
        {
            _jogDial.TurnJog(1);
            _jogDial.TurnJog(-1);
            // Both log lines must be present, and the order of the two checks does not matter.
            Assert.True(TestClient.Logged("Action Browse.Next invoked (number: 0)"));
            Assert.True(TestClient.Logged("Action Browse.Previous invoked (number: 0)"));
        }

        [Fact]
        public void KeypadBacklightsBlinkOnConnect()
        {
            // Right after Start, backlight 12 is still off. The spin wait then allows up to seven
            // seconds for both 12 and 16 to light.
            Assert.False(_keyPad.IsBackLightOn(12));
            Assert.True(SpinWait.SpinUntil(() => _keyPad.IsBackLightOn(12) && _keyPad.IsBackLightOn(16), 7000));
        }

        [Fact]
        public void StopReleasesTheDevicesAndTheirKeysNoLongerArrive()
        {
            // Stopping inside the test closes both devices, and Dispose then calls Stop a second
            // time.
            _communicator.Stop();
            Assert.False(_keyPad.IsOpen);
            Assert.False(_jogDial.IsOpen);
            _keyPad.PushButton(5);
            _keyPad.PushButton(13);
            // With the devices closed, buttons 5 and 13 must not reach the client, so the view
            // item still shows camera shortcut 1.
            CameraViewItemShows(1);
        }
    }
}
