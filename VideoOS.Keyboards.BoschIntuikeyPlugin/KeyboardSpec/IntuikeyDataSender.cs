/*
 * Drives the keyboard over a serial port. DataCommunicator buffers received bytes and cuts them
 * into frames: INTUIKEY_START_BYTE, a length byte, its inverted copy, then the body. Each frame is
 * dispatched by its command byte to key, joystick, heartbeat or terminal-mode handling.
 * IntuikeyDataSender fills MessageInfo buffers through IntuikeyTerminalModeDLL and writes them
 * with WriteToIntuikey, laying out a seven-row softkey menu and a three-row status area. Entering
 * terminal mode redraws the menu, and stopping or closing exits terminal mode before the base
 * class shuts down.
 */
using System;
using System.IO.Ports;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using VideoOS.Keyboards.KeyboardPluginBase;
using VideoOS.Keyboards.KeyboardPluginBase.ConfigBase;
using VideoOS.Keyboards.KeyboardPluginBase.DataCommunicators;

namespace VideoOS.Keyboards.BoschIntuikeyPlugin.KeyboardSpec
{
    /// <summary>
    /// Fixed 80-byte buffer that marshals inline when passed by ref to IntuikeyTerminalModeDLL.
    /// MsgLen counts the valid bytes in Msg, and a default instance has a null Msg.
    /// </summary>
    public struct MessageInfo
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst=80, ArraySubType = UnmanagedType.I1)]
        public byte[] Msg;

        public int MsgLen;

        /// <summary>
        /// Lists the MsgLen valid bytes as decimal values; e.g. MsgLen 3 with bytes 7, 8, 9 gives
        /// "3 [7][8][9]". Msg must be non-null whenever MsgLen is above zero.
        /// </summary>
        public override string ToString()
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            for (int i = 0; i < MsgLen; i++)
            {
                sb.Append(string.Format("[{0}]", Msg[i]));
            }
            return MsgLen + " " + sb;
        }
    }
}

namespace VideoOS.Keyboards.BoschIntuikeyPlugin.KeyboardSpec
{
    public abstract class IntuikeyDataSender : SerialPortDataCommunicator
	{
		/// <summary>
		/// First byte of every frame; GetValidDataIndex searches the receive buffer for it.
		/// </summary>
		protected const byte INTUIKEY_START_BYTE = 0x02;

		// Outbound: Keyboard to Processor
		protected const byte NO_OPERATION = 0x20; // For Heartbeat
		protected const byte NO_OPERATION_R = 0x21; // For Heartbeat
		protected const byte SET_KEYBOARD_FLAGS = 0x22;
		protected const byte SET_KEYBOARD_FLAGS_R = 0x23;
		protected const byte GET_VERSION = 0x40;
		protected const byte GET_VERSION_R = 0x41;
		protected const byte GET_CHARACTER_SETS = 0x42;
		protected const byte GET_CHARACTER_SETS_R = 0x43;
		protected const byte CLEAR_DISPLAY = 0x60;
		protected const byte CLEAR_DISPLAY_R = 0x61;
		protected const byte PRINT_SOFTKEY = 0x62;
		protected const byte PRINT_SOFTKEY_R = 0x63;
		protected const byte PRINT_STATUS = 0x64;
		protected const byte PRINT_STATUS_R = 0x65;
		protected const byte SET_ALARM = 0x66;
		protected const byte SET_ALARM_R = 0x67;
		protected const byte DRAW = 0x68;
		protected const byte DRAW_R = 0x69;
		protected const byte BITMAP = 0x6a;
		protected const byte BITMAP_R = 0x6b;

		// Inbound: Processor to Keyboard
		protected const byte KEY_PRESS = 0x80;
		protected const byte JOYSTICK_MOVEMENT = 0x82;
		protected const byte TERMINAL_MODE_ENTERED = 0x84;
		protected const byte TERMINAL_MODE_EXITED = 0x86;
		protected const byte EXIT_TERMINAL_MODE = 0x88;

		public IntuikeyDataSender(KeyboardPluginConfigurationBase config)
			: base(config)
		{}

        /// <summary>
        /// RTS is raised only after base.Init() succeeds and a port exists; the base result is
        /// returned unchanged.
        /// </summary>
        protected override bool Init()
        {
            bool returnValue = base.Init();

            if (returnValue && _serialPort != null)
            {
                _serialPort.RtsEnable = true;
            }

            return returnValue;
        }

