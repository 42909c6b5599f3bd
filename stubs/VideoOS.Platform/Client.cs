// Stand-in for the client-side parts of the plug-in SDK (VideoOS.Platform.Client), written from
// the keyboard plug-ins' calls. See README.md, "Stand-ins".
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Xml;

namespace VideoOS.Platform.Client
{
    public abstract class ViewItemPlugin
    {
    }

    public abstract class SidePanelPlugin
    {
    }

    /// <summary>A page of the client's options dialog.</summary>
    public class OptionsDialogUserControl : UserControl
    {
        public virtual void Init()
        {
        }

        public virtual void Close()
        {
        }
    }

    /// <summary>
    /// An entry of the client's options dialog. Its properties are kept in files, one per plug-in
    /// id, in a user-private store and in a store shared by all users of the client.
    /// </summary>
    public abstract class OptionsDialogPlugin
    {
        private Dictionary<string, string> _properties = new Dictionary<string, string>();

        public abstract Guid Id { get; }
        public abstract string Name { get; }
        public abstract void Init();
        public abstract void Close();
        public abstract OptionsDialogUserControl GenerateUserControl();
        public abstract bool SaveChanges();
        public abstract string GetLastSaveError();
        public abstract bool ShowHelp();

        /// <summary>Replaces the current properties with those of a store; false when it holds none.</summary>
        protected bool LoadProperties(bool userPrivate)
        {
            _properties = new Dictionary<string, string>();
            string file = PropertiesFile(userPrivate);
            if (!File.Exists(file))
            {
                return false;
            }
            XmlDocument document = new XmlDocument();
            document.Load(file);
            foreach (XmlElement property in document.DocumentElement.ChildNodes)
            {
                _properties[property.GetAttribute("Name")] = property.GetAttribute("Value");
            }
            return true;
        }

        protected string GetProperty(string key)
        {
            string value;
            return _properties.TryGetValue(key, out value) ? value : null;
        }

        protected void SetProperty(string key, string value)
        {
            _properties[key] = value;
        }

        /// <summary>Writes the current properties into a store.</summary>
        protected void SaveProperties(bool userPrivate)
        {
            XmlDocument document = new XmlDocument();
            XmlElement root = document.CreateElement("Properties");
            document.AppendChild(root);
            foreach (KeyValuePair<string, string> property in _properties)
            {
                XmlElement element = document.CreateElement("Property");
                element.SetAttribute("Name", property.Key);
                element.SetAttribute("Value", property.Value);
                root.AppendChild(element);
            }
            string file = PropertiesFile(userPrivate);
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            document.Save(file);
        }

        private string PropertiesFile(bool userPrivate)
        {
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
                "VideoOS.Platform", userPrivate ? "User" : "Shared", Id + ".xml");
        }
    }
}
