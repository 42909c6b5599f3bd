using System.Xml;


namespace VideoOS.Keyboards.KeyboardPluginBase.ConfigBase
{
    public interface ISettings
    {
        /// <summary>
        /// Deserialize the custom settings.
        /// </summary>
        /// <param name="node">XmlNode.</param>
        void Deserialize(XmlNode node);

        /// <summary>
        /// Serialize the custom settings.
        /// </summary>
        /// <param name="xmlDocument">The xml document which the element is associated.</param>
        /// <param name="rootElement">The root xml element.</param>
        void Serialize(XmlDocument xmlDocument, XmlElement rootElement);
    }
}
