/*
 * Playback actions for the currently selected client window: a play/stop toggle, forward and
 * reverse, all run only when that window is in playback mode. The typed number is treated as a
 * keyboard speed and scaled by EffectiveSpeed using the configuration's MaxPlaySpeed and
 * MaxNorPlaySpeed. The three concrete actions each fix a PlayTypes value and expose their Execute
 * wrapper through MethodInfo for reflective invocation. Forward and reverse also offer
 * ExecuteStopToHold, which stops playback.
 */
using System;
using System.Linq;
using VideoOS.Keyboards.KeyboardPluginBase.ConfigBase;
using ConfigurationBase = VideoOS.Keyboards.KeyboardPluginBase.ConfigBase.ConfigurationBase;
using VideoOS.RemoteClient.Application;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.Platform;

namespace VideoOS.Keyboards.KeyboardPluginBase.Actions
{
    public abstract class BrowsePlayActionBase : KeyboardActionBase
    {
        /// <summary>
        /// Fixed by the constructor; it selects both DisplayName and the branch taken in Execute.
        /// </summary>
        private PlayTypes _type;

        public override string DisplayName
        {
            get
            {
                string name = string.Empty;
                switch (_type)
                {
                    case PlayTypes.PlayStop:
                        name = StringResources.PLAYDisplayName;
                        break;
                    case PlayTypes.Forward:
                        name = StringResources.FORWARDDisplayName;
                        break;
                    case PlayTypes.Reverse:
                        name = StringResources.REVERSEDisplayName;
                        break;
                    // Any other PlayTypes value gives an empty display name.
                    default:
                        break;
                }

                return name;
            }
        }

        #region Play speed calculation method

        /// <summary>
        /// Calculate the effective play speed. 
        /// Eg. With MaxPlaySpeed 128, speed 32 gives an actual speed of 0.5; 
        /// speed 64 gives an actual speed of 1.
        /// </summary>
        private static double EffectiveSpeed(KeyCommandBase command, ConfigurationBase config)
        {
            // A null command uses half of MaxPlaySpeed, which maps to speed 1; Math.Abs turns a
            // negative typed number into a positive speed.
            double effectiveSpeed = 0;
            /// Assume all key board imput with a speed range of 0 - Config.MaxPlaySpeed, 
            /// default maps directly.to the client speed.                
            int rawSpeed = Math.Abs(command == null ? config.MaxPlaySpeed / 2 : (int)command.KeyInfo.Number);

            Logger.LogDebug("rawSpeed : " + rawSpeed);

            if (rawSpeed < 0)
            {
                rawSpeed = config.MaxPlaySpeed / 2;
                Logger.LogDebug("Invalid raw play speed. Use speed " + rawSpeed);
            }

            // Clamps the speed to MaxPlaySpeed, so with 128 a typed 500 is treated as 128.
            int key = Math.Min(Math.Abs(rawSpeed), config.MaxPlaySpeed);

            // The division happens in integers before conversion, so MaxPlaySpeed 128 gives 64 and
            // 127 gives 63.
            double d = config.MaxPlaySpeed / 2;

            // Playback speed step calculation
            if (key <= d)
            {
                // Playback key board speed 0 - 64, map to 0 - 1
                effectiveSpeed = (key / d);
            }
            else
            {
                // Playback key board speed 65 - 128, map to 2 - 128 (assume default client speed is 1 - MaxNorPlaySpeed)
                effectiveSpeed = ((key - d) / d * config.MaxNorPlaySpeed);
            }

            // For example, with MaxPlaySpeed 128 and MaxNorPlaySpeed 128, key 32 gives 32/64 =
            // 0.5, key 96 gives 32/64×128 = 64, and key 65 jumps to 2. Key 0 gives 0, which
            // Forward and Reverse treat as stop.
            Logger.LogDebug("Speed : " + effectiveSpeed);

            if (effectiveSpeed < 0)
            {
                effectiveSpeed = 1;
                Logger.LogDebug("Invalid play speed. Use speed 1 instead");
            }

            return effectiveSpeed;
        }

        #endregion Play time calculation method

