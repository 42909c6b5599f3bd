/*
 * Provides the base for keyboard communicators that talk over a serial port. Init checks that the
 * configured settings are SerialCommunicationSettings and builds a SerialPort from them with
 * 3-second timeouts and the chosen text encoding, wiring up the data and error events. Connect
 * opens the port and reports Connected; Close reports Disconnected; Dispose unhooks the events and
 * releases the port. Incoming data is read as a string under the same lock used for writes and
 * handed to OnRawDataReceived, and subclasses send through SendData. Framing errors trigger
 * Reconnect.
 */
using System;
using System.IO.Ports;
using VideoOS.Keyboards.KeyboardPluginBase.ConfigBase;
using VideoOS.Keyboards.KeyboardPluginBase.UI;
using System.Text;

namespace VideoOS.Keyboards.KeyboardPluginBase.DataCommunicators
{
    public abstract class SerialPortDataCommunicator : DataCommunicatorBase
    {
        /// <summary>
        /// Serialises writes and reads on the port, and keeps the LastSendDataTimeStamp update
        /// together with its write.
        /// </summary>
        private Object _locker = new Object();

        public SerialPortDataCommunicator(KeyboardPluginConfigurationBase config, Encoding encoding): base(config)
        {
            _encoding = encoding;
        }

        /// <summary>
        /// Defaults to ASCII, which is used both to encode strings for SendData and as the port's
        /// Encoding for ReadExisting.
        /// </summary>
        public SerialPortDataCommunicator(KeyboardPluginConfigurationBase config)
            : this(config, Encoding.ASCII)
        {
        }

        #region Properties

        /// <summary>
        /// A new settings UI is created when none exists or the previous one has been disposed, for
        /// example after its form was closed.
        /// </summary>
        public override SettingsUIBase DataCommunicatorSettingsUI
        {
            get {
                if (_dataCommunicatorUI == null || _dataCommunicatorUI.IsDisposed)
                    _dataCommunicatorUI = new SerialCommunicationSettingsUI();
                return _dataCommunicatorUI; 
            }
        }

        #endregion

        #region Context Handling

		/// <summary>
		/// Only SerialError.Frame leads to Reconnect; every other error type is just logged.
		/// </summary>
		protected virtual void OnError(SerialErrorReceivedEventArgs e)
		{
			if (e != null)
            {
                SerialError se = e.EventType;
                LogDebug("OnError: ", se.ToString());
                switch (se)
                {
                    case SerialError.Frame:
                        Logger.LogDebug("OnError", "close connection...");
                        Reconnect();
                        break;
                }
            }
		}

        #endregion

        #region Serial Port Methods

        /// <summary>
        /// Requires a non-null Config whose communicator holds SerialCommunicationSettings.
        /// InitSerialPort then reads those settings again itself. Init only creates the port and
        /// does not open it.
        /// </summary>
        protected override bool Init()
        {
            SerialCommunicationSettings serialComSetting = null;
            if (Config != null &&
                Config.DataCommunicator.DataCommunicatorSettings != null &&
                Config.DataCommunicator.DataCommunicatorSettings is SerialCommunicationSettings)
                serialComSetting = Config.DataCommunicator.DataCommunicatorSettings as SerialCommunicationSettings;
            else
                LogDebug("Init", "Null or invalid config or invalid serial port settings");

            if (serialComSetting != null)
            {
                if (InitSerialPort())
                    return true;
                LogDebug("Init", "Unable to create instance of serial port by settings");
            }
            return false;
        }

        /// <summary>
        /// The events are unhooked before closing so that no handler runs against a closing port.
        /// _serialPort is set to null only after Close succeeds.
        /// </summary>
        protected override void Dispose()
        {
            LogDebug("Dispose");
            if (_serialPort != null)
            {
                _serialPort.ErrorReceived -= new SerialErrorReceivedEventHandler(_serialPort_ErrorReceived);
                _serialPort.DataReceived -= new SerialDataReceivedEventHandler(_serialPort_DataReceived);
                try
                {
                    _serialPort.Close();
                    _serialPort = null;
                }
                catch(Exception e)
                {
                    LogException("ClosePort", "Failed to Dispose serial port ", e);
                }
            }
        }

