using System.Configuration;
using System.Web;


namespace Mediachase.BusinessFoundation.Configuration
{
	/// <summary>
	/// Settings for saving builder files: a switch and the target directory.
	/// </summary>
	public class XmlBuilderDebugElement : ConfigurationElement
	{
		const string _saveFiles = "saveFiles";
		const string _directoryPath = "directoryPath";

		/// <summary>
		/// Initializes a new instance of the <see cref="XmlBuilderDebugElement"/> class.
		/// </summary>
		public XmlBuilderDebugElement()
		{
		}

		/// <summary>
		/// Gets or sets a value indicating whether [save files].
		/// </summary>
		/// <value><c>true</c> if [save files]; otherwise, <c>false</c>.</value>
		[ConfigurationProperty(_saveFiles, DefaultValue = false)]
		public bool SaveFiles
		{
			get
			{
				// False when the attribute is absent, per the declared default.
				return (bool)base[_saveFiles];
			}
			set
			{
				base[_saveFiles] = value;
			}
		}

		/// <summary>
		/// Gets or sets the directory path.
		/// </summary>
		/// <value>The directory path.</value>
		[ConfigurationProperty(_directoryPath, DefaultValue = "%TEMP%\\XmlBuilder")]
		public string DirectoryPath
		{
			get
			{
				// The default contains an environment variable token. This getter returns it
				// unexpanded, so callers must expand it.
				return (string)base[_directoryPath];
			}
			set
			{
				base[_directoryPath] = value;
			}
		}
	}
}