		/// <summary>
		/// The softkey clear and terminal-mode exit are sent ahead of base.Stop(); Close() uses the
		/// same order. WriteToIntuikey drops any message once _stopFlag is set.
		/// </summary>
		public override bool Stop()
		{
			ExitTerminalMode();
			return base.Stop();
		}

		protected override bool Close()
		{
			ExitTerminalMode();
			return base.Close();
		}

		/// <summary>
		/// On a framing error the port is restarted through base.Stop() and Start(). Calling
		/// base.Stop() directly skips this class's Stop(), so no softkey clear or terminal-mode
		/// exit is sent; other error types are only logged.
		/// </summary>
		protected override void OnError(SerialErrorReceivedEventArgs e)
		{
			if (e != null)
			{
				SerialError error = e.EventType;
				Logger.LogDebug("SerialPortDataCommunication.OnError: " + error);

                if (error == SerialError.Frame)
                {
                    Logger.LogDebug("SerialPortDataCommunication.OnError: Stop...");
                    base.Stop();
                    Logger.LogDebug("SerialPortDataCommunication.OnError: Start...");
                    Start();
                }
			}
		}

		#region Utility Methods

		/// <summary>
		/// Redraws the keyboard screen: the status area shows Connected, then seven softkey rows
		/// are built from the LEFTSOFTKEYn and RIGHTSOFTKEYn mappings, with n from 1 to 7.
		/// </summary>
		protected void DisplaySoftkeyMenu()
		{
			ClearStatusDisplay();
			DisplayStatusString("Connected");
			ClearSoftkeysDisplay();
			for (int i = 0; i < 7; i++)
			{
				string leftSoftKey = "LEFTSOFTKEY" + (i + 1);
				string rightSoftKey = "RIGHTSOFTKEY" + (i + 1);
				var leftAction = Config.GetActionByKeyName(leftSoftKey);
				var rightAction = Config.GetActionByKeyName(rightSoftKey);

				String leftVal = null != leftAction ? leftAction.DisplayName : String.Empty;
				String rightVal = null != rightAction ? rightAction.DisplayName : String.Empty;

				// A nonblank custom display text replaces the action's DisplayName for that key.
				if (Config.SupportsGenericMappingDisplayText)
				{
					string customizedLeftKeyDisplayText = Config.GetDisplayTextByKeyName(leftSoftKey);
					string customizedRightKeyDisplayText = Config.GetDisplayTextByKeyName(rightSoftKey);

					if (!String.IsNullOrWhiteSpace(customizedLeftKeyDisplayText))
					{
						leftVal = customizedLeftKeyDisplayText;
					}

					if (!String.IsNullOrWhiteSpace(customizedRightKeyDisplayText))
					{
						rightVal = customizedRightKeyDisplayText;
					}


				}

				// A key without a mapped action stays blank even if it has custom display text.
				leftVal = null != leftAction ? leftVal : string.Empty;
				rightVal = null != rightAction ? rightVal : string.Empty;

				// Clamped to MaxDisplayTextLength; BuildSoftkeyDisplayString later splits what
				// remains into 9-character pieces over up to three lines.
				if (leftVal.Length > Config.MaxDisplayTextLength)
				{
					leftVal = leftVal.Substring(0, Config.MaxDisplayTextLength);
				}

				if (rightVal.Length > Config.MaxDisplayTextLength)
				{
					rightVal = rightVal.Substring(0, Config.MaxDisplayTextLength);
				}

				// Draw Line here, if not last one
			    if (i < 6)
			    {
                    DrawLineOnSoftKey(i + 1);
			    }

				// Rows with both sides empty send nothing; other rows wait 200 ms before their
				// text is written.
				if (!string.IsNullOrEmpty(leftVal) ||
				    !string.IsNullOrEmpty(rightVal))
				{
                    System.Threading.Thread.Sleep(200);
					DisplaySoftkeyItem(i, leftVal, rightVal);
				}
				
			}
		}

		/// <summary>
		/// Clears the softkeys first, then sends the exit message. A failure is logged and not
		/// rethrown, so Stop() and Close() still reach the base class.
		/// </summary>
		private void ExitTerminalMode()
		{
			ClearSoftkeysDisplay();

			try
			{
				MessageInfo msgInfo = new MessageInfo();
				IntuikeyTerminalModeDLL.ExitTerminalMode(ref msgInfo);
				WriteToIntuikey(msgInfo);
			}
			catch (Exception ex)
			{
				LogException("CloseConnection(): Failed to exit terminal mode.", ex);
			}
		}

