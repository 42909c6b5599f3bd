/*
 * Describes the keyboard plugin to the host through overridden plugin-definition members. The
 * static constructor sets fixed GUIDs and loads two embedded images once per process. Init creates
 * the options-dialog part and the background part, handing each its GUID and this definition, and
 * adds each to the list its property returns. Close empties the plugin and node lists in place, so
 * OptionsDialogPlugins and BackgroundPlugins hold items only between Init and Close. No code here
 * adds to the item-node, side-panel, view-item, message-id or security-action lists. Name,
 * manufacturer, version and keyboard id all come from ProductInfo.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using VideoOS.Keyboards.KeyboardPluginBase.ConfigBase;
using VideoOS.Keyboards.KeyboardPluginBase.PluginBase;
using VideoOS.Keyboards.PanasonicWVCU950Plugin.Background;
using VideoOS.Keyboards.PanasonicWVCU950Plugin.Client;
using VideoOS.Platform.Admin;
using VideoOS.Platform.Background;
using VideoOS.Platform.Client;

namespace VideoOS.Keyboards.PanasonicWVCU950Plugin
{
    /// <summary>
    /// Keyboard plugin to operate a Panasonic WV-CU950 keyboard
    /// </summary>
    public class PanasonicWVCU950Definition : KeyboardPluginDefinitionBase
    {
        /// <summary>
        /// These are shared by all instances and loaded in the static constructor. Each stays null
        /// when its resource is not found, and TreeNodeImage and Icon then return null.
        /// </summary>
        private static Image _treeNodeImage;
        private static Image _topTreeNodeImage;

        /// <summary>
        /// These are fixed identities set in the static constructor, so they are equal on every
        /// load. Id returns the first one, and Init hands the options-dialog and background ones to
        /// the parts it creates.
        /// </summary>
        internal static Guid PanasonicWVCU950PluginId;
        internal static Guid PanasonicWVCU950Kind;
        internal static Guid PanasonicWVCU950SidePanel;
        internal static Guid PanasonicWVCU950ViewItemPlugin;
        internal static Guid PanasonicWVCU950OptionsDialog;
        internal static Guid PanasonicWVCU950BackgroundPlugin;

        /// <summary>
        /// The lists are created with the instance and returned by reference from the overridden
        /// properties, so the host sees what Init adds and what Close removes.
        /// </summary>
        private List<BackgroundPlugin> _backgroundPlugins = new List<BackgroundPlugin>();
        private List<OptionsDialogPlugin> _optionsDialogPlugins = new List<OptionsDialogPlugin>();
        private List<ViewItemPlugin> _viewItemPlugin = new List<ViewItemPlugin>();
        private List<ItemNode> _itemNodes = new List<ItemNode>();
        private List<SidePanelPlugin> _sidePanelPlugins = new List<SidePanelPlugin>();
        private List<string> _messageIdStrings = new List<string>();
        private List<SecurityAction> _securityActions = new List<SecurityAction>();
        /// <summary>
        /// This is replaced by a new, empty control on each GenerateUserControl call, so only the
        /// latest one is kept.
        /// </summary>
        private UserControl _treeNodeInfoUserControl;

        static PanasonicWVCU950Definition()
        {
            PanasonicWVCU950PluginId = new Guid("7257beab-84bb-489c-8e74-2db5eae839bd");
            PanasonicWVCU950Kind = new Guid("b5229d46-cd3a-4331-a5bc-a76da0616a17");
            PanasonicWVCU950SidePanel = new Guid("3b61ee72-aa1b-4070-b049-8f5995d46ca2");
            PanasonicWVCU950ViewItemPlugin = new Guid("b7297683-b675-4f0e-a010-1addfa7db0a5");
            PanasonicWVCU950OptionsDialog = new Guid("fd16e628-20d4-43f9-b807-44a3ceb4ed4a");
            PanasonicWVCU950BackgroundPlugin = new Guid("c6c9ae08-6656-40ef-9564-60cf86fa6f35");

            // Get bitmaps to be associated with the keyboard plugin
            Assembly myAssembly = Assembly.GetExecutingAssembly();
            // Embedded resource names start with the project's default namespace. These lookups
            // therefore find the images only while the assembly name equals that namespace;
            // otherwise the stream is null and the image stays null.
            string baseName = myAssembly.GetName().Name;
            // The stream is left open because Image.FromStream needs its stream for the life of
            // the image.
            Stream imgStream = myAssembly.GetManifestResourceStream(baseName + ".Resources.PanasonicWVCU950.bmp");
            if (imgStream != null)
                _treeNodeImage = Image.FromStream(imgStream);
            Stream topImgStream = myAssembly.GetManifestResourceStream(baseName + ".Resources.Server.png");
            if (topImgStream != null)
                _topTreeNodeImage = Image.FromStream(topImgStream);
        }

        /// <summary>
        /// <value>Icon representing the keyboard plugin</value>
        /// </summary>
        internal static Image TreeNodeImage
        {
            get { return _treeNodeImage; }
        }

        /// <summary>
        /// Is called when the keyboard plugin is loaded.
        /// </summary>
        public override void Init()
        {
            // _optionsDialogPluginBase and _backgroundPluginBase are inherited fields. Each part
            // is kept there and also added to the list its property returns, so calling Init twice
            // adds a second entry to each list.
            _optionsDialogPluginBase = new PanasonicWVCU950OptionsDialogPlugin(PanasonicWVCU950OptionsDialog, this);
            _optionsDialogPlugins.Add(_optionsDialogPluginBase);

            _backgroundPluginBase = new PanasonicWVCU950BackgroundPlugin(PanasonicWVCU950BackgroundPlugin, this);
            _backgroundPlugins.Add(_backgroundPluginBase);
        }

        /// <summary>
        /// Method called when the keyboard plugin is unloaded.
        /// </summary>
        public override void Close()
        {
            // Clearing in place empties the very lists the host got from the properties, which is
            // why Program closes the background plugins before calling Close.
            _itemNodes.Clear();
            _sidePanelPlugins.Clear();
            _viewItemPlugin.Clear();
            _optionsDialogPlugins.Clear();
            _backgroundPlugins.Clear();
        }

        public override List<string> PluginDefinedMessageIds
        {
            get { return _messageIdStrings; }
        }

        public override List<SecurityAction> SecurityActions
        {
            get { return _securityActions; }
            // Assignments are ignored, so the getter keeps returning the list created with the
            // instance.
            set { }
        }

        public override Guid Id
        {
            get { return PanasonicWVCU950PluginId; }
        }

        public override Guid SharedNodeId
        {
            get { return Guid.Empty; }
        }

        public override string Name
        {
            get { return ProductInfo.ProductName; }
        }

        public override string Manufacturer
        {
            get { return ProductInfo.Manufacturer; }
        }

        public override string VersionString
        {
            get { return ProductInfo.ProductVersion; }
        }

        public override Image Icon
        {
            get { return _topTreeNodeImage; }
        }

        public override List<ItemNode> ItemNodes
        {
            get { return _itemNodes; }
        }

        public override UserControl GenerateUserControl()
        {
            _treeNodeInfoUserControl = new UserControl();
            return _treeNodeInfoUserControl;
        }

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

        public override List<SidePanelPlugin> SidePanelPlugins
        {
            get { return _sidePanelPlugins; }
        }

        public override List<BackgroundPlugin> BackgroundPlugins
        {
            get { return _backgroundPlugins; }
        }

        /// <summary>
        /// Is used to bind keyboard mapping files to plugin
        /// </summary>
        public override string KeyboardId
        {
            get { return ProductInfo.ProductID; }
        }

        public override string KeyboardName
        {
            get { return ProductInfo.ProductName; }
        }

        /// <summary>
        /// Create a new empty keyboard plugin configuration
        /// </summary>
        public override KeyboardPluginConfigurationBase CreateKeyboardPluginConfiguration()
        {
            // Returns a fresh configuration on each call, taken from this plugin's KeyboardSpec
            // namespace.
            return new KeyboardSpec.KeyboardPluginConfiguration();
        }
    }
}
