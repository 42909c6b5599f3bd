/*
 * Serial-port link to the keyboard. Received ASCII text goes to a parser, which reports key
 * commands back through this communicator, and outgoing messages are turned into display frames.
 * On connecting it sounds the buzzer and shows "Connected", and the same display is sent as the
 * heartbeat at the 15-second interval it reports.
 */
using System.Text;
using VideoOS.Keyboards.KeyboardPluginBase;
using VideoOS.Keyboards.KeyboardPluginBase.ConfigBase;
using VideoOS.Keyboards.KeyboardPluginBase.DataCommunicators;

namespace VideoOS.Keyboards.PanasonicWVCU950Plugin.KeyboardSpec
{
	public class PanasonicWVCU950SerialPortDataCommunicator
        : SerialPortDataCommunicator
	{
		PanasonicWVCU950RawDataParser _rawDataHandler;
		SettingsBase _settingsBase;

		public PanasonicWVCU950SerialPortDataCommunicator(KeyboardPluginConfigurationBase config)
			: base(config, Encoding.ASCII)
		{
			_rawDataHandler = new PanasonicWVCU950RawDataParser(this);
		}

		protected override void HandleRawData(object received)
		{
			try
			{
				string inputStr = received as string;

				// Input that is not a string, or is empty, is ignored. Parser exceptions are
				// logged rather than passed on.
				if (inputStr != null
					&& inputStr.Length > 0)
				{
					_rawDataHandler.HandleData(inputStr);
				}
			}
			catch(System.Exception ex)
			{
				LogException("HandleRawData: ", ex);
			}
		}

		protected override int HeartbeatIntervalInSeconds
		{
			get { return 15; }
		}

        protected override void OnConnectionStateChanged(int code)
        {
            if (code == ConnectionState.Connected)
            {
                // The buzzer frame and then the "Connected" display are sent before the base
                // handler hears of the change.
                string buzzer = KeyboardDataDisplayMessageFormatter.FormatToBuzzerMessage();
                SendData(buzzer);

                SendHeart();
            }

            base.OnConnectionStateChanged(code);
        }

        protected override void SendHeart()
        {
            string displayStr = KeyboardDataDisplayMessageFormatter.FormatToDisplayMessage("Connected", null);
            SendData(displayStr);
        }

		public override SettingsBase DataCommunicatorSettings
		{
			get 
			{
				// Created on first access with the default serial parameters, then reused.
				if (_settingsBase == null)
				{
					_settingsBase = new SerialCommunicationSettings(Constants.DEFAULT_PORTNAME,
													   Constants.DEFAULT_BAUDRATE,
													   Constants.DEFAULT_PARITY,
													   Constants.DEFAULT_DATABITS,
													   Constants.DEFAULT_STOPBITS,
													   Constants.DEFAULT_HANDSHAKE);
				}
				return _settingsBase;
			}
		}

        public override void SendData(string msg, KeyCommandBase command)
        {
            // Formats the message and the key state into frames, then sends them through the
            // single-string SendData.
            string displayStr = KeyboardDataDisplayMessageFormatter.FormatToDisplayMessage(msg, command);
            SendData(displayStr);
        }
	}
}
