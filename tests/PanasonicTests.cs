/*
 * Exercises the Panasonic WV-CU950 plug-in in its TCP and serial forms. In the TCP test the
 * communicator listens on a free local port, and a TcpClient acts as the keyboard. The client
 * reads the greeting and LCD lines with Receives, writes key and joystick frames, and checks the
 * camera shown and the PTZ move. It then closes to cause a disconnect. ReconnectingKeyboard and
 * PanasonicPort subclass the communicators to reach the protected Reconnect and HandleRawData, so
 * a reconnect can race Stop and serial input can arrive in pieces.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using VideoOS.Keyboards.KeyboardPluginBase.ConfigBase;
using VideoOS.Keyboards.KeyboardPluginBase.DataCommunicators;
using VideoOS.Keyboards.PanasonicWVCU950Plugin.KeyboardSpec;
using VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType;
using Xunit;

namespace KeyboardPlugins.Tests
{
    /// <summary>
    /// The Panasonic WV-CU950 as the plug-in worker joins it: the keyboard connects over TCP on
    /// this machine to the port set in the settings, or sends over its serial line.
    /// </summary>
    public class PanasonicTests
    {
        /// <summary>
        /// Three STX/ETX framed messages of five characters each, which the tests expect to select
        /// the camera with shortcut 12.
        /// </summary>
        private const string CameraTwelve = "\u0002A1+\u0003\u0002A2+\u0003\u0002AB+\u0003";

        /// <summary>
        /// xUnit makes a new instance for each test, so this reset runs before each test and keeps
        /// the camera view item it returns for the assertions.
        /// </summary>
        private readonly CameraContentType.CameraViewItem _viewItem = TestClient.Reset();

        private static int FreePort()
        {
            // Port 0 lets the system pick a free port. The listener is stopped again so that the
            // communicator can bind that number.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        /// <summary>Reads from the keyboard's socket until the text has come, for a few seconds at most.</summary>
        private static bool Receives(NetworkStream stream, StringBuilder received, string text)
        {
            DateTime end = DateTime.Now.AddSeconds(5);
            byte[] buffer = new byte[1024];
            // received is kept across calls, so text that came in with an earlier read still
            // counts. Reading only when DataAvailable is set, and otherwise sleeping 20 ms, keeps
            // Read from blocking past the five-second deadline.
            while (!received.ToString().Contains(text) && DateTime.Now < end)
            {
                if (stream.DataAvailable)
                    received.Append(Encoding.ASCII.GetString(buffer, 0, stream.Read(buffer, 0, buffer.Length)));
                else
                    Thread.Sleep(20);
            }
            return received.ToString().Contains(text);
        }

        [Fact]
        public void KeyboardOnTcpSelectsTheCameraAndGetsTheLcdLines()
        {
            KeyboardPluginConfiguration config = new KeyboardPluginConfiguration();
            PanasonicWVCU950TcpDataCommunicator communicator = new PanasonicWVCU950TcpDataCommunicator(config);
            int port = FreePort();
            ((TcpCommunicationSettings)communicator.DataCommunicatorSettings).PortNumber = port;
            TestClient.Join(config, communicator);
            bool disconnected = false;
            // The handler latches: once a disconnect has been seen, later state changes cannot
            // clear the flag.
            communicator.ConnectionStateChanged += (sender, e) => disconnected |= e.StateCode == ConnectionState.Disconnected;
            Assert.True(communicator.Start());
            try
            {
                using (TcpClient keyboard = new TcpClient("127.0.0.1", port))
                {
                    NetworkStream stream = keyboard.GetStream();
                    StringBuilder received = new StringBuilder();
                    // The communicator is expected to send this greeting first and then the
                    // Connected LCD line.
                    Assert.True(Receives(stream, received, "\u0002dA\u0003"));
                    Assert.True(Receives(stream, received, "\u0002aConnected           000000\u0003"));

                    byte[] keys = Encoding.ASCII.GetBytes(CameraTwelve);
                    stream.Write(keys, 0, keys.Length);
                    // Both LCD lines must arrive back to back, in this order.
                    Assert.True(Receives(stream, received, "\u0002a12 CAM              000000\u0003\u0002bSelect Camera       000000\u0003"));
                    Assert.Equal(TestClient.Camera(12).DeviceId, _viewItem.CameraId);

                    byte[] joystick = Encoding.ASCII.GetBytes("\u0002Bb20100\u0003");
                    stream.Write(joystick, 0, joystick.Length);
                    Assert.True(SpinWait.SpinUntil(() => TestClient.Manager.ServerCommandController.PtzMoves.Any(), 5000));
                    var move = TestClient.Manager.ServerCommandController.PtzMoves.Single().Value;
                    Assert.Equal(-1.0, move.Pan);
                    Assert.Equal(0.5, move.PanSpeed);
                    Assert.Equal(-1.0, move.Tilt);
                    // These are the same pan, tilt and speed values that the Pelco joystick test
                    // expects.
                    Assert.Equal(0.25, move.TiltSpeed);
                }
                // The keyboard closed its side: the connection is let go, so that a reconnect takes it back.
                Assert.True(SpinWait.SpinUntil(() => disconnected, 5000));
            }
            finally
            {
                communicator.Stop();
            }
        }

        /// <summary>Reconnects as the reconnect timer does.</summary>
        private class ReconnectingKeyboard : PanasonicWVCU950TcpDataCommunicator
        {
            public ReconnectingKeyboard(KeyboardPluginConfiguration config) : base(config)
            {
            }

            public bool ReconnectNow()
            {
                return Reconnect();
            }
        }

        [Fact]
        public void StopDuringAReconnectLeavesThePortClosed()
        {
            KeyboardPluginConfiguration config = new KeyboardPluginConfiguration();
            ReconnectingKeyboard communicator = new ReconnectingKeyboard(config);
            int port = FreePort();
            ((TcpCommunicationSettings)communicator.DataCommunicatorSettings).PortNumber = port;
            // The configuration is pointed at the communicator directly, without joining
            // TestClient, since only the listening port is checked.
            config.DataCommunicator = communicator;
            Assert.True(communicator.Start());
            // Reconnect runs on another thread so that Stop can be called while it is under way.
            // The half-second sleep lets it start first.
            Task<bool> reconnect = Task.Run(() => communicator.ReconnectNow());
            Thread.Sleep(500);
            communicator.Stop();
            // Result waits for the reconnect to finish, and it must report failure once Stop has
            // run.
            Assert.False(reconnect.Result);
            // Connecting must fail, which shows that nothing listens on the port after Stop.
            Assert.Throws<SocketException>(() => new TcpClient("127.0.0.1", port).Close());
        }

        /// <summary>Hands text to HandleRawData as the serial port's input thread does.</summary>
        private class PanasonicPort : PanasonicWVCU950SerialPortDataCommunicator
        {
            public PanasonicPort(KeyboardPluginConfiguration config) : base(config)
            {
            }

            public void Receive(string text)
            {
                HandleRawData(text);
            }
        }

        [Fact]
        public void SerialCommunicatorDecodesTheSameFramesAlsoWhenSplitOverTwoReads()
        {
            KeyboardPluginConfiguration config = new KeyboardPluginConfiguration();
            PanasonicPort port = new PanasonicPort(config);
            TestClient.Join(config, port);
            // The first ten characters are exactly the first two frames, so the third frame
            // arrives in the second read.
            port.Receive(CameraTwelve.Substring(0, 10));
            port.Receive(CameraTwelve.Substring(10));
            Assert.Equal(TestClient.Camera(12).DeviceId, _viewItem.CameraId);
        }
    }
}
