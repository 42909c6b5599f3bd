using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Reflection;
using VideoOS.Keyboards.BoschIntuikeyPlugin.Background;
using VideoOS.Keyboards.BoschIntuikeyPlugin.Client;
using VideoOS.Keyboards.KeyboardPluginBase.PluginBase;
using VideoOS.Platform.Admin;
using VideoOS.Platform.Background;
using VideoOS.Platform.Client;
using VideoOS.Keyboards.KeyboardPluginBase.ConfigBase;
using VideoOS.Keyboards.BoschIntuikeyPlugin.KeyboardSpec;

namespace VideoOS.Keyboards.BoschIntuikeyPlugin
{
	// Note: Do not change the class name of BoschIntuikeyPluginDefinition since it would break existing customer configurations
	public class BoschIntuikeyPluginDefinition : KeyboardPluginDefinitionBase
	{
		#region Private fields

		private static Image _treeNodeImage;
		private static Image _topTreeNodeImage;

		internal static Guid BoschIntuikeyPluginId;
		internal static Guid BoschIntuikeyPluginKind;
        internal static Guid BoschIntuikeyPluginSidePanel;
		internal static Guid BoschIntuikeyPluginViewItemPlugin;
		internal static Guid BoschIntuikeyPluginOptionsDialog;
		internal static Guid BoschIntuikeyPluginBackgroundPlugin;

        private List<BackgroundPlugin> _backgroundPlugins = new List<BackgroundPlugin>();
        private List<OptionsDialogPlugin> _optionsDialogPlugins = new List<OptionsDialogPlugin>();
        private List<ViewItemPlugin> _viewItemPlugin = new List<ViewItemPlugin>();
        private List<ItemNode> _itemNodes = new List<ItemNode>();
        private List<SidePanelPlugin> _sidePanelPlugins = new List<SidePanelPlugin>();
        private List<string> _messageIdStrings = new List<string>();
        private List<SecurityAction> _securityActions = new List<SecurityAction>();
        private System.Windows.Forms.UserControl _treeNodeInfoUserControl;

        #endregion

        /// <summary>
        /// Runs once before any instance is used, so every plugin instance shares the same ids and
        /// images.
        /// </summary>
        static BoschIntuikeyPluginDefinition()
		{
            // These ids identify the plugin and its parts to the platform; changing one makes
            // stored configuration refer to an id that no longer exists.
            BoschIntuikeyPluginId = new Guid("3b5d9236-7f9a-4ee2-8588-a1d94e1ba936");
			BoschIntuikeyPluginKind = new Guid("7a6f4891-cc24-471b-967a-c42039ea1362");
            BoschIntuikeyPluginSidePanel = new Guid("2d70e30a-de2d-44aa-8b03-3be8a5a972db");
            BoschIntuikeyPluginViewItemPlugin = new Guid("d28a1c91-c995-45f9-87f6-8a53f1d1de5e");
			BoschIntuikeyPluginOptionsDialog = new Guid("b700ad47-8db8-464e-8c25-11f9be0281c6");
			BoschIntuikeyPluginBackgroundPlugin = new Guid("8d0e7823-8822-4c5c-af17-67dfc02d67e1");

            //Load images from the embedded resources
			Assembly myAssembly = Assembly.GetExecutingAssembly();
			string assemblyName = myAssembly.GetName().Name;
			
			// The resource name is the assembly name plus the folder and file name, so renaming
			// the assembly or moving the file makes this return null and leaves the image unset.
			Stream imageStream = myAssembly.GetManifestResourceStream(assemblyName + ".Resources.VideoOS.Keyboards.BoschIntuikeyPlugin.bmp");
			// A missing resource is skipped rather than thrown, so TreeNodeImage and Icon can
			// return null.
			if (imageStream != null)
				_treeNodeImage = Image.FromStream(imageStream);

			imageStream = myAssembly.GetManifestResourceStream(assemblyName + ".Resources.Server.png");
			if (imageStream != null)
				_topTreeNodeImage = Image.FromStream(imageStream);
		}

		/// <summary>
		/// Image used for the tree nodes of the plugin
		/// </summary>
		internal static Image TreeNodeImage
		{
			get { return _treeNodeImage; }
		}

		/// <summary>
		/// Creates the options dialog plugin and the background plugin.
		/// </summary>
		public override void Init()
		{
			// The base class keeps this instance in its own field, and the list below exposes the
			// same object to the platform, so both must be set together.
			_optionsDialogPluginBase = new BoschIntuikeyOptionsDialogPlugin(BoschIntuikeyPluginOptionsDialog, this);
			_optionsDialogPlugins.Add(_optionsDialogPluginBase);

			// Created after the options dialog plugin, but neither constructor is shown to depend
			// on the other.
			_backgroundPluginBase = new BoschIntuikeyBackgroundPlugin(BoschIntuikeyPluginBackgroundPlugin, this);
			_backgroundPlugins.Add(_backgroundPluginBase);
		}
		/// <summary>
		/// Clears all plugin lists.
		/// </summary>
		public override void Close()
		{
			// Clears the lists without disposing what they hold; the base fields set in Init still
			// point at the old plugin objects.
			_itemNodes.Clear();
			_sidePanelPlugins.Clear();
		    _viewItemPlugin.Clear();
            // If Init runs again after this, the lists are filled anew; calling Init twice without
            // Close adds duplicate entries.
            _optionsDialogPlugins.Clear();
		    _backgroundPlugins.Clear();
        }

