using System;
using System.Reflection;
using VideoOS.RemoteClient.Plugin.PanasonicWVCU950;
using VideoOS.Keyboards.KeyboardPluginBase;

namespace VideoOS.RemoteClient.Plugin.PanasonicWVCU950
{
    /// <summary>
    /// PanasonicWVCU950 extends the KeyboardExtensionPluginBase.
    /// It effectively just initializes the GuidId and ConfigurationLocation.
    /// </summary>
    public class KeyboardExtensionPlugin : KeyboardExtensionPluginBase
    {

        protected override Guid GuidId
        {
            get
            {
                return _guidId;
            }
        }

        /// <summary>
        /// ConfigurationLocation is the location of the executing assembly
        /// </summary>
        protected override string ConfigurationLocation
        {
            get
            {
                return Assembly.GetExecutingAssembly().Location;
            }
        }

        public KeyboardExtensionPlugin()
        {
            _guidId = new Guid("0CDB7880-C056-4A65-91A6-6CBA89B8749F");
        }
    }
}
