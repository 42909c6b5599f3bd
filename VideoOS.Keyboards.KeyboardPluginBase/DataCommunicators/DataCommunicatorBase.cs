/*
 * Receives raw keyboard data over a connection, queues it and handles it on background threads.
 * Start calls Init, clears the queue, arms a reconnect timer, calls Connect, stamps the last-send
 * time, then starts an input thread that drains the queue into HandleRawData and, when the
 * heartbeat interval is positive, a heartbeat thread that calls SendHeart. Subclasses push
 * received data through OnRawDataReceived and report results through the DataReceived,
 * ErrorReceived and ConnectionStateChanged events. Stop sets the shared _stopFlag, joins both
 * threads and removes the timer, and only then calls Close and Dispose. The timer callback, both
 * thread loops and Reconnect all read _stopFlag to decide whether to keep going.
 */
using System;
using System.Timers;
using VideoOS.Keyboards.KeyboardPluginBase.ConfigBase;
using VideoOS.Keyboards.KeyboardPluginBase.UI;
using SettingsBase = VideoOS.Keyboards.KeyboardPluginBase.ConfigBase.SettingsBase;
using System.Collections.Generic;
using System.Threading;

namespace VideoOS.Keyboards.KeyboardPluginBase.DataCommunicators
{
    /// <summary>
    /// To implement new DataCommunicator
    /// 1. inherit this class,
    /// 2. implement the following abstract methods:
    ///    DataCommunicatorSettings, DataCommunicatorSettingsUI, Init()
    /// 3. implement as required:
    ///    Connect(), Close(), SendData(), HandleRawData(), SendHeart(), Reconnect()    
    /// </summary>
    public abstract class DataCommunicatorBase : LoggingBase
    {
        #region Protected Fields

        /// <summary>
        /// Common Stop flag 
        /// </summary>
        protected bool _stopFlag = false;

        #endregion Protected Fields

        #region Private Members

        /// <summary>
        /// StopInputDataHandler clears this to end the HandleReceivedData loop; the loop runs only
        /// while this is true and _stopFlag is false.
        /// </summary>
        private bool _inputDataHandlerThreadRunningFlag = false;
        private Thread _inputDataHandlerThread;

        #endregion Private Members

        #region Heartbeat data members
        /// <summary>
        /// StopHeartbeat clears this to end the HandleHeartbeatData loop; like the input flag, it
        /// works alongside _stopFlag.
        /// </summary>
        private bool _heartbeatDataHandlerThreadRunningFlag = false;
        private Thread _heartbeatDataHandlerThread;
        #endregion Heartbeat Data members

        #region Constructor

        /// <summary>
        /// Constructs the communicator with its dynamic configuration
        /// </summary>
        /// <param name="config">Dynamic configuration</param>
        public DataCommunicatorBase(KeyboardPluginConfigurationBase config)
        {
            // Config has a private setter, so the configuration passed here stays the same for the
            // communicator's whole lifetime.
            Config = config;
        }

        #endregion Constructor

        #region DataCommunicator Settings

        #region Abstract methods

        /// <summary>
        /// Setting items and defaults
        /// When an implemented DataCommunicatorBase has settings, implement this.
        /// Otherwise, return null.
        /// </summary>
        public abstract VideoOS.Keyboards.KeyboardPluginBase.ConfigBase.SettingsBase DataCommunicatorSettings { get; }

        /// <summary>
        /// UI for DataCommunicator Setting.
        /// When an implemented DataCommunicatorBase has settings, implement this.
        /// Otherwise, return null.
        /// </summary>
        public abstract VideoOS.Keyboards.KeyboardPluginBase.UI.SettingsUIBase DataCommunicatorSettingsUI { get; }

        #endregion Abstract methods
        #endregion DataCommunicator settings

        #region Abstract methods

        /// <summary>
        /// Implement to initialize
        /// </summary>
        /// <returns>true for success</returns>
        protected abstract bool Init();

        /// <summary>
        /// Indication of connection status
        /// Most simple implement could be:
        /// protected override bool IsConnected
        /// {
        ///     get { return _isConnected; }
        ///     set { _isConnected = value; }
        /// }
        /// but need implement manually changing _isConnected within Connect() and Close() methods.
        /// Or it could be a flag in TCPClient, which is implemented in most TCP client DataCommunicator.
        /// </summary>
        protected abstract bool IsConnected { get; }

        /// <summary>
        /// Implement to connect to a data provider
        /// </summary>
        /// <returns>true for success</returns>
        protected abstract bool Connect();

