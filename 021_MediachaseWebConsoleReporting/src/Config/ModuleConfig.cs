namespace Mediachase.Web.Console.Config
{
	/// <summary>
	/// An app (module) of the console: its name and its folder.
	/// </summary>
	public class ModuleConfig
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="ModuleConfig"/> class.
		/// </summary>
		public ModuleConfig(string name, string virtualPath)
		{
			Name = name;
			VirtualPath = virtualPath;
		}

		/// <summary>Gets the app's name.</summary>
		public string Name { get; private set; }

		/// <summary>Gets the app-relative path of the app's folder.</summary>
		public string VirtualPath { get; private set; }
	}
}
