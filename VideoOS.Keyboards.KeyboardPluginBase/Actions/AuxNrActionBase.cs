/*
 * Keyboard actions that switch a camera's PTZ auxiliary output on or off, using the number typed
 * before the key as the output number. AuxOnAction and AuxOffAction differ only in the flag they
 * give the base, which picks the client action name. Each exposes its Execute wrapper through
 * MethodInfo so the wrapper can be invoked by reflection with a command and a configuration.
 */
using System;
using VideoOS.Keyboards.KeyboardPluginBase.ConfigBase;
using VideoOS.RemoteClient.Application.Actions;

namespace VideoOS.Keyboards.KeyboardPluginBase.Actions
{
    public abstract class AuxNrActionBase : KeyboardActionBase
    {
        public override string DisplayName
        {
            get
            {
                // The display name follows the flag, giving "Aux Nr On" or "Aux Nr Off".
                return string.Format("Aux Nr {0}", _auxOn ? "On" : "Off");
            }
        }

        /// <summary>
        /// The initializer is always overwritten by the constructor.
        /// </summary>
        private bool _auxOn = true;

        protected AuxNrActionBase(string guidId, bool auxOn)
            : base(guidId)
        {
            _auxOn = auxOn;
        }

        protected void Execute(KeyCommandBase command, ConfigurationBase config)
        {
            // The number comes from DataHandler, usually built from the digits typed before the
            // key.
            int auxNb = (int)command.KeyInfo.Number;

            // Only outputs 1 to 8 are accepted; 0 (no number typed) and anything above 8 are
            // logged and ignored.
            if (auxNb > 0 && auxNb <= Constants.MaxAuxNr)
            {
                Logger.LogDebug(string.Format("Invoke PTZAux action(aux: {0}; ) ", auxNb));

                string actionName;

                // With number 3, the on action looks up "Ptz.PtzAux3" and the off action looks up
                // "Ptz.PtzAux3Off".
                if (_auxOn)
                {
                    actionName = string.Format("Ptz.PtzAux{0}", auxNb);
                }
                else
                {
                    actionName = string.Format("Ptz.PtzAux{0}Off", auxNb);
                }

                // Looked up by name on every call; if the name is not found, this is only logged.
                VideoOS.RemoteClient.Application.Actions.IAction action = ActionsManager.GetAction(actionName);
                if (action != null)
                {
                    // The client action is invoked with no arguments; the output number is carried
                    // only in the action name.
                    this.SafeInvokeAction(action, new object[] { });
                }
                else
                {
                    Logger.LogDebug("AuxNrActionBase: Unable to find action by name: " + actionName);
                }
            }
            else
            {
                Logger.LogDebug("AuxNrActionBase: Unknown aux number: " + auxNb);
            }
        }
    } // End AuxNrActionBase

    #region Action Classes

    public class AuxOnAction : AuxNrActionBase
    {
        public AuxOnAction()
            : base("B9AC830A-1C30-444a-A2F1-7B78E931D8A5", true)
        {
        }

        public void ExecuteAuxOnAction(KeyCommandBase command, ConfigurationBase config)
        {
            this.Execute(command, config);
        }

        public override System.Reflection.MethodInfo MethodInfo
        {
            get
            {
                // Found by name string, so renaming ExecuteAuxOnAction makes this return null.
                return this.GetType().GetMethod("ExecuteAuxOnAction");
            }
        }
    }

    public class AuxOffAction : AuxNrActionBase
    {
        public AuxOffAction()
            : base("43B7024A-81CC-4440-9FB6-DA9E176C50BE", false)
        {
        }

        public void ExecuteAuxOffAction(KeyCommandBase command, ConfigurationBase config)
        {
            this.Execute(command, config);
        }

        public override System.Reflection.MethodInfo MethodInfo
        {
            get
            {
                // Same by-name lookup as AuxOnAction; the string must match ExecuteAuxOffAction
                // exactly.
                return this.GetType().GetMethod("ExecuteAuxOffAction");
            }
        }
    }
    #endregion Action Classes
}
