/*
 * Keeps process-wide, lazily built caches of actions for the keyboard plugin. One cache maps
 * action full names to the plugin's own keyboard actions. The other maps each action group's
 * display name to its actions, combining the host's button actions with the plugin group. Public
 * properties trigger the lazy build on first read, and Init clears the group cache so it is
 * rebuilt on the next read. Lookups by name try the host's action manager first and fall back to
 * the plugin dictionary.
 */
using System;
using System.Collections.Generic;
using VideoOS.RemoteClient.Application.Actions;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.Keyboards.KeyboardPluginBase.Actions;


namespace VideoOS.Keyboards.KeyboardPluginBase
{
    public static class Global
    {
        /// <summary>
        /// Filled as a side effect of building ActionGroupsActionList; holds every group name, the
        /// plugin group included, sorted with an empty string at index 0.
        /// </summary>
        private static List<string> _allActionGroups = null;
        /// <summary>
        /// List containing all the keyboard/joystick action groups.
        /// </summary>
        public static List<string> AllActionGroups
        {
            get
            {
                // Reading ActionGroupsActionList here runs the lazy build, which assigns the
                // backing field, so the getter must touch it before returning the field.
                if (ActionGroupsActionList.Count < 1)
                    _allActionGroups = new List<string>();
                return _allActionGroups;
            }
        }

        /// <summary>
        /// Like _allActionGroups, but holds only the host's button-action groups, without the
        /// plugin group.
        /// </summary>
        private static List<string> _allGenericActionGroups = null;
        /// <summary>
        /// List containing all the generic keyboard/joystick action groups.
        /// </summary>
        public static List<string> AllGenericActionGroups
        {
            get
            {
                if (ActionGroupsActionList.Count < 1)
                    _allGenericActionGroups = new List<string>();
                return _allGenericActionGroups;
            }
        }

        /// <summary>
        /// List containing all the keyboard/joystick actions.
        /// </summary>
        public static List<IAction> KeyboardActions
        {
            get
            {
                // A new list is built from the dictionary values on each read, so callers can
                // change it without touching the cache.
                return new List<IAction>(KeyboardActionsDictionary.Values);
            }
        }

        /// <summary>
        /// Returns list of actions for an action group.
        /// </summary>
        /// <param name="actionGroup">name of the action group.</param>
        /// <returns></returns>
        public static List<IAction> GetGroupActions(string actionGroup)
        {
            // Returns the cached list itself, so changes a caller makes to it show up in later
            // calls; null, empty or unknown group names get a fresh empty list.
            if (!string.IsNullOrEmpty(actionGroup) && ActionGroupsActionList.ContainsKey(actionGroup))
                return ActionGroupsActionList[actionGroup];
            return new List<IAction>();
        }

        /// <summary>
        /// Returns action with specified full name.
        /// </summary>
        /// <param name="actionName"></param>
        /// <returns></returns>
        public static IAction GetActionByName(string actionName)
        {
            IAction action = null;
            if (!string.IsNullOrEmpty(actionName))
            {
                // Host actions take precedence: the plugin dictionary is consulted only when the
                // action manager returns null, and a null or empty name returns null without any
                // lookup.
                action = ActionsManager.GetAction(actionName);
                if (action == null && KeyboardActionsDictionary.ContainsKey(actionName))
                    action = KeyboardActionsDictionary[actionName];
            }
            return action;
        }

        /// <summary>
        /// Shared mutable state that starts at -1; any code can read or write these public fields.
        /// </summary>
        public static int SelectedCameraNr = -1;
        public static int SelectedViewNr = -1;

