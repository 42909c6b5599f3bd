/*
 * Turns the text stream from either communicator into key commands. Incoming chunks are added to a
 * shared buffer. Every complete frame between the start and end characters is parsed and handed to
 * the owning communicator's OnDataReceived. Anything after the last frame is kept for the next
 * chunk. A frame becomes joystick information when the detected key is PTZ, a key press for other
 * keys, and null for the product-code reply.
 */
using System;
using System.Text.RegularExpressions;
using VideoOS.Keyboards.KeyboardPluginBase;
using VideoOS.Keyboards.KeyboardPluginBase.DataCommunicators;

namespace VideoOS.Keyboards.PanasonicWVCU950Plugin.KeyboardSpec
{
	public class PanasonicWVCU950RawDataParser
	{
		#region MEMBERS
		private DataCommunicatorBase _dataCommunicator;
		private string _data = string.Empty;
		private object _locker = new object();
		#endregion

		#region CONSTRUCTOR
		public PanasonicWVCU950RawDataParser(DataCommunicatorBase dataCommunicator)
		{
			_dataCommunicator = dataCommunicator;
		}
		#endregion

		public void HandleData(string data)
		{
			AppendData(data);
			lock (_locker)
			{
				ProcessData();
			}
		}

		private void AppendData(string input)
		{
			lock (_locker)
			{
				_data += input;
			}
		}

		private void ProcessData()
		{
			if (!string.IsNullOrEmpty(_data))
			{
				int lastMatchIndex = -1;
				// The pattern is non-greedy, so each match spans a single frame; group 1 holds the
				// text between the markers.
				foreach (Match match in Regex.Matches(_data, Constants.ValidDataPattern))
				{
					string rawStr = match.Groups[1].Value;

                    KeyCommandBase parsedKeyCommand = ParseData(rawStr);

					// This is called even when parsing yields null, for example for the
					// product-code reply or an unrecognised key.
					_dataCommunicator.OnDataReceived(parsedKeyCommand);
					lastMatchIndex = match.Index + match.Length;
				}

				if (lastMatchIndex > -1)
				{
					// Drops everything up to the end of the last frame, including stray text
					// before frames. A partial frame at the tail survives, so it can be completed
					// by later data. When no frame is complete, the whole buffer is kept.
					_data = _data.Substring(lastMatchIndex);
				}
				else
				{
					Logger.LogDebug(string.Format(
						"PanasonicWVCU950DataHandler.ProcessData: Unable to parse data: {0}",
						_data));
				}
			}
		}

		private KeyCommandBase ParseData(string rawStr)
		{
			KeyCommandBase result = null;
			if (!string.IsNullOrEmpty(rawStr))
			{
				try
				{
					string keyName = KeyDetector.GetMatchedKeyName(rawStr); 
					if (!string.IsNullOrEmpty(keyName))
					{
						if (keyName == KeyCodes.PTZ.ToString())
						{
							JoystickInformation joystickInfo = GetJoystickInformation(rawStr);
							result = new KeyCommandBase(joystickInfo);
						}
                        else if (keyName.ToUpper() != KeyCodes.PRODUCTCODE.ToString().ToUpper())
						{
							int number = GetNumber(rawStr);
							// Only a push switch ending in the off indicator counts as released.
							// For example, "A3-" gives number 3 and off, while joystick and
							// jog-shuttle frames always count as on.
							bool isOn = !(rawStr[0] == Constants.PushSwitchIndicator
								&& rawStr.EndsWith(Constants.OffIndicator.ToString()));

							KeyInformation keyInfo = new KeyInformation(keyName, number, isOn);
							result = new KeyCommandBase(keyInfo);
						}
					}
				}
				catch (Exception ex)
				{
					Logger.LogException("PanasonicWVCU950DataHandler",
						"ParseData: Failed to parse raw data: " + rawStr,
						ex);
				}
			}
			return result;
		}

		#region GET Value
		private int GetNumber(string input)
		{
			int result = 0;
			if (!string.IsNullOrEmpty(input))
			{
				// Any other leading character, the joystick indicator included, leaves the number
				// at 0.
				switch (input[0])
				{
					case Constants.PushSwitchIndicator:
						if (input.Length > 1)
						{
							result = Util.ConvertStringToInt(input[1].ToString());
						}
						break;
					case Constants.JogShuttleIndicator:
						// jog shuttle
						if (input.Length > 3)
						{
							// Index 3 comes after C and the two on/off digits, so it holds the
							// shuttle speed digit.
							result = Util.ConvertStringToInt(input[3].ToString());
						}
						break;
				}
			}
			return result;
		}
    
		/// <summary>
		/// input = JoystickIndicator + keyCode + Stickdirection(6) + Tiltdirection(6) + Clockwise(1)
		/// </summary>
        private JoystickInformation GetJoystickInformation(string input)
		{
			double pan = 0;
			double panWheel = 0;
			double tilt = 0;
			double tiltWheel = 0;
			double zoomWheelClock = 0;
			double zoomWheelCounter = 0;

			// Needs at least 7 characters: the indicator, the key code, two hex digits for the
			// stick, two for tilt and one for the zoom wheel.
			if (!string.IsNullOrEmpty(input) && input.Length > 6)
			{
				double stick = Util.ConvertHexToInt(input.Substring(2, 2));
				double tiltVal = Util.ConvertHexToInt(input.Substring(4, 2));
				double wheel = Util.ConvertHexToInt(input.Substring(6, 1));
				bool get = false;

				// keyCode
				switch(input[1])
				{
					case 'a':
						pan = stick;
						get = true;
						break;
					case 'b':
						pan = stick;
						tilt = tiltVal;
						get = true;
						break;
					case 'c':
						tilt = tiltVal;
						get = true;
						break;
					case 'd':
						panWheel = stick;
						tilt = tiltVal;
						get = true;
						break;
					case 'e':
						panWheel = stick;
						get = true;
						break;
					case 'f':
						panWheel = stick;
						tiltWheel = tiltVal;
						get = true;
						break;
					case 'g':
						tiltWheel = tiltVal;
						get = true;
						break;
					case 'h':
						pan = stick;
						tiltWheel = tiltVal;
						get = true;
						break;
					case '@':
						get = true;
						break;
				}

				if(get)
				{
					// Wheel values up to 4 are clockwise. Above that, the counter-clockwise value
					// is the wheel minus 4, so 6 gives 2 counter-clockwise.
					if (wheel < 5)
					{
						zoomWheelClock = wheel;
					}
					else
					{
						zoomWheelCounter = wheel - 4;
					}
				}
			}
			return new JoystickInformation(pan, panWheel, tilt, tiltWheel, zoomWheelClock, zoomWheelCounter);
		}
		#endregion

	}
}
