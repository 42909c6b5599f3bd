/*
 * Turns ASCII text from a serial port into key commands. Each chunk is appended to a buffer, and
 * every complete message the valid-data pattern finds is passed to KeyDetector and raised through
 * OnDataReceived. The buffer is then cut after the last match, so a partial message waits for the
 * next chunk.
 */
using System;
using System.Text;
using System.Text.RegularExpressions;
using VideoOS.Keyboards.KeyboardPluginBase;
using VideoOS.Keyboards.KeyboardPluginBase.ConfigBase;
using VideoOS.Keyboards.KeyboardPluginBase.DataCommunicators;

namespace VideoOS.Keyboards.PelcoKBD300APlugin.KeyboardSpec
{
    public class DataCommunicator : SerialPortDataCommunicator
    {
        /// <summary>
        /// Built from the Constants defaults on first read and reused afterwards.
        /// </summary>
        private SettingsBase _settingsBase;
        private object _locker = new object();
        private string _data = string.Empty;

        public DataCommunicator(KeyboardPluginConfigurationBase config)
            : base(config, Encoding.ASCII)
        {

        }

        public override SettingsBase DataCommunicatorSettings
        {
            get
            {
                if (_settingsBase == null)
                {
                    _settingsBase = new SerialCommunicationSettings(Constants.DEFAULT_PORTNAME, Constants.DEFAULT_BAUDRATE, Constants.DEFAULT_PARITY,
                        Constants.DEFAULT_DATABITS, Constants.DEFAULT_STOPBITS, Constants.DEFAULT_HANDSHAKE);
                }
                return _settingsBase;
            }
        }

        protected override void HandleRawData(object received)
        {
            // A non-string payload becomes null, and appending null adds nothing.
            string readString = received as string;
            AppendData(readString);
            try
            {
                ProcessData();
            }
            catch (Exception ex)
            {
                // The exception is logged, not rethrown, so it does not leave HandleRawData.
                Logger.LogException("PelcoKBD300ADataCommunication.ProcessData: Failed to ProcessData.", ex);
            }
        }

        private void AppendData(string input)
        {
            lock (_locker)
            {
                _data = _data + input;
            }
        }

        private void ProcessData()
        {
            if (!string.IsNullOrEmpty(_data))
            {
                int endPosition = -1;
                MatchCollection matches = Regex.Matches(_data, Constants.ValidDataPattern);
                foreach (Match match in matches)
                {
                    string validData = match.Groups[1].Value;
                    Logger.LogDebug(string.Format("PelcoKBD300ADataCommunication.ParseData: Raw message: {0}", validData));
                    KeyCommandBase keyCommand = KeyDetector.GetKeyCommand(validData);
                    if (keyCommand != null)
                    {
                        OnDataReceived(keyCommand);
                    }
                    // Only the end of the last match counts, so unmatched text before or between
                    // matches is dropped too; e.g. if the last match in a 15-character buffer ends
                    // at index 12, the last 3 characters stay.
                    endPosition = match.Index + match.Length;
                }
                // With no match the buffer is kept whole and keeps growing until a message
                // completes.
                if (endPosition > -1)
                {
                    _data = _data.Substring(endPosition);
                }
            }
        }
    }
}
