/*
 * Matches key names against the names of the T8310 key codes, each stored with a regex anchored at
 * both ends. GetMatchedKeyName returns the registered name that equals the input, or an empty
 * string. VisibleKeyNames lists the names offered for mapping. Both static collections are filled
 * lazily, without a lock, on the first use of either public member.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using VideoOS.Keyboards.KeyboardPluginBase;

namespace VideoOS.Keyboards.AxisT8310Plugin.KeyboardSpec
{
	/// <summary>
	/// Static key detector
	/// </summary>
	public class KeyDetector
	{
        static private List<string> _visibleKeyNames;
	    static private Dictionary<string, Regex> _keyNamePatternPairs;

	    public static string[] VisibleKeyNames
        {
            get
            {
                if (_visibleKeyNames == null)
                {
                    FillKeystructs(); 
                }
                // Each read returns a new array, so callers cannot change the cached list.
                return (_visibleKeyNames.Count > 0) ? _visibleKeyNames.ToArray() : new string[] { };
            }
        }

        /// <summary>
        /// The collections are created only when the dictionary is null, and AddNewKeystruct skips
        /// names already present, so a repeated call adds nothing. GenericNumber is registered but
        /// hidden, so it can be matched but is not offered for mapping.
        /// </summary>
        static private void FillKeystructs()
        {
            if (_keyNamePatternPairs == null)
            {
                _keyNamePatternPairs = new Dictionary<string, Regex>();
                _visibleKeyNames = new List<string>();
            }
            AddNewKeystruct(T8310KeyCodes.GenericNumber, false);
            AddNewKeystruct(T8310KeyCodes.KEYPAD_F1);
            AddNewKeystruct(T8310KeyCodes.KEYPAD_F2);
            AddNewKeystruct(T8310KeyCodes.KEYPAD_F3);
            AddNewKeystruct(T8310KeyCodes.KEYPAD_F4);
            AddNewKeystruct(T8310KeyCodes.KEYPAD_F5);
            AddNewKeystruct(T8310KeyCodes.KEYPAD_VIEW);
            AddNewKeystruct(T8310KeyCodes.KEYPAD_CAMERA);
            AddNewKeystruct(T8310KeyCodes.KEYPAD_PRESET);
            AddNewKeystruct(T8310KeyCodes.KEYPAD_TIME);
            AddNewKeystruct(T8310KeyCodes.KEYPAD_ALARM);
            AddNewKeystruct(T8310KeyCodes.KEYPAD_TAB);
            AddNewKeystruct(T8310KeyCodes.KEYPAD_ALT);
			
			AddNewKeystruct(T8310KeyCodes.JOGDIAL_L);
			AddNewKeystruct(T8310KeyCodes.JOGDIAL_BOOKMARK);
			AddNewKeystruct(T8310KeyCodes.JOGDIAL_PREVIOUS);
			AddNewKeystruct(T8310KeyCodes.JOGDIAL_PLAY_PAUSE);
			AddNewKeystruct(T8310KeyCodes.JOGDIAL_NEXT);
			AddNewKeystruct(T8310KeyCodes.JOGDIAL_R);
			AddNewKeystruct(T8310KeyCodes.JOGDIAL_SHUTTLE_FORWARD);
			AddNewKeystruct(T8310KeyCodes.JOGDIAL_SHUTTLE_REVERSE);
			AddNewKeystruct(T8310KeyCodes.JOGDIAL_SHUTTLE_STOP);
			AddNewKeystruct(T8310KeyCodes.JOGDIAL_JOG_PLUS);
			AddNewKeystruct(T8310KeyCodes.JOGDIAL_JOG_MINUS);
        }

	    public static string GetMatchedKeyName(string input)
	    {
            if (_keyNamePatternPairs == null)
            {
                FillKeystructs();     
            }
            // Every pattern is a distinct enum name anchored at both ends, so at most one can
            // match, and the dictionary's enumeration order does not change the result.
            foreach (var keyname in _keyNamePatternPairs.Keys)
            {
                try
                {
                   var rg = _keyNamePatternPairs[keyname];

                    // A null input makes Match throw. That exception is caught and logged once per
                    // key, and the method returns an empty string.
                    if (rg != null && rg.Match(input).Success)
                    {
                        return keyname;
                    }
                }
                catch (Exception ex)
                {
                    Logger.LogException("KeyDetector", "GetMatchedKeyName", ex);
                }
            }
	        return string.Empty;
	    }

        static private void AddNewKeystruct(T8310KeyCodes key)
        {
            AddNewKeystruct(key, true);
        }

        static private void AddNewKeystruct(T8310KeyCodes key, bool visible)
        {
			var name = key.ToString();
            if (!_keyNamePatternPairs.ContainsKey(name))
            {
                // The anchors require the whole input to equal the name; for example, KEYPAD_F1
                // does not match inside KEYPAD_F10.
                _keyNamePatternPairs.Add(name, new Regex("^" + name + "$"));
                if (visible)
                {
                    _visibleKeyNames.Add(name);
                }
            }
        }
	}
}
