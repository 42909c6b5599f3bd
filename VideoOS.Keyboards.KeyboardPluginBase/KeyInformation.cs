/*
 * Value type describing one key: its name, a number and an on flag that defaults to true.
 */
namespace VideoOS.Keyboards.KeyboardPluginBase
{
    public struct KeyInformation
    {
        public string KeyName;
        public double Number;
        public bool IsOn;

        public KeyInformation(string keyName):this(keyName, 0, true)
        {
        }

        public KeyInformation(string keyName, int number)
            : this(keyName, number, true)
        {
        }

        public KeyInformation(string keyName, int number, bool isOn)
        {
            Number = number;
            KeyName = keyName;
            IsOn = isOn;
        }

        /// <summary>
        /// Clears only Number; KeyName and IsOn keep their values.
        /// </summary>
        public void Reset()
        {
            Number = 0;
        }

        public bool IsValid
        {
            get
            {
                return !string.IsNullOrEmpty(KeyName);
            }
        }

        public string DisplayName
        {
            get
            {
                // A number of zero or less is omitted but the separating space stays; e.g. 3 and
                // F1 give "3 F1", while 0 gives " F1".
                return string.Format("{0} {1}", (Number > 0 ? Number.ToString() : string.Empty), KeyName);
            }
        }

        #region ToString
        public override string ToString()
        {
            return string.Format("KeyInformation(KeyName: {0}; Number: {1}; IsOn: {2};)", KeyName, Number, IsOn);
        }
        #endregion
    }
}
