/*
 * Links a plugin configuration's data communicator to a DataHandler and back again. Start first
 * stops any previous run, then fetches the communicator, but only while the license check passes,
 * and starts it. Each DataReceived payload goes to a DataHandler created on first use. When that
 * handler reports an invoked action, the message and key command are sent back through the
 * communicator. Stop stops and unhooks the communicator and drops the handler.
 */
using System;
using VideoOS.Keyboards.KeyboardPluginBase.ConfigBase;
using VideoOS.Keyboards.KeyboardPluginBase.DataCommunicators;
namespace VideoOS.Keyboards.KeyboardPluginBase
{
    public class KeyboardPluginWorker
    {
        private object _configLocker = new object();

        public KeyboardPluginWorker(KeyboardPluginConfigurationBase config)
        {
            _config = config;
        }

        public void Start()
        {
            // Stopping first means a repeated Start does not leave a second DataReceived
            // subscription on the communicator.
            Stop();

            DataCommunicatorBase communicator = DataCommObj;
            if (communicator != null)
                communicator.Start();

            Logger.LogDebug("KeyboardPluginWorker.Start: Started");
        }

        public void Stop()
        {
            ClearDataCommObj();
            ClearDataHandler();

            Logger.LogDebug("KeyboardPluginWorker.Stop: Stopped");
        }

        /// <summary>
        /// Every read re-runs the license check through PluginLicenseInfo. If the check fails, any
        /// cached communicator is stopped and detached, and null is returned. When it passes, the
        /// communicator is taken from the configuration once and subscribed to once.
        /// </summary>
        private DataCommunicatorBase DataCommObj
        {
            get
            {
                if (_config != null && _config.PluginLicenseInfo.IsValid)
                {
                    if (_dataCommObj == null)
                    {
                        _dataCommObj = _config.DataCommunicator;
                        _dataCommObj.DataReceived += new EventHandler<VideoOS.Keyboards.KeyboardPluginBase.DataCommunicators.DataReceivedEventArgs>(_dataCommObj_DataReceived);
                    }
                }
                else
                {
                    ClearDataCommObj();
                }
                return _dataCommObj; 
            }
        }

        /// <summary>
        /// Created on the first received data and dropped by Stop, so each run after Start gets a
        /// fresh handler bound to the same configuration.
        /// </summary>
        private DataHandler KeyboardCommandHandler
        {
            get
            {
                if (_handler == null)
                {
                    _handler = new DataHandler(_config);
                    _handler.ActionInvokedCallback += new EventHandler<ActionInvokedCallbackEventArgs>(_handler_ActionInvokedCallback);
                }
                return _handler;
            }
        }


        private DataCommunicatorBase _dataCommObj;
        private KeyboardPluginConfigurationBase _config;
        private DataHandler _handler;

        private void _dataCommObj_DataReceived(object sender, VideoOS.Keyboards.KeyboardPluginBase.DataCommunicators.DataReceivedEventArgs args)
        {
            DataHandler dataHandler = KeyboardCommandHandler;

            if (args != null && 
                dataHandler != null)
                dataHandler.HandleKeyCommand(args.Data);
        }

        private void _handler_ActionInvokedCallback(object sender, ActionInvokedCallbackEventArgs e)
        {
            if (e == null)
                return;

            // Fetching through DataCommObj rechecks the license on every callback, so replies stop
            // once the license becomes invalid.
            DataCommunicatorBase communicator = DataCommObj;

            if (communicator == null)
                return;

            communicator.SendData(e.Message, e.KeyCommand);
        }

        private void Clear()
        {
            ClearDataCommObj();
            ClearDataHandler();
        }

        private void ClearDataCommObj()
        {
            if (_dataCommObj != null)
            {
                _dataCommObj.Stop();
                // Removing a newly created delegate works because delegates compare equal when
                // they share the same target and method.
                _dataCommObj.DataReceived -= new EventHandler<VideoOS.Keyboards.KeyboardPluginBase.DataCommunicators.DataReceivedEventArgs>(_dataCommObj_DataReceived);
                _dataCommObj = null;
            }
        }

        private void ClearDataHandler()
        {
            if (_handler != null)
            {
                _handler.ActionInvokedCallback -= new EventHandler<ActionInvokedCallbackEventArgs>(_handler_ActionInvokedCallback);
                _handler = null;
            }
        }
    }
}