        /// <summary>
        /// Implement to close connection to a data provider
        /// </summary>
        /// <returns>true for success</returns>
        protected abstract bool Close();

        /// <summary>
        /// Convert and send the converted data
        /// </summary>
        /// <param name="received"></param>
        protected abstract void HandleRawData(object received);
        #endregion Abstract methods

        #region Events and event handlers

        /// <summary>
        /// Event, such as for keyboard input
        /// </summary>
        public event EventHandler<DataReceivedEventArgs> DataReceived;

        /// <summary>
        /// Wraps the key command in DataReceivedEventArgs with this communicator as sender;
        /// subclasses call it from HandleRawData once raw data has been converted.
        /// </summary>
        public void OnDataReceived(KeyCommandBase keyCommand)
        {
            this.OnDataReceived(this, new DataReceivedEventArgs(keyCommand));
        }

        public virtual void OnDataReceived(object sender, DataReceivedEventArgs e)
        {
            this.LogDebug("OnDataReceived");
            // With no subscribers the command is dropped after the debug log line.
            if (this.DataReceived != null)
            {
                this.DataReceived(sender, e);
            }
        }

        /// <summary>
        /// Generic error events. 
        /// Typical errors are convertion errors
        /// </summary>
        public event EventHandler<ErrorReceivedEventArgs> ErrorReceived;

        /// <summary>
        /// Shorthand that builds ErrorReceivedEventArgs from a numeric code and a text and sends
        /// them with this as sender.
        /// </summary>
        protected virtual void OnErrorReceived(int code, string error)
        {
            this.OnErrorReceived(this, new ErrorReceivedEventArgs(code, error));
        }

        protected virtual void OnErrorReceived(object sender, ErrorReceivedEventArgs e)
        {
            this.LogDebug("OnErrorReceived");
            // As with DataReceived, the error is only logged when nothing is subscribed.
            if (this.ErrorReceived != null)
            {
                this.ErrorReceived(sender, e);
            }
        }

        /// <summary>
        /// Event indicating a change in the connection status
        /// </summary>
        public event EventHandler<ConnectionStateChangedArgs> ConnectionStateChanged;

        protected virtual void OnConnectionStateChanged(int code)
        {
            // The code-only overload sends string.Empty as the message, never null.
            this.OnConnectionStateChanged(this, new ConnectionStateChangedArgs(code, string.Empty));
        }

        protected virtual void OnConnectionStateChanged(int code, string message)
        {
            this.OnConnectionStateChanged(this, new ConnectionStateChangedArgs(code, message));
        }

        protected virtual void OnConnectionStateChanged(object sender, ConnectionStateChangedArgs e)
        {
            this.LogDebug("OnConnectionStateChanged");
            if (this.ConnectionStateChanged != null)
            {
                this.ConnectionStateChanged(sender, e);
            }
        }
        #endregion Events and event handler

        #region Start / Stop

        /// <summary>
        /// Returns false without starting anything if Init fails. An exception thrown later is
        /// logged and also gives false, but whatever was started before it, such as the reconnect
        /// timer, keeps running.
        /// </summary>
        public virtual bool Start()
        {
            try
            {
                this.LogDebug("Start");

                if (false == this.Init())
                {
                    this.LogDebug("Start", "DataReceiverBase is unable to start. Failed on Init(). ");
                    return false;
                }

                // Cleared here so that Start works again after a Stop; the thread loops, the timer
                // callback and Reconnect all stop while this is true.
                _stopFlag = false;

                // Drops raw data left over from an earlier session so the new input thread does
                // not handle it.
                this.ClearInputQueue();
                // The timer is armed before Connect so that a failed first connect is retried
                // after ReconnectTimeIntervalInSeconds, 30 s by default; the result of Connect is
                // not checked here.
                this.StartReconnectTimer();
                this.Connect();

                // The base class sets the stamp only here. HandleHeartbeatData calls SendHeart on
                // every 20 ms pass once the stamp is older than the interval, so how often
                // heartbeats go out depends on subclasses refreshing it.
                this.LastSendDataTimeStamp = DateTime.Now;

                this.StartInputDataHandler();

                StartHeartbeat();

                Logger.LogDebug("Start()", "Started.");
                return true;
            }
            catch (Exception ex)
            {
                this.LogException("Start", "Failed to start ", ex);
            }
            return false;
        }

