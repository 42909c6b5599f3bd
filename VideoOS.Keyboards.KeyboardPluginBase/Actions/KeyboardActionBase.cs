using System;
using System.Threading;
using System.Windows.Forms;
using VideoOS.Common.Drivers;
using VideoOS.RemoteClient.Application.Actions;
using VideoOS.RemoteClient.Application.Common.Plugin;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Data;
using VideoOS.RemoteClient.Application.Data.ContentTypes;

namespace VideoOS.Keyboards.KeyboardPluginBase.Actions
{
    /// <summary>
    /// For use with application actions.
    /// </summary>
    
    public abstract class KeyboardActionBase : ActionBase
    {
        /// <summary>
        /// Delegate use in calling SafeInvokeAction in teh UI thread
        /// </summary>
        /// <param name="action">Action to invoke</param>
        /// <param name="args">[Optional] Arguments</param>
        private delegate bool SafeInvokeActionDelegate(IAction action, object[] args);

        /// <summary>
        /// Delegate use in calling SafeInvokeAction2 in teh UI thread
        /// </summary>
        /// <param name="action">Action to invoke</param>
        /// <param name="args">[Optional] Arguments</param>
        private delegate bool SafeInvokeActionDelegate2(IDoubleAction action, object[] args);

        
        private Guid _id;
        private string _fullName;


        #region Invoke Action Methods

        /// <summary>
        /// Used for executing IAction
        /// Invokes action when button is On
        /// </summary>
        /// <param name="actionName">Action name</param>
        public void InvokeAction(string actionName)
        {
            IAction action = Global.GetActionByName(actionName);
            this.InvokeAction(action);
        }


        /// <summary>
        /// Used for executing IAction
        /// Invokes action when button is On
        /// </summary>
        /// <param name="action">Action to invoke</param>
        public void InvokeAction(IAction action)
        {
            this.InvokeAction(action, new object[]{}, true);
        }

        /// <summary>
        /// Used for executing Action with IButtonAction support
        /// Invokes action when button is On or Off
        /// </summary>
        /// <param name="action">Action to invoke</param>
        /// <param name="isOn">Invokes the action as on if true, and change button backcolor when support by action implementation</param>
        public void InvokeAction(IAction action, bool isOn)
        {
            this.InvokeAction(action, new object[] { }, isOn);
        }

        /// <summary>
        /// Used for executing IAction
        /// Invokes action when button is On
        /// </summary>
        /// <param name="action">Action to invoke</param>
        /// <param name="args">Arguments</param>
        public void InvokeAction(IAction action, object[] args)
        {
            this.InvokeAction(action, args, true);
        }

        /// <summary>
        /// Used for executing Action with IButtonAction support
        /// </summary>
        /// <param name="action">Action to invoke</param>
        /// <param name="args">Arguments</param>
        /// <param name="isOn">Invokes the action as on if true, and change button backcolor when support by action implementation</param>
        public void InvokeAction(IAction action, object[] args, bool isOn)
        {
            if (action != null)
            {
                if (isOn)
                {
                    SafeInvokeAction(action, args);
                }
                else
                {
                    if (action is IDoubleAction)
                    {
                        IDoubleAction doubleAction = action as IDoubleAction;

                        this.SafeInvokeAction2(doubleAction, args);
                    }
                }
            }
        }


        /// <summary>
        /// Invokes actions in the UI thread
        /// </summary>
        /// <param name="action">Action to execute</param>
        /// <param name="args">Argument to pass to the static Invoke_Action</param>
        protected bool SafeInvokeAction(IAction action, object[] args)
        {
            if (null == action)
            {
                Logger.LogDebug("KeyboardActionBase.SafeInvokeAction: Unable to invoke NULL action ");
                return false;
            }

            try
            {
                Control uiControl = ControllerManager.ApplicationController.ControlOnUiThread;

                if (uiControl.InvokeRequired)
                {
                    SafeInvokeActionDelegate dlgt = new SafeInvokeActionDelegate(this.SafeInvokeAction);
                    uiControl.BeginInvoke(dlgt, new object[] { action, args });
                    Thread.Sleep(5);
                    return true;
                }

                // Execute action------
                Logger.LogDebug("KeyboardActionBase.SafeInvokeAction: SafeInvokeAction is called: " + action.DisplayName);

                ActionsManager.Invoke(action, args);

                return true;
            }
            catch (Exception ex)
            {
                Logger.LogException(this.GetType().Name, "SafeInvokeAction", "Failed to invoke action: " + action.FullName, ex);
                return false;
            }
        }