        /// <summary>
        /// Creates the port if needed and opens it only when it is closed. Connected is reported
        /// only when the port ends up open. Any exception, such as SerialPort.Open failing because
        /// the port is in use, is logged and makes the method return false.
        /// </summary>
        protected override bool Connect()
        {
            LogDebug("Connect");
            try
            {
                if (_serialPort == null)
                {
                    LogDebug("Connect()", " Serial Port instance is null. Creating...");
                    InitSerialPort();
                }

                if (_serialPort != null && !_serialPort.IsOpen)
                    _serialPort.Open();

                if (_serialPort.IsOpen)
                {
                    OnConnectionStateChanged(ConnectionState.Connected);
                    return true;
                }
            }
            catch (Exception e)
            {
                LogException("Connect","Failed to connect to serial port.",e);
            }
            return false;
        }

        /// <summary>
        /// Reports false when there is no port or when IsOpen throws.
        /// </summary>
        protected override bool IsConnected { 
            get 
            { 
                try
                {
                    if (_serialPort != null) return _serialPort.IsOpen; 
                }
                catch(Exception e) { LogException("IsConnected: ", e); }
                return false;
            }
        }

        /// <summary>
        /// Returns false without raising Disconnected when the port is missing or already closed.
        /// </summary>
        protected override bool Close()
        {
            LogDebug("CloseConnection");
            try
            {
                if (_serialPort != null && _serialPort.IsOpen)
                {
                    _serialPort.Close();
                    OnConnectionStateChanged(ConnectionState.Disconnected);
                    return true;
                }
            }
            catch (Exception e)
            {
                LogException("CloseConnection","Failed to close serial port ",e);
            }
            return false;
        }

        /// <summary>
        /// Nothing is sent while the stop flag is set, when the string is null or empty, or when
        /// the port is not open. The string is encoded with the encoding given to the constructor.
        /// </summary>
        protected bool SendData(string stringToSend)
        {
            try
            {
                if (!_stopFlag && !string.IsNullOrEmpty(stringToSend) && IsConnected)
                {
                    byte[] buffer = _encoding.GetBytes(stringToSend);
                    lock (_locker)
                    {
                        LastSendDataTimeStamp = DateTime.Now;
                        _serialPort.Write(buffer, 0, buffer.Length);                        
                    }
                    return true;
                }
            }
            catch (Exception e)
            {
                LogException("SendData", "Failed to send bytes ", e);
            }
            return false;
        }

        protected bool SendData(byte[] bytesToSend)
        {
            return SendData(bytesToSend, bytesToSend.Length);
        }

        /// <summary>
        /// Writes the first len bytes of the array. If len exceeds the array length,
        /// SerialPort.Write throws, which is caught and logged, and the method returns false.
        /// </summary>
        protected bool SendData(byte[] bytesToSend, int len)
        {
            try
            {
                if (!_stopFlag && bytesToSend != null && bytesToSend.Length > 0 && IsConnected)
                {
                    lock (_locker)
                    {
                        LastSendDataTimeStamp = DateTime.Now;
                        _serialPort.Write(bytesToSend, 0, len);
                    }
                    return true;
                }
            }
            catch (Exception e)
            {
                LogException("SendData", "Failed to send bytes ", e);
            }
            return false;
        }

