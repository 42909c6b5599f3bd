using System;
using System.Reflection;

using VideoOS.Keyboards.AxisT8310Plugin;
using VideoOS.Keyboards.KeyboardPluginBase;

namespace VideoOS.RemoteClient.Plugin.AxisT8310
{
	public class KeyboardExtensionPlugin : KeyboardExtensionPluginBase
	{

		#region Overriden methods and properties

		/// <summary>
		/// GUID. Unique plugin ID. Each plugin must define its own, unique Guid. 
		/// This is used in configurator plugin and any miscellaneous/supporting plugins too.
		/// </summary>
		protected override Guid GuidId
		{
			get { return _guidId; }
		}

		/// <summary>
		/// Defines the location of the configuration, override this property when you want to store the configuration somewhere else (such as file).
		/// </summary>
		protected override string ConfigurationLocation
		{
			get { return Assembly.GetExecutingAssembly().Location; }
		}

		#endregion



		public KeyboardExtensionPlugin()
		{
			_guidId = new Guid("C6833E15-8E73-44CD-8101-8F6A4CA0F187");
		}
	}
}
