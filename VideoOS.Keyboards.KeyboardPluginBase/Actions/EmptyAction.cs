/*
 * A keyboard action that does nothing, shown as "No Action"; its execute method only writes a
 * debug line, and DataHandler treats a match with EmptyAction as nothing to invoke.
 */
using System;
using System.Reflection;
using VideoOS.Keyboards.KeyboardPluginBase.ConfigBase;
using VideoOS.Platform;

namespace VideoOS.Keyboards.KeyboardPluginBase.Actions
{
    public class EmptyAction : KeyboardActionBase
    {
        private static EmptyAction _instance = null;

        public static EmptyAction Instance
        {
            get
            {
                // Created lazily without locking; the constructor is also public, so other
                // instances can exist besides Instance.
                if (_instance == null)
                {
                    _instance = new EmptyAction();
                }
                return _instance;
            }
        }

        public override string DisplayName
        {
            get
            {
                return "No Action";
            }
        }

        public EmptyAction()
            : base("AF44BB5A-7326-42E6-8DFE-0C62D83A78E4")
        {
        }

        public void ExecuteEmptyAction(KeyCommandBase command, ConfigurationBase config)
        {
            Logger.LogDebug("EmptyAction.Execute is called. Do nothing");
        }

        public override System.Reflection.MethodInfo MethodInfo
        {
            get
            {
                // Found by name string, so the string must match ExecuteEmptyAction.
                return this.GetType().GetMethod("ExecuteEmptyAction");
            }
        }
    }
}
