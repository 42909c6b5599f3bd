/*
 * A keyboard action whose Instance DataHandler uses to invoke client actions that are not keyboard
 * actions, passing them the typed number. Its own execute method only writes a debug line.
 */
using System.Reflection;
using VideoOS.Keyboards.KeyboardPluginBase.ConfigBase;
using VideoOS.Platform;

namespace VideoOS.Keyboards.KeyboardPluginBase.Actions
{
    public class GenericCommandAction : KeyboardActionBase
    {
        private static GenericCommandAction _instance = null;

        public static GenericCommandAction Instance
        {
            get
            {
                // Created on first use without locking; DataHandler reads Instance for every
                // client action it invokes.
                if (_instance == null)
                {
                    _instance = new GenericCommandAction();
                }
                return _instance;
            }
        }

        public override string DisplayName
        {
            get
            {
                // The display name comes from StringResources rather than a fixed string.
                return StringResources.GenericNrDisplayName;
            }
        }

        public GenericCommandAction()
            : base("AD78727F-7485-4f94-A060-8D6C33F75B0D")
        {
        }

        /// <summary>
        /// Reached only through MethodInfo; it ignores both arguments.
        /// </summary>
        public void ExecuteGenericCommandAction(KeyCommandBase command, ConfigurationBase config)
        {
            Logger.LogDebug("GenericCommandAction.Execute is called. Do nothing");
        }

        public override System.Reflection.MethodInfo MethodInfo
        {
            get
            {
                return this.GetType().GetMethod("ExecuteGenericCommandAction");
            }
        }

    }
}
