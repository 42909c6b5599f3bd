// Stand-in for the video client application's actions API (VideoOS.RemoteClient.Application.Actions):
// the members that the keyboard plug-ins call, and the client's own named actions that their
// default key maps use. See README.md, "Stand-ins".
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Resources;
using VideoOS.RemoteClient.Application.Controllers;

namespace VideoOS.RemoteClient.Application.Actions
{
    public interface IActionGroup
    {
        string FullDisplayName { get; }
    }

    public interface IAction
    {
        string FullName { get; }
        string DisplayName { get; }
        IActionGroup Group { get; }
        MethodInfo MethodInfo { get; }
        bool PluginLicenseOk { get; }
    }

    /// <summary>An action that a button of the client can run.</summary>
    public interface IButtonAction : IAction
    {
    }

    /// <summary>An action with a second method, run when its button is released.</summary>
    public interface IDoubleAction : IAction
    {
        MethodInfo MethodInfo2 { get; }
    }

    public abstract class ActionBase : IAction
    {
        protected ControllerManager _controllerManager;
        protected ResourceManager _stringResourceManager;

        public ControllerManager ControllerManager
        {
            get { return _controllerManager; }
            set { _controllerManager = value; }
        }

        public abstract string FullName { get; }
        public abstract string DisplayName { get; }
        public abstract Guid Id { get; }
        public abstract IActionGroup Group { get; }
        public abstract MethodInfo MethodInfo { get; }
        public abstract bool PluginLicenseOk { get; }
        public abstract bool ApiVisible { get; }
    }

    public static class ActionGroupManager
    {
        private class ActionGroup : IActionGroup
        {
            public string FullDisplayName { get; set; }
        }

        private static readonly Dictionary<string, IActionGroup> _groups = new Dictionary<string, IActionGroup>();

        public static IActionGroup KeyboardGroup
        {
            get { return AddGroup("Keyboard"); }
        }

        /// <summary>Returns the group of that name, created when it is new.</summary>
        public static IActionGroup AddGroup(string name)
        {
            lock (_groups)
            {
                if (!_groups.ContainsKey(name))
                {
                    _groups[name] = new ActionGroup { FullDisplayName = name };
                }
                return _groups[name];
            }
        }

        /// <summary>Returns the group of that name, or null when there is none.</summary>
        public static IActionGroup GetGroup(string name)
        {
            lock (_groups)
            {
                IActionGroup group;
                return _groups.TryGetValue(name, out group) ? group : null;
            }
        }
    }

    /// <summary>
    /// All actions of the client by full name: its own named actions and those that plug-ins add.
    /// Invoking an action calls its method with the arguments; parameters left over take their
    /// default values.
    /// </summary>
    public static class ActionsManager
    {
        private static readonly List<IAction> _actions = new List<IAction>(ClientAction.CreateNamedActions());

        /// <summary>Adds the actions whose full name is not known yet and files them in their groups.</summary>
        public static void AddActions(IEnumerable<IAction> actions)
        {
            lock (_actions)
            {
                foreach (IAction action in actions)
                {
                    if (GetAction(action.FullName) == null)
                    {
                        ActionGroupManager.AddGroup(action.Group.FullDisplayName);
                        _actions.Add(action);
                    }
                }
            }
        }

        public static IAction GetAction(string fullName)
        {
            lock (_actions)
            {
                return _actions.Find(a => a.FullName == fullName);
            }
        }

        public static IAction GetAction(Type actionType)
        {
            lock (_actions)
            {
                return _actions.Find(a => a.GetType() == actionType);
            }
        }

        /// <summary>The actions of a type, or only those whose plug-in licence is in order.</summary>
        public static IList GetActions(Type actionType, bool licensedOnly)
        {
            lock (_actions)
            {
                return _actions.FindAll(a => actionType.IsInstanceOfType(a) && (!licensedOnly || a.PluginLicenseOk));
            }
        }

        public static void Invoke(IAction action, object[] args)
        {
            Call(action, action.MethodInfo, args);
        }

        public static void Invoke2(IDoubleAction action, object[] args)
        {
            Call(action, action.MethodInfo2, args);
        }

        private static void Call(IAction action, MethodInfo method, object[] args)
        {
            ParameterInfo[] parameters = method.GetParameters();
            object[] values = new object[parameters.Length];
            for (int i = 0; i < parameters.Length; i++)
            {
                values[i] = i < args.Length ? args[i] : parameters[i].DefaultValue;
            }
            method.Invoke(action, values);
        }
    }

    /// <summary>A named action of the client; running it writes a line to the client log.</summary>
    public class ClientAction : ActionBase, IButtonAction
    {
        private readonly string _group;
        private readonly string _name;

        public ClientAction(string group, string name)
        {
            _group = group;
            _name = name;
        }

        public override string FullName { get { return _group + "." + _name; } }
        public override string DisplayName { get { return _name; } }
        public override Guid Id { get { return Guid.Empty; } }
        public override IActionGroup Group { get { return ActionGroupManager.AddGroup(_group); } }
        public override MethodInfo MethodInfo { get { return GetType().GetMethod("Execute"); } }
        public override bool PluginLicenseOk { get { return true; } }
        public override bool ApiVisible { get { return true; } }

        public void Execute(int number = 0)
        {
            ClientLog.Write(string.Format("Action {0} invoked (number: {1})", FullName, number));
        }

        internal static IEnumerable<IAction> CreateNamedActions()
        {
            foreach (string name in new[] { "PtzIrisUp", "PtzIrisDown", "PtzFocusUp", "PtzFocusDown", "PtzFocusUpStart",
                "PtzFocusDownStart", "PtzFocusStop", "PtzFocusAuto" })
            {
                yield return new ClientAction("Ptz", name);
            }
            for (int aux = 1; aux <= 8; aux++)
            {
                yield return new ClientAction("Ptz", "PtzAux" + aux);
                yield return new ClientAction("Ptz", "PtzAux" + aux + "Off");
            }
            foreach (string name in new[] { "PlayForward", "PlayReverse", "PlayStop", "Next", "Previous", "Begin", "End" })
            {
                yield return new ClientAction("Browse", name);
            }
            foreach (string name in new[] { "ShowLive", "ShowBrowse", "ShowSetup" })
            {
                yield return new ClientAction("Application", name);
            }
            yield return new ClientAction("Views", "MoveViewItemSelectionUp");
            yield return new ClientAction("Views", "MoveViewItemSelectionDown");
            yield return new ClientAction("Camera", "StartRecordingOnSelectedCamera");
            yield return new PtzPresetAction();
        }
    }

    /// <summary>Moves the selected PTZ camera to a preset position given by name.</summary>
    public class PtzPresetAction : ClientAction
    {
        public PtzPresetAction() : base("Ptz", "PtzPresetAction")
        {
        }

        public override MethodInfo MethodInfo { get { return GetType().GetMethod("GoToPreset"); } }

        public void GoToPreset(string presetName)
        {
            ClientLog.Write(string.Format("Action {0} invoked (preset: {1})", FullName, presetName));
        }
    }
}

namespace VideoOS.RemoteClient.Application.Common.Plugin
{
    /// <summary>Marks an action that a plug-in provides.</summary>
    public interface IActionPlugin
    {
    }
}
