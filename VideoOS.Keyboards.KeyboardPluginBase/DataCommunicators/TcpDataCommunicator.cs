/*
 * Receives keyboard data over TCP by listening on a configured port and keeping one accepted
 * client. Init checks the port and allocates the receive buffer, and Connect starts the listener
 * and an asynchronous accept. The accept callback opens the stream and starts a read loop that
 * decodes each received chunk with the chosen encoding and raises it as raw data. Close tears down
 * the client and reports Disconnected, Dispose stops the listener, and SendData writes text back
 * on the same stream.
 */
using System;
using System.Linq;
using System.Text;
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;
using VideoOS.Keyboards.KeyboardPluginBase.ConfigBase;
using VideoOS.Keyboards.KeyboardPluginBase.UI;

namespace VideoOS.Keyboards.KeyboardPluginBase.DataCommunicators
{
    public abstract class TcpDataCommunicator : DataCommunicatorBase
    {
        private TcpListener _tcpListener;
        private TcpClient _tcpClient;
        private NetworkStream _stream;
        /// <summary>
        /// Allocated only by Init, so reading depends on Init having succeeded; each read
        /// overwrites it from index 0.
        /// </summary>
        private byte[] _buffer;
        /// <summary>
        /// ASCII unless the encoding constructor supplies another; it both decodes received bytes
        /// and encodes sent text.
        /// </summary>
        private Encoding _encoding = Encoding.ASCII;
        private SettingsUIBase _dataCommunicatorUI;
       
        public TcpDataCommunicator(KeyboardPluginConfigurationBase config, Encoding encoding) : base(config)
        {
            _encoding = encoding;
        }

        public TcpDataCommunicator(KeyboardPluginConfigurationBase config) : base(config) {}

        public override SettingsUIBase DataCommunicatorSettingsUI
        {
            get
            {
                // A fresh settings UI replaces the cached one once that one has been disposed.
                if (null == _dataCommunicatorUI || _dataCommunicatorUI.IsDisposed)
                    _dataCommunicatorUI = new TcpCommunicationSettingsUI();

                return _dataCommunicatorUI;
            }
        }

        protected override bool Init()
        {
            Logger.LogDebug("TcpDataCommunication.Init()... ");

            TcpCommunicationSettings tcpSetting = this.Config.DataCommunicator.DataCommunicatorSettings as TcpCommunicationSettings;
            // Missing or non-TCP settings fail the same way as a port below 80; for example, port
            // 79 makes Init return false and leaves the buffer unallocated.
            if (null == tcpSetting || tcpSetting.PortNumber < 80)
            {
                Logger.LogDebug("TcpDataCommunication.Init(): Tcp port must >= 80");
                return false;
            }

            _buffer = new byte[Constants.DEFAULT_RECEIVE_BUFFERSIZE];//Receive buffer

            return true;
        }

        TcpListener Listener
        {
            get
            {
                try
                {
                    if (null == _tcpListener)
                    {
                        TcpCommunicationSettings tcpSetting = this.Config.DataCommunicator.DataCommunicatorSettings as TcpCommunicationSettings;
                        _tcpListener = new TcpListener(IPAddress.Any, tcpSetting.PortNumber);
                    }

                    if (null != _tcpListener)
                    {
                        _tcpListener.Start();
                        base.LogDebug("Listener", "TcpListener is started.");
                    }
                }
                catch (Exception ex)
                {
                    // On failure the field is cleared, so the next access builds a new listener,
                    // and this access returns null.
                    LogException("Listener", ex);
                    _tcpListener = null;
                }

                return _tcpListener;
            }
        }

        private void AcceptCallback(IAsyncResult iar)
        {
            // _stopFlag comes from the base; once it is set, a late accept completion is dropped
            // and no client is taken.
            if (!_stopFlag)
            {
                try
                {
                    // Only this one client is kept and no further accept is started here, so
                    // another client is accepted only after Connect runs again.
                    _tcpClient = Listener.EndAcceptTcpClient(iar);
                    base.LogDebug("Connect(): TcpClient instance is created.");
                    _stream = _tcpClient.GetStream();
                    _stream.ReadTimeout = Constants.DEFAULT_READTIMEOUT_INTERVAL;//Timeout: 60min
                    OnConnectionStateChanged(ConnectionState.Connected);

                    // Reading starts only after Connected has been raised, so handlers learn of
                    // the connection before any data arrives.
                    BeginRead();
                }
                catch (Exception ex)
                {
                    LogException("AcceptCallback: ", ex);
                }
            }
        }