        /// <summary>
        /// Returns the result of Close; any exception is logged and gives false.
        /// </summary>
        public virtual bool Stop()
        {
            try
            {
                this.LogDebug("Stop()");

                // Set first so the thread loops and the reconnect timer callback see it before the
                // joins below wait on them.
                _stopFlag = true;

                //stop timers, threads first
                this.StopInputDataHandler();

                // Both threads and the timer are stopped before Close, so no heartbeat, handler or
                // reconnect touches the connection while it is being closed.
                this.StopHeartbeat();

                this.StopReconnectTimer();

                //then close
                bool res = this.Close();

                // Called after every Close, both here and in Reconnect.
                this.Dispose();

                Logger.LogDebug("Stop()", " returned: " + res);
                return res;
            }
            catch (Exception ex)
            {
                Logger.LogException("Stop", "Failed to stop ", ex);
            }

            return false;
        }

        #endregion Start / Stop

        #region SendData method

        /// <summary>
        /// Send some message, if needed.
        /// </summary>
        /// <param name="msg"></param>
        /// <param name="command"></param>
        public virtual void SendData(string msg, KeyCommandBase command)
        {
        }

        #endregion SendData method

        #region Protected Members

        /// <summary>
        /// Dynamic configuration for DataCommunicator
        /// </summary>
        protected KeyboardPluginConfigurationBase Config { get; private set; }

        /// <summary>
        /// Hook that runs after each Close. Because Reconnect calls Connect right after it, an
        /// override must leave the object able to connect again and must allow being called
        /// repeatedly.
        /// </summary>
        protected virtual void Dispose()
        {
        }

        #region Receive/Input data related members

        /// <summary>
        /// Protected flag to indicate whether to use a thread (_inputDataHandlerThread) to handle received data
        /// </summary>
        protected bool _inputDataHandlerThreadEnabled = true;

        /// <summary>
        /// Queue for input messages
        /// </summary>
        private Queue<object> _inputMessageQueue = new Queue<object>();

        /// <summary>
        /// Reader writer lock for input queue operation
        /// </summary>
        private ReaderWriterLockSlim _inputDataLocker = new ReaderWriterLockSlim(LockRecursionPolicy.NoRecursion);

        /// <summary>
        /// Subclasses call this from their receive path. It only enqueues the data, so
        /// HandleRawData runs later on the input thread; if _inputDataHandlerThreadEnabled is
        /// false, nothing drains the queue.
        /// </summary>
        protected void OnRawDataReceived(object rawData)
        {
            this.PushInputToQueue(rawData);
        }
        #endregion Receive/Input data members

        #endregion Protected Members

        #region Heartbeat data members

        /// <summary>
        /// Virtual method for heartbeat which is commonly a keep-alive data packet
        /// </summary>
        protected virtual void SendHeart()
        {
        }

        /// <summary>
        /// Last time to send data
        /// </summary>
        protected DateTime LastSendDataTimeStamp
        {
            get;
            set;
        }

        /// <summary>
        /// Integer for heartbeat interval in seconds
        /// </summary>
        protected virtual int HeartbeatIntervalInSeconds
        {
            // Zero disables the heartbeat: StartHeartbeat creates a thread only when an override
            // returns a positive number of seconds.
            get { return 0; }
        }


        #endregion Heartbeat data members

        #region Reconnect members

        /// <summary>
        /// Created lazily by StartReconnectTimer and set back to null by StopReconnectTimer;
        /// Reconnect disables it while a reconnect attempt runs.
        /// </summary>
        protected System.Timers.Timer _reconnectTimer;

        protected virtual int ReconnectTimeIntervalInSeconds
        {
            get
            {
                // Seconds between connection checks. An override that returns 0 or less means no
                // timer is created, so a dropped connection is never retried automatically.
                return Constants.CONNECT_CHECK_INTERVAL;
            }
        }

        #endregion Reconnect members

        #region Private Methods

        #region Reconnect

        /// <summary>
        /// The timer is created once and reused across restarts; the interval is in milliseconds,
        /// so 30 s becomes 30000. System.Timers.Timer repeats by default and raises Elapsed on a
        /// thread-pool thread.
        /// </summary>
        private void StartReconnectTimer()
        {
            if (ReconnectTimeIntervalInSeconds > 0)
            {
                if (_reconnectTimer == null)
                {
                    _reconnectTimer = new System.Timers.Timer(ReconnectTimeIntervalInSeconds * 1000);
                    _reconnectTimer.Elapsed += new ElapsedEventHandler(_reconnectTimer_Elapsed);
                }

                _reconnectTimer.Enabled = true;
            }
        }

