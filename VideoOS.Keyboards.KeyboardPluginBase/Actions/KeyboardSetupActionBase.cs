using System.Reflection;
using System.Resources;
using System.Windows.Forms;
using VideoOS.RemoteClient.Application.Actions;
using VideoOS.RemoteClient.Application.Common.Plugin;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Data;

namespace VideoOS.Keyboards.KeyboardPluginBase.Actions
{
    /// <summary>
    /// Keyboard setup action base, to inherit from in the instantiated action
    /// </summary>
    public abstract class KeyboardSetupActionBase : ActionBase, IButtonAction, IActionPlugin
    {        
        /// <summary>
        /// Get group reference
        /// </summary>
        public override IActionGroup Group
        {
            get
            {
                return ActionGroupManager.KeyboardGroup;
            }
        }

        /// <summary>
        /// Get method info
        /// </summary>
        public override MethodInfo MethodInfo
        {
            get
            {
                return this.GetType().GetMethod("ShowSetup");
            }
        }

        /// <summary>
        /// To show action in API
        /// </summary>
        public override bool ApiVisible
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Plugin license 
        /// </summary>
        public override bool PluginLicenseOk
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Zero arguments constructor, sets up the string resource manager of the executing assembly
        /// </summary>
        public KeyboardSetupActionBase()
        {
            _stringResourceManager = new System.Resources.ResourceManager(
                Assembly.GetExecutingAssembly().GetName().Name + ".resources.Strings",
                Assembly.GetExecutingAssembly()
            );
        }
    }
}
