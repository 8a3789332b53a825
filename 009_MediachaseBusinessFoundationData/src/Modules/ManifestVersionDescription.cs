using System;

namespace Mediachase.BusinessFoundation.Data.Modules
{
	/// <summary>
	/// The range of versions a module manifest applies to, e.g. "2.0.0.0" to "2.*.*.*".
	/// </summary>
	[Serializable()]
	public class ManifestVersionDescription
	{
		/// <summary>
		/// Gets or sets the lowest version.
		/// </summary>
		public string MinVersion { get; set; }

		/// <summary>
		/// Gets or sets the highest version; "*" stands for any number.
		/// </summary>
		public string MaxVersion { get; set; }
	}
}
