/*
 * Holds a TCP port number and reads and writes it as a child element inside the communicator
 * settings element of an XML node. Deserialize keeps the current port when that element or its
 * port child is missing. Serialize writes the current value in place of any previous content.
 */
using System.Xml;

namespace VideoOS.Keyboards.KeyboardPluginBase.ConfigBase
{
    public class TcpCommunicationSettings : SettingsBase
    {
        public TcpCommunicationSettings(int portNumber)
        {
            this.PortNumber = portNumber;
        }

        public int PortNumber { get; set; }

        public override void Deserialize(XmlNode node)
        {
            XmlNode attribute = null;
            try
            {
                // An exception from SelectSingleNode, including the one from a null node, is
                // swallowed; the port then keeps its current value.
                attribute = node.SelectSingleNode(Constants.CommunicatorSettingsTag);
            }
            catch
            {
            }

            if (attribute != null)
            {
                XmlNode nod = attribute.SelectSingleNode(Constants.PORTNUMBER_KEY);
                if (nod != null)
                    PortNumber = Util.ConvertStringToInt(nod.InnerText.Trim(), PortNumber);
            }
        }

        public override void Serialize(XmlDocument xmlDocument, XmlElement rootElement)
        {
            XmlNode communicationSettings = rootElement.SelectSingleNode(Constants.CommunicatorSettingsTag);
            if (communicationSettings == null)
            {
                communicationSettings = xmlDocument.CreateElement(Constants.CommunicatorSettingsTag);
                rootElement.AppendChild(communicationSettings);
            }
            else
            {
                // RemoveAll clears the old children and attributes, so only the new port element
                // remains.
                communicationSettings.RemoveAll();
            }

            XmlElement el = xmlDocument.CreateElement(Constants.PORTNUMBER_KEY);
            el.InnerText = PortNumber.ToString();
            communicationSettings.AppendChild(el);
        }
    }
}