		/// <summary>
		/// Gets a value indicating additional message Ids the plugin defines.
		/// </summary>
		public override List<string> PluginDefinedMessageIds
		{
			get 
			{
			    return _messageIdStrings;
			}
		}

		/// <summary>
		/// If not used, return empty list from this method
		/// </summary>
		public override List<SecurityAction> SecurityActions
		{
			get
			{
			    return _securityActions;
			}
		    // Assignments are ignored, so the getter always returns the same empty list.
		    set
		    {
		    }
		}

		//BELOW BEGINS THE DEFINITIONS USED FOR THE USER INTERFACE SHOWING PLUGIN(S)
		/// <summary>
		/// Unique id of the plugin
		/// </summary>
		public override Guid Id
		{
			// Returns the id fixed in the static constructor, so it stays the same across
			// restarts.
			get { return BoschIntuikeyPluginId; }
		}

		/// <summary>
		/// Typically the ID of the plugin definition since it uses the same user interface components
		/// </summary>
		public override Guid SharedNodeId
		{
			// This is not used
			get { return Guid.Empty; }
		}

		/// <summary>
		/// Name of plugin, displayed to end user in plugins panel
		/// </summary>
		public override String Name
		{
			get { return "Bosch Intuikey Keyboard"; }
		}

		/// <summary>
		/// Manufacturer of plugin, displayed to end user in plugins panel
		/// </summary>
		public override String Manufacturer
		{
			get { return "Northwind Video Ltd."; }
		}

		/// <summary>
		/// Version number, displayed to end user in plugins panel
		/// </summary>
		public override String VersionString
		{
			get { return "4.1.0.0"; }
		}

		/// <summary>
		/// Icon, displayed to end user in plugins panel
		/// </summary>
		public override System.Drawing.Image Icon
		{
			get
			{
			    return _topTreeNodeImage;
			}
		}

		/// <summary>
		/// Item nodes of the plugin
		/// </summary>
		public override List<ItemNode> ItemNodes
		{
            get
            {
                return _itemNodes;
            }
        }

		/// <summary>
		/// Return the User control 
		/// shown when clicking on the tree node in the plugin user interface.
		/// </summary>
		/// <returns></returns>
		public override System.Windows.Forms.UserControl GenerateUserControl()
		{
            // Each call creates a new empty control and overwrites the field, which holds only the
            // most recent one.
            _treeNodeInfoUserControl = new System.Windows.Forms.UserControl();
            return _treeNodeInfoUserControl;
		}

		/// <summary>
		/// Indicate to Management client if the user control for the plugin should take up the whole right side panel
		/// </summary>
		public override bool UserControlFillEntirePanel
		{
			get { return false; }
		}

        #region Client/Config Plugin fields

        /// <summary>
		/// View item plugins of the plugin
		/// </summary>
		public override List<ViewItemPlugin> ViewItemPlugins
		{
			get
			{
			    return _viewItemPlugin;
			}
		}

		/// <summary>
		/// Options dialog plugins of the plugin
		/// </summary>
		public override List<OptionsDialogPlugin> OptionsDialogPlugins
		{
			get
			{
			    return _optionsDialogPlugins;
			}
		}

		/// <summary>
		/// Side panel plugins of the plugin
		/// </summary>
		public override List<SidePanelPlugin> SidePanelPlugins
		{
			get
			{
			    return _sidePanelPlugins;
			}
		}

        /// <summary>
        /// Background plugins of the plugin
        /// </summary>
        public override List<BackgroundPlugin> BackgroundPlugins
        {
            get
            {
                return _backgroundPlugins;
            }
        }

        #endregion

        /// <summary>
        /// The Keyboard ID
        /// </summary>
        public override string KeyboardId
        {
            // Keep this string stable, as it identifies the keyboard type.
            get { return "BoschIntuikeyKeyboard"; }
        }

        /// <summary>
        /// Human readable name of the keyboard
        /// </summary>
        public override string KeyboardName
        {
            get { return "Bosch Intuikey Keyboard"; }
        }

        /// <summary>
        /// Create the keyboard configuration object
        /// </summary>
        /// <returns>A new keyboard specific configuration object</returns>
        public override KeyboardPluginConfigurationBase CreateKeyboardPluginConfiguration()
        {
            // Returns a new object on every call, so callers don't share configuration state.
            return (new KeyboardPluginConfiguration());
        }

    }
}