        /// <summary>
        /// Sizes the buffer to BytesToRead and reads it in one call. It returns an empty array
        /// rather than null when nothing was read or when the read failed.
        /// </summary>
        protected byte[] ReadDataBytes()
        {
            try
            {
                int bytes = 0;
                byte[] rawData = null;
                if (_serialPort != null)
                {
                    lock (_locker)
                    {
                        // Retrieve number of bytes in the buffer
                        rawData = new byte[_serialPort.BytesToRead];
                        // Read data in one go
                        bytes = _serialPort.Read(rawData, 0, rawData.Length);
                    }
                }
                if (bytes > 0)
                    return rawData;
            }
            catch (Exception e)
            {
                LogException("ReadDataBytes", "Failed to receive data from serial port", e);
            }
            return new byte[0];
        }

        /// <summary>
        /// ReadExisting decodes with the port's Encoding, which InitSerialPort set to the same
        /// encoding used for sending. Both empty input and failure yield string.Empty.
        /// </summary>
        protected string ReadDataString() 
        {
            try
            {
                string revData = string.Empty;
                if (_serialPort != null)
                {
                    lock (_locker)
                    {
                        revData = _serialPort.ReadExisting();
                    }
                }
                if (!string.IsNullOrEmpty(revData))
                    return revData;
            }
            catch (Exception e)
            {
                LogException("ReadDataString", "Failed to receive data from serial port", e);
            }
            return string.Empty;
        }
        #endregion

        #region Serial Port Events Handlers

        /// <summary>
        /// SerialPort raises DataReceived on a secondary thread. Each event drains whatever text is
        /// buffered and forwards it only if it is non-empty.
        /// </summary>
        protected virtual void _serialPort_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            try
            {
                string revData = ReadDataString();
                if (revData != null && revData.Length > 0)
                    OnRawDataReceived(revData);
            }
            catch (Exception ex) { LogException("HandleData: Failed to AppendData.", ex); }
        }

        protected virtual void _serialPort_ErrorReceived(object sender, SerialErrorReceivedEventArgs e)
        {
            OnError(e);
        }
        #endregion

        #region Port Init

        /// <summary>
        /// Returns false when the configured settings are not SerialCommunicationSettings.
        /// </summary>
        protected virtual bool InitSerialPort()
        {
            SerialCommunicationSettings settings = Config.DataCommunicator.DataCommunicatorSettings as SerialCommunicationSettings;
            if (settings != null)
                return InitSerialPort(settings.PortName, settings.BaudRate, settings.Parity, settings.DataBits, settings.StopBits, settings.Handshake);
            else
                return false;
        }

        /// <summary>
        /// A port is created only when none exists; if one is already present, true is returned and
        /// it is kept as is. New settings therefore take effect only after Dispose has cleared
        /// _serialPort.
        /// </summary>
        protected virtual bool InitSerialPort(string portName, int baudRate, Parity parity, int dataBits, StopBits stopBits, Handshake handshake)
        {
            try
            {
                if (_serialPort == null)
                {
                    this.LogDebug("InitPort", string.Format(
                        "SerialPort(portName: {0}; baudRate: {1}; parity: {2}; dataBits: {3}; stopBits: {4}; handshake: {5};)",
                        portName, baudRate, parity, dataBits, stopBits, handshake));
                    _serialPort = new SerialPort(portName, baudRate, parity, dataBits, stopBits);
                    _serialPort.Handshake = handshake;
                    // Read and write calls block for at most 3000 ms before SerialPort throws a
                    // TimeoutException.
                    _serialPort.ReadTimeout = 3000;
                    _serialPort.WriteTimeout = 3000;
                    _serialPort.Encoding = _encoding;
                    _serialPort.DataReceived += new SerialDataReceivedEventHandler(_serialPort_DataReceived);
                    _serialPort.ErrorReceived += new SerialErrorReceivedEventHandler(_serialPort_ErrorReceived);
                }
                return true;
            }
            catch (Exception e) 
            { 
                Close();
                LogException("Connect", e); 
            }
            return false;
        }
        #endregion

        #region variables
        protected SerialPort _serialPort;
        private Encoding _encoding;
        private SettingsUIBase _dataCommunicatorUI = null;
        #endregion
    }
}
