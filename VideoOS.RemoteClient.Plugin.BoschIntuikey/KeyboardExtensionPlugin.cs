namespace VideoOS.RemoteClient.Plugin.BoschIntuikey
{
    using System;
    using System.Reflection;

    /// <summary>
    /// Class that connects Keyboard to Configuration of loaded plugins
    /// </summary>
    public class KeyboardExtensionPlugin : VideoOS.Keyboards.KeyboardPluginBase.KeyboardExtensionPluginBase
    {
        /// <summary>
        /// To be created once in constructor - Keyboards use name to find correct Plugin(s)
        /// </summary>
        protected override Guid GuidId
        {
            // The value is fixed in the constructor, so every instance reports the same
            // identifier; changing the literal breaks matching with keyboard configuration.
            get { return this._guidId; }
        }

        /// <summary>
        /// Return location of this assembly
        /// Keyboards use info to locate relevant Plugins
        /// </summary>
        protected override string ConfigurationLocation
        {
            // GetExecutingAssembly resolves to this plug-in's assembly, so the path follows
            // wherever the plug-in is deployed.
            get { return Assembly.GetExecutingAssembly().Location; }
        }

        /// <summary>
        /// Default construtor
        /// </summary>
        public KeyboardExtensionPlugin()
        {
            this._guidId = new Guid("747B3E79-1FCF-4DF0-A7F1-9EAD858118E0");
        }        
    }
}