		private void ClearSoftkeysDisplay()
		{
			try
			{
				MessageInfo msgInfo = new MessageInfo();
				IntuikeyTerminalModeDLL.ClearSoftkeyDisplay(ref msgInfo);
				WriteToIntuikey(msgInfo);
			}
			catch (Exception ex)
			{
				LogException("ClearSoftkeysDisplay: ", ex);
			}
		}

		/// <summary>
		/// Maps separator number i to y = i * 35 - 5; for i from 1 to 6 this gives 30 to 205,
		/// within byte range.
		/// </summary>
		private void DrawLineOnSoftKey(int i)
		{
			byte y = (Convert.ToByte(i * 35 - 5));
			DrawLineOnSoftKey(0, y);
		}

        /// <summary>
        /// Box from (x, y) to (x + 60, y + 35); Convert.ToByte throws if either sum exceeds 255.
        /// </summary>
        private void DrawBoxOnSoftKey(byte x, byte y)
        {
            MessageInfo msgInfo = new MessageInfo();

            if (IntuikeyTerminalModeDLL.DrawBoxOnSoftkey(x, y, Convert.ToByte(x + 60), Convert.ToByte(y + 35), ref msgInfo))
            {
                WriteToIntuikey(msgInfo);
            }
            else
            {
                Logger.LogDebug("DisplaySoftkey: Failed to DrawBoxOnSoftKey " + x);
            }
        }

	    /// <summary>
	    /// Draws a horizontal line from (x, y) to (120, y) by giving DrawBoxOnSoftkey the same y
	    /// for both corners.
	    /// </summary>
	    private void DrawLineOnSoftKey(byte x, byte y)
	    {
		    var msgInfo = new MessageInfo();

		    if (IntuikeyTerminalModeDLL.DrawBoxOnSoftkey(x, y, 120, y, ref msgInfo))
		    {
			    WriteToIntuikey(msgInfo);
		    }
		    else
            {
                Logger.LogDebug("DisplaySoftkey: Failed to DrawLineOnSoftKey " + y);
            }
        }

		/// <summary>
		/// Prints one softkey row as up to three text lines at y = lineNum * 35, then +10 and +20,
		/// e.g. row 2 at 70, 80 and 90. Each pass uses up to 9 characters from each side through
		/// the ref arguments, and a line that comes out all blank is not sent.
		/// </summary>
		private void DisplaySoftkeyItem(int lineNum, String keynameleft, String keynameright)
		{
			try
			{
                for (int i = 0; i < 3; i++)
                {
                    String displayString = BuildSoftkeyDisplayString(ref keynameleft, ref keynameright);

                    if (displayString != _initString)
                    {
                        MessageInfo msgInfo = new MessageInfo();

                        if (IntuikeyTerminalModeDLL.PrintSoftKey(default(IntuikeyCharSet), 0, Convert.ToByte(lineNum * 35 + (i * 10)), displayString, ref msgInfo))
                        {
                            WriteToIntuikey(msgInfo);
                        }
                        else
                        {
                            Logger.LogDebug("DisplaySoftkeyItem: Failed to PrintSoftKey " + displayString);
                        }  
                    }
                }
			}
			catch (Exception ex)
			{
                LogException("DisplaySoftkeyItem: Failed to display softkey menu ", ex);
			}
		}

		/// <summary>
		/// Lays out one 20-character line: left text in columns 0 to 8, right text from column 11
		/// to the end, with columns 9 and 10 left blank. The characters used are cut from the front
		/// of each ref argument, so repeated calls walk through longer text.
		/// </summary>
		private static string BuildSoftkeyDisplayString(ref string input1, ref string input2)
		{
			string initString = _initString;

			try
			{
				char[] chars = initString.ToCharArray();

				if (!String.IsNullOrEmpty(input1))
				{
                    // use first 9 characters only for softkey string
                    int usedIndex = 0;
				    for (int i = 0; i < input1.Length && i < 9; i++)
				    {
				        chars[i] = input1[i];
				        usedIndex++;
				    }

                    // E.g. "CameraNumberOne" writes "CameraNum" and leaves "berOne" for the next
                    // call.
                    input1 = input1.Substring(usedIndex);
				}

				if (!String.IsNullOrEmpty(input2))
				{
                    // use first 9 characters only for softkey string
				    int usedIndex = 0;
				    // Bounded by chars.Length, so at most 9 characters land in columns 11 to 19.
				    for (int i = 11; i < input2.Length + 11 && i < chars.Length; i++)
                    {
				        chars[i] = input2[i - 11];
				        usedIndex++;
				    }

				    input2 = input2.Substring(usedIndex);
                }

				initString = new string(chars);
			}
			catch (Exception ex)
			{
                Logger.LogException("BuildSoftkeyDisplayString", "BuildSoftkeyDisplayString", ex);
			}

			// If anything throws, the blank _initString is returned, and DisplaySoftkeyItem does
			// not send a blank line.
			return initString;
		}

