/*
 * Tests the Bosch Intuikey plug-in over a serial line built by SerialLine. BoschPort subclasses
 * DataCommunicator only to push assembled frames into HandleRawData. Replies and display text that
 * the plug-in writes to the port are read at the keyboard's end of the line. Frame builds the
 * framing and Key wraps one key code in a key-press frame. With these, the tests send digits, MON,
 * joystick, heartbeat and terminal-mode messages and check the selected view, PTZ moves and the
 * text sent back.
 */
using System;
using System.Linq;
using VideoOS.Keyboards.BoschIntuikeyPlugin.KeyboardSpec;
using VideoOS.Keyboards.KeyboardPluginBase.ConfigBase;
using Xunit;

namespace KeyboardPlugins.Tests
{
    /// <summary>
    /// The Bosch Intuikey's DataCommunicator on a serial line: received bytes are handed to
    /// HandleRawData as the port's input thread does, and what the plug-in sends reaches the
    /// keyboard's end of the line.
    /// </summary>
    public class BoschTests : IDisposable
    {
        private const byte KeyPress = 0x80;
        private const byte Mon = 0x20;

        private class BoschPort : DataCommunicator
        {
            public BoschPort(KeyboardPluginConfiguration config) : base(config)
            {
            }

            public void Receive(params byte[][] frames)
            {
                // All frames are concatenated into one buffer, so several frames arrive as a
                // single read.
                HandleRawData(frames.SelectMany(frame => frame).ToArray());
            }
        }

        private readonly SerialLine _line = new SerialLine();
        private readonly BoschPort _port;

        public BoschTests()
        {
            TestClient.Reset();
            KeyboardPluginConfiguration config = new KeyboardPluginConfiguration();
            _port = new BoschPort(config);
            ((SerialCommunicationSettings)_port.DataCommunicatorSettings).PortName = _line.PortName;
            TestClient.Join(config, _port);
            Assert.True(_port.Start());
        }

        public void Dispose()
        {
            _port.Stop();
            _line.Dispose();
        }

        /// <summary>Start byte, length, inverted length, message id and payload.</summary>
        private static byte[] Frame(byte messageId, params byte[] payload)
        {
            byte length = (byte)(payload.Length + 1);
            // Example: Key('1') has a one-byte payload, so length is 2 and its inverted byte is
            // 0xFD, giving 02 02 FD 80 31.
            return new byte[] { 0x02, length, (byte)~length, messageId }.Concat(payload).ToArray();
        }

        private static byte[] Key(byte keyCode)
        {
            return Frame(KeyPress, keyCode);
        }

        [Fact]
        public void DigitsThenMonSelectTheViewAndTheStatusDisplayShowsIt()
        {
            _port.Receive(Key((byte)'1'));
            _port.Receive(Key((byte)'2'));
            // Mon is a key code inside a 0x80 frame, not the 0x20 message id that the heartbeat
            // test sends.
            _port.Receive(Key(Mon));
            Assert.Equal("12", TestClient.Application.SelectedView.Shortcut);
            Assert.True(_line.Receives("12 MON"));
            Assert.True(_line.Receives("Select Monitor"));
        }

        [Fact]
        public void JoystickFrameMovesTheCamera()
        {
            _port.Receive(Frame(0x82, 0, 15, 0, 5, 0, 0));
            var move = TestClient.Manager.ServerCommandController.PtzMoves.Single().Value;
            Assert.Equal(1.0, move.Pan);
            Assert.Equal(1.0, move.PanSpeed);
            Assert.Equal(1.0, move.Tilt);
            // The expected speeds 1.0 and 1/3 stand in the same ratio as the payload bytes 15 and
            // 5.
            Assert.Equal(1.0 / 3, move.TiltSpeed, 6);
        }

        [Fact]
        public void HeartbeatIsAcknowledged()
        {
            _port.Receive(Frame(0x20));
            // Frame(0x20) is 02 01 FE 20, and the acknowledgement expected back is 02 01 FE 21.
            Assert.True(_line.Receives(Frame(0x21)));
        }

        [Fact]
        public void TerminalModeEnteredDrawsTheSoftkeyMenuWithTheMappedActions()
        {
            _port.Receive(Frame(0x84));
            Assert.True(_line.Receives("Connected"));
            // Each expected menu line holds two mapped action labels of nine characters each,
            // separated by two spaces.
            Assert.True(_line.Receives("PlayRever  PlayForwa"));
            Assert.True(_line.Receives("ShowLive   ShowBrows"));
        }

        [Fact]
        public void TwoFramesInOneReadAreBothHandled()
        {
            _port.Receive(Key((byte)'5'), Key(Mon));
            Assert.Equal("5", TestClient.Application.SelectedView.Shortcut);
        }

        [Fact]
        public void FrameWithABadLengthByteIsSkipped()
        {
            // The bad frame's inverted length byte is 0x00 instead of 0xFC, and its length of 3
            // claims more bytes than it carries. Its digit 9 must not be taken, so only 7 reaches
            // the view selection.
            _port.Receive(new byte[] { 0x02, 0x03, 0x00, KeyPress, (byte)'9' }, Key((byte)'7'), Key(Mon));
            Assert.Equal("7", TestClient.Application.SelectedView.Shortcut);
        }
    }
}
