/*
 * Reads and writes a keyboard plugin's settings as XML, either from a file, from an XML string or
 * into an XML document, covering communicator settings, joystick tuning and key-to-action
 * mappings. Serialize builds a root element named by ConfigurationNameString, and every
 * Deserialize overload looks up that same element, so output from Serialize loads back in. Each
 * Deserialize path ends in Deserialize(XmlNode), which first resets shift mappings and settings
 * and then reads the three sections in a fixed order. Most read and write steps catch and log or
 * swallow their own exceptions, so a bad section is skipped rather than aborting the rest.
 */
using System;
using System.IO;
using System.Xml;
using VideoOS.Platform.Client;
using VideoOS.RemoteClient.Application.Actions;

namespace VideoOS.Keyboards.KeyboardPluginBase.ConfigBase
{
	[Serializable] 
	public abstract class KeyboardPluginConfigurationBase : ConfigurationBase
    {
        #region Virtual properties
        /// <summary>
        /// Base defaults are that generic display text is not supported and display text length is
        /// unbounded; nothing in this class reads these values, so derived keyboards override them
        /// and their consumers decide how they apply.
        /// </summary>
        public virtual bool SupportsGenericMappingDisplayText { get { return false; } }
        public virtual int MaxDisplayTextLength { get { return int.MaxValue; } }
        #endregion

        #region Constructors
        protected KeyboardPluginConfigurationBase()
		{
            // ResetToDefault is virtual and called here, so a derived override runs before the
            // derived class's own constructor body has executed.
            ResetToDefault();
		}
        #endregion

        #region Import/Export Configuration
        /// <summary>
        /// Does nothing when the file is absent, so the object keeps whatever state it already had
        /// instead of being reset.
        /// </summary>
        public void ImportKeyboardPluginConfiguration()
        {
            string xmlFilename = ConfigurationXmlFile;
            if (File.Exists(xmlFilename))
            {
                XmlDocument xmlDocument = null;
                try
                {
                    xmlDocument = new XmlDocument();
                    // With no resolver, external DTDs and entities referenced by the file are not
                    // fetched while loading.
                    xmlDocument.XmlResolver = null;
                    xmlDocument.Load(xmlFilename);
                }
                catch (Exception ex)
                {
                    Logger.LogException(GetType().Name, "ImportKeyboardPluginConfiguration", ex);
                }

                // If Load throws, xmlDocument is still the empty document created above; it finds
                // no settings node, so Deserialize only resets the defaults.
                Deserialize(xmlDocument);
            }
        }

        /// <summary>
        /// Failures at any step, including directory creation or the save itself, are logged and
        /// not rethrown, so callers get no signal that the file was not written.
        /// </summary>
        public void ExportKeyboardPluginConfiguration()
        {
            try
            {
                XmlDocument xmlDocument = Serialize();
                string xmlFilename = ConfigurationXmlFile;
                string xmlDir = System.IO.Path.GetDirectoryName(xmlFilename);
                // The target directory may not exist on first export, and Save would fail without
                // it.
                if (!Directory.Exists(xmlDir))
                {
                    Directory.CreateDirectory(xmlDir);
                }
                xmlDocument.Save(xmlFilename);
            }
            catch (Exception ex)
            {
                Logger.LogException(GetType().Name, "ExportKeyboardPluginConfiguration", ex);
            }
        }
        #endregion

        #region Serialization
        /// <summary>
        /// Wraps the content in a fresh document whose root is named by ConfigurationNameString,
        /// which is the name the Deserialize overloads select.
        /// </summary>
        public XmlDocument Serialize()
        {
            XmlDocument xmlDocument = new XmlDocument();
            XmlElement rootElement = xmlDocument.CreateElement(ConfigurationNameString);
            xmlDocument.AppendChild(rootElement);
            Serialize(xmlDocument, rootElement);
            return xmlDocument;
        }

        /// <summary>
        /// Also usable to write the sections into an element of a caller's document; the order here
        /// is the element order in the output.
        /// </summary>
        public void Serialize(XmlDocument xmlDocument, XmlElement rootElement)
        {
            SerializeCommunicatorSettings(xmlDocument, rootElement);
            SerializeJoystick(xmlDocument, rootElement);
            SerializeKeyActionMappings(xmlDocument, rootElement);
        }
        #endregion

        #region Deserialization
        public void Deserialize(string configString)
        {
            // An empty or null string skips everything, including the reset in
            // Deserialize(XmlNode), so the current settings stay untouched.
            if (!string.IsNullOrEmpty(configString))
            {
                XmlNode settingNode = null;
                try
                {
                    XmlDocument xmlDocument = new XmlDocument();
                    xmlDocument.XmlResolver = null;
                    xmlDocument.LoadXml(configString);
                    settingNode = xmlDocument.SelectSingleNode(ConfigurationNameString);
                }
                catch (Exception ex)
                {
                    Logger.LogException(GetType().Name, "Deserialize", ex);
                }
                Deserialize(settingNode);
            }
        }

