/*
 * Runs a keyboard plugin's worker in the background of the Smart Client, creating the worker
 * lazily from the definition's configuration. Init starts the worker and subscribes to the
 * definition's PropertiesUpdated message. When that message arrives, the plugin stops the worker,
 * clears the cached configuration, waits, and starts a new worker, which reloads the
 * configuration. Close unsubscribes and stops the worker.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using VideoOS.Keyboards.KeyboardPluginBase.ConfigBase;
using VideoOS.Platform;
using VideoOS.Platform.Background;
using VideoOS.Platform.Client;
using VideoOS.Platform.Messaging;

namespace VideoOS.Keyboards.KeyboardPluginBase.PluginBase
{
    public abstract class KeyboardBackgroundPluginBase : BackgroundPlugin
    {
        private IKeyboardPluginDefinition _pluginDefinition;
        private KeyboardPluginWorker _pluginWorker;
        private object _messageObject = null;
        private Guid _id;

        public KeyboardBackgroundPluginBase(Guid id, IKeyboardPluginDefinition pluginDefinition)
        {
            _pluginDefinition = pluginDefinition;
            _id = id;
        }

        #region Abstract background plugin overrides
        public override Guid Id
        {
            get { return _id; }
        }

        public override List<EnvironmentType> TargetEnvironments
        {
            // A new list is returned on each read, and only the Smart Client environment is
            // targeted.
            get { return new List<VideoOS.Platform.EnvironmentType>() { EnvironmentType.SmartClient }; }
        }

        public override string Name
        {
            get { return _pluginDefinition.KeyboardName + " BackgroundPlugin"; }
        }

        public override void Init()
        {
            Start();
        }

        public override void Close()
        {
            Stop();
        }
        #endregion

        protected void Start()
        {
            var w = PluginWorker;
            if (w != null)
            {
                w.Start();
            }
            // Registering after the worker has started means a configuration change can only
            // restart a worker that already exists.
            RegisterEvents();
        }

        protected void Stop()
        {
            // Uses the field, not the PluginWorker property, so stopping never creates a worker
            // just to stop it.
            UnregisterEvents();
            if (_pluginWorker != null)
            {
                _pluginWorker.Stop();
                _pluginWorker = null;
                // Clearing the cached configuration forces the next PluginWorker read to load
                // fresh settings through the definition.
                _pluginDefinition.PluginConfig = null;
            }
        }

        protected KeyboardPluginWorker PluginWorker
        {
            get
            {
                if (_pluginWorker == null)
                {
                    // The worker is built from PluginConfig, which loads from stored properties
                    // when the definition has no cached configuration.
                    _pluginWorker = new KeyboardPluginWorker(_pluginDefinition.PluginConfig);
                }

                return _pluginWorker;
            }
            set
            {
                _pluginWorker = value;
            }
        }

        private void RegisterEvents()
        {
            // The returned handle is kept so UnregisterEvents can remove exactly this receiver.
            _messageObject = EnvironmentManager.Instance.RegisterReceiver(PropertyChangedReceiver, new MessageIdFilter(_pluginDefinition.PropertiesUpdatedMessageId));
        }

        private void UnregisterEvents()
        {
            if (_messageObject != null)
            {
                EnvironmentManager.Instance.UnRegisterReceiver(_messageObject);
                _messageObject = null;
            }
        }

        private object PropertyChangedReceiver(Message message, FQID sender, FQID related)
        {
            // The message content and sender are ignored; any PropertiesUpdated message triggers a
            // full restart.
            ResetConfiguration();
            return null;
        }

        private void ResetConfiguration()
        {
            Logger.LogDebug("ResetConfiguration...");

            Stop();
            // We need to wait a little, since Stop() / Start() will eventually result in Start() occurring prior
            // to the old worker actually stopped, which means we get an error.
            Thread.Sleep(2000);
            Start();
        }
    }
}
