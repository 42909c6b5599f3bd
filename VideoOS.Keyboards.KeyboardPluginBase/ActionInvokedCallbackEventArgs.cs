/*
 * Carries a key command and an optional message to subscribers of
 * DataHandler.ActionInvokedCallback, which raises it after every handled key once the matched
 * action has been stored on the command.
 */
using System;
using VideoOS.RemoteClient.Application.Actions;

namespace VideoOS.Keyboards.KeyboardPluginBase
{
    public class ActionInvokedCallbackEventArgs : EventArgs
    {
        #region Constructors

        /// <summary>
        /// Constructs a <see cref="ActionInvokedCallbackEventArgs"/> with an empty message.
        /// </summary>
        /// <param name="keyCommand">Key command</param>
        public ActionInvokedCallbackEventArgs(KeyCommandBase keyCommand)
            : this(string.Empty, keyCommand)
        {
        }

        /// <summary>
        /// Constructs a <see cref="ActionInvokedCallbackEventArgs"/> with a message.
        /// </summary>
        /// <param name="msg">Message</param>
        /// <param name="keyCommand">Key command</param>
        public ActionInvokedCallbackEventArgs(string msg, KeyCommandBase keyCommand)
        {
            // Both constructors end here; the single-argument one passes string.Empty as the
            // message.
            this.Message = msg;
            this.KeyCommand = keyCommand;
        }

        #endregion Constructors

        /// <summary>
        /// Set only by the constructors; HandleKeyCommand's callback passes string.Empty.
        /// </summary>
        public string Message { get; private set; }


        /// <summary>
        /// Key command
        /// </summary>
        public KeyCommandBase KeyCommand { get; private set; }

    }

}
