/*
 * Provides a base settings object whose XML constructor deserializes only a non-null node;
 * Serialize and Deserialize are virtual and do nothing here, for subclasses to override.
 */
using System.Xml;

namespace VideoOS.Keyboards.KeyboardPluginBase.ConfigBase
{
    public class SettingsBase : ISettings
    {
        public SettingsBase() {}

        public SettingsBase(XmlNode node)
        {
            if (null != node)
                Deserialize(node);
        }

        public virtual void Deserialize(XmlNode node)
        {
        }

        public virtual void Serialize(XmlDocument xmlDocument, XmlElement rootElement)
        {
        }
    }
}
