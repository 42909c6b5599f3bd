using System;

using VideoOS.Keyboards.KeyboardPluginBase;
using System.Reflection;

namespace VideoOS.RemoteClient.Plugin.PelcoKBD300A
{
    public class KeyboardExtensionPlugin : KeyboardExtensionPluginBase
    {
        protected override System.Guid GuidId
        {
            // REMARK - assign the value delivered when the plugin was created:
            get { return _guidId; }
        }

        /// <summary>
        /// The location of the Plugin configuration settings.
        /// </summary>
        protected override string ConfigurationLocation
        {
            get { return Assembly.GetExecutingAssembly().Location; }
        }

        public KeyboardExtensionPlugin()
        {
            // REMARK - assign the value delivered when the plugin was created.
            _guidId = new Guid("A4980911-E7E2-411F-9141-B2C16ED756E8");
        }
    }
}
