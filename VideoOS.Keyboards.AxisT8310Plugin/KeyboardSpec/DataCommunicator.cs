/*
 * Connects the Axis keypads and jog dials and turns their button, shuttle and jog events into
 * KeyCommandBase objects that are passed to OnDataReceived. Connect runs Init to create the two
 * handler objects and then connects any kind of device that is not yet connected. A keypad connect
 * also starts a timer that blinks the keypad backlights. Close releases the devices, drops the
 * handlers and reports Disconnected. An error event from any device calls Reconnect. The blink
 * timer runs on its own thread and reads only a copied keypad list, so it never touches _keyPads.
 */
using System;
using System.Collections.Generic;
using System.Timers;
using AxisJoystickModuleLib;
using VideoOS.Keyboards.KeyboardPluginBase;
using VideoOS.Keyboards.KeyboardPluginBase.ConfigBase;
using VideoOS.Keyboards.KeyboardPluginBase.DataCommunicators;

namespace VideoOS.Keyboards.AxisT8310Plugin.KeyboardSpec
{
	public partial class DataCommunicator : DataCommunicatorBase
	{
        /// <summary>
        /// This is the number of ticks that toggle the backlights; the tick after them turns the
        /// lights off and stops the timer.
        /// </summary>
        private const int BlinkTimes = 5;
        private IAxisJogDialHandler _jogDialHandler;
        private IAxisKeyPadHandler _keyPadHandler;
        private SettingsBase _settingsBase;
        private Timer _blinkTimer;
        private int _blinkCount;
        /// <summary>
        /// The two device lists are read and changed only under _keyPadsLocker and _jogDialsLocker.
        /// </summary>
        private volatile List<AxisJogDial> _jogDials = new List<AxisJogDial>();
        private volatile List<AxisKeyPad> _keyPads = new List<AxisKeyPad>();
        private readonly object _keyPadsLocker = new object();
        private readonly object _jogDialsLocker = new object();
        /// <summary>
        /// This is a copy of _keyPads taken when blinking starts, so the timer thread can iterate
        /// it without taking the keypad lock.
        /// </summary>
        private List<AxisKeyPad> _blinkKeyPads = new List<AxisKeyPad>();

		public DataCommunicator(KeyboardPluginConfigurationBase config)
			: base(config)
		{
            // Key input reaches the base class through the device event handlers below, and
            // HandleRawData does nothing.
            _inputDataHandlerThreadEnabled = false;
		}

		public override SettingsBase DataCommunicatorSettings
		{
			get
			{
			    // The default SettingsBase is created on the first read and returned on every
			    // later read.
			    return _settingsBase ?? (_settingsBase = new SettingsBase());
			}
		}

	    public override VideoOS.Keyboards.KeyboardPluginBase.UI.SettingsUIBase DataCommunicatorSettingsUI
	    {
	        get { return null; }
	    }

		/// <summary>
		/// Each handler is created in its own try block, so a failure for one kind of device still
		/// lets the other be created. A handler that already exists is kept. The result is true
		/// only when both exist; Connect calls Init but ignores this result.
		/// </summary>
		protected override bool Init()
		{
			try
			{
                if (_jogDialHandler == null)
                {
                    _jogDialHandler = new AxisJogDialHandler();
                }
			}
			catch (Exception ex)
			{
                LogException("AxisT8310Plugin.KeyboardSpec.Init AxisJogDialHandler", ex);
			}
			try
			{
				if (_keyPadHandler == null)
				{
					_keyPadHandler = new AxisKeyPadHandler();
				}
			}
			catch (Exception ex)
			{
                LogException("AxisT8310Plugin.KeyboardSpec.Init AxisKeyPadHandler", ex);
			}
		    return (_jogDialHandler != null) && (null != _keyPadHandler);
		}

		protected override void Dispose()
		{
            DisposeBlinkTimer();
			DisposeKeyboardHandlers();
		}

		/// <summary>
		/// Only the references are dropped; the devices themselves are released by the close
		/// methods, which Close runs first. Because Init creates a handler only when it is null,
		/// the next Connect builds new handler objects.
		/// </summary>
		protected void DisposeKeyboardHandlers()
		{
			try
			{
				if (_jogDialHandler != null)
				{
					_jogDialHandler = null;
				}
				if (_keyPadHandler != null)
				{
					_keyPadHandler = null;
				}
				GC.Collect();
			}
			catch (Exception ex)
			{
                LogException("AxisT8310Plugin.KeyboardSpec.DisposeKeyboardHandlers", ex);
			}
		}