        private void _reconnectTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // Retries only when no Stop is in progress and the subclass reports the connection as
            // down, so a healthy connection is left alone on each tick.
            if (this._stopFlag == false && IsConnected == false)
            {
                this.LogDebug("_reconnectTimer_Elapsed", "Reconnect...");
                this.Reconnect();
            }
        }

        /// <summary>
        /// Unhooks and closes the timer and nulls the field, so the next Start builds a fresh one.
        /// </summary>
        private void StopReconnectTimer()
        {
            if (_reconnectTimer != null)
            {
                _reconnectTimer.Stop();
                _reconnectTimer.Elapsed -= new ElapsedEventHandler(_reconnectTimer_Elapsed);
                _reconnectTimer.Close();
                _reconnectTimer = null;
            }
        }

        /// <summary>
        /// Runs on the timer's thread. It closes and disposes the old connection, waits, clears the
        /// queue and connects again, and returns Connect's result, or false when stopping.
        /// </summary>
        protected virtual bool Reconnect()
        {
            if (this._stopFlag == false)
            {
                // Paused during the attempt so the timer does not trigger another reconnect while
                // this one sleeps and connects.
                if (_reconnectTimer != null)
                    _reconnectTimer.Enabled = false;

                this.Close();
                this.Dispose();

                // Fixed 2 s pause between closing and reconnecting; it blocks the calling thread
                // for that time.
                System.Threading.Thread.Sleep(2000);
                if (this._stopFlag)
                    return false;

                // Raw data queued from the old connection is discarded before the new one starts
                // delivering.
                this.ClearInputQueue();

                bool res = this.Connect();

                // Re-enabled whether or not Connect succeeded, so a failed attempt is retried on
                // the next tick.
                if (_reconnectTimer != null)
                    _reconnectTimer.Enabled = true;

                return res;
            }
            return false;
        }

        #endregion Reconnect

        #region InputHandler

        /// <summary>
        /// The thread is created only when _inputDataHandlerThreadEnabled is set. It is a
        /// background thread, so it does not keep the process alive on exit.
        /// </summary>
        private void StartInputDataHandler()
        {
            try
            {
                if (_inputDataHandlerThreadEnabled)
                {
                    _inputDataHandlerThreadRunningFlag = true;
                    _inputDataHandlerThread = new Thread(new ThreadStart(HandleReceivedData));
                    _inputDataHandlerThread.IsBackground = true;
                    _inputDataHandlerThread.Start();

                    this.LogDebug("StartInputDataHandler", "Started");
                }
            }
            catch (Exception ex)
            {
                this.LogException("StartInputDataHandler", ex);
            }
        }

        private void StopInputDataHandler()
        {
            try
            {
                // Cleared before Join so the loop can leave after its current 20 ms sleep or once
                // the HandleRawData call in progress returns.
                _inputDataHandlerThreadRunningFlag = false;
                if (_inputDataHandlerThread != null)
                {
                    // Join has no timeout, so Stop blocks until the input thread has finished its
                    // current item.
                    _inputDataHandlerThread.Join();
                    for (int i = 0; i < 1000 && _inputDataHandlerThread.IsAlive; i += 10)
                        System.Threading.Thread.Sleep(20);
                    if (_inputDataHandlerThread.IsAlive)
                        _inputDataHandlerThread.Abort();
                    _inputDataHandlerThread = null;
                }
                this.LogDebug("StopInputDataHandler", "Stopped");
            }
            catch (Exception ex)
            {
                this.LogException("StopInputDataHandler", ex);
            }
        }

        #endregion InputHandler

        #endregion Private Methods

        #region input message queue - public async callback and handler thread

        /// <summary>
        /// Clear queue
        /// </summary>
        private void ClearInputQueue()
        {
            // The write lock excludes PushInputToQueue, PopInputFromQueue and HasInputInQueue
            // while the queue is emptied.
            try
            {
                _inputDataLocker.EnterWriteLock();

                _inputMessageQueue.Clear();
            }
            catch (Exception ex)
            {
                this.LogException("ClearInputQueue", ex);
            }
            finally
            {
                _inputDataLocker.ExitWriteLock();
            }
        }

        /// <summary>
        /// Called on whatever thread the subclass receives data on; the lock orders it against the
        /// input thread reading the queue.
        /// </summary>
        private void PushInputToQueue(object mi)
        {
            try
            {
                _inputDataLocker.EnterWriteLock();

                _inputMessageQueue.Enqueue(mi);
            }
            catch (Exception ex)
            {
                this.LogException("PushInputToQueue", ex);
            }
            finally
            {
                _inputDataLocker.ExitWriteLock();
            }
        }