        /// <summary>
        /// Called by the plugin worker after every handled key.
        /// </summary>
        public override void SendData(string msg, KeyCommandBase command)
        {
            DisplayStatusString(msg, command);
        }

        /// <summary>
        /// The message fills rows from y 5 downward. The command name is then printed at y 15 and
        /// the action name at y 25, after any message text sent for those rows.
        /// </summary>
        private void DisplayStatusString(String input, KeyCommandBase keyCommand)
        {
            if (!string.IsNullOrEmpty(input))
            {
                DisplayStatusString(input);
            }

            if (keyCommand != null)
            {
                DisplayStatusString(keyCommand.DisplayName, 15);
                if (keyCommand.Action != null)
                {
                    DisplayStatusString(keyCommand.Action.DisplayName, 25);
                }
            }
        }

		private void ClearStatusDisplay()
		{
			try
			{
				MessageInfo msgInfo = new MessageInfo();
				IntuikeyTerminalModeDLL.ClearStatusDisplay(ref msgInfo);
				WriteToIntuikey(msgInfo);
			}
			catch (Exception ex)
			{
				LogException("ClearStatusDisplay: ", ex);
			}
		}

		/// <summary>
		/// Splits text into 20-character rows at y 5, 15 and 25; e.g. 45 characters give characters
		/// 0-19, 20-39 and 40-44. Anything past 60 characters is never shown.
		/// </summary>
		private void DisplayStatusString(string input)
		{
			if (!string.IsNullOrEmpty(input))
			{
                DisplayStatusString(input, 5);
                if (input.Length > 20)
			    {
			        input = input.Substring(20);
                    DisplayStatusString(input, 15);
                    if (input.Length > 20)
			        {
                        input = input.Substring(20);
                        DisplayStatusString(input, 25);
                    }
			    }
			}
		}

        /// <summary>
        /// Prints one status row at startY, cut to 20 characters by BuildDisplayString. Nothing is
        /// sent for empty input or when PrintStatus reports failure.
        /// </summary>
        private void DisplayStatusString(string input, byte startY)
        {
            if (!string.IsNullOrEmpty(input))
            {
                string displayString = BuildDisplayString(input);

                MessageInfo msgInfo = new MessageInfo();

                if (IntuikeyTerminalModeDLL.PrintStatus(default(IntuikeyCharSet), 0, startY, displayString, ref msgInfo))
                {
                    WriteToIntuikey(msgInfo);
                }
                else
                {
                    Logger.LogDebug("DisplayStatusString: Failed to display: " + input);
                }
            }
        }

		private static string BuildDisplayString(string input)
		{
            if (!string.IsNullOrEmpty(input) && input.Length > 20)
            {
                return input.Substring(0, 20);
		    }

            return input;
        }

        /// <summary>
        /// Log and send the message to the keyboard.
        /// </summary>
        protected void WriteToIntuikey(MessageInfo msgInfo)
        {
            // Messages are dropped once _stopFlag is set, and when the DLL call left Msg null;
            // only the first MsgLen bytes are sent.
            if (!_stopFlag)
            {
                if (msgInfo.Msg != null)
                {
                    Logger.LogDebug("WriteToIntuikey: " + msgInfo.ToString());
                    SendData(msgInfo.Msg, msgInfo.MsgLen);
                }
            }
        }
		#endregion
		/// <summary>
		/// Twenty spaces: the blank softkey line that BuildSoftkeyDisplayString starts from and
		/// DisplaySoftkeyItem compares against.
		/// </summary>
		private static String _initString = "                    ";
	}
}

