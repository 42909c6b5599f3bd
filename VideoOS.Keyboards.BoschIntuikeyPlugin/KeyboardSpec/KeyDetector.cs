/*
 * Translates single-byte key codes from the keyboard into KeyInformation entries and lists the key
 * names that can be shown for mapping. A dictionary built on first use maps each registered byte
 * to a KeyInformation holding a KeyCodes name; for digit bytes it holds the GenericNumber name
 * plus the digit value. Bytes missing from the table resolve to the entry registered for NULLKEY.
 * Init fills the table and the visible-name list in one pass, and both public members trigger it
 * when their collection is still null.
 */
using System.Collections.Generic;
using VideoOS.Keyboards.KeyboardPluginBase;

namespace VideoOS.Keyboards.BoschIntuikeyPlugin.KeyboardSpec
{
    public static class KeyDetector
    {
        #region Const fields
        
        /// <summary>
        /// Registered under KeyCodes.Unknown and hidden from the visible names; GetMatchedKeyInfo
        /// returns its entry for every byte that has no registration of its own.
        /// </summary>
        private const byte NULLKEY = 0x00;

        private const byte LEFTSOFTKEY1 = 0x01;
        private const byte LEFTSOFTKEY2 = 0x02;
        private const byte LEFTSOFTKEY3 = 0x03;
        private const byte LEFTSOFTKEY4 = 0x04;
        private const byte LEFTSOFTKEY5 = 0x05;
        private const byte LEFTSOFTKEY6 = 0x06;
        private const byte LEFTSOFTKEY7 = 0x07;

        private const byte RIGHTSOFTKEY1 = 0x08;
        private const byte RIGHTSOFTKEY2 = 0x09;
        private const byte RIGHTSOFTKEY3 = 0x0A;
        private const byte RIGHTSOFTKEY4 = 0x0B;
        private const byte RIGHTSOFTKEY5 = 0x0C;
        private const byte RIGHTSOFTKEY6 = 0x0D;
        private const byte RIGHTSOFTKEY7 = 0x0E;
        

        private const byte MONITORKEY = 0x20;
        private const byte PRODUCTKEY = 0x21;
        private const byte CLEARKEY = 0x22;
        private const byte IRISAKEY = 0x23;
        private const byte IRISBKEY = 0x24;
        private const byte ACKKEY = 0x25;
        private const byte ENTERKEY = 0x26;
        private const byte SHOTKEY = 0x27;
        private const byte FOCUSAKEY = 0x28;
        private const byte FOCUSBKEY = 0x29;

        private const byte NUMBERKEY0 = 0x30;
        private const byte NUMBERKEY1 = 0x31;
        private const byte NUMBERKEY2 = 0x32;
        private const byte NUMBERKEY3 = 0x33;
        private const byte NUMBERKEY4 = 0x34;
        private const byte NUMBERKEY5 = 0x35;
        private const byte NUMBERKEY6 = 0x36;
        private const byte NUMBERKEY7 = 0x37;
        private const byte NUMBERKEY8 = 0x38;
        private const byte NUMBERKEY9 = 0x39;

        private const byte SPECIALKEY1 = 0x80;
        private const byte SPECIALKEY2 = 0x81;
        private const byte SPECIALKEY3 = 0x82;
        #endregion

        /// <summary>
        /// Receives only names registered with visible set to true, so the Unknown entry and the
        /// ten digit keys never appear here.
        /// </summary>
        private static List<string> _visibleKeyNames;
        /// <summary>
        /// A null value means Init has not run yet; both public members check it before reading.
        /// </summary>
        private static Dictionary<byte, KeyInformation> _keyCodesTable = null;
        public static KeyInformation GetMatchedKeyInfo(byte input)
        {
            if (_keyCodesTable == null)
            {
                Init();
            }

            if (_keyCodesTable.ContainsKey(input))
            {
                return _keyCodesTable[input];
            }

            // For example, a byte of 0x80 has no entry in the table, so the caller gets the
            // Unknown entry instead of a KeyNotFoundException.
            return _keyCodesTable[NULLKEY];
        }

        public static string[] VisibleKeyNames
        {
            get
            {
                if (_visibleKeyNames == null)
                    Init();

                // ToArray gives the caller a separate array, so changes to it do not reach the
                // internal list.
                if (_visibleKeyNames.Count <= 0)
                    return new string[0];

                return _visibleKeyNames.ToArray();
            }
        }

