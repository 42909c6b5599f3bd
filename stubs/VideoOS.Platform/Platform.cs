// Stand-in for the plug-in SDK of the video client application (VideoOS.Platform): the members
// that the keyboard plug-ins call, written from their callers. See README.md, "Stand-ins".
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using VideoOS.Platform.Admin;
using VideoOS.Platform.Background;
using VideoOS.Platform.Client;
using VideoOS.Platform.Messaging;

namespace VideoOS.Platform
{
    public enum EnvironmentType
    {
        SmartClient
    }

    /// <summary>Identifies the sender or destination of a message.</summary>
    public class FQID
    {
    }

    public class SystemLicense
    {
        /// <summary>Software licence code of the installed system; none is installed here.</summary>
        public string SLC { get { return string.Empty; } }
    }

    /// <summary>Item configuration of the system. This stand-in holds no configured items.</summary>
    public class Configuration
    {
        private static readonly Configuration _instance = new Configuration();

        public static Configuration Instance { get { return _instance; } }

        public object GetItemConfiguration(Guid serverId, Guid kind, Guid itemId)
        {
            return null;
        }
    }

    /// <summary>
    /// Logging and messaging of the client. A posted message reaches, on a pool thread, every
    /// receiver registered with a filter for its id.
    /// </summary>
    public class EnvironmentManager
    {
        private static readonly EnvironmentManager _instance = new EnvironmentManager();
        private readonly List<KeyValuePair<MessageIdFilter, MessageReceiver>> _receivers = new List<KeyValuePair<MessageIdFilter, MessageReceiver>>();
        private readonly SystemLicense _systemLicense = new SystemLicense();

        public static EnvironmentManager Instance { get { return _instance; } }

        public SystemLicense SystemLicense { get { return _systemLicense; } }

        public void Log(bool isError, string loggerName, string message, Exception exception)
        {
            Log(null, isError, loggerName, message, exception);
        }

        public void Log(string className, bool isError, string loggerName, string message, Exception exception)
        {
            Console.WriteLine("{0:HH:mm:ss.fff} {1} [{2}] {3}{4}{5}", DateTime.Now, isError ? "ERROR" : "DEBUG", loggerName,
                className, message, exception == null ? string.Empty : " " + exception.Message);
        }

        public object RegisterReceiver(MessageReceiver receiver, MessageIdFilter filter)
        {
            var registration = new KeyValuePair<MessageIdFilter, MessageReceiver>(filter, receiver);
            lock (_receivers)
            {
                _receivers.Add(registration);
            }
            return registration;
        }

        public void UnRegisterReceiver(object registration)
        {
            lock (_receivers)
            {
                _receivers.Remove((KeyValuePair<MessageIdFilter, MessageReceiver>)registration);
            }
        }

        public void PostMessage(Message message, FQID destination, FQID sender)
        {
            lock (_receivers)
            {
                foreach (var registration in _receivers)
                {
                    if (registration.Key.MessageId == message.MessageId)
                    {
                        MessageReceiver receiver = registration.Value;
                        ThreadPool.QueueUserWorkItem(state => receiver(message, destination, sender));
                    }
                }
            }
        }
    }

    /// <summary>A plug-in as the client loads it: its parts are created in Init.</summary>
    public abstract class PluginDefinition
    {
        public abstract Guid Id { get; }
        public abstract Guid SharedNodeId { get; }
        public abstract string Name { get; }
        public abstract string Manufacturer { get; }
        public abstract string VersionString { get; }
        public abstract Image Icon { get; }
        public abstract List<string> PluginDefinedMessageIds { get; }
        public abstract List<SecurityAction> SecurityActions { get; set; }
        public abstract List<ItemNode> ItemNodes { get; }
        public abstract bool UserControlFillEntirePanel { get; }
        public abstract List<ViewItemPlugin> ViewItemPlugins { get; }
        public abstract List<OptionsDialogPlugin> OptionsDialogPlugins { get; }
        public abstract List<SidePanelPlugin> SidePanelPlugins { get; }
        public abstract List<BackgroundPlugin> BackgroundPlugins { get; }
        public abstract void Init();
        public abstract void Close();
        public abstract System.Windows.Forms.UserControl GenerateUserControl();
    }
}

namespace VideoOS.Platform.Messaging
{
    public delegate object MessageReceiver(Message message, FQID destination, FQID sender);

    public class Message
    {
        public Message(string messageId)
        {
            MessageId = messageId;
        }

        public string MessageId { get; private set; }
    }

    public class MessageIdFilter
    {
        public MessageIdFilter(string messageId)
        {
            MessageId = messageId;
        }

        public string MessageId { get; private set; }
    }
}

namespace VideoOS.Platform.Admin
{
    public class ItemNode
    {
    }

    public class SecurityAction
    {
    }
}

namespace VideoOS.Platform.Background
{
    /// <summary>A part that runs in the background of the client from Init to Close.</summary>
    public abstract class BackgroundPlugin
    {
        public abstract Guid Id { get; }
        public abstract string Name { get; }
        public abstract List<EnvironmentType> TargetEnvironments { get; }
        public abstract void Init();
        public abstract void Close();
    }
}
