/*
 * Holds serial port parameters and stores them as child elements of a "CommunicationSettings"
 * element. Serialize writes each value as text using ToString, and Deserialize parses the same
 * element names back. Each element is parsed independently, so a missing or malformed one leaves
 * that property at its previous value. Building from a null node skips parsing entirely.
 */
using System;
using System.IO.Ports;
using System.Xml;

namespace VideoOS.Keyboards.KeyboardPluginBase.ConfigBase
{
    public class SerialCommunicationSettings : SettingsBase
    {
        public SerialCommunicationSettings(string portName, int baudRate, Parity parity, int dataBits, StopBits stopBits, Handshake handshake)
        {
            this.PortName = portName;
            this.BaudRate = baudRate;
            this.Parity = parity;
            this.DataBits = dataBits;
            this.StopBits = stopBits;
            this.Handshake = handshake;
        }

        /// <summary>
        /// With a null node nothing is parsed: PortName stays null, BaudRate and DataBits stay 0,
        /// and the enums keep their zero values.
        /// </summary>
        public SerialCommunicationSettings(XmlNode node)
        {
            if (node != null)
                Deserialize(node);
        }

        public string PortName { get; set; }
        public int BaudRate { get; set; }
        public Parity Parity { get; set; }
        public int DataBits { get; set; }
        public StopBits StopBits { get; set; }
        public Handshake Handshake { get; set; }

        /// <summary>
        /// Without a "CommunicationSettings" child, or if the selection throws, nothing is changed.
        /// </summary>
        public override void Deserialize(XmlNode node)
        {
            XmlNode attribute = null;
            try
            {
                attribute = node.SelectSingleNode("CommunicationSettings");
            }
            catch
            {
            }

            if (attribute != null)
            {
                XmlNode nod = null;
                try
                {
                    // Each element has its own try block. For example, a BaudRate of "abc" makes
                    // int.Parse throw, that value alone keeps its prior setting, and the remaining
                    // elements still load.
                    nod = attribute.SelectSingleNode("PortName");
                    if (nod != null)
                        PortName = nod.InnerText.Trim();
                }
                catch
                {
                }// ignore
                try
                {
                    nod = attribute.SelectSingleNode("BaudRate");
                    if (nod != null)
                        BaudRate = int.Parse(nod.InnerText.Trim());
                }
                catch
                {
                }// ignore
                try
                {
                    nod = attribute.SelectSingleNode("DataBits");
                    if (nod != null)
                        DataBits = int.Parse(nod.InnerText.Trim());
                }
                catch
                {
                }// ignore
                try
                {
                    nod = attribute.SelectSingleNode("Parity");
                    if (nod != null)
                        Parity = (Parity)Enum.Parse(typeof(Parity), nod.InnerText.Trim());
                }
                catch
                {
                }// ignore
                try
                {
                    nod = attribute.SelectSingleNode("StopBits");
                    if (nod != null)
                        StopBits = (StopBits)Enum.Parse(typeof(StopBits), nod.InnerText.Trim());
                }
                catch
                {
                }// ignore
                try
                {
                    nod = attribute.SelectSingleNode("Handshake");
                    if (nod != null)
                        Handshake = (Handshake)Enum.Parse(typeof(Handshake), nod.InnerText.Trim());
                }
                catch
                {
                }// ignore
            }
        }

        /// <summary>
        /// An existing "CommunicationSettings" element is reused and emptied with RemoveAll, so
        /// saving repeatedly into the same root does not pile up duplicate children. The six values
        /// are then written in a fixed order.
        /// </summary>
        public override void Serialize(XmlDocument xmlDocument, XmlElement rootElement)
        {
            XmlNode communicationSettings = rootElement.SelectSingleNode("CommunicationSettings");
            if (communicationSettings == null)
            {
                communicationSettings = xmlDocument.CreateElement("CommunicationSettings");
                rootElement.AppendChild(communicationSettings);
            }
            else
            {
                communicationSettings.RemoveAll();
            }

            XmlElement el = xmlDocument.CreateElement("PortName");
            el.InnerText = PortName;
            communicationSettings.AppendChild(el);
            
            el = xmlDocument.CreateElement("BaudRate");
            el.InnerText = BaudRate.ToString();
            communicationSettings.AppendChild(el);

            el = xmlDocument.CreateElement("Parity");
            el.InnerText = Parity.ToString();
            communicationSettings.AppendChild(el);

            el = xmlDocument.CreateElement("DataBits");
            el.InnerText = DataBits.ToString();
            communicationSettings.AppendChild(el);

            el = xmlDocument.CreateElement("StopBits");
            el.InnerText = StopBits.ToString();
            communicationSettings.AppendChild(el);

            el = xmlDocument.CreateElement("Handshake");
            el.InnerText = Handshake.ToString();
            communicationSettings.AppendChild(el);
        }
    }
}