        private static void AddNewKeystruct(byte key, KeyCodes code)
        {
            AddNewKeystruct(key, code, true);
        }
        /// <summary>
        /// The first registration of a byte wins: a later call with the same byte is ignored and
        /// does not add its name to the visible list either.
        /// </summary>
        private static void AddNewKeystruct(byte key, KeyCodes code, bool visible)
        {
            string name = code.ToString();
            if (!_keyCodesTable.ContainsKey(key))
            {
                _keyCodesTable.Add(key, new KeyInformation(name));
                if (visible)
                    _visibleKeyNames.Add(name);
            }
        }

        /// <summary>
        /// All ten digit keys share the GenericNumber name and differ only by num; they are never
        /// added to the visible names.
        /// </summary>
        private static void AddNewKeystruct(byte key, int num)
        {
            string name = KeyCodes.GenericNumber.ToString();
            if (!_keyCodesTable.ContainsKey(key))
            {
                _keyCodesTable.Add(key, new KeyInformation(name, num));
            }
        }

        private static void Init()
        {
            // Both collections are replaced, and NULLKEY is registered first so the fallback
            // lookup in GetMatchedKeyInfo always finds an entry.
            _keyCodesTable = new Dictionary<byte, KeyInformation>();
            _visibleKeyNames = new List<string>();
            AddNewKeystruct(NULLKEY, KeyCodes.Unknown, false);
            AddNewKeystruct(LEFTSOFTKEY1, KeyCodes.LEFTSOFTKEY1);
            AddNewKeystruct(LEFTSOFTKEY2, KeyCodes.LEFTSOFTKEY2);
            AddNewKeystruct(LEFTSOFTKEY3, KeyCodes.LEFTSOFTKEY3);
            AddNewKeystruct(LEFTSOFTKEY4, KeyCodes.LEFTSOFTKEY4);
            AddNewKeystruct(LEFTSOFTKEY5, KeyCodes.LEFTSOFTKEY5);
            AddNewKeystruct(LEFTSOFTKEY6, KeyCodes.LEFTSOFTKEY6);
            AddNewKeystruct(LEFTSOFTKEY7, KeyCodes.LEFTSOFTKEY7);
            AddNewKeystruct(RIGHTSOFTKEY1, KeyCodes.RIGHTSOFTKEY1);
            AddNewKeystruct(RIGHTSOFTKEY2, KeyCodes.RIGHTSOFTKEY2);
            AddNewKeystruct(RIGHTSOFTKEY3,KeyCodes.RIGHTSOFTKEY3);
            AddNewKeystruct(RIGHTSOFTKEY4,KeyCodes.RIGHTSOFTKEY4);
            AddNewKeystruct(RIGHTSOFTKEY5,KeyCodes.RIGHTSOFTKEY5);
            AddNewKeystruct(RIGHTSOFTKEY6,KeyCodes.RIGHTSOFTKEY6);
            AddNewKeystruct(RIGHTSOFTKEY7,KeyCodes.RIGHTSOFTKEY7);

            AddNewKeystruct(MONITORKEY, KeyCodes.MON);

            AddNewKeystruct(IRISAKEY, KeyCodes.IRIS_PLUS);
            AddNewKeystruct(IRISBKEY, KeyCodes.IRIS_MINUS);
            AddNewKeystruct(ACKKEY, KeyCodes.ACK);
            AddNewKeystruct(CLEARKEY, KeyCodes.CLR);
            AddNewKeystruct(ENTERKEY, KeyCodes.ENTER);
            AddNewKeystruct(SHOTKEY, KeyCodes.SHOT);
            AddNewKeystruct(FOCUSAKEY, KeyCodes.FOCUS_PLUS);
            AddNewKeystruct(FOCUSBKEY, KeyCodes.FOCUS_MINUS);
            // For example, byte 0x35 (NUMBERKEY5) is stored as GenericNumber with the value 5.
            AddNewKeystruct(NUMBERKEY0, 0);
            AddNewKeystruct(NUMBERKEY1, 1);
            AddNewKeystruct(NUMBERKEY2, 2);
            AddNewKeystruct(NUMBERKEY3, 3);
            AddNewKeystruct(NUMBERKEY4, 4);
            AddNewKeystruct(NUMBERKEY5, 5);
            AddNewKeystruct(NUMBERKEY6, 6);
            AddNewKeystruct(NUMBERKEY7, 7);
            AddNewKeystruct(NUMBERKEY8, 8);
            AddNewKeystruct(NUMBERKEY9, 9);
        }
    }
}
