/*
 * Subscribes to and unsubscribes from the events of the Axis keypads and jog dials that the two
 * handler objects report. Each kind of device sits in its own list, guarded by its own lock
 * object. The connect methods add every device the handler returns and succeed only when the list
 * then holds at least one. The close methods detach the same handlers, release each device and
 * empty the list. Any exception is logged and the method returns false.
 */
using System;
using AxisJoystickModuleLib;

namespace VideoOS.Keyboards.AxisT8310Plugin.KeyboardSpec
{
	/// <summary>
	/// Connection to the attached keypads and jog dials: their events are joined to the handlers
	/// of DataCommunicator while they are in _keyPads and _jogDials.
	/// </summary>
	public partial class DataCommunicator
	{
		private bool ConnectToKeypads()
		{
			try
			{
				// The handler is queried outside the lock. If _keyPadHandler is null, because Init
				// failed or DisposeKeyboardHandlers ran, the resulting NullReferenceException is
				// logged and false is returned.
				AxisKeyPad[] keyPads = _keyPadHandler.GetKeyPads();
				lock (_keyPadsLocker)
				{
					foreach (AxisKeyPad keypad in keyPads)
					{
						keypad.ButtonDown += keypad_ButtonDown;
						keypad.ButtonUp += keypad_ButtonUp;
						keypad.Error += keypad_Error;
						// Devices are appended without a duplicate check, because Connect calls
						// this only while the list is empty.
						_keyPads.Add(keypad);
					}
					// An empty array from the handler yields false even though nothing failed.
					return _keyPads.Count > 0;
				}
			}
			catch (Exception ex)
			{
				LogException("AxisT8310Plugin.KeyboardSpec.ConnectToKeypads", ex);
			}
			return false;
		}

		private bool ConnectToJogDials()
		{
			try
			{
				// Works like GetKeyPads above, and a null _jogDialHandler likewise ends in a
				// logged exception and false.
				AxisJogDial[] jogDials = _jogDialHandler.GetJogDials();
				lock (_jogDialsLocker)
				{
					foreach (AxisJogDial jogDial in jogDials)
					{
						jogDial.ButtonDown += jogDial_ButtonDown;
						jogDial.ButtonUp += jogDial_ButtonUp;
						jogDial.ShuttleMove += jogDial_ShuttleMove;
						jogDial.JogMove += jogDial_JogMove;
						jogDial.Error += jogDial_Error;
						_jogDials.Add(jogDial);
					}
					return _jogDials.Count > 0;
				}
			}
			catch (Exception ex)
			{
				LogException("AxisT8310Plugin.KeyboardSpec.ConnectToJogDials", ex);
			}
			return false;
		}

		private bool CloseKeypadsConnection()
		{
			try
			{
				lock (_keyPadsLocker)
				{
					foreach (AxisKeyPad keypad in _keyPads)
					{
						keypad.ButtonDown -= keypad_ButtonDown;
						keypad.ButtonUp -= keypad_ButtonUp;
						keypad.Error -= keypad_Error;
						// The handlers are detached before Release, so events raised after this
						// point no longer reach DataCommunicator.
						keypad.Release();
					}
					// Emptying the list makes IsKeypadsConnected false, so the next Connect
					// subscribes again to whatever the handler then reports.
					_keyPads.Clear();
				}
				// An exception from any device skips Clear, leaves the list as it was and returns
				// false.
				return true;
			}
			catch (Exception ex)
			{
				LogException("AxisT8310Plugin.KeyboardSpec.CloseKeypadsConnection", ex);
			}
			return false;
		}

		private bool CloseJogDialsConnection()
		{
			try
			{
				lock (_jogDialsLocker)
				{
					foreach (AxisJogDial jogDial in _jogDials)
					{
						jogDial.ButtonDown -= jogDial_ButtonDown;
						jogDial.ButtonUp -= jogDial_ButtonUp;
						jogDial.ShuttleMove -= jogDial_ShuttleMove;
						jogDial.JogMove -= jogDial_JogMove;
						jogDial.Error -= jogDial_Error;
						jogDial.Release();
					}
					_jogDials.Clear();
				}
				return true;
			}
			catch (Exception ex)
			{
				LogException("AxisT8310Plugin.KeyboardSpec.CloseJogDialsConnection", ex);
			}
			return false;
		}
	}
}
