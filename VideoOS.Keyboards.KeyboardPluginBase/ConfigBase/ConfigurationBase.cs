/*
 * Holds a keyboard plugin's tunable settings and two string dictionaries keyed by key name, one
 * giving an action's full name and one giving display text, which are updated together under a
 * lock, plus a map from an action to its shifted counterpart. MatchAssignedAction resolves an
 * incoming key command by going from key name to action name to an action through Global. For
 * generic commands it redirects to the key named by the command's number, and after a shift key it
 * redirects through the shift map. Subclasses supply the visible keys, default mappings, speed
 * limits and the communicator. The base class also runs the license check and builds the
 * per-product XML file path.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ConsultancyLicensing;
using VideoOS.Keyboards.KeyboardPluginBase.Actions;
using VideoOS.Keyboards.KeyboardPluginBase.DataCommunicators;
using VideoOS.RemoteClient.Application.Actions;
using VideoOS.Platform;

namespace VideoOS.Keyboards.KeyboardPluginBase.ConfigBase
{
    public abstract class ConfigurationBase : LoggingBase
    {
        public virtual string Copyright { get { return @"Copyright © 2000-2012 Contoso Ltd. All rights reserved"; } }

        #region settings
        /// <summary>
        /// Reset to 1.0 by InitSettings, as is ZoomSensitivity.
        /// </summary>
        public double PanTiltSensitivity { get; set; }
        public double ZoomSensitivity { get; set; }
        public int CommunicationIndex { get; set; }

        public bool FlipTilt { get; set; }

        /// <summary>
        /// Copied by Copy but not touched by InitSettings, so ResetToDefault keeps its current
        /// value.
        /// </summary>
        public bool LoadAsUserPrivate { get; set; }

        /// <summary>
        /// Re-evaluated on every read and only checks that the path from ConfigurationXmlFile
        /// exists; the file is not opened or validated.
        /// </summary>
        public bool ImportedConfigFileExists
        {
            get { return File.Exists(ConfigurationXmlFile); }
        }

        /// <summary>
        /// For a ProductID of "ABC" this gives "ABC_Configuration", which ConfigurationXmlFile
        /// turns into the file name "ABC_Configuration.xml".
        /// </summary>
        public string ConfigurationNameString
        {
            get { return string.Format("{0}_Configuration", ProductID); }
        }
        #endregion

        #region public methods
        /// <summary>
        /// Settings are reset first, which also sets DataCommunicator to null. The key mappings are
        /// then rebuilt from VisibleKeyNames and the subclass defaults.
        /// </summary>
        public virtual void ResetToDefault()
        {
            InitSettings();
            InitKeyActionMappings();
        }

        /// <summary>
        /// CreateInstance supplies a fresh subclass object. The three dictionaries are rebuilt as
        /// new dictionaries, so adding or changing mappings on the copy leaves this instance
        /// untouched. The DataCommunicator reference and the IAction objects inside the shift map
        /// are shared with the original, not duplicated.
        /// </summary>
        public KeyboardPluginConfigurationBase Copy()
        {
            KeyboardPluginConfigurationBase copyConfig;
            copyConfig = CreateInstance();
            copyConfig.FlipTilt = this.FlipTilt;
            copyConfig.PanTiltSensitivity = this.PanTiltSensitivity;
            copyConfig.ZoomSensitivity = this.ZoomSensitivity;
            copyConfig.LoadAsUserPrivate = this.LoadAsUserPrivate;
            copyConfig.CommunicationIndex = this.CommunicationIndex;
            copyConfig.DataCommunicator = this.DataCommunicator;
            copyConfig._keyActionMappings = new Dictionary<string, string>(KeyActionMappings);
            copyConfig._keyActionDisplayTextMappings = new Dictionary<string, string>(KeyActionDisplayTextMappings);
            copyConfig._shiftActionMappings = new Dictionary<IAction, IAction>(ShiftActionMappings);
            return copyConfig;
        }


        protected void InitSettings()
        {
            CommunicationIndex = 0;
            FlipTilt = false;
            PanTiltSensitivity = 1.0D;
            ZoomSensitivity = 1.0D;
            DataCommunicator = null;
        }
        #endregion

        protected abstract string[] VisibleKeyNames { get; }
        protected abstract void FillDefaultKeyActionMappings();
        public abstract DataCommunicatorBase DataCommunicator { get; set; }

        /// <summary>
        /// Every visible key is seeded with an empty action and empty display text so the GUI lists
        /// it, and only then does FillDefaultKeyActionMappings assign defaults. In the reverse
        /// order the seeding loop would overwrite the defaults with empty strings.
        /// </summary>
        protected void InitKeyActionMappings()
        {
            KeyActionMappings.Clear();
            KeyActionDisplayTextMappings.Clear();
            // initialize key action mappings to empty strings to display all visible keys
            string[] keyNames = VisibleKeyNames;
            
            for (int i = 0; i < keyNames.Length; i++)
            {
                // The three-string overload adds keys that are missing, so every visible key ends
                // up present in both dictionaries.
                SetKeyNameActionNameMapping(keyNames[i], string.Empty, string.Empty);
            }
            FillDefaultKeyActionMappings();
        }

        /// <summary>
        /// Unlike InitKeyActionMappings this does not re-seed the visible keys, so afterwards
        /// KeyNames is empty and KeyActionMappingCount is 0 until mappings are set again.
        /// </summary>
        public void ResetKeyActionMappings()
        {
            KeyActionMappings.Clear();
            KeyActionDisplayTextMappings.Clear();
        }

        public int KeyActionMappingCount
        {
            get { return KeyActionMappings.Count; }
        }

        /// <summary>
        /// Returns a snapshot copy of the current key names in dictionary enumeration order; later
        /// mapping changes do not alter the returned array.
        /// </summary>
        public string[] KeyNames
        {
            get {
                List<string> names= new List<string>(KeyActionMappings.Keys);
                return names.ToArray(); 
            }
        }

        /// <summary>
        /// Returns null for a null or unknown command, for an unmapped key, or when any lookup
        /// throws; the exception is logged and swallowed.
        /// </summary>
        public IAction MatchAssignedAction(KeyCommandBase command)
        {
            IAction matchedAction = null;
            if (command != null && !command.IsUnknown)
            {
                try
                {
                    matchedAction = GetActionByKeyName(command.KeyInfo.KeyName);
                    
                    // if it is Generic Command, then look up the action mapped to the number itself
                    if (matchedAction is GenericCommandAction && command.KeyInfo.Number >= 0)
                    {
                        // Example: if the pressed key maps to a GenericCommandAction and the
                        // command carries Number 12, the action assigned to the key named "12" is
                        // used instead, or null if "12" has no assignment. The number is then
                        // cleared to 0 on the command object itself.
                        matchedAction = GetActionByKeyName(command.KeyInfo.Number.ToString());
                        Logger.LogDebug(string.Format("Generic Number: {0} --> Action Name: {1} ", command.KeyInfo.Number, matchedAction != null ? matchedAction.FullName : "Null"));
                        command.KeyInfo.Number = 0;
                    }
                    // Shift redirection applies only when an action was found and the previous
                    // command was a shift. An action with no entry in the shift map comes back
                    // unchanged from ShiftAction.
                    if (matchedAction != null && command.IsPreviousCommandShift)
                    {
                        string matchedActionName = matchedAction.FullName;
                        matchedAction = ShiftAction(matchedAction);
                        Logger.LogDebug(string.Format("Shift: {0} --> {1} ", matchedActionName, matchedAction != null ? matchedAction.FullName : "Null"));
                    }
                }
                catch (Exception e) {LogException("GetMatchedAction", e);} 
            }
            return matchedAction;
        }

        /// <summary>
        /// A missing key and a key seeded with an empty action both yield an empty string, so
        /// GetActionByKeyName treats both as unassigned.
        /// </summary>
        public string GetActionNameByKeyName(string keyName)
        {
            if (!KeyActionMappings.ContainsKey(keyName))
                return string.Empty;

            return KeyActionMappings[keyName];
        }

        /// <summary>
        /// Returns null when the key has no action name; otherwise it returns whatever
        /// Global.GetActionByName resolves for that name.
        /// </summary>
        public IAction GetActionByKeyName(string keyName)
        {
            IAction action = null;
            string actionName = GetActionNameByKeyName(keyName);
            if (!string.IsNullOrEmpty(actionName))
            {
                action = Global.GetActionByName(actionName);
            }
            return action;
        }

        /// <summary>
        /// Follows the same rule as GetActionNameByKeyName: a missing key gives an empty string
        /// rather than null.
        /// </summary>
        public string GetDisplayTextByKeyName(string keyName)
        {
            if (!KeyActionDisplayTextMappings.ContainsKey(keyName))
                return string.Empty;

            return KeyActionDisplayTextMappings[keyName];
        }


        [Obsolete("Use the overload with displayText instead")]
        public void SetKeyNameActionNameMapping(string keyName, string actionName, bool addnonexist)
        {
            SetKeyNameActionNameMapping(keyName, actionName, addnonexist, string.Empty);
        }

        /// <summary>
        /// A null or empty keyName is ignored without logging. An existing key has both its action
        /// name and its display text overwritten. A new key is added to both dictionaries only when
        /// addnonexist is true; otherwise the call is just logged.
        /// </summary>
        public void SetKeyNameActionNameMapping(string keyName, string actionName, bool addnonexist, string displayText)
        {
            if (!string.IsNullOrEmpty(keyName))
            {
                // Both dictionaries are changed inside one lock so that a key present in one is
                // present in the other with matching updates.
                lock (locker)
                {
                    if (KeyActionMappings.ContainsKey(keyName))
                    {
                        KeyActionMappings[keyName] = actionName;
                        KeyActionDisplayTextMappings[keyName] = displayText;
                    }
                    else
                    {
                        if (addnonexist)
                        {
                            KeyActionMappings.Add(keyName, actionName);
                            KeyActionDisplayTextMappings.Add(keyName, displayText);
                        }
                        else
                        {
                            LogDebug("SetKeyNameActionNameMapping", string.Format("SetKeyNameActionNameMapping: Unable to find key name: {0} for action: {1}", keyName, actionName));
                        }
                    }
                }
            }
        }

        [Obsolete("Use the overload with displayText instead")]
        public void SetKeyNameActionNameMapping(string keyName, string actionName)
        {
            SetKeyNameActionNameMapping(keyName, actionName, string.Empty);
        }

        /// <summary>
        /// This overload adds the key when it is missing, which is what InitKeyActionMappings
        /// relies on for seeding.
        /// </summary>
        public void SetKeyNameActionNameMapping(string keyName, string actionName, string displayText)
        {
            SetKeyNameActionNameMapping(keyName, actionName, true, displayText);
        }

        [Obsolete("Use the overload with displayText instead")]
        public void SetKeyNameActionNameMapping(string keyName, IAction action)
        {
            SetKeyNameActionNameMapping(keyName, action, string.Empty);
        }

        public void SetKeyNameActionNameMapping(string keyName, IAction action, string displayText)
        {
            if (!string.IsNullOrEmpty(keyName))
            {
                //setting action to empty will keep the key mapping but will show the key on GUI for setting up 
                SetKeyNameActionNameMapping(keyName, action != null ? action.FullName : string.Empty, displayText);
            }
        }

        /// <summary>
        /// Created on first access, so subclasses and callers never see a null dictionary.
        /// </summary>
        protected Dictionary<string, string> KeyActionMappings
        {
            get
            {
                if (_keyActionMappings == null)
                {
                    _keyActionMappings = new Dictionary<string, string>();
                }
                return _keyActionMappings;
            }
        }

        protected Dictionary<string, string> KeyActionDisplayTextMappings
        {
            get
            {
                if (_keyActionDisplayTextMappings == null)
                {
                    _keyActionDisplayTextMappings = new Dictionary<string, string>();
                }
                return _keyActionDisplayTextMappings;
            }
        }

        /// <summary>
        /// The lookup uses the dictionary's default equality on the IAction instance. A null
        /// action, or one without a shift entry, is returned as is.
        /// </summary>
        protected IAction ShiftAction(IAction action)
        {
            if (action == null)
                return action;
            if (!ShiftActionMappings.ContainsKey(action))
                return action;

            return ShiftActionMappings[action];
            
        }

        /// <summary>
        /// Clearing the field makes the ShiftActionMappings getter create an empty dictionary, so
        /// calling this again does not hit a duplicate-key exception from Add. Afterwards only the
        /// AuxOn to AuxOff pair is registered here.
        /// </summary>
        protected virtual void SetShiftActionMappings()
        {
            _shiftActionMappings = null;
            SetShiftActionMapping(typeof(AuxOnAction), typeof(AuxOffAction));
        }


        /// <summary>
        /// The pair is looked up by action name. If either name does not resolve, the pair is
        /// skipped silently; a first action that is already mapped makes Add throw.
        /// </summary>
        protected void SetShiftActionMapping(string actionName1, string actionName2)
        {
            IAction a1, a2;
            a1 = Global.GetActionByName(actionName1);
            a2 = Global.GetActionByName(actionName2);
            if (a1 != null && a2 != null)
            {
                ShiftActionMappings.Add(a1, a2);
            }
        }

        /// <summary>
        /// This is the type-based counterpart, resolving through ActionsManager, with the same
        /// skip-on-null and duplicate-key behaviour.
        /// </summary>
        protected void SetShiftActionMapping(Type actionType1, Type actionType2)
        {
            IAction a1, a2;
            a1 = ActionsManager.GetAction(actionType1);
            a2 = ActionsManager.GetAction(actionType2);
            if (a1 != null && a2 != null)
            {
                ShiftActionMappings.Add(a1, a2);
            }
        }

        private Dictionary<IAction, IAction> ShiftActionMappings
        {
            get
            {
                if (_shiftActionMappings == null)
                {
                    _shiftActionMappings = new Dictionary<IAction, IAction>();
                }
                return _shiftActionMappings;
            }
        }

        /// <summary>
        /// Each read runs a full license check, including the SLC lookup and the logging, because
        /// nothing is cached; callers reading it repeatedly repeat that work.
        /// </summary>
        public LicenseInformation PluginLicenseInfo
        {
            get
            {
                LicenseInformation licInfo;
                IsLicenseOk(this.ProductID, out licInfo);
                return licInfo;
            }
        }

        /// <summary>
        /// The static cache is shared by every instance. It is refetched whenever it is still
        /// empty, so a system that reports no addresses is queried again on each read.
        /// </summary>
        public static string[] MacAddresses
        {
            get
            {
                if (_macs.Length < 1)
                {
                    _macs = ConsultancyLicensing.ConsultancyLicensing.GetSystemMACAddresses().ToArray();
                }
                return _macs;
            }
        }

        /// <summary>
        /// Built as the common application data folder, then two fixed subfolders, then
        /// ConfigurationNameString plus ".xml".
        /// </summary>
        public string ConfigurationXmlFile
        {
            get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Contoso", "SCKeyboardPlugins", string.Format("{0}.xml",ConfigurationNameString)); }
        }

        #region private helper methods
        /// <summary>
        /// Returns the system license SLC only when the item configuration lookup returns an item
        /// and the SLC is non-empty. Any other case, or any exception along the way, gives null.
        /// </summary>
        private string GetSLC()
        {
            string tempSlc = null;
            Guid itemKindLicenseinformationUuid = new Guid("E145597A-ECAF-40A1-99E6-14BB9D45A09E");
	        Guid sLC_TAG = new Guid("E125597A-ECAF-40A1-99E6-24BB9D45A09E");

	        try
	        {
		        if( Configuration.Instance.GetItemConfiguration(itemKindLicenseinformationUuid, itemKindLicenseinformationUuid, sLC_TAG) != null )
		        {
			        if( EnvironmentManager.Instance.SystemLicense.SLC != "" )
			        {
                        tempSlc = EnvironmentManager.Instance.SystemLicense.SLC;
				        return tempSlc;
			        } 
		        } 
	        }
	        catch(Exception) {}

	        return null;
        }

        /// <summary>
        /// Passes ConfigPath, the product ID and the SLC to CheckLicense and logs a failure
        /// together with its error text. licenseInfo is filled whether the check passes or fails.
        /// </summary>
        private bool IsLicenseOk(string productID, out LicenseInformation licenseInfo)
        {
            bool isLicenseOk = false;
            int licNum = 0;
            string licensee,licenseErrorStr;
            DateTime expirationDateTime = DateTime.MinValue;
            string slc = GetSLC();
            licenseErrorStr = string.Empty;
            isLicenseOk = ConsultancyLicensing.ConsultancyLicensing.CheckLicense(ConfigPath, productID, slc, null,
                                                    out licNum, out licensee, out expirationDateTime, out licenseErrorStr);
            if (!isLicenseOk)
            {
                LogDebug("IsLicenseOk",string.Format("License check performed by {1} failed due to {0}", licenseErrorStr, KeyboardName));
            }
            else
            {
                // Example: with the expiry 10.7 days away, TotalDays is 10.7, which is at most 14,
                // so a warning naming 10 days is logged after truncation by the int cast.
                TimeSpan ts = (expirationDateTime - DateTime.Now);
                if (ts.TotalDays <= 14d)
                {
                    LogDebug("IsLicenseOk", string.Format("{1} warns: License to expire in {0} days",
                                                   (int)ts.TotalDays, KeyboardName));
                }
            }

            // The result records the values CheckLicense wrote to its out parameters, plus the
            // directory and SLC that were used.
            licenseInfo = new LicenseInformation()
            {
                IsValid = isLicenseOk,
                ProductID = productID,
                ExpirationDate = expirationDateTime,
                LicenseNum = licNum,
                Licensee = licensee,
                LicenseFileDir = ConfigPath,
                SLC = slc,
                ErrorDescription = licenseErrorStr
            };

            return isLicenseOk;
        }
        #endregion

        #region static variables
        /// <summary>
        /// Starts empty so that the first MacAddresses read triggers the lookup.
        /// </summary>
        private static string[] _macs = new string[0];
        public abstract int MaxPanSpeed { get; }
        public abstract int MaxTiltSpeed { get; }
        public abstract int MaxZoomSpeed { get; }
        public abstract int MaxPlaySpeed { get; }
        public abstract int MaxNorPlaySpeed { get; }
        public abstract int MaxShutterSpeed { get; }
        public abstract string ConfigPath { get; }
        public abstract string Version { get; }
        public abstract string ProductID { get; }
        public abstract string KeyboardName { get; }

        #endregion

        #region Helper methods

        /// <summary>
        /// Guards only the writes in SetKeyNameActionNameMapping.
        /// </summary>
        private object locker = new object();

        private Dictionary<string, string> _keyActionMappings;
        private Dictionary<string, string> _keyActionDisplayTextMappings;
        private Dictionary<IAction, IAction> _shiftActionMappings;

        /// <summary>
        /// Used by Copy to obtain a new instance of the concrete configuration type.
        /// </summary>
        public abstract KeyboardPluginConfigurationBase CreateInstance();

        #endregion
    }
}