namespace VideoOS.Keyboards.BoschIntuikeyPlugin.KeyboardSpec
{
	/// <summary>
	/// Class that does all the real communications with the keyboard.
	/// We need to implement all pure virtual classes from the super class to achive 
	/// the keyboard communication. 
	/// </summary>
	public class DataCommunicator : IntuikeyDataSender
	{
	    /// <summary>
	    /// Created on the first read of DataCommunicatorSettings and reused after that.
	    /// </summary>
	    private SettingsBase _settingsBase;
	    /// <summary>
	    /// Set on TERMINAL_MODE_ENTERED and cleared on TERMINAL_MODE_EXITED.
	    /// </summary>
	    private bool _terminalModeEntered;
	    /// <summary>
	    /// Guards _data in AppendData and RemovePrefixData.
	    /// </summary>
	    private object _locker = new object();
	    /// <summary>
	    /// Received bytes not yet cut into frames; a partial frame stays here until later bytes
	    /// complete it.
	    /// </summary>
	    private List<byte> _data = new List<byte>();
	    /// <summary>
	    /// True after each successful Connect(). The next LEFTSOFTKEY1 press is dropped and clears
	    /// it; other keys arriving first pass through and leave it set.
	    /// </summary>
	    private bool _firstFlag = true;

        public DataCommunicator(KeyboardPluginConfigurationBase config) : base(config) 
		{ }

	    /// <summary>
	    /// Default serial settings from Constants, built once.
	    /// </summary>
	    public override SettingsBase DataCommunicatorSettings
	    {
	        get
	        {
                if (_settingsBase == null)
                {
                    _settingsBase = new SerialCommunicationSettings(
                        Constants.DEFAULT_PORTNAME,
                        Constants.DEFAULT_BAUDRATE,
                        Constants.DEFAULT_PARITY,
                        Constants.DEFAULT_DATABITS,
                        Constants.DEFAULT_STOPBITS,
                        Constants.DEFAULT_HANDSHAKE
                        );
                }

                return _settingsBase;
	        }
	    }

        // Called when the connection to the keyboard succeeds. 
		// Remember to call base.Connect() first. 
		protected override bool Connect()
		{
			bool connected = base.Connect();

		    if (connected)
		    {
		        // Re-arms the one-time LEFTSOFTKEY1 skip on every successful connect.
		        _firstFlag = true;
		    }

		    return connected;
		}

        // Keyboard → SerialPort → data received event → call this
        // This method should read the current buffer from the serial port and send it to OnRawDataReceived, 
        // so it can be processed in the DataHandling thread.
        protected override void _serialPort_DataReceived(object sender, SerialDataReceivedEventArgs e)
		{
			// Exceptions are logged here and not thrown back into the serial port's event.
			try
			{
                byte[] data = ReadDataBytes();
                if (data != null && data.Length > 0)
                {
                    OnRawDataReceived(data);	
                }
                
			}
			catch (Exception ex)
			{
                LogException("_serialPort_DataReceived", "Failed to receive data", ex);
			}
		}

        // Keyboard → SerialPort → data received event → call this → Handle raw data (decode)
        // Called by the DataHandling thread, so safe to access data here.
        protected override void HandleRawData(object received)
		{
			try
            {
                // Input that is not a byte array, or is empty, is ignored.
                byte[] bytes = received as byte[];
                if (bytes != null && bytes.Length > 0)
                {
                    AppendData(bytes);
                    // Bytes are appended first, so a frame split across reads is complete before
                    // extraction.
                    ProcessData();
                }
			}
			catch (Exception ex)
			{
				LogException("HandleData: Failed to ProcessData.", ex);
			}
		}

        private void ProcessData()
        {
            MessageInfo actualMi;
            // Extracts every complete frame in the buffer, one after the other. Any bytes in
            // front of a frame are discarded along with it.
            while (GetValidDataIndex(out actualMi) > -1)
            {
                ProcessMessage(actualMi);
            }
        }

