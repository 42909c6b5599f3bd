/*
 * Static helpers that turn raw jog dial states, jog steps and button indexes into key-name
 * strings. Each helper picks a T8310KeyCodes member and returns its ToString text, so the results
 * line up with the names mapped in KeyboardPluginConfiguration. An input that no branch handles
 * yields "Unknown".
 */
namespace VideoOS.Keyboards.AxisT8310Plugin.KeyboardSpec
{
	/// <summary>
	/// Translates T8310 keypad and jog dial input into key names.
	/// </summary>
	public class T8310KeyCommand
	{
		static public string GetJogDialShuttleKeyNameByDialState(int dialState)
		{
			var keyName = T8310KeyCodes.Unknown;

			// State 0 means stop. States 1 to 8 mean forward and -8 to -1 mean reverse. For
			// example, 3 gives "JOGDIAL_SHUTTLE_FORWARD", while 9 or -9 gives "Unknown".
			if (dialState == 0)
			{
				keyName = T8310KeyCodes.JOGDIAL_SHUTTLE_STOP;
			}
			else if (dialState > 0 && dialState <= Constants.MAX_JOGDIAL_DIALSTATE)
			{
				keyName = T8310KeyCodes.JOGDIAL_SHUTTLE_FORWARD;
			}
			else if (dialState < 0 && dialState >= Constants.MIN_JOGDIAL_DIALSTATE)
			{
				keyName = T8310KeyCodes.JOGDIAL_SHUTTLE_REVERSE;
			}
			return keyName.ToString();
		}

		static public string GetJogDialJogKeyNameByJogState(int jogState)
		{
			// Only positive steps count as plus. A zero step falls through to JOGDIAL_JOG_MINUS.
			var keyName = jogState > 0 ? T8310KeyCodes.JOGDIAL_JOG_PLUS : T8310KeyCodes.JOGDIAL_JOG_MINUS;
			return keyName.ToString();
		}

		static public string GetJogDialKeyNameByButtonIndex(int buttonIndex)
		{
			T8310KeyCodes keyName = T8310KeyCodes.Unknown;
			// Jog dial buttons are numbered from 1 to 6. Index 0 gives Unknown.
			switch (buttonIndex)
			{
			case 1:
				keyName = T8310KeyCodes.JOGDIAL_L;
				break;

			case 2:
				keyName = T8310KeyCodes.JOGDIAL_BOOKMARK;
				break;

			case 3:
				keyName = T8310KeyCodes.JOGDIAL_PREVIOUS;
				break;

			case 4:
				keyName = T8310KeyCodes.JOGDIAL_PLAY_PAUSE;
				break;

			case 5:
				keyName = T8310KeyCodes.JOGDIAL_NEXT;
				break;

			case 6:
				keyName = T8310KeyCodes.JOGDIAL_R;
				break;

			default:
				keyName = T8310KeyCodes.Unknown;
				break;
			}

			return keyName.ToString();
		}

        static public string GetKeypadKeyNameByButtonIndex(int buttonIndex)
        {
			T8310KeyCodes keyName = T8310KeyCodes.Unknown;
			switch (buttonIndex)
			{
			// All ten digit buttons give the same GenericNumber name, so the digit itself is not
			// carried in the result.
			case 0: case 1: case 2: case 3: case 4: case 5: case 6: case 7: case 8: case 9:
				keyName = T8310KeyCodes.GenericNumber;
				break;

			case 10:
				keyName = T8310KeyCodes.KEYPAD_TAB;
				break;

			case 11:
				keyName = T8310KeyCodes.KEYPAD_ALT;
				break;

			case 12:
				keyName = T8310KeyCodes.KEYPAD_VIEW;
				break;

			case 13:
				keyName = T8310KeyCodes.KEYPAD_CAMERA;
				break;

			case 14:
				keyName = T8310KeyCodes.KEYPAD_PRESET;
				break;

			case 15:
				keyName = T8310KeyCodes.KEYPAD_TIME;
				break;

			case 16:
				keyName = T8310KeyCodes.KEYPAD_ALARM;
				break;

            case 17:
                keyName = T8310KeyCodes.KEYPAD_F1;
                break;

            case 18:
                keyName = T8310KeyCodes.KEYPAD_F2;
                break;

            case 19:
                keyName = T8310KeyCodes.KEYPAD_F3;
                break;

            case 20:
                keyName = T8310KeyCodes.KEYPAD_F4;
                break;

            case 21:
                keyName = T8310KeyCodes.KEYPAD_F5;
                break;

			// Any index above 21 or below 0 gives Unknown.
			default:
				keyName = T8310KeyCodes.Unknown;
				break;
			}
			return keyName.ToString();
        }
	}
}
