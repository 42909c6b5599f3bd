/*
 * Maps message strings from the keyboard to key commands. A table of key names and regular
 * expressions is built on first use. GetKeyCommand tries the patterns until one matches, takes its
 * first group as the key's number text and decides from the text whether the key is down. The PTZ
 * key is the exception: its text is taken apart into joystick speeds by a recursive parser. Keys
 * registered as visible are offered to the Options dialog, while PTZ is registered hidden.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using VideoOS.Keyboards.KeyboardPluginBase;

namespace VideoOS.Keyboards.PelcoKBD300APlugin.KeyboardSpec
{
    /// <summary>
    /// The class to handle mapping key code from device to action
    /// </summary>
    public static class KeyDetector
    {
        /// <summary>
        /// Key will be visible in Options dialog
        /// </summary>
        public static string[] VisibleKeyNames
        {
            get
            {
                // Each read copies the visible-name keys into a new array, so callers cannot
                // change the table; the read also builds the table if needed.
                List<string> visibleKeyNames = new List<string>(VisibleKeyNameList.Keys);
                return visibleKeyNames.ToArray();
            }
        }

        private static Dictionary<string, Regex> _keyNamePatternPairs;
        private static Dictionary<string, string> _visibleKeyNames;

        /// <summary>
        /// Gets all possible keys.
        /// </summary>
        /// <value>The key name pattern pairs.</value>
        private static Dictionary<string, Regex> KeyNamePatternPairs
        {
            get
            {
                // FillKeystructs builds both tables at once, so whichever getter runs first fills
                // both.
                if (_keyNamePatternPairs == null)
                {
                    FillKeystructs();
                }
                return _keyNamePatternPairs;
            }
        }

        /// <summary>
        /// Gets the visible name pattern pairs. The key will be visible in Options dialog
        /// </summary>
        /// <value>The visible name list.</value>
        private static Dictionary<string, string> VisibleKeyNameList
        {
            get
            {
                if (_visibleKeyNames == null)
                {
                    FillKeystructs();
                }
                return _visibleKeyNames;
            }
        }

        /// <summary>
        /// Gets the key command.
        /// </summary>
        /// <param name="input">The input.</param>
        /// <returns></returns>
        public static KeyCommandBase GetKeyCommand(string input)
        {
            KeyCommandBase keyCommand = null;
            if (!string.IsNullOrEmpty(input))
            {
                try
                {
                    int number = 0;

                    string keyname = GetMatchedKeyName(input, out number);
                    if (!string.IsNullOrEmpty(keyname))
                    {
                        // PTZ text becomes joystick speeds instead of a key with a number.
                        if (keyname == KeyCodes.PTZ.ToString())
                        {
                            JoystickInformation joystickInformation = GetJoystickInformation(input);
                            keyCommand = new KeyCommandBase(joystickInformation);
                        }
                        else
                        {
                            // AUXOFF always counts as pressed. Any other key is pressed unless the
                            // text holds the off indicator or the letter B; e.g. 19B gives F1
                            // released.
                            bool ifkeydown = (keyname == KeyCodes.AUXOFF.ToString() || (!input.Contains(Constants.OffIndicator.ToString()) && !input.Contains("B")));
                            KeyInformation keyinfo = new KeyInformation(keyname, number, ifkeydown);
                            keyCommand = new KeyCommandBase(keyinfo);
                        }
                    }
                }
                catch (System.Exception ex)
                {
                    // A parse error is logged and null returned, the same result as text that
                    // matches no pattern.
                    Logger.LogException("Failed to parse data " + input, ex);
                }
            }
            return keyCommand;
        }

        /// <summary>
        /// Gets the name of the match key.
        /// </summary>
        /// <param name="input">The Input.</param>
        /// <param name="number">The Number.</param>
        /// <returns></returns>
        private static string GetMatchedKeyName(string input, out int number)
        {
            // Patterns are tried in the table's enumeration order and the first match wins. This
            // matters where patterns overlap: 3A fits both AUXON and AUXOFF.
            number = 0;
            foreach (string keyName in KeyNamePatternPairs.Keys)
            {
                Regex regex = KeyNamePatternPairs[keyName];
                if (regex != null)
                {
                    Match match = regex.Match(input);
                    if (match.Success)
                    {
                        // Every pattern in the table has a group, so the number comes from group
                        // 1. A repeated group keeps only its last capture, e.g. AUXON on 23A
                        // yields the text 3, and a group that took part in no capture yields an
                        // empty string.
                        if (match.Groups.Count > 1)
                        {
                            number = KeyboardPluginBase.Util.ConvertStringToInt(match.Groups[1].Value);
                        }
                        return keyName;
                    }
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Gets the joystick information.
        /// </summary>
        /// <param name="input">The input.</param>
        /// <returns></returns>
        private static JoystickInformation GetJoystickInformation(string input)
        {
            double panSpeed = 0;
            double panSpeedMax = 0;

            double tiltSpeed = 0;
            double tiltSpeedMax = 0;

            double zoomSpeed = 0;
            double zoomSpeedMax = 0;

            Dictionary<string, int> navigationDic = new Dictionary<string, int>();

            GetPTZDic(input, ref navigationDic);
            foreach (string k in navigationDic.Keys)
            {
                int v = navigationDic[k];

                // Names feed the constructor arguments in the order L, R, U, D, T, W. T and W
                // ignore their value and take Constants.MaxZoomSpeed. Any other name, such as s or
                // a run of several letters, leaves the speeds at zero.
                switch (k)
                {
                    case "L":
                        panSpeed = v;
                        break;
                    case "R":
                        panSpeedMax = v;
                        break;
                    case "U":
                        tiltSpeed = v;
                        break;
                    case "D":
                        tiltSpeedMax = v;
                        break;
                    case "T":
                        zoomSpeed = Constants.MaxZoomSpeed;
                        break;
                    case "W":
                        zoomSpeedMax = Constants.MaxZoomSpeed;
                        break;
                    default:
                        break;
                }
            }
            return new JoystickInformation(panSpeed, panSpeedMax, tiltSpeed, tiltSpeedMax, zoomSpeed, zoomSpeedMax);
        }

        private static void GetPTZDic(string input, ref Dictionary<string, int> dic)
        {
            if (!string.IsNullOrEmpty(input))
            {
                // The PTZ pattern must match the whole remaining text. Each pass records only the
                // last number-and-name pair, because named groups inside a repeated group keep
                // their last capture.
                Regex regex = KeyNamePatternPairs[KeyCodes.PTZ.ToString()];
                if (regex != null)
                {
                    Match match = regex.Match(input);
                    if (match.Success)
                    {
                        string name = match.Groups["name"].Value;
                        string number = match.Groups["num"].Value;
                        // Pairs are read from the end backwards and a name already present is
                        // skipped, so the later pair in the text wins.
                        if (!dic.ContainsKey(name))
                        {
                            int num = 0;
                            // An empty number fails TryParse and becomes 0, and d becomes
                            // Constants.MaxPanSpeed.
                            if (number == Constants.OffIndicator.ToString())
                            {
                                num = 0;
                            }
                            else if (number == "d")
                            {
                                num = Constants.MaxPanSpeed;
                            }
                            else
                            {
                                int.TryParse(number, out num);
                            }
                            dic.Add(name, num);
                        }
                        // Replace removes every occurrence of the pair, so the text shrinks and
                        // the recursion ends when it is empty or no longer matches; e.g. 5L3L
                        // records L=3, leaves 5L, skips the second L, then stops on empty text.
                        input = input.Replace(number + name, string.Empty);
                        GetPTZDic(input, ref dic);
                    }
                }
            }
        }

        /// <summary>
        /// Fills the keystructs.
        /// </summary>
        private static void FillKeystructs()
        {
            _keyNamePatternPairs = new Dictionary<string, Regex>();
            _visibleKeyNames = new Dictionary<string, string>();
            // The format puts the key's digits before the A or B, giving ^([0-9]*)9[A|B]$ for F1,
            // so 19A is F1 with number text 1.
            AddNewKeystruct(KeyCodes.F1, string.Format("^([0-9]*){0}[A|B]$", "9"));
            AddNewKeystruct(KeyCodes.F2, string.Format("^([0-9]*){0}[A|B]$", "10"));
            AddNewKeystruct(KeyCodes.F3, string.Format("^([0-9]*){0}[A|B]$", "11"));
            AddNewKeystruct(KeyCodes.AUXON, "^([1-8]{1})*A$");
            AddNewKeystruct(KeyCodes.AUXOFF, "^([1-8]{1})*[~A|B]$");
            AddNewKeystruct(KeyCodes.SHIFT_F1, "^([0-9]*)y$");
            AddNewKeystruct(KeyCodes.SHIFT_F2, "^([0-9]*)i$");
            AddNewKeystruct(KeyCodes.SHIFT_F3, "^([0-9]*)u$");
            AddNewKeystruct(KeyCodes.SHIFT_AUXON, "^([1-8]{1})*o$");
            AddNewKeystruct(KeyCodes.SHIFT_AUXOFF, "^([1-8]{1})*x$");
            AddNewKeystruct(KeyCodes.MON,"^([0-9]*)M$");
            AddNewKeystruct(KeyCodes.CAM, "^([0-9]*)#$");
            AddNewKeystruct(KeyCodes.ACK, "^([0-9]+)I$");
            AddNewKeystruct(KeyCodes.PREV, @"^([0-9]*)\-$");
            AddNewKeystruct(KeyCodes.FORWARD, "^([0-9]*)q$");
            AddNewKeystruct(KeyCodes.NEXT, @"^([0-9]*)\+$");
            AddNewKeystruct(KeyCodes.REVERSE, "^([0-9]*)b$");
            AddNewKeystruct(KeyCodes.HOLD, "^([0-9]*)e$");
            AddNewKeystruct(KeyCodes.PATTERN, "^([0-9]*)p$");
            AddNewKeystruct(KeyCodes.PRESET, @"^([0-9]*)\\$");
            AddNewKeystruct(KeyCodes.SET_PRESET, @"^([0-9]*)\^$");
            AddNewKeystruct(KeyCodes.CLEAR_PRESET, @"^([0-9]*)\$$");
            AddNewKeystruct(KeyCodes.MACRO, "^([0-9]*)S$");
            AddNewKeystruct(KeyCodes.NEAR, "^([0-9]*)[~]*N$");
            AddNewKeystruct(KeyCodes.FAR, "^([0-9]*)[~]*F$");
            AddNewKeystruct(KeyCodes.OPEN, "^([0-9]*)[~]*O$");
            AddNewKeystruct(KeyCodes.CLOSE, "^([0-9]*)[~]*C$");
            // PTZ is the only key added hidden, so it never appears in VisibleKeyNames. Its named
            // groups num and name are read by GetPTZDic.
            AddNewKeystruct(KeyCodes.PTZ, "^((?<num>[0-9]*|[~d]*)(?<name>[LRUDTWs]+))+$", false);

        }

        /// <summary>
        /// Adds the new keystruct.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="pattern">The pattern.</param>
        private static void AddNewKeystruct(KeyCodes key, string pattern)
        {
            AddNewKeystruct(key, pattern, true);
        }

        /// <summary>
        /// Adds the new keystruct.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="pattern">The pattern.</param>
        private static void AddNewKeystruct(KeyCodes key, string pattern, bool visible)
        {
            string keyName = key.ToString();
            // A name registered twice keeps its first pattern and ignores the later one. Because
            // the Regex is built here, a malformed pattern throws while the table is being filled.
            if (!_keyNamePatternPairs.ContainsKey(keyName))
            {
                _keyNamePatternPairs.Add(keyName, new Regex(pattern));
                if (visible && !_visibleKeyNames.ContainsKey(keyName))
                {
                    _visibleKeyNames.Add(keyName, keyName);

                }
            }
        }
    }
}