        /// <summary>
        /// Dispatches one frame by its command byte at Msg[3], which follows the start byte, the
        /// length byte and the inverted length byte.
        /// </summary>
        private void ProcessMessage(MessageInfo actualMi)
        {
            if (actualMi.Msg == null || actualMi.Msg.Length < 4)
            {
                return;
            }

            byte command = actualMi.Msg[3];

            // Commands in IGNORE_LIST end here, before the switch, with no log line or reply.
            if (IGNORE_LIST.Contains(command))
            {
                return;
            }

            ResponseInfo ri = new ResponseInfo();
            MessageInfo respMsg = new MessageInfo();
            switch (command)
            {
                // Heartbeat from the keyboard, answered with an acknowledge message.
                case NO_OPERATION:
                    Logger.LogDebug("ProcessData: NO_OPERATION ");
                    IntuikeyTerminalModeDLL.SendAcknowledge(ref respMsg);
                    WriteToIntuikey(respMsg);
                    break;

                case NO_OPERATION_R:
                    Logger.LogDebug("ProcessData: NO_OPERATION_R");
                    break;

                case SET_KEYBOARD_FLAGS:
                    break;

                case SET_KEYBOARD_FLAGS_R:
                    Logger.LogDebug("ProcessData: SET_KEYBOARD_FLAGS_R");
                    break;

                case GET_VERSION:
                    break;

                case GET_VERSION_R:
                    Logger.LogDebug("ProcessData: GET_VERSION_R");
                    break;

                case GET_CHARACTER_SETS:
                    break;

                case GET_CHARACTER_SETS_R:
                    Logger.LogDebug("ProcessData: GET_CHARACTER_SETS_R");
                    break;

                case CLEAR_DISPLAY:
                    break;

                case CLEAR_DISPLAY_R:
                    Logger.LogDebug("ProcessData: CLEAR_DISPLAY_R");
                    break;

                case PRINT_SOFTKEY:
                    break;

                case PRINT_SOFTKEY_R:
                    Logger.LogDebug("ProcessData: PRINT_SOFTKEY_R");
                    break;

                case PRINT_STATUS:
                    break;

                case PRINT_STATUS_R:
                    Logger.LogDebug("ProcessData: PRINT_STATUS_R");
                    break;

                case SET_ALARM:
                    break;

                case SET_ALARM_R:
                    Logger.LogDebug("ProcessData: SET_ALARM_R");
                    break;

                case DRAW:
                    break;

                case DRAW_R:
                    Logger.LogDebug("ProcessData: DRAW_R");
                    break;

                case BITMAP:
                    break;

                case BITMAP_R:
                    Logger.LogDebug("ProcessData: BITMAP_R");
                    break;

                // The parsed key code is matched to a key, and known keys are raised through
                // OnDataReceived.
                case KEY_PRESS:
                    Logger.LogDebug("ProcessData: KEY_PRESS");
                    if (!IntuikeyTerminalModeDLL.ParseMessageInfoPacket(actualMi, ref ri))
                    {
                        Logger.LogDebug("ProcessData: KEY_PRESS: Failed to parse packet! ");
                        break;
                    }

                    KeyInformation keyInformation = KeyDetector.GetMatchedKeyInfo(ri.KeyCode);
                    KeyCommandBase keyCommand = new KeyCommandBase(keyInformation);
                    if (keyCommand != null && !keyCommand.IsUnknown)
                    {
                        // The first LEFTSOFTKEY1 press after Connect() is dropped once.
                        if (_firstFlag && keyCommand.KeyInfo.KeyName == KeyCodes.LEFTSOFTKEY1.ToString())
                        {
                            _firstFlag = false;
                            break;
                        }

                        OnDataReceived(keyCommand);
                    }
                    break;

                // After a successful parse every joystick packet is forwarded, with no check for
                // an unknown command.
                case JOYSTICK_MOVEMENT:
                    Logger.LogDebug("ProcessData: JOYSTICK_MOVEMENT");
                    if (!IntuikeyTerminalModeDLL.ParseMessageInfoPacket(actualMi, ref ri))
                    {
                        Logger.LogDebug("ProcessData: JOYSTICK_MOVEMENT: Failed to parse packet! ");
                        break;
                    }

                    JoystickInformation joystickInformation = GetJoystickInformation(ri.JoyInfo);
                    KeyCommandBase joystickCommand = new KeyCommandBase(joystickInformation);
                    OnDataReceived(joystickCommand);
                    break;

                // The keyboard entered terminal mode, so the Connected status and softkey menu are
                // drawn again.
                case TERMINAL_MODE_ENTERED:
                    _terminalModeEntered = true;
                    Logger.LogDebug("ProcessData: TERMINAL_MODE_ENTERED");

                    DisplaySoftkeyMenu();
                    break;

                case TERMINAL_MODE_EXITED:
                    _terminalModeEntered = false;
                    Logger.LogDebug("ProcessData: TERMINAL_MODE_EXITED");
                    break;
            }
        }