        /// <summary>
        /// Invokes actions in the UI thread
        /// </summary>
        /// <param name="action">Action to execute</param>
        /// <param name="args">Argument to pass to the static Invoke_Action</param>
        protected bool SafeInvokeAction2(IDoubleAction action, object[] args)
        {
            if (null == action)
            {
                Logger.LogDebug("SafeInvokeAction2: Unable to invoke NULL DoubleAction ");
                return false;
            }

            try
            {
                Control uiControl = ControllerManager.ApplicationController.ControlOnUiThread;

                if (uiControl.InvokeRequired)
                {
                    SafeInvokeActionDelegate2 dlgt = new SafeInvokeActionDelegate2(this.SafeInvokeAction2);
                    uiControl.BeginInvoke(dlgt, new object[] { action, args });
                    Thread.Sleep(5);
                    return true;
                }

                // Execute action------
                Logger.LogDebug("SafeInvokeAction2 is called : " + action.DisplayName);

                ActionsManager.Invoke2(action, args);

                return true;
            }
            catch (Exception ex)
            {
                Logger.LogException(this.GetType().Name, "Failed to invoke DoubleAction: " + action.FullName, ex);
                return false;
            }
        }

        #endregion

        #region PTZ and Playback methods

        protected bool CallAsyncPtzMove(string methodName, Guid deviceId, PTZArgs ptzArgs)
        {
            if (string.IsNullOrEmpty(methodName))
            {
                return false;
            }

            bool retValue = false;
            System.Reflection.MethodInfo myMethod = null;
            Type[] types = { typeof(Guid), typeof(PTZArgs), typeof(ServerCommandController.ResultCallbackEventHandler) };
            Object[] args = new Object[] { deviceId, ptzArgs, null };

            try
            {
                myMethod = ControllerManager.ServerCommandController.GetType().GetMethod(methodName, types);
            }
            catch { }

            if (null == myMethod)
            {
                // new security added with 2015 R1
                types = new Type[] { typeof(Guid), typeof(PTZArgs), typeof(bool), typeof(ServerCommandController.ResultCallbackEventHandler) };
                args = new Object[] { deviceId, ptzArgs, false, null };

                try
                {
                    myMethod = ControllerManager.ServerCommandController.GetType().GetMethod(methodName, types);
                }
                catch { }
            }

            try
            {
                if (null != myMethod)
                {
                    myMethod.Invoke(ControllerManager.ServerCommandController, args);
                    retValue = true;
                }
                else
                {
                    Logger.LogDebug("Unable to find method: " + methodName);
                }
            }
            catch (Exception ex)
            {
                Logger.LogException(this.GetType().Name, "PtzAction.CallAsyncPtzMoveStart: Failed to invoke method " + methodName, ex);
            }

            return retValue;
        }

        #endregion

        #region ActionBase members

        /// <summary>
        /// Full name of the Action, normally construct from derived class namespace
        /// </summary>
        public override string FullName
        {
            get { return _fullName; }
        }

        /// <summary>
        /// Unique id for the Action
        /// </summary>
        public override Guid Id
        {
            get
            {
                return _id;
            }
        }

        /// <summary>
        /// Sets up default group structure for keyboard actions
        /// </summary>
        public override IActionGroup Group
        {
            get
            {
                return ActionGroupManager.AddGroup("KeyboardPluginActions");
            }
        }

        /// <summary>
        /// This simple action has no license, so the return value is always true.
        /// </summary>
        public override bool PluginLicenseOk
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// API access needs either certificates, ClientTypeAttribute or APIAccess attribute.
        /// This overrides the default to false( No access through API for this class)
        /// </summary>
        public override bool ApiVisible
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Constructor ensures using a pre defined Guid id.
        /// </summary>
        /// <param name="guidId">Guid id of the action</param>
        public KeyboardActionBase(string guidId)
        {
            ControllerManager = Global.ControllerManager;
            _id = new Guid(guidId);
            _fullName = Global.GetActionFullName(this.GetType().UnderlyingSystemType);
        }

        #endregion

    }
}
