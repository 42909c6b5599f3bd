using System;
using VideoOS.RemoteClient.Application.Actions;
using VideoOS.RemoteClient.Application.Controllers;

namespace VideoOS.Keyboards.KeyboardPluginBase
{
    /// <summary>
    /// Base of the client extension plug-in of each keyboard. The client creates it by its
    /// parameterless constructor and hands it the ControllerManager in Init, which sets up the
    /// keyboard actions and adds them to the client's actions.
    /// </summary>
    public abstract class KeyboardExtensionPluginBase
    {
        protected Guid _guidId;

        protected abstract Guid GuidId { get; }

        protected abstract string ConfigurationLocation { get; }

        public void Init(ControllerManager controllerManager)
        {
            Global.Init(controllerManager);
            ActionsManager.AddActions(Global.KeyboardActions);
        }
    }
}