        private static Dictionary<string, List<IAction>> ActionGroupsActionList
        {
            get
            {
                // Built once and reused until Init sets _categories back to null.
                if (_categories == null)
                {
                    _categories = new Dictionary<string, List<IAction>>();
                    _allActionGroups = new List<string>();
                    _allGenericActionGroups = new List<string>();
                    // The host's button actions are grouped by their group's full display name, in
                    // the order the manager returns them.
                    System.Collections.IList actions = ActionsManager.GetActions(typeof(IButtonAction), true);
                    foreach (IAction action in actions)
                    {
                        if (!_categories.ContainsKey(action.Group.FullDisplayName))
                        {
                            _allGenericActionGroups.Add(action.Group.FullDisplayName);
                            List<IAction> actionList = new List<IAction>();
                            //add an empty action
                            actionList.Insert(0, Actions.EmptyAction.Instance);
                            _categories[action.Group.FullDisplayName] = actionList;
                        }
                        _categories[action.Group.FullDisplayName].Add(action);
                    }
                    // add the keyboardplugin actions
                    string topCat = ActionGroupManager.GetGroup(Constants.KeyboardActionGroupName).FullDisplayName;

                    // The plugin group gets the keyboard actions without a leading empty action;
                    // Dictionary.Add throws if a host group already uses the same display name.
                    _categories.Add(topCat, new List<IAction>(KeyboardActionsDictionary.Values));
                    // Example: host groups B and A plus plugin group K give AllActionGroups of
                    // empty, A, B, K and AllGenericActionGroups of empty, A, B.
                    _allActionGroups = new List<string>(_categories.Keys);
                    _allActionGroups.Sort();
                    _allGenericActionGroups.Sort();
                    _allActionGroups.Insert(0, string.Empty);
                    _allGenericActionGroups.Insert(0, string.Empty);
                }
                return _categories;
            }
        }
        private static Dictionary<string, List<IAction>> _categories = null;

        private static Dictionary<string, IAction> KeyboardActionsDictionary
        {
            get
            {
                if (_keyboardActionList == null)
                {
                    _keyboardActionList = new Dictionary<string, IAction>();
                    AddActionToList(_keyboardActionList, new GenericCommandAction());
                    AddActionToList(_keyboardActionList, new KeyboardPtzAction());
                    AddActionToList(_keyboardActionList, new AuxOnAction());
                    AddActionToList(_keyboardActionList, new AuxOffAction());
                    AddActionToList(_keyboardActionList, new PtzShuttleHoldAction());
                    AddActionToList(_keyboardActionList, new GotoPresetAction());
                    AddActionToList(_keyboardActionList, new SelectCameraAction());
                    AddActionToList(_keyboardActionList, new SelectNextCameraAction());
                    AddActionToList(_keyboardActionList, new SelectPreviousCameraAction());
                    AddActionToList(_keyboardActionList, new SelectMonitorAction());
                    AddActionToList(_keyboardActionList, new SelectNextMonitorAction());
                    AddActionToList(_keyboardActionList, new SelectPreviousMonitorAction());
                    AddActionToList(_keyboardActionList, new VcrPlayStopAction());
                    AddActionToList(_keyboardActionList, new VcrForwardAction());
                    AddActionToList(_keyboardActionList, new VcrReverseAction());
                    // AddActionToList skips any action whose FullName is already a key, so these
                    // second instances add entries only if their FullName differs from the first
                    // ones.
                    AddActionToList(_keyboardActionList, new SelectNextCameraAction());
                    AddActionToList(_keyboardActionList, new SelectPreviousCameraAction());
                    AddActionToList(_keyboardActionList, new SelectMonitorAction());
                    AddActionToList(_keyboardActionList, new SelectNextMonitorAction());
                    AddActionToList(_keyboardActionList, new SelectPreviousMonitorAction());
                }
                return _keyboardActionList;
            }
        }
        private static Dictionary<string, IAction> _keyboardActionList = null;

        private static void AddActionToList(Dictionary<string, IAction> list, IAction action)
        {
            // A null dictionary or action is ignored, and the first action added under a given
            // FullName is the one kept.
            if (list != null && action != null)
                if (!list.ContainsKey(action.FullName))
                    list.Add(action.FullName, action);
        }

        public static ControllerManager ControllerManager { get; private set; }
        // Initialize the Global objects
        public static void Init(ControllerManager controllerManager)
        {
            ControllerManager = controllerManager;
            // Clearing _categories forces the group cache to be rebuilt from the host's current
            // actions on next access; the keyboard action dictionary is not cleared and keeps its
            // instances.
            _categories = null;
            // Reading KeyboardActions builds the keyboard action dictionary now rather than on
            // first use; the returned copy is discarded.
            List<IAction> actions = KeyboardActions;
        }

        /// <summary>
        /// Gets the action full name via its type.
        /// </summary>
        /// <param name="type">type of the action.</param>
        /// <returns></returns>
        public static string GetActionFullName(Type type)
        {
            // Example: a type named GotoPresetAction gives KeyboardPluginActions.GotoPresetAction.
            return (string.Format("{0}.{1}", Constants.KeyboardActionGroupName, type.Name));
        }
    }
}