        protected void Execute(KeyCommandBase command, ConfigurationBase config)
        {
            // Acts on whichever window is globally selected when the key arrives, not on a window
            // stored with the action.
            ControllerManager sel = ControllerManager.MultiWindowController.GetGlobalSelectedWindowControllerManager();

            //only handle in PlayBack mode
            if (sel.ApplicationController.ApplicationMode != ApplicationController.ApplicationModeType.Playback)
                return;

            // The speed is computed only after the playback-mode check has passed.
            double effectiveSpeed = EffectiveSpeed(command, config);

            switch (_type)
            {
                case PlayTypes.PlayStop:
                    // Acts as a toggle: while playing in either direction, the key stops playback;
                    // while stopped, it starts forward playback.
                    if (sel.BrowseController.PlaybackMode != BrowseController.PlaybackModeType.Stop)
                    {
                        // The speed is reset to 1 together with stopping.
                        sel.BrowseController.PlaybackSpeed = 1;
                        sel.BrowseController.PlaybackMode = BrowseController.PlaybackModeType.Stop;
                    }
                    else
                    {
                        // A speed of 0, from a typed 0, is replaced with normal speed so the
                        // toggle always starts playback.
                        if (effectiveSpeed <= 0)
                            effectiveSpeed = 1;
                        sel.BrowseController.PlaybackSpeed = effectiveSpeed;
                        sel.BrowseController.PlaybackMode = BrowseController.PlaybackModeType.Forward;
                    }
                    break;
                case PlayTypes.Forward:
                    // Unlike PlayStop, a speed of 0 here stops playback instead of playing
                    // forward.
                    if (effectiveSpeed <= 0)
                    {
                        /// switch back to stop mode. 
                        sel.BrowseController.PlaybackSpeed = 1;
                        sel.BrowseController.PlaybackMode = BrowseController.PlaybackModeType.Stop;
                    }
                    else
                    {
                        sel.BrowseController.PlaybackSpeed = effectiveSpeed;
                        sel.BrowseController.PlaybackMode = BrowseController.PlaybackModeType.Forward;

                    }
                    break;
                case PlayTypes.Reverse:

                    // The speed is always passed as a positive value; the direction comes only
                    // from PlaybackMode.
                    if (effectiveSpeed <= 0)
                    {
                        /// switch back to stop mode. 
                        sel.BrowseController.PlaybackSpeed = 1;
                        sel.BrowseController.PlaybackMode = BrowseController.PlaybackModeType.Stop;
                    }
                    else
                    {
                        sel.BrowseController.PlaybackSpeed = effectiveSpeed;
                        sel.BrowseController.PlaybackMode = BrowseController.PlaybackModeType.Reverse;
                    }
                    break;
                default:
                    // Other PlayTypes values change nothing.
                    return;

            }
        } //End Execute

        /// <summary>
        /// Unlike Execute, this stops playback without checking the application mode.
        /// </summary>
        protected void ExecutePlaybackStop()
        {
            ControllerManager sel = ControllerManager.MultiWindowController.GetGlobalSelectedWindowControllerManager();

            sel.BrowseController.PlaybackSpeed = 1;
            sel.BrowseController.PlaybackMode = BrowseController.PlaybackModeType.Stop;
        }


        protected BrowsePlayActionBase(string guidId, PlayTypes type)
            : base(guidId)
        {
            _type = type;
        }

    } //End Class BrowsePlayActionBase

    #region Action Classes

    public class VcrPlayStopAction : BrowsePlayActionBase
    {
        public VcrPlayStopAction()
            : base("A76A5B9C-ACC7-40e9-89CF-ADA39901E7B7", PlayTypes.PlayStop)
        {
        }

        public void ExecuteVcrPlayStopAction(KeyCommandBase command, ConfigurationBase config)
        {
            this.Execute(command, config);
        }

        public override System.Reflection.MethodInfo MethodInfo
        {
            get
            {
                // Found by name string; the string must stay equal to ExecuteVcrPlayStopAction.
                return this.GetType().GetMethod("ExecuteVcrPlayStopAction");
            }
        }
    }


    public class VcrForwardAction : BrowsePlayActionBase, IHoldableAction
    {
        public VcrForwardAction()
            : base("E42C299B-5E42-44e2-8DB4-B32EAAA96876", PlayTypes.Forward)
        {
        }

        public void ExecuteVcrForwardAction(KeyCommandBase command, ConfigurationBase config)
        {
            this.Execute(command, config);
        }

        public override System.Reflection.MethodInfo MethodInfo
        {
            get
            {
                return this.GetType().GetMethod("ExecuteVcrForwardAction");
            }
        }

        /// <summary>
        /// Ignores both arguments and stops playback with speed reset to 1.
        /// </summary>
        public void ExecuteStopToHold(KeyCommandBase command, ConfigurationBase config)
        {
            this.ExecutePlaybackStop();
        }
    } // End VcrForwardAction

    public class VcrReverseAction : BrowsePlayActionBase, IHoldableAction
    {
        public VcrReverseAction()
            : base("34C57479-3FDF-493b-818D-299EECA52A5D", PlayTypes.Reverse)
        {
        }

        public void ExecuteVcrReverseAction(KeyCommandBase command, ConfigurationBase config)
        {
            this.Execute(command, config);
        }

        public override System.Reflection.MethodInfo MethodInfo
        {
            get
            {
                return this.GetType().GetMethod("ExecuteVcrReverseAction");
            }
        }

        /// <summary>
        /// Same as VcrForwardAction.ExecuteStopToHold: any hold stop returns playback to Stop.
        /// </summary>
        public void ExecuteStopToHold(KeyCommandBase command, ConfigurationBase config)
        {
            this.ExecutePlaybackStop();
        }
    } // End VcrReverseAction

    #endregion Action Classes
}
