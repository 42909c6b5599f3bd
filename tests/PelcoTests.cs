/*
 * Tests Pelco KBD300A decoding by feeding text straight into HandleRawData through PelcoPort.
 * PelcoPort is a communicator joined to TestClient but never started. The tests check view
 * selection by number and a joystick move on the selected camera. They also check recovery after a
 * frame that cannot be decoded, and that KeyDetector still resolves a key after its static key
 * list was cleared.
 */
using System.Reflection;
using VideoOS.Keyboards.KeyboardPluginBase;
using VideoOS.Keyboards.PelcoKBD300APlugin.KeyboardSpec;
using Xunit;

namespace KeyboardPlugins.Tests
{
    public class PelcoTests
    {
        /// <summary>Hands text to HandleRawData as the serial port's input thread does.</summary>
        private class PelcoPort : DataCommunicator
        {
            public PelcoPort(KeyboardPluginConfiguration config) : base(config)
            {
            }

            public void Receive(string text)
            {
                HandleRawData(text);
            }
        }

        private static PelcoPort Connect()
        {
            KeyboardPluginConfiguration config = new KeyboardPluginConfiguration();
            PelcoPort port = new PelcoPort(config);
            TestClient.Join(config, port);
            return port;
        }

        [Fact]
        public void NumberAndMonSelectsTheView()
        {
            TestClient.Reset();
            // Each test resets the client itself, because Connect does not.
            Connect().Receive("12Ma");
            Assert.Equal("12", TestClient.Application.SelectedView.Shortcut);
        }

        [Fact]
        public void JoystickFrameMovesTheSelectedCameraWithScaledSpeeds()
        {
            TestClient.Reset();
            Connect().Receive("32L16Ua");
            // PtzMoves is keyed by camera device id, and the move is expected on camera 1.
            var move = Assert.Single(TestClient.Manager.ServerCommandController.PtzMoves);
            Assert.Equal(TestClient.Camera(1).DeviceId, move.Key);
            Assert.Equal(-1.0, move.Value.Pan);
            Assert.Equal(0.5, move.Value.PanSpeed);
            Assert.Equal(-1.0, move.Value.Tilt);
            Assert.Equal(0.25, move.Value.TiltSpeed);
        }
    
        [Fact]
        public void HarmlessBadFrameIsDroppedAndTheNextFrameIsHandled()
        {
            TestClient.Reset();
            PelcoPort port = Connect();
            port.Receive("zz!a");
            // The bad frame must leave the view at shortcut 1, and it must not stop the following
            // frame from selecting view 3.
            Assert.Equal("1", TestClient.Application.SelectedView.Shortcut);
            port.Receive("3Ma");
            Assert.Equal("3", TestClient.Application.SelectedView.Shortcut);
        }

        [Fact]
        public void FrameDecodedBeforeTheKeyListWasReadGivesItsKey()
        {
            // As in a new process where keyboard data comes before anything read the key list.
            typeof(KeyDetector).GetField("_keyNamePatternPairs", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            // The field is static, so clearing it affects the whole test process, and
            // GetKeyCommand must still resolve 5# to CAM.
            Assert.Equal("CAM", KeyDetector.GetKeyCommand("5#").KeyInfo.KeyName);
        }
    }
}
