using System.Configuration;

namespace Mediachase.BusinessFoundation.Configuration
{
	/// <summary>
	/// Configuration element for one provider entry, identified by its required name attribute.
	/// </summary>
	public class ProviderElement : ConfigurationElement
	{
		const string _name = "name";

		/// <summary>
		/// Initializes a new instance of the <see cref="ProviderElement"/> class.
		/// </summary>
		public ProviderElement()
		{
		}

		/// <summary>
		/// Gets or sets the name.
		/// </summary>
		/// <value>The name.</value>
		[ConfigurationProperty("name", IsRequired = true)]
		public string Name
		{
			get
			{
				// Reads the stored attribute, which the configuration system requires to be
				// present.
				return (string)base[_name];
			}
			set
			{
				base[_name] = value;
			}
		}
	}
}
