using System.Configuration;

namespace Mediachase.BusinessFoundation.Configuration
{
	/// <summary>
	/// Configuration element holding one customization provider entry. Its required name attribute
	/// is also the key its collection uses to tell entries apart.
	/// </summary>
	public class CustomizationProviderElement : ConfigurationElement
	{
		const string _name = "name";

		/// <summary>
		/// Initializes a new instance of the <see cref="CustomizationProviderElement"/> class.
		/// </summary>
		public CustomizationProviderElement()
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
				// Reads through the base indexer, so a missing required attribute is reported by
				// the configuration system when the section loads.
				return (string)base[_name];
			}
			set
			{
				base[_name] = value;
			}
		}
	}
}