		protected override bool IsConnected
		{
			get
			{
			    // The keyboard counts as connected while at least one device of either kind is
			    // held.
			    return IsJogDialsConnected || IsKeypadsConnected;
			}
		}

		/// <summary>
		/// Keypads are handled first so the blink starts only when keypads were connected by this
		/// call. Because of the |=, the result is true when either kind gained devices during this
		/// call.
		/// </summary>
		protected override bool Connect()
		{
			bool result = false;
            
            Init();
            if (!IsKeypadsConnected)
            {
                result = ConnectToKeypads();
                if (result)
                {
                    BackLightAction();
                }
            }
            if (!IsJogDialsConnected)
            {
                result |= ConnectToJogDials();
            }

		    OnConnectionStateChanged(result ? ConnectionState.Connected : ConnectionState.Disconnected);
			return result;
		}

		protected override bool Close()
		{
		    // The result is true only when both closes succeed. The handlers are dropped and
		    // Disconnected is reported whatever the result.
		    bool result = (CloseJogDialsConnection() && CloseKeypadsConnection());

			DisposeKeyboardHandlers();
		    OnConnectionStateChanged(ConnectionState.Disconnected);
			return result;
		}

		protected override void HandleRawData(object received)
		{
		}

        private void BackLightAction()
        {
            // The snapshot is taken under the lock; if there are no keypads it stays empty, so the
            // ticks light nothing.
            _blinkKeyPads = new List<AxisKeyPad>();
            lock (_keyPadsLocker)
            {
                if (_keyPads != null && _keyPads.Count > 0)
                {
                    _blinkKeyPads = new List<AxisKeyPad>(_keyPads);
                }
            }
            // The timer, which fires every 1500 ms, is created once and reused. A later call
            // resets the count and enables the timer again, which restarts the blink sequence.
            if (_blinkTimer == null)
            {
                _blinkTimer = new Timer(1500);
                _blinkTimer.Elapsed += _blinkTimer_Elapsed;
                _blinkTimer.Start();
            }
            // The count is reset before the timer is enabled, so the first tick turns the lights
            // on.
            _blinkCount = 0;
            _blinkTimer.Enabled = true;
        }

	    void _blinkTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // With BlinkTimes 5, counts 0 to 4 give on, off, on, off, on. At count 5 the else
            // branch disables the timer and turns the lights off, about nine seconds after the
            // start. If _stopFlag is set, the timer is disabled early, and LightOnOff then skips
            // every key, so the final off call changes nothing.
            if (!_stopFlag && _blinkCount < BlinkTimes)
            {
                SetBackLights(_blinkCount % 2 == 0);
                _blinkCount++;
            }
            else
            {
                ((Timer)sender).Enabled = false;
                SetBackLights(false);
            }
        }

        /// <summary>
        /// The field is set to null, so a later BackLightAction builds a new timer.
        /// </summary>
        private void DisposeBlinkTimer()
        {
            try
            {
                if (_blinkTimer != null)
                {
                    _blinkTimer.Elapsed -= _blinkTimer_Elapsed;
                    _blinkTimer.Stop();
                    _blinkTimer.Close();
                    _blinkTimer = null;
                }
            }
            catch (Exception ex)
            {
                LogException("AxisT8310Plugin.KeyboardSpec.DisposeBlinkTimer", ex);
            }
        }

        /// <summary>
        /// Each key gets its own try block, so one failing keypad or key is logged and the
        /// remaining keys are still set.
        /// </summary>
        private void LightOnOff(AxisKeyPad keypad, int key, bool ison)
        {
            try
            {
                if (!_stopFlag && null != keypad)
                {
                    keypad.SetBackLight(key, ison);
                }
            }
            catch (Exception ex)
            {
                LogException("Failed to SetBackLight. ", ex);
            }
        }

		private void SetBackLights(bool onOff)
		{
            foreach (AxisKeyPad keypad in _blinkKeyPads)
            {
                // Keys 12 to 16 inclusive are lit, which is five keys per keypad.
                for (int key = 12; key <= 16; key++)
                {
                    LightOnOff(keypad, key, onOff);
                }
            }
		}