        /// <summary>
        /// Each deflection is converted with Util.ConvertToUint and passed to JoystickInformation
        /// with cw before ccw.
        /// </summary>
        private JoystickInformation GetJoystickInformation(JoystickInfo ji)
        {
            double left = Util.ConvertToUint(ji.LeftDeflection);
            double right = Util.ConvertToUint(ji.RightDeflection);
            double up = Util.ConvertToUint(ji.UpDeflection);
            double down = Util.ConvertToUint(ji.DownDeflection);
            double ccw = Util.ConvertToUint(ji.CcwDeflection);
            double cw = Util.ConvertToUint(ji.CwDeflection);

            return new JoystickInformation(left, right, up, down, cw, ccw);
        }

	    private void AppendData(byte[] input)
	    {
            lock (_locker)
            {
                _data.AddRange(input);            
            }
	    }

        /// <summary>
        /// Cuts the first startIndex bytes off _data and returns them; e.g. [a, b, c, d] with 1
        /// returns [a] and leaves [b, c, d]. _data is replaced by a new list holding the rest.
        /// </summary>
        private List<byte> RemovePrefixData(int startIndex)
        {
            List<byte> removedData;
            lock (_locker)
		    {
                removedData = _data.GetRange(0, startIndex);
                _data = _data.GetRange(startIndex, _data.Count - startIndex);
		    }

            return removedData;
        }

        // return the index of Start-byte (0x02)
        private int GetValidDataIndex(out MessageInfo mi)
        {
            mi = new MessageInfo();

            try
            {
                // Tries the start byte found from each position i onward. A candidate with a bad
                // length check or an incomplete frame is passed over, and later positions are
                // tried. The buffer changes only when a frame is taken, and ProcessData only tests
                // the result against -1.
                for (int i = 0; i < _data.Count; i++)
                {
                    int startIndex = Util.FindPatternInList(_data, new byte[] { INTUIKEY_START_BYTE }, i);
                    if (GetValidMessageInfo(out mi, startIndex))
                    {
                        return startIndex;
                    }
                }
            }
            catch (Exception ex)
            {
                LogException("GetValidDataIndex(): Failed to get valid data index.", ex);
            }

            return -1;
        }

        /// <summary>
        /// A frame at pos is the start byte, a length byte L, a byte that must equal
        /// Util.InvertByte(L), then L more bytes: L + 3 bytes in all. E.g. pos 2 and L 5 need at
        /// least 10 buffered bytes; the 2 leading bytes are dropped and the next 8 become Msg with
        /// MsgLen 8.
        /// </summary>
        private bool GetValidMessageInfo(out MessageInfo mi, int pos)
        {
            bool returnValue = false;
            mi = new MessageInfo();

            if (pos > -1 && _data.Count > pos + 2)
            {
                var msgLen = _data[pos + 1];
                var invertedMsgLen = _data[pos + 2];
                var invertedMsgLen2 = Util.InvertByte(msgLen);

                var msgLen2 = Convert.ToInt32(msgLen);

                if (invertedMsgLen2 == invertedMsgLen && _data.Count > pos + msgLen2 + 2)
                {
                    // Bytes ahead of the frame are dropped first, so the frame then starts at
                    // index 0.
                    RemovePrefixData(pos);
                    byte[] newMsg = RemovePrefixData(msgLen2 + 3).ToArray();

                    // Copied into the fixed 80-byte buffer that MessageInfo marshals.
                    byte[] msg = new byte[80];
                    for (int i = 0; i < newMsg.Length; i++)
                    {
                        msg[i] = newMsg[i];
                    }

                    mi.Msg = msg;
                    mi.MsgLen = newMsg.Length;
                    returnValue = true;
                }
            }

            return returnValue;
        }

	    /// <summary>
	    /// Command bytes that ProcessMessage drops before its switch: 0x01 and every reply code
	    /// except NO_OPERATION_R.
	    /// </summary>
	    private static List<byte> IGNORE_LIST = new List<byte>
	    { 
                    0x01, 
                    SET_KEYBOARD_FLAGS_R,
                    GET_VERSION_R,
                    GET_CHARACTER_SETS_R,
                    CLEAR_DISPLAY_R,
                    PRINT_SOFTKEY_R,
                    PRINT_STATUS_R,
                    SET_ALARM_R,
                    SET_ALARM_R,
                    DRAW_R,
                    BITMAP_R
	    };
	}
}