        /// <summary>
        /// A null document is ignored entirely, while a document without the named root still
        /// resets settings through a null node.
        /// </summary>
        public void Deserialize(XmlDocument xmlDoc)
        {
            if (xmlDoc != null)
            {
                XmlNode settingNode = null;
                try
                {
                    settingNode = xmlDoc.SelectSingleNode(ConfigurationNameString);
                }
                catch (Exception ex)
                {
                    Logger.LogException(GetType().Name, "Deserialize", ex);
                }
                Deserialize(settingNode);
            }
        }

        /// <summary>
        /// SetShiftActionMappings and InitSettings run before anything is read, so a null node or
        /// missing sections leave the state those two calls produce.
        /// </summary>
        public void Deserialize(XmlNode settingNode)
        {
            //BE CAREFUL!!! the plugin and communicator might already be in use at this stage.
            //Changing the config at this stage could cause unpredictable behavior, instead
            //read all the parameters from config file and use these appropriately as soon
            //as the plugin is ready.

            SetShiftActionMappings();
            InitSettings();

            if (settingNode != null)
            {
                // Each section reader tolerates its own missing node, so any subset of the three
                // sections can be present.
                DeserializeCommunicatorSettings(settingNode);
                DeserializeJoystick(settingNode);
                DeserializeCommands(settingNode);
            }
        }
        #endregion

        #region Serialization internals
        /// <summary>
        /// Any exception is swallowed, which can leave a partly written CommunicationSettings
        /// element in the output.
        /// </summary>
        private void SerializeCommunicatorSettings(XmlDocument xmlDocument, XmlElement rootElement)
        {
            try
            {
                XmlElement communicatorSettingsElement = xmlDocument.CreateElement("CommunicationSettings");
                rootElement.AppendChild(communicatorSettingsElement);

                XmlElement communicationIndexElement = xmlDocument.CreateElement("CommunicationIndex");
                communicationIndexElement.InnerText = CommunicationIndex.ToString();
                communicatorSettingsElement.AppendChild(communicationIndexElement);

                // The communicator writes its own settings as children of the same element, next
                // to CommunicationIndex, and DeserializeCommunicatorSettings hands that same
                // element back to it.
                DataCommunicator.DataCommunicatorSettings.Serialize(xmlDocument, communicatorSettingsElement);
            }
            catch { }
        }

        private void SerializeJoystick(XmlDocument xmlDocument, XmlElement rootElement)
        {
            try
            {
                XmlElement joystickElement = xmlDocument.CreateElement("Joystick");
                rootElement.AppendChild(joystickElement);

                XmlElement itemElement = xmlDocument.CreateElement("FlipTilt");
                // FlipTilt is stored as "1" or "0"; only "1" reads back as true.
                itemElement.InnerText = FlipTilt? "1" : "0";
                joystickElement.AppendChild(itemElement);

                itemElement = xmlDocument.CreateElement("PanTiltSensitivity");
                itemElement.InnerText = PanTiltSensitivity.ToString();
                joystickElement.AppendChild(itemElement);

                itemElement = xmlDocument.CreateElement("ZoomSensitivity");
                itemElement.InnerText = ZoomSensitivity.ToString();
                joystickElement.AppendChild(itemElement);
            }
            catch { }
        }

        /// <summary>
        /// Writes one KeyActionMapping element per key with KeyName and ActionFullName attributes,
        /// plus ActionDisplayText only when display text exists for that key.
        /// </summary>
        private void SerializeKeyActionMappings(XmlDocument xmlDocument, XmlElement rootElement)
        {
            try
            {
                XmlElement commandsElement = xmlDocument.CreateElement("KeyActionMappings");
                rootElement.AppendChild(commandsElement);

                XmlElement commandElement;
                string actionFullName, actionDisplayText;
                foreach (string keyName in KeyActionMappings.Keys)
                {
                    commandElement = xmlDocument.CreateElement("KeyActionMapping");
                    commandElement.SetAttribute("KeyName", keyName);
                    actionFullName = KeyActionMappings[keyName];
                    // A null action name is written as an empty attribute so every mapping element
                    // always has ActionFullName.
                    commandElement.SetAttribute("ActionFullName", actionFullName != null ? actionFullName : string.Empty);

                    if (KeyActionDisplayTextMappings.ContainsKey(keyName))
                    {
                        actionDisplayText = KeyActionDisplayTextMappings[keyName];
                        // Blank display text is omitted, and on load a missing display text is
                        // replaced by the action's DisplayName.
                        if (!string.IsNullOrWhiteSpace(actionDisplayText))
                        {
                            commandElement.SetAttribute("ActionDisplayText", actionDisplayText);
                        }
                    }

                    commandsElement.AppendChild(commandElement);
                }
            }
            catch { }
        }
        #endregion

