/*
 * Turns each key command into an invoked action. HandleKeyCommand rejects null or unknown keys,
 * links the command to the last pressed key and folds preceding number keys into its number, looks
 * up the assigned action in the configuration and invokes it, then raises ActionInvokedCallback.
 * The last key-down command is kept in _previousCommand between calls, which is how multi-digit
 * numbers are built across separate key presses.
 */
using System;
using VideoOS.Keyboards.KeyboardPluginBase.ConfigBase;
using VideoOS.RemoteClient.Application.Actions;
using VideoOS.Keyboards.KeyboardPluginBase.Actions;

namespace VideoOS.Keyboards.KeyboardPluginBase
{
    public class DataHandler
    {
        #region Private Members

        private KeyboardPluginConfigurationBase _config = null;
        /// <summary>
        /// Last key-down command. Its own PreviousKeyCommand is set to null before it is linked to
        /// a new command, so at most one level of history is kept.
        /// </summary>
        private KeyCommandBase _previousCommand = null;

        #endregion Private Members

        #region Public Events and Properties

        public event EventHandler<ActionInvokedCallbackEventArgs> ActionInvokedCallback;

        #endregion Public Events and Properties

        #region Constructor

        public DataHandler(KeyboardPluginConfigurationBase config)
        {
            _config = config;
        }

        #endregion Constructor

        #region Public Methods : Handle Key Command

        public bool HandleKeyCommand(KeyCommandBase command)
        {
            // Rejected keys neither change _previousCommand nor raise the callback.
            if ((command == null) || command.IsUnknown)
            {
                Logger.LogDebug("DataHandler: Unknown key!");
                return false;
            }

            this.FillCommandNumber(ref command);

            Logger.LogDebug("DataHandler: Detected key name: " + command);

            bool res = this.ProcessCommand(command);

            // Only key-down commands become the previous command, so a key release does not break
            // a number being typed.
            if (command.KeyInfo.IsOn)
            {
                _previousCommand = command;
            }

            // Raised even when no action ran or invoking the action failed; command.Action holds
            // whatever MatchAssignedAction returned.
            OnActionHandleCallback(command);

            Logger.LogDebug("DataHandler: Done");

            return res;
        }

        /// <summary>
        /// For commands "0..9", keycombo 12345, only 5 will be commands, 1234 are used to make the number. 
        /// </summary>
        /// <param name="keyCommand"></param>
        private void FillCommandNumber(ref KeyCommandBase keyCommand)
        {

            // Skipped completely while PtzShuttleHoldAction.IsOnHold is true, so commands during a
            // hold get no previous link and no accumulated number.
            if (keyCommand != null && PtzShuttleHoldAction.IsOnHold != true)
            {
                if (_previousCommand != null)
                {
                    // Cuts the older link so the chain never grows beyond one step.
                    _previousCommand.PreviousKeyCommand = null;
                }
                keyCommand.PreviousKeyCommand = _previousCommand;

                if (keyCommand.KeyInfo.IsOn)
                {

                    if (keyCommand.IsGenericNumber)
                    {
                        if (keyCommand.IsPreviousCommandGenericNumber)
                        {
                            // Builds the number digit by digit. If the keys carry 1, 2 and 3, the
                            // numbers become 1, then 2 + 10×1 = 12, then 3 + 10×12 = 123.
                            keyCommand.KeyInfo.Number += 10 * keyCommand.PreviousKeyCommand.KeyInfo.Number;
                        }
                    }
                    else
                    {
                        if (keyCommand.IsPreviousCommandGenericNumber)
                        {
                            // A non-number key pressed after digits takes over the accumulated
                            // number and replaces its own; digits 1 and 2 followed by an aux key
                            // give that key the number 12.
                            keyCommand.KeyInfo.Number = keyCommand.PreviousKeyCommand.KeyInfo.Number;
                        }
                    }
                }
                else
                {
                    if (keyCommand.PreviousKeyCommand != null)
                    {
                        // A key release copies the number of the last pressed command, whatever
                        // its kind, so the release acts with the same number as its press.
                        keyCommand.KeyInfo.Number = keyCommand.PreviousKeyCommand.KeyInfo.Number;
                    }
                }
            }
        }


        /// <summary>
        /// 
        /// </summary>
        /// <param name="msg"></param>
        /// <param name="command"></param>
        private void OnActionHandleCallback(string msg, KeyCommandBase command)
        {
            if (this.ActionInvokedCallback != null)
            {
                this.ActionInvokedCallback(this, new ActionInvokedCallbackEventArgs(msg, command));
            }
        }

        private void OnActionHandleCallback(KeyCommandBase command)
        {
            if (this.ActionInvokedCallback != null)
            {
                this.ActionInvokedCallback(this, new ActionInvokedCallbackEventArgs(string.Empty, command));
            }
        }

        #endregion Public Methods : Handle Key Command

        #region Private Methods

        /// <summary>
        /// Returns true when an action was invoked or the key was deliberately swallowed, and false
        /// when nothing matched, EmptyAction matched or the invocation threw.
        /// </summary>
        private bool ProcessCommand(KeyCommandBase command)
        {
            IAction action = _config.MatchAssignedAction(command);

            // Stored before the early returns so that callback subscribers see the matched action
            // even for number keys and keys ignored during a hold.
            command.Action = action;

            // During a shuttle hold only the hold action itself runs; every other key reports
            // success without doing anything.
            if (PtzShuttleHoldAction.IsOnHold && !(action is PtzShuttleHoldAction))
                return true;

            // Number keys only build the number in FillCommandNumber and never invoke their own
            // action.
            if (command.IsGenericNumber)
                return true;

            if (command != null && action != null && !(action is EmptyAction))
            {
                try
                {
                    // Keyboard actions receive (command, config), matching their Execute methods
                    // with a KeyCommandBase and ConfigurationBase parameter. Other client actions
                    // go through GenericCommandAction.Instance with the number as one int
                    // argument, or with no arguments when it is 0 or less; typing 5 passes {5}.
                    KeyboardActionBase ka = (action is KeyboardActionBase) ? (KeyboardActionBase)action : GenericCommandAction.Instance;
                    object[] args = (action is KeyboardActionBase) ? new object[2] { command, _config } :
                        command.KeyInfo.Number > 0 ? new object[1] { (int)command.KeyInfo.Number } : new object[0];

                    ka.InvokeAction(action, args, command.KeyInfo.IsOn);

                    Logger.LogDebug("DataHandler: Invoked action: " + action.DisplayName);
                    return true;
                }
                catch (Exception ex)
                {
                    // The failure is logged and the method falls through to return false.
                    Logger.LogDebug("DataHandler: Failed to invoke action: " + action.DisplayName + ex.Message);
                }
            }

            return false;
        }

        #endregion Private Methods
    }
}