        private bool IsJogDialsConnected
        {
            get { return (JogDialsNr > 0); }
        }

        private int JogDialsNr
        {
            get
            {
                // The count is read under the same lock the connect and close methods use, and a
                // null list counts as zero devices.
                lock (_jogDialsLocker)
                {
                    return (null != _jogDials) ? _jogDials.Count : 0;
                }
            }
        }

        private bool IsKeypadsConnected
        {
            get { return (KeypadsNr > 0); }
        }

        private int KeypadsNr
        {
            get
            {
                lock (_keyPadsLocker)
                {
                    return (null != _keyPads) ? _keyPads.Count : 0;
                }
            }
	    }


        private void keypad_Error(int keyPadId, int errorCode, string errorInfo)
        {
            Logger.LogDebug(string.Format("Keypad error: (keyPadId: {0}; errorCode: {1}; errorInfo:{2};)", keyPadId, errorCode, errorInfo));
            // An error on any single device hands recovery to the base class's Reconnect.
            Reconnect();
        }
        
        private void jogDial_Error(int jogDialId, int errorCode, string errorInfo)
        {
            Logger.LogDebug(string.Format("JogDial error: (jogDialId: {0}; errorCode: {1}; errorInfo:{2};)", jogDialId, errorCode, errorInfo));
            Reconnect();
        }

       private void keypad_ButtonUp(int keyPadId, int buttonIndex)
        {
            string keyName = T8310KeyCommand.GetKeypadKeyNameByButtonIndex(buttonIndex);
			// Button indexes below 10 are passed on as the number, and any other index gives -1;
			// for example, index 3 gives 3 and index 12 gives -1.
			OnKeyAction(keyName, (int)KeyCommandType.CommandType.Button, keyPadId, (buttonIndex < 10 ? buttonIndex : -1), false);
        }

        private void keypad_ButtonDown(int keyPadId, int buttonIndex)
        {
            string keyName = T8310KeyCommand.GetKeypadKeyNameByButtonIndex(buttonIndex);
			OnKeyAction(keyName, (int)KeyCommandType.CommandType.Button, keyPadId, (buttonIndex < 10 ? buttonIndex : -1), true);
        }

		private void jogDial_ShuttleMove(int jogDialId, int dialState)
		{
			string keyName = T8310KeyCommand.GetJogDialShuttleKeyNameByDialState(dialState);
			// The dial state picks the key name and is also passed on as the number. Jog moves and
			// jog dial buttons pass 0 instead.
			OnKeyAction(keyName, (int)KeyCommandType.CommandType.Analog, jogDialId, dialState, true);
		}

		private void jogDial_JogMove(int jogDialId, int jogState)
		{
			string keyName = T8310KeyCommand.GetJogDialJogKeyNameByJogState(jogState);
			OnKeyAction(keyName, (int)KeyCommandType.CommandType.Analog, jogDialId, 0, true);
		}

		private void jogDial_ButtonUp(int jogDialId, int buttonIndex)
		{
			string keyName = T8310KeyCommand.GetJogDialKeyNameByButtonIndex(buttonIndex);
			// Jog dial buttons are reported with the Analog type, unlike keypad buttons, which use
			// Button.
			OnKeyAction(keyName, (int)KeyCommandType.CommandType.Analog, jogDialId, 0, false);
		}

		private void jogDial_ButtonDown(int jogDialId, int buttonIndex)
		{
			string keyName = T8310KeyCommand.GetJogDialKeyNameByButtonIndex(buttonIndex);
			OnKeyAction(keyName, (int)KeyCommandType.CommandType.Analog, jogDialId, 0, true);
		}

		/// <summary>
		/// The type and device id go only to the debug log. KeyInformation carries just the name,
		/// the number and isOn, which is true for button downs and for every shuttle or jog move,
		/// and false for button ups.
		/// </summary>
		private void OnKeyAction(string keyName, int type, int deviceId, int number, bool isOn)
		{
			Logger.LogDebug(string.Format("DataCommunicator.OnKeyAction: (key name: {0}; type: {1}; deviceId: {2}; number: {3};)", keyName, type, deviceId, number));

			KeyCommandBase keyAction = new KeyCommandBase(new KeyInformation(keyName, number, isOn));
			OnDataReceived(keyAction);
		}
	}
}
