/*
 * Builds the framed text commands that drive the keyboard's two-line LCD, its LEDs and its buzzer.
 * Each frame is the start character, a one-letter command, data laid over a fixed-width template,
 * an optional tail and the end character. Several frames are simply concatenated into one string.
 * FormatToDisplayMessage builds screen updates by combining a free message, the shuttle-hold LED
 * state and the active key's name and action. FormatToBuzzerMessage produces a single buzzer
 * frame.
 */
using System;
using VideoOS.Keyboards.KeyboardPluginBase;
using VideoOS.Keyboards.KeyboardPluginBase.Actions;
using VideoOS.RemoteClient.Application.Actions;

namespace VideoOS.Keyboards.PanasonicWVCU950Plugin.KeyboardSpec
{
	public static class KeyboardDataDisplayMessageFormatter
	{
		#region MEMBERS
		private const string CmdLcdLine1 = "a";
		private const string CmdLcdLine2 = "b";
		private const string CmdLed = "c";
		private const string CmdBuzzer = "d";

		private const string LcdTemplate = "                    ";
		private const string LedTemplate = "000000000000";
		private const string BuzzerTemplate = "0";
		private const string LcdEndOfString = "000000";

		private static string _displayMessageFormat =
			string.Concat(Constants.InputTerminator, "{0}{1}{2}", Constants.Terminator);
		#endregion

		#region Buzzer
		internal static string FormatToBuzzerMessage()
		{
			string buzzerString = BuildDisplayToBuzzer("A"); //any data
			return buzzerString;
		}
		#endregion

		#region LCD
		/// <summary>
		/// Frames for msg come first, then an LED frame when hold is involved, then extra LCD
		/// frames for the key name and the action name. An empty name adds no frame. If anything
		/// throws, the exception is logged and the frames built so far are returned.
		/// </summary>
		internal static string FormatToDisplayMessage(string msg, KeyCommandBase keyCommandBase)
		{
			string formatted = string.Empty;
			try
			{
				if (!string.IsNullOrEmpty(msg))
				{
					formatted = BuildDisplayToLCD(msg);
				}

				IAction action = null;
				string keyName = string.Empty;
				// While the hold is active it takes precedence over the pressed key: the LED data
				// becomes "030000000000" and the hold action is shown under the name HOLD.
				if (PtzShuttleHoldAction.IsOnHold)
				{
					action = PtzShuttleHoldAction.HoldAction;
					keyName = "HOLD";
					formatted += BuildDisplayToLED("03");
				}
				else if (keyCommandBase != null && keyCommandBase.KeyInfo.IsOn)
				{
					if (keyCommandBase.Action is PtzShuttleHoldAction)
					{
						formatted += BuildDisplayToLED(PtzShuttleHoldAction.IsOnHold ? "03" : "00");
					}
					keyName = keyCommandBase.DisplayName;
					action = keyCommandBase.Action;
				}
				formatted += BuildDisplayToLCD(keyName, action == null ? string.Empty : action.DisplayName);
			}
			catch (Exception ex)
			{
				Logger.LogException(
					string.Empty, "Failed to FormatKeyboardDisplayMessage ",
					ex);
			}
			return formatted;
		}


		private static string BuildDisplayToLCD(string line1, string line2)
		{
			string convertedMsg = string.Empty;
			if (!string.IsNullOrEmpty(line1))
			{
				convertedMsg += BuildDisplayToLCDLine1(line1);
			}
			if (!string.IsNullOrEmpty(line2))
			{
				convertedMsg += BuildDisplayToLCDLine2(line2);
			}
			return convertedMsg;
		}

		private static string BuildDisplayToLCD(string msg)
		{
			if (!string.IsNullOrEmpty(msg))
			{
				// Display only 2 lines
				string line1 = BuildDisplayToLCDLine1(msg);
				// Text past 20 characters goes on the second line. From the 41st character onward
				// it is dropped, because the second line's template is also 20 characters wide.
				line1 += BuildDisplayToLCDLine2((msg.Length > 20) ? msg.Substring(20) : string.Empty);
				return line1;
			}
			else
			{
				return msg;
			}
		}

		/// <summary>
		/// <CMD><MSG><EndOfString>
		/// 
		/// where
		/// 
		/// CMD: "a" for the first line, "b" for the second line
		/// MSG: Character string to be displayed, 20 characters padded with spaces
		/// EndOfString: Always "000000"
		/// </summary>
		private static string BuildDisplayToLCDLine1(string msg)
		{
			string result = BuildDisplayString(LcdTemplate, msg);
			return string.Format(_displayMessageFormat,
				CmdLcdLine1, result, LcdEndOfString);
		}

		private static string BuildDisplayToLCDLine2(string msg)
		{
			string result = BuildDisplayString(LcdTemplate, msg);
            return string.Format(_displayMessageFormat,
                CmdLcdLine2, result, LcdEndOfString);
		}
		#endregion

		#region LED
		/// <summary>
		/// LED data: "03" while the shuttle hold is on, "00" otherwise.
		/// </summary>
		private static string BuildDisplayToLED(string msg)
		{
			string result = BuildDisplayString(LedTemplate, msg);
			return string.Format(_displayMessageFormat, 
				CmdLed, result, string.Empty);
		}
		#endregion

		#region BUZZER
		/// <summary>
		/// Buzzer data is a single character.
		/// </summary>
		private static string BuildDisplayToBuzzer(string msg)
		{
			string result = BuildDisplayString(BuzzerTemplate, msg);
			return string.Format(_displayMessageFormat, 
				CmdBuzzer, result, string.Empty);
		}
		#endregion

		/// <summary>
		/// Overlays input on the template from the left. Shorter input keeps the template's
		/// remaining characters, and longer input is cut to the template length. For example, "03"
		/// over twelve zeros gives "030000000000".
		/// </summary>
		private static string BuildDisplayString(string initString, string input)
		{
			string result = initString;
			if (!string.IsNullOrEmpty(input))
			{
				try
				{
					char[] resultArray = result.ToCharArray();
					for (int i = 0; (i < input.Length && i < result.Length); i++)
					{
						resultArray[i] = input[i];
					}
					result = new String(resultArray);
				}
				catch
				{
				}
			}
			return result;
		}
	}
}