        #region Deserialization internals
        private void DeserializeCommunicatorSettings(XmlNode settingNode)
        {
            XmlNode communicatorSettingsNode = null;
            try
            {
                // If the section lookup throws, the node stays null and the whole communicator
                // section is skipped.
                communicatorSettingsNode = settingNode.SelectSingleNode("CommunicationSettings");
            }
            catch { }
            if (communicatorSettingsNode != null)
            {
                XmlNode communicatorSettingNode = null;

                try
                {
                    communicatorSettingNode = communicatorSettingsNode.SelectSingleNode("CommunicationIndex");
                    if (communicatorSettingNode != null)
                    {
                        // CommunicationIndex is only assigned when its element exists; otherwise
                        // the value set before deserialization remains.
                        CommunicationIndex = Util.ConvertStringToInt(communicatorSettingNode.InnerText.Trim());
                    }
                }
                catch { }

                // Runs even when CommunicationIndex is missing or fails to parse, because the
                // communicator reads its settings from the whole section.
                DataCommunicator.DataCommunicatorSettings.Deserialize(communicatorSettingsNode);
            }
        }

        private void DeserializeJoystick(XmlNode settingNode)
        {
            //old logic support
            FlipTilt = false;

            try
            {
                XmlNode joystickNode = settingNode.SelectSingleNode("Joystick");
                if (joystickNode != null)
                {
                    XmlNode itemNode = null;

                    try
                    {
                        itemNode = joystickNode.SelectSingleNode("FlipTilt");
                        if (itemNode != null)
                        {
                            // Any text other than exactly "1", such as "true", yields false.
                            FlipTilt = (itemNode.InnerText == "1");
                        }
                    }
                    catch { }

                    try
                    {
                        itemNode = joystickNode.SelectSingleNode("PanTiltSensitivity");
                        if (itemNode != null)
                        {
                            // Each item has its own try block, so a failing PanTiltSensitivity
                            // does not stop ZoomSensitivity from loading; missing items keep their
                            // previous values.
                            PanTiltSensitivity = Util.ConvertStringToDouble(itemNode.InnerText.Trim());
                        }
                    }
                    catch { }

                    try
                    {
                        itemNode = joystickNode.SelectSingleNode("ZoomSensitivity");
                        if (itemNode != null)
                        {
                            ZoomSensitivity = Util.ConvertStringToDouble(itemNode.InnerText.Trim());
                        }
                    }
                    catch { }
                }
            }
            catch (Exception ex)
            {
                Logger.LogException(GetType().Name, "DeserializeJoystick", ex);
            }
        }

        /// <summary>
        /// Rebuilds the key mappings from KeyActionMapping elements; unlike the joystick values,
        /// existing mappings are only cleared when a KeyActionMappings element is present.
        /// </summary>
        private void DeserializeCommands(XmlNode settingNode)
        {
            XmlNode commandsNode = null;
            try
            {
                commandsNode = settingNode.SelectSingleNode("KeyActionMappings");
            }
            catch (Exception ex)
            {
                Logger.LogException(GetType().Name, "DeserializeCommands", ex);
            }

            if (commandsNode != null)
            {
                XmlNodeList commandMappingNodes = commandsNode.SelectNodes("KeyActionMapping");

                // Clearing happens after the lookup succeeds, so settings without this section
                // keep the mappings already set.
                InitKeyActionMappings();

                int keyID = -1;
                string keyName,
                    actionFullName,
                    actionDisplayText;
                XmlAttribute xa;
                IAction action;
                foreach (XmlNode commandMappingNode in commandMappingNodes)
                {
                    if (commandMappingNode != null)
                    {
                        keyName = string.Empty;
                        actionFullName = string.Empty;
                        try
                        {
                            // A missing KeyName or ActionFullName attribute makes the indexer
                            // return null and the access throw; the catch below then drops just
                            // that entry.
                            keyName = commandMappingNode.Attributes["KeyName"].InnerText;
                            actionFullName = commandMappingNode.Attributes["ActionFullName"].InnerText;
                            actionDisplayText = string.Empty;
                            xa = commandMappingNode.Attributes["ActionDisplayText"];
                            if (xa != null)
                            {
                                actionDisplayText = xa.InnerText;
                            }

                            //if display text is empty then use the short title of the action as display text
                            if (string.IsNullOrWhiteSpace(actionDisplayText))
                            {
                                action = Global.GetActionByName(actionFullName);
                                if (action != null)
                                {
                                    actionDisplayText = action.DisplayName;
                                }
                            }

                            // Keys whose names parse to a positive integer are only stored with a
                            // real action. For example, KeyName "3" with an empty name or
                            // EmptyAction's name is skipped. Names like "0", "-1" or non-numeric
                            // text take the else branch.
                            if (int.TryParse(keyName, out keyID) && keyID > 0)
                            {
                                if (!string.IsNullOrEmpty(actionFullName) && actionFullName != Actions.EmptyAction.Instance.FullName)
                                {
                                    SetKeyNameActionNameMapping(keyName, actionFullName, true, actionDisplayText);
                                }
                            }
                            else
                            {
                                // Non-numeric or non-positive key names are stored with the flag
                                // false even when the action name is empty.
                                SetKeyNameActionNameMapping(keyName, actionFullName, false, actionDisplayText);
                            }
                        }
                        catch { }
                    }
                }
            }
        }
        #endregion
    }
}