        /// <summary>
        /// If the queue is emptied between HasInputInQueue and this call, for example by
        /// Reconnect's ClearInputQueue, null is returned and HandleReceivedData skips it.
        /// </summary>
        private object PopInputFromQueue()
        {
            object mi = null;

            try
            {
                _inputDataLocker.EnterReadLock();

                if (_inputMessageQueue.Count > 0)
                    mi = _inputMessageQueue.Dequeue();
            }
            catch (Exception ex)
            {
                this.LogException("PopInputFromQueue", ex);
            }
            finally
            {
                _inputDataLocker.ExitReadLock();
            }

            return mi;
        }

        /// <summary>
        /// Returns false both for an empty queue and when the lock or count check throws.
        /// </summary>
        private bool HasInputInQueue()
        {
            try
            {
                _inputDataLocker.EnterReadLock();

                return _inputMessageQueue.Count > 0;
            }
            catch (Exception ex)
            {
                this.LogException("HasInputInQueue", ex);
            }
            finally
            {
                _inputDataLocker.ExitReadLock();
            }

            return false;
        }



        #endregion input message queue - public async callback and handler thread

        #region Main data async thread message handler
        /// <summary>
        /// Input thread body: it polls every 20 ms while the queue is empty and otherwise handles
        /// one item per pass in arrival order. An exception from HandleRawData is logged and the
        /// loop moves on to the next item.
        /// </summary>
        private void HandleReceivedData()
        {
            while (!_stopFlag && _inputDataHandlerThreadRunningFlag)
            {
                if (this.HasInputInQueue() == false)
                {
                    Thread.Sleep(20);
                    continue;
                }

                object mi = this.PopInputFromQueue();
                if (mi == null)
                    continue;

                try
                {
                    HandleRawData(mi);
                }
                catch (Exception ex)
                {
                    this.LogException("HandleReceivedData", ex);
                }
            }
        }
        #endregion Main data async thread message handler

        #region Heartbeat data thread and start/stop methods
        /// <summary>
        /// Does nothing when HeartbeatIntervalInSeconds is 0 or less. Each call creates a new
        /// thread and overwrites _heartbeatDataHandlerThread.
        /// </summary>
        protected void StartHeartbeat()
        {
            if (HeartbeatIntervalInSeconds > 0)
            {
                this.LogDebug("StartHeartbeat");
                try
                {
                    _heartbeatDataHandlerThreadRunningFlag = true;
                    _heartbeatDataHandlerThread = new Thread(new ThreadStart(HandleHeartbeatData));
                    _heartbeatDataHandlerThread.IsBackground = true;
                    _heartbeatDataHandlerThread.Start();
                }
                catch (System.Exception ex)
                {
                    this.LogException("StartHeartbeat", ex);
                }
            }
        }

        /// <summary>
        /// Join has no timeout, so this waits for a SendHeart call in progress to return.
        /// </summary>
        protected void StopHeartbeat()
        {
            this.LogDebug("StopHeartbeat");
            try
            {
                _heartbeatDataHandlerThreadRunningFlag = false;
                if (_heartbeatDataHandlerThread != null)
                {
                    _heartbeatDataHandlerThread.Join();
                    for (int i = 0; i < 1000 && _heartbeatDataHandlerThread.IsAlive; i += 10)
                        Thread.Sleep(20);
                    if (_heartbeatDataHandlerThread.IsAlive)
                        _heartbeatDataHandlerThread.Abort();
                    _heartbeatDataHandlerThread = null;
                }
            }
            catch (System.Exception ex)
            {
                this.LogException("StopHeartbeat", ex);
            }
        }

        /// <summary>
        /// For example, with an interval of 5 s and a stamp at time T, SendHeart is called on each
        /// 20 ms pass from T+5 s until the stamp is moved forward. An exception skips the Sleep, so
        /// the next attempt follows immediately.
        /// </summary>
        private void HandleHeartbeatData()
        {
            while (!_stopFlag && _heartbeatDataHandlerThreadRunningFlag)
            {
                try
                {
                    if (DateTime.Now > (LastSendDataTimeStamp.AddSeconds(HeartbeatIntervalInSeconds)))
                    {
                        this.SendHeart();
                    }
                    System.Threading.Thread.Sleep(20);
                }
                catch (System.Exception ex)
                {
                    this.LogException("HandleHeartbeatData", ex);
                }
            }
        }

        #endregion Heartbeat data thread and start/stop methods        

    }
}
