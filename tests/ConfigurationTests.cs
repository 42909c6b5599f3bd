/*
 * Checks that a Pelco KBD300A configuration survives XML serialization. Serial settings, joystick
 * options and key-to-action mappings written by Serialize must come back through Deserialize, and
 * default mappings the test never set must still be present. Writing serial settings twice into
 * one element must keep only the latest values. A mapping without display text must take one from
 * its action.
 */
using System.IO.Ports;
using System.Xml;
using VideoOS.Keyboards.KeyboardPluginBase.ConfigBase;
using VideoOS.Keyboards.PelcoKBD300APlugin.KeyboardSpec;
using Xunit;

namespace KeyboardPlugins.Tests
{
    public class ConfigurationTests
    {
        [Fact]
        public void XmlRoundTripKeepsSettingsAndMappings()
        {
            TestClient.Reset();
            KeyboardPluginConfiguration config = new KeyboardPluginConfiguration();
            // The cast expects a new configuration's communicator to use serial communication
            // settings.
            SerialCommunicationSettings serial = (SerialCommunicationSettings)config.DataCommunicator.DataCommunicatorSettings;
            serial.PortName = "/dev/ttyUSB1";
            serial.BaudRate = 19200;
            serial.Parity = Parity.Even;
            config.FlipTilt = true;
            config.PanTiltSensitivity = 0.5;
            config.SetKeyNameActionNameMapping("CAM", "Browse.Next", "Next");
            // An empty display text is passed here, and the round trip below checks only the
            // action of key 7.
            config.SetKeyNameActionNameMapping("7", "Application.ShowLive", string.Empty);

            KeyboardPluginConfiguration loaded = new KeyboardPluginConfiguration();
            loaded.Deserialize(config.Serialize().OuterXml);

            SerialCommunicationSettings loadedSerial = (SerialCommunicationSettings)loaded.DataCommunicator.DataCommunicatorSettings;
            Assert.Equal("/dev/ttyUSB1", loadedSerial.PortName);
            Assert.Equal(19200, loadedSerial.BaudRate);
            Assert.Equal(Parity.Even, loadedSerial.Parity);
            Assert.True(loaded.FlipTilt);
            Assert.Equal(0.5, loaded.PanTiltSensitivity);
            Assert.Equal("Browse.Next", loaded.GetActionNameByKeyName("CAM"));
            Assert.Equal("Next", loaded.GetDisplayTextByKeyName("CAM"));
            Assert.Equal("Application.ShowLive", loaded.GetActionNameByKeyName("7"));
            // HOLD was never set in this test, so this checks that a default mapping survives the
            // round trip.
            Assert.Equal("Browse.PlayStop", loaded.GetActionNameByKeyName("HOLD"));

            // Settings written again into the same section replace the earlier ones.
            XmlDocument document = new XmlDocument();
            XmlElement root = document.CreateElement("Settings");
            serial.Serialize(document, root);
            serial.PortName = "/dev/ttyUSB2";
            serial.Serialize(document, root);
            // A fresh SerialCommunicationSettings read from the element must give the second port
            // name, not the first.
            Assert.Equal("/dev/ttyUSB2", new SerialCommunicationSettings(root).PortName);
        }

        [Fact]
        public void MappingWithoutDisplayTextTakesTheDisplayNameOfItsAction()
        {
            TestClient.Reset();
            KeyboardPluginConfiguration config = new KeyboardPluginConfiguration();
            config.Deserialize("<PelcoKBD300AKeyboard_Configuration><KeyActionMappings>" +
                "<KeyActionMapping KeyName=\"F1\" ActionFullName=\"Browse.Next\" /></KeyActionMappings></PelcoKBD300AKeyboard_Configuration>");
            Assert.Equal("Browse.Next", config.GetActionNameByKeyName("F1"));
            // No DisplayText attribute is given, so the expected text Next is the display name of
            // Browse.Next.
            Assert.Equal("Next", config.GetDisplayTextByKeyName("F1"));
        }
    }
}
