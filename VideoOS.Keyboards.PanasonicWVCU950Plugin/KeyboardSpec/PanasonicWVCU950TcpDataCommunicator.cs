/*
 * TCP counterpart of the serial communicator. It has the same parsing, display formatting, buzzer
 * on connect and 15-second heartbeat; only the transport and the default settings differ.
 */
using VideoOS.Keyboards.KeyboardPluginBase;
using VideoOS.Keyboards.KeyboardPluginBase.ConfigBase;
using VideoOS.Keyboards.KeyboardPluginBase.DataCommunicators;

namespace VideoOS.Keyboards.PanasonicWVCU950Plugin.KeyboardSpec
{
	public class PanasonicWVCU950TcpDataCommunicator
        : TcpDataCommunicator
	{
		PanasonicWVCU950RawDataParser _rawDataHandler;
		SettingsBase _settingsBase;

		public PanasonicWVCU950TcpDataCommunicator(KeyboardPluginConfigurationBase config)
			: base(config)
		{
			_rawDataHandler = new PanasonicWVCU950RawDataParser(this);
		}

        public override void SendData(string msg, KeyCommandBase command)
        {
            string displayStr = KeyboardDataDisplayMessageFormatter.FormatToDisplayMessage(msg, command);
            SendData(displayStr);
        }

		protected override int HeartbeatIntervalInSeconds
		{
			get { return 15; }
		}

        protected override void OnConnectionStateChanged(int code)
        {
            if (code == ConnectionState.Connected)
            {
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

		protected override void HandleRawData(object received)
		{
			try
			{
				string inputStr = received as string;

				// Input that is not a string, or is empty, is ignored. Parser exceptions are
				// logged rather than passed on.
				if(inputStr != null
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

		public override SettingsBase DataCommunicatorSettings
		{
			get 
			{
				if (_settingsBase == null)
				{
                    // Created on first access with the default port 7001, then reused.
                    _settingsBase = new TcpCommunicationSettings(Constants.DEFAULT_PORTNUMBER);
				}
				return _settingsBase;
			}
		}
	}
}
