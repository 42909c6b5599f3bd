#region

using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using VideoOS.Keyboards.KeyboardPluginBase.PluginBase;
using VideoOS.Keyboards.AxisT8310Plugin.Background;
using VideoOS.Keyboards.AxisT8310Plugin.Client;
using VideoOS.Keyboards.KeyboardPluginBase.ConfigBase;
using VideoOS.Platform;
using VideoOS.Platform.Admin;
using VideoOS.Platform.Background;
using VideoOS.Platform.Client;

#endregion

namespace VideoOS.Keyboards.AxisT8310Plugin
{
    /// <summary>
    /// Keyboard plugin to operate a selected Axis T8310 keyboard
    /// </summary>
    public class AxisT8310Definition : KeyboardPluginDefinitionBase
    {
        #region Keyboard plugin class members

        private static Image _treeNodeImage;
        private static Image _topTreeNodeImage;
        #endregion

        /// <summary>
        /// <value>Icon representing the keyboard plugin</value>
        /// </summary>
        internal static Image TreeNodeImage
        {
            get { return _treeNodeImage; }
        }
        #region Keyboard plugin identification

        internal static Guid AxisT8310PluginId;
        internal static Guid AxisT8310Kind;
        internal static Guid AxisT8310SidePanel;
        internal static Guid AxisT8310ViewItemPlugin;
        internal static Guid AxisT8310OptionsDialog;
        internal static Guid AxisT8310BackgroundPlugin;

        #endregion

        static AxisT8310Definition()
        {
            AxisT8310PluginId = new Guid("4aeecfb5-7a95-4c23-93ff-c4ec58320da5");
            AxisT8310Kind = new Guid("2591bb54-811f-44db-bfe3-523c46f971d6");
            AxisT8310SidePanel = new Guid("e2fbbd61-5fe7-4d17-8505-668f33942e34");
            AxisT8310ViewItemPlugin = new Guid("e092268c-b98b-48c3-9658-e4473cf89f0c");
            AxisT8310OptionsDialog = new Guid("b7eb3f25-901a-458e-ae7f-e3a8a465ef94");
            AxisT8310BackgroundPlugin = new Guid("8df94d7e-d20e-46ea-856b-fd75ea3d5ccb");

            // Get bitmaps to be associated with the keyboard plugin
            Assembly myAssembly = Assembly.GetExecutingAssembly();
            string baseName = myAssembly.GetName().Name;
            Stream imgStream = myAssembly.GetManifestResourceStream(baseName + ".Resources.AxisT8310.bmp");
            if (imgStream != null)
                _treeNodeImage = Image.FromStream(imgStream);
            Stream topImgStream = myAssembly.GetManifestResourceStream(baseName + ".Resources.Server.png");
            if (topImgStream != null)
                _topTreeNodeImage = Image.FromStream(topImgStream);
        }

        #region Keyboard plugin methods

        /// <summary>
        /// Is called when the keyboard plugin is loaded.
        /// </summary>
        public override void Init()
        {
            _optionsDialogPluginBase =
                new AxisT8310OptionsDialogPlugin(AxisT8310OptionsDialog, this);
            _optionsDialogPlugins.Add(_optionsDialogPluginBase);

            _backgroundPluginBase = new AxisT8310BackgroundPlugin(AxisT8310BackgroundPlugin, this);
            _backgroundPlugins.Add(_backgroundPluginBase); 
        }

        /// <summary>
        /// Method called when the keyboard plugin is unloaded.
        /// </summary>
        public override void Close()
        {
            _itemNodes.Clear();
            _optionsDialogPlugins.Clear();
            _backgroundPlugins.Clear();
        }
        #endregion
        
        #region Keyboard plugin properties 

        private List<BackgroundPlugin> _backgroundPlugins = new List<BackgroundPlugin>();
        private List<OptionsDialogPlugin> _optionsDialogPlugins = new List<OptionsDialogPlugin>();
        private List<ViewItemPlugin> _viewItemPlugin = new List<ViewItemPlugin>();
        private List<ItemNode> _itemNodes = new List<ItemNode>();
        private List<SidePanelPlugin> _sidePanelPlugins = new List<SidePanelPlugin>();

        /// <value>Message IDs that this plugin can define</value>
        public override List<string> PluginDefinedMessageIds
        {
            get { return _messageIdStrings; }
        }
        private List<string> _messageIdStrings = new List<string>();

        /// <value>Security actions used by this plugin</value>
        public override List<SecurityAction> SecurityActions
        {
            get { return _securityActions; }
            set { } // Legacy, ignore
        }
        private List<SecurityAction> _securityActions = new List<SecurityAction>();

        /// <value>Plugin Id of the keyboard plugin</value>
        public override Guid Id
        {
            get { return AxisT8310PluginId; }
        }

        /// <value>SharedNodeId for configuration node in Management Application</value>
        public override Guid SharedNodeId
        {
            get { return Guid.Empty; }
        }

        /// <value>Name of the keyboard plugin</value>
        public override string Name
        {
            get { return "Axis T8310 Keyboard"; }
        }

        /// <value>Manufacturer of the keyboard plugin</value>
        public override string Manufacturer
        {
            get { return "Sample Vendor"; }
        }

        /// <value>Version of the keyboard plugin</value>
        public override string VersionString
        {
            get { return "4.1.0.0"; }
        }

        /// <value>Icon representing the keyboard plugin as a whole</value>
        public override Image Icon
        {
            get { return _topTreeNodeImage; }
        }

        /// <value>List of item nodes that are available for the plugin</value>
        public override List<ItemNode> ItemNodes
        {
            get { return _itemNodes; }
        }

        private UserControl _treeNodeInfoUserControl = null;

        /// <summary>
        /// Generate user control to be displayed in right side panel when a keyboard item is selected in the navigation tree
        /// </summary>
        /// <returns>UserControl</returns>
        public override UserControl GenerateUserControl()
        {
            _treeNodeInfoUserControl = new UserControl();
            return _treeNodeInfoUserControl;
        }

        /// <value>Is the user control expected to fill the entire panel</value>
        public override bool UserControlFillEntirePanel
        {
            get { return false; }
        }

        public override List<ViewItemPlugin> ViewItemPlugins
        {
            get { return _viewItemPlugin; }
        }

        public override List<OptionsDialogPlugin> OptionsDialogPlugins
        {
            get { return _optionsDialogPlugins; }
        }

        /// <value>Side panel plugins for this plugin</value>
        public override List<SidePanelPlugin> SidePanelPlugins
        {
            get { return _sidePanelPlugins; }
        }

        /// <value>Background plugins for this plugin</value>
        public override List<BackgroundPlugin> BackgroundPlugins
        {
            get { return _backgroundPlugins; }
        }

        /// <summary>
        /// Is used to bind keyboard mapping files to plugin
        /// </summary>
        public override string KeyboardId
        {
            get { return "AxisT8310Keyboard"; }
        }

        public override string KeyboardName
        {
            get { return "Axis T8310 Keyboard"; }
        }

        #endregion

        /// <summary>
        /// Create a new empty keyboard plugin configuration
        /// </summary>
        /// <returns>Empty keyboard plugin configuration</returns>
        public override KeyboardPluginConfigurationBase CreateKeyboardPluginConfiguration()
        {
            return new KeyboardSpec.KeyboardPluginConfiguration();
        }
    }
}
