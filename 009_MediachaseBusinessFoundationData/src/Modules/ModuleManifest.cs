using System;
using System.Xml.Serialization;

namespace Mediachase.BusinessFoundation.Data.Modules
{
	/// <summary>
	/// Represents stateus of the module
	/// </summary>
	public enum ModuleState
	{
		/// <summary>
		/// State is not defined
		/// </summary>
		None,
		/// <summary>
		/// State if Installed
		/// </summary>
		Installed,
		/// <summary>
		/// State if Uninstalled
		/// </summary>
		Uninstalled
	}

	/// <summary>
	/// Represents meta data describing module.
	/// </summary>
	[XmlRoot(ElementName = "moduleManifest")]
	[Serializable()]
	public class ModuleManifest
	{
		/// <summary>
		/// Gets component name
		/// </summary>
		/// <value>The name.</value>
		public string Name { get; set; }

		/// <summary>
		/// Gets friendly name
		/// </summary>
		/// <value>The friendly name.</value>
		public string FriendlyName { get; set; }

		/// <summary>
		/// Gets or sets the creator.
		/// </summary>
		/// <value>The creator.</value>
		public string Creator { get; set; }

		/// <summary>
		/// Gets or sets the creator URL.
		/// </summary>
		/// <value>The creator URL.</value>
		public string CreatorUrl { get; set; }

		/// <summary>
		/// Gets or sets the description.
		/// </summary>
		/// <value>The description.</value>
		public string Description { get; set; }

		/// <summary>
		/// Gets or sets the version.
		/// </summary>
		/// <value>The version.</value>
		public string Version { get; set; }

		/// <summary>
		/// Gets or sets the framework version info.
		/// </summary>
		/// <value>The framework description.</value>
		public ManifestVersionDescription FrameworkDescription { get; set; }

		/// <summary>
		/// Update description
		/// </summary>
		public ManifestVersionDescription UpdateDescription { get; set; }

		/// <summary>
		/// Gets or sets the dependencies.
		/// </summary>
		/// <value>The dependencies.</value>
		public ManifestModuleDependencyCollection Dependencies { get; set; }

		/// <summary>
		/// Gets the Type of the configurator for the component.
		/// </summary>
		/// <value>The type of the configurator.</value>
		public string ConfiguratorType { get; set; }

		/// <summary>
		/// Gets or sets the state.
		/// </summary>
		/// <value>The state.</value>
		[XmlIgnore()]
		public ModuleState State { get; set; }

		/// <summary>
		/// Initializes a new instance of the <see cref="ModuleManifest"/> class.
		/// </summary>
		public ModuleManifest()
		{
			// The nested objects are created here so that a manifest built in code, or read from
			// XML without these elements, never has them null.
			this.FrameworkDescription = new ManifestVersionDescription();
			this.UpdateDescription = new ManifestVersionDescription();
			this.Dependencies = new ManifestModuleDependencyCollection();
		}

		/// <summary>
		/// Loads the specified path.
		/// </summary>
		/// <param name="path">The path.</param>
		/// <returns></returns>
		public static ModuleManifest Load(string path)
		{
			// The manifest is read as XML rooted at "moduleManifest". State is marked XmlIgnore,
			// so a loaded manifest starts at ModuleState.None until GetModuleManifest sets it.
			return McXmlSerializer.GetObjectFromFile<ModuleManifest>(path);
		}

		/// <summary>
		/// Saves the specified path.
		/// </summary>
		/// <param name="path">The path.</param>
		/// <param name="manifest">The manifest.</param>
		public static void Save(string path, ModuleManifest manifest)
		{
			McXmlSerializer.SaveObjectToFile<ModuleManifest>(path, manifest);
		}
	}
}
