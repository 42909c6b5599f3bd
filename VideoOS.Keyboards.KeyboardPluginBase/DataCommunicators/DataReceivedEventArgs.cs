using System;

namespace VideoOS.Keyboards.KeyboardPluginBase.DataCommunicators
{
    /// <summary>
    /// Data received event parameters.
    /// </summary>
    public class DataReceivedEventArgs : EventArgs
    {
        /// <summary>
        /// Key command data received
        /// </summary>
        public KeyCommandBase Data { get; private set; }

        /// <summary>
        /// Default constructor
        /// </summary>
        public DataReceivedEventArgs(KeyCommandBase data)
        {
            Data = data; 
        }
    }

    /// <summary>
    /// Connection State Changed Args
    /// </summary>
    public class ConnectionStateChangedArgs : EventArgs
    {
        /// <summary>
        /// State code
        /// </summary>
        public int StateCode { get; private set; }
        
        /// <summary>
        /// Message to describe the connection state change
        /// </summary>
        public string StateMessage { get; private set; }

        /// <summary>
        /// Constructor
        /// </summary>
        public ConnectionStateChangedArgs(int stateCode)
        {
            StateCode = stateCode;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public ConnectionStateChangedArgs(int stateCode, string stateMessage) : this(stateCode)
        {
            StateMessage = stateMessage;
        }
    }

    /// <summary>
    /// Error message received.
    /// </summary>
    public class ErrorReceivedEventArgs : EventArgs
    {
        /// <summary>
        /// Error code received
        /// </summary>
        public int ErrorCode { get; private set; }

        /// <summary>
        /// Error message received
        /// </summary>
        public string ErrorMessage { get; private set; }

        /// <summary>
        /// Default constructor
        /// </summary>
        public ErrorReceivedEventArgs(int errorCode, string errorMsg)
        {
            ErrorCode = errorCode;
            ErrorMessage = errorMsg;
        }
    }
}