        private void BeginRead()
        {
            try
            {
                if (!_stopFlag)
                {
                    if (null != _stream && _stream.CanRead)
                        _stream.BeginRead(_buffer, 0, Constants.DEFAULT_RECEIVE_BUFFERSIZE, new AsyncCallback(ReadCallback), null);
                }
            }
            catch (Exception ex)
            {
                LogException("BeginRead: ", ex);
            }
        }


        private void ReadCallback(IAsyncResult ar)
        {
            if (!_stopFlag)
            {
                try
                {
                    int bytesCount = _stream.EndRead(ar);

                    // Decoding finishes before the next read is issued, so chunks reach
                    // OnRawDataReceived one at a time and in order.
                    if (bytesCount > 0)//Else: connection closed by the host...
                    {
                        OnMessageReceived(bytesCount);
                        BeginRead();
                    }
                    else
                    {
                        Close();
                    }
                }
                catch (Exception ex)
                {
                    LogException("ReadCallback: ", ex);
                    // Any read failure closes the client and reports Disconnected.
                    Close();
                }
            }
        }

        protected void OnMessageReceived(int readBytesCount)
        {
            try
            {
                // Only the first readBytesCount bytes are decoded, so a message split across two
                // reads arrives as two raw strings.
                string rawData = _encoding.GetString(_buffer, 0, readBytesCount);
                if (!string.IsNullOrEmpty(rawData))
                    OnRawDataReceived(rawData);//Raw data received event;
            }
            catch (Exception ex)
            {
                LogException("OnMessageReceived", ex);
            }
        }

        protected override bool Connect()
        {
            LogDebug("Connect()...");

            try
            {
                var listener = Listener;

                if (null != listener)
                {
                    // An existing client is closed before a new accept starts, which also raises
                    // Disconnected.
                    if(null != _tcpClient)
                    {
                        Logger.LogDebug("Connect(): Release TcpClient first.");
                        Close();
                    }

                    listener.BeginAcceptTcpClient(new AsyncCallback(AcceptCallback), null); 
                    // True means the accept is pending, not that a client has connected;
                    // IsConnected reports that.
                    return true;
                }
            }
            catch (Exception ex)
            {
                LogException("Connect()", ex);
            }

            return false;
        }

        protected override bool IsConnected
        {
            get { return null != _tcpClient && _tcpClient.Connected; }
        }

        protected override void Dispose()
        {
            try
            {
                if (null != _tcpListener)
                {
                    // Only the listener is stopped here; an accepted client is released by Close.
                    _tcpListener.Stop();//Stop listener;...
                    _tcpListener = null;
                }
            }
            catch (Exception ex)
            {
                base.LogException("Dispose", ex);
            }
        }
        
        protected override bool Close()
        {
            // Returns true when there was no client or it closed without error, and false if
            // closing threw; Disconnected is raised in every case.
            bool flag = false;
            LogDebug("CloseConnection()...");

            if (null != _tcpClient)
            {
                try
                {
                    if (null != _stream)
                    {
                        // The stream is closed before the client, and both fields are cleared so
                        // that IsConnected and SendData see no connection.
                        _stream.Close();
                        _stream = null;
                    }

                    _tcpClient.Close();//Close TcpClient
                    _tcpClient = null;//release
                    flag = true;
                }
                catch (Exception ex)
                {
                    base.LogException("TcpClient.Close() ", ex);
                }
            }
            else
            {
                flag = true;
            }

            OnConnectionStateChanged(ConnectionState.Disconnected);
            return flag;
        }
     
        protected bool SendData(string msg)
        {
            try
            {
                if (null != _stream)
                {
                    // The time stamp is taken before the write, so it changes even when the write
                    // then throws.
                    LastSendDataTimeStamp = DateTime.Now;
                    byte[] data = _encoding.GetBytes(msg);
                    // The write is synchronous on the same stream the read loop uses; the method
                    // returns false when no client is connected or the write fails.
                    _stream.Write(data, 0, data.Length);
                    return true;
                }
            }
            catch (Exception ex)
            {
                LogException("SendData", ex);
            }

            return false;
        }
    }
}
