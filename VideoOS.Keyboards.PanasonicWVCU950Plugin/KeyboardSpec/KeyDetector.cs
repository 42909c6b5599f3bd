/*
 * Turns raw input from the keyboard into key names. On first use, FillKeystructs builds one
 * regular expression per registered KeyCodes member from the format patterns in Constants and
 * records which names are visible. GetMatchedKeyName then tests input against each stored pattern
 * and returns the first key name that matches. VisibleKeyNames gives the names the configuration
 * reports as visible, which leaves out the joystick, product code, shift and number entries. Both
 * tables are static and shared by every caller.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using VideoOS.Keyboards.KeyboardPluginBase;
using VideoOS.Keyboards.KeyboardPluginBase.Actions;

namespace VideoOS.Keyboards.PanasonicWVCU950Plugin.KeyboardSpec
{
	public class KeyDetector
	{
		#region MEMBERS
		/// <summary>
		/// Key names registered with visible set, in registration order; filled together with the
		/// pattern table.
		/// </summary>
		static List<string> _visibleKeyNames;
		/// <summary>
		/// Maps each key name, the KeyCodes member's ToString, to its compiled pattern.
		/// </summary>
		static Dictionary<string, Regex> _keyNamePatternPairs;
		#endregion

		#region PROPERTY
		public static string[] VisibleKeyNames
		{
			get
			{
				if (_visibleKeyNames == null) { FillKeystructs(); }
				// An empty list yields a new empty array; otherwise a fresh copy is returned, so
				// callers can't change the stored list.
				if (_visibleKeyNames.Count <= 0) { return new string[0]; }
				return _visibleKeyNames.ToArray();
			}
		}
		#endregion

		public static string GetMatchedKeyName(string input)
		{
			// The pattern table is built lazily on the first lookup.
			if (_keyNamePatternPairs == null) { FillKeystructs(); }
			
			// The first key whose pattern matches anywhere in the input wins, so where patterns
			// overlap, the dictionary's enumeration order decides; Match is not anchored unless
			// the pattern itself is.
			foreach(string keyName in _keyNamePatternPairs.Keys)
			{
				try
				{
					Regex pattern = _keyNamePatternPairs[keyName];
					if(pattern != null && pattern.Match(input).Success)
					{
						return keyName;
					}
				}
				catch (Exception e)
				{
					// A failing match, such as the ArgumentNullException Regex throws for null
					// input, is logged and the next key is tried; with null input every key fails
					// this way and the result is empty.
					Logger.LogException("KeyDetector", "GetMatchedKeyName", e);
				}
			}
			// Empty string when no pattern matches.
			return string.Empty;
		}

		#region FILLKEYSTRUCTS
		private static void FillKeystructs()
		{
			// Both tables are created together, so a second call keeps the existing entries and
			// AddNewKeystruct skips names already present.
			if (_keyNamePatternPairs == null)
			{
				_keyNamePatternPairs = new Dictionary<string, Regex>();
				_visibleKeyNames = new List<string>();
			}

			//// INPUT == PushSwitchIndicator + keyCode + OnIndicator
			//// INPUT == PushSwitchIndicator + keyCode + OffIndicator

			// KEYPAD SWITCH
			AddNewKeystruct(KeyCodes.MON, string.Format(Constants.PushSwitchPattern, Constants.PushSwitchIndicator));
			// Each keypad key formats the push switch pattern with its own character; all keypad
			// keys registered through the two-argument overload are visible.
			AddNewKeystruct(KeyCodes.CAM, string.Format(Constants.PushSwitchPattern, 'B'));
			AddNewKeystruct(KeyCodes.RECORDER, string.Format(Constants.PushSwitchPattern, 'C'));
			AddNewKeystruct(KeyCodes.PRESET, string.Format(Constants.PushSwitchPattern, 'D'));
			AddNewKeystruct(KeyCodes.CAMPOSI, string.Format(Constants.PushSwitchPattern, 'E'));
			AddNewKeystruct(KeyCodes.HISTORY, string.Format(Constants.PushSwitchPattern, 'F'));
			AddNewKeystruct(KeyCodes.MINUS, string.Format(Constants.PushSwitchPattern, 'G'));
			AddNewKeystruct(KeyCodes.PLUS, string.Format(Constants.PushSwitchPattern, 'H'));
			AddNewKeystruct(KeyCodes.HOLD, string.Format(Constants.PushSwitchPattern, 'I'));
			AddNewKeystruct(KeyCodes.STOP, string.Format(Constants.PushSwitchPattern, 'J'));
			AddNewKeystruct(KeyCodes.PLAY, string.Format(Constants.PushSwitchPattern, 'K'));
			AddNewKeystruct(KeyCodes.REC, string.Format(Constants.PushSwitchPattern, 'L'));
			AddNewKeystruct(KeyCodes.CLEAR, string.Format(Constants.PushSwitchPattern, 'N'));
			AddNewKeystruct(KeyCodes.WIPER, string.Format(Constants.PushSwitchPattern, 'O'));
			AddNewKeystruct(KeyCodes.DEFON, string.Format(Constants.PushSwitchPattern, 'P'));
			AddNewKeystruct(KeyCodes.MONLOCK, string.Format(Constants.PushSwitchPattern, 'Q'));
			AddNewKeystruct(KeyCodes.AUX1ON, string.Format(Constants.PushSwitchPattern, 'R'));
			AddNewKeystruct(KeyCodes.AUX2ON, string.Format(Constants.PushSwitchPattern, 'S'));
			AddNewKeystruct(KeyCodes.SEARCH, string.Format(Constants.PushSwitchPattern, 'T'));
			AddNewKeystruct(KeyCodes.MULTISCREEN, string.Format(Constants.PushSwitchPattern, 'U'));
			AddNewKeystruct(KeyCodes.ELZOOM, string.Format(Constants.PushSwitchPattern, 'V'));
			AddNewKeystruct(KeyCodes.GOTOLAST, string.Format(Constants.PushSwitchPattern, 'Z'));
			AddNewKeystruct(KeyCodes.MARK, string.Format(Constants.PushSwitchPattern, 'W'));
			AddNewKeystruct(KeyCodes.SEQPAUSE, string.Format(Constants.PushSwitchPattern, 'X'));
			AddNewKeystruct(KeyCodes.TOURSEQ, string.Format(Constants.PushSwitchPattern, 'Y'));
			AddNewKeystruct(KeyCodes.OSD, string.Format(Constants.PushSwitchPattern, 'a'));
			AddNewKeystruct(KeyCodes.ALMRECALL, string.Format(Constants.PushSwitchPattern, 'b'));
			AddNewKeystruct(KeyCodes.CAMFUNC, string.Format(Constants.PushSwitchPattern, 'c'));
			AddNewKeystruct(KeyCodes.ALARM, string.Format(Constants.PushSwitchPattern, 'd'));
			AddNewKeystruct(KeyCodes.ACK, string.Format(Constants.PushSwitchPattern, 'e'));
			AddNewKeystruct(KeyCodes.ALMRESET, string.Format(Constants.PushSwitchPattern, 'f'));
			AddNewKeystruct(KeyCodes.LCDAdjust, string.Format(Constants.PushSwitchPattern, 'g'));
			AddNewKeystruct(KeyCodes.MENU, string.Format(Constants.PushSwitchPattern, 'h'));
			AddNewKeystruct(KeyCodes.F1, string.Format(Constants.PushSwitchPattern, 'i'));
			AddNewKeystruct(KeyCodes.F2, string.Format(Constants.PushSwitchPattern, 'j'));
			AddNewKeystruct(KeyCodes.F3, string.Format(Constants.PushSwitchPattern, 'k'));
			AddNewKeystruct(KeyCodes.F4, string.Format(Constants.PushSwitchPattern, 'l'));
			AddNewKeystruct(KeyCodes.EXIT, string.Format(Constants.PushSwitchPattern, 'm'));
			AddNewKeystruct(KeyCodes.ENTER, string.Format(Constants.PushSwitchPattern, 'n'));
			AddNewKeystruct(KeyCodes.AUTOFOCUS, string.Format(Constants.PushSwitchPattern, 'o'));
			AddNewKeystruct(KeyCodes.CLOSE, string.Format(Constants.PushSwitchPattern, 'p'));
			AddNewKeystruct(KeyCodes.OPEN, string.Format(Constants.PushSwitchPattern, 'q'));
			AddNewKeystruct(KeyCodes.NEAR, string.Format(Constants.PushSwitchPattern, 'r'));
			AddNewKeystruct(KeyCodes.FAR, string.Format(Constants.PushSwitchPattern, 's'));
			AddNewKeystruct(KeyCodes.A, string.Format(Constants.PushSwitchPattern, 't'));
			AddNewKeystruct(KeyCodes.B, string.Format(Constants.PushSwitchPattern, 'u'));

			// JOYSTICK
			AddNewKeystruct(KeyCodes.PTZ, Constants.JoystickPattern, false);

            // Ping
            AddNewKeystruct(KeyCodes.PRODUCTCODE, Constants.ProductCode, false);

            //// Use this key for shortcuts
            AddNewKeystruct(KeyCodes.SHIFT, string.Format(Constants.PushSwitchPattern, 'M'), false);
			// GenericNumber uses its own NumberPattern and, like the joystick, product code and
			// SHIFT entries above, stays hidden.
			AddNewKeystruct(KeyCodes.GenericNumber, Constants.NumberPattern, false);

			// JOGSHUTTLE
			AddNewKeystruct(KeyCodes.SHUTTLE_FORWARD, string.Format(Constants.JogShuttlePattern, "00", "[1-6]{1}"));
			// Forward and reverse accept any single digit from 1 to 6 in the second slot of the
			// jog shuttle pattern, while plus, minus and stop need "00" there.
			AddNewKeystruct(KeyCodes.SHUTTLE_REVERSE, string.Format(Constants.JogShuttlePattern, "01", "[1-6]{1}"));
			AddNewKeystruct(KeyCodes.SHUTTLE_PLUS, string.Format(Constants.JogShuttlePattern, "1", "00"));
			AddNewKeystruct(KeyCodes.SHUTTLE_MINUS, string.Format(Constants.JogShuttlePattern, "2", "00"));
			AddNewKeystruct(KeyCodes.SHUTTLE_STOP, string.Format(Constants.JogShuttlePattern, "0", "00"));
		}

		/// <summary>
		/// Registers a key as visible.
		/// </summary>
		private static void AddNewKeystruct(KeyCodes key, string pattern)
		{
			AddNewKeystruct(key, pattern, true);
		}

		private static void AddNewKeystruct(KeyCodes key, string pattern, bool visible)
		{
			string keyName = key.ToString();
            // A name already present keeps its first pattern and visibility; any later
            // registration of it is ignored.
            if (!_keyNamePatternPairs.ContainsKey(keyName))
            {
                // The pattern is compiled once here and reused for every lookup.
                Regex regexPattern = new Regex(pattern);

                _keyNamePatternPairs.Add(keyName, regexPattern);

                if (visible)
                {
                    _visibleKeyNames.Add(keyName);
                }
            }
		}
		#endregion
	}
}
