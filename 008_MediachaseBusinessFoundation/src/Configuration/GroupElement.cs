using System.Configuration;

namespace Mediachase.BusinessFoundation.Configuration
{
	/// <summary>
	/// Configuration element for one named group of file resolver providers.
	/// </summary>
	public class GroupElement : ConfigurationElement
	{
		const string _name = "name";

		/// <summary>
		/// Gets or sets the name.
		/// </summary>
		/// <value>The name.</value>
		[ConfigurationProperty("name", IsRequired = true, IsKey = true)]
		public string Name
		{
			get { return (string)base[_name]; }
			set { base[_name] = value; }
		}

		/// <summary>
		/// Gets the providers of the group, in configuration order.
		/// </summary>
		/// <value>The provider elements.</value>
		[ConfigurationProperty("", IsDefaultCollection = true)]
		public ProviderElementCollection ProviderElements
		{
			get { return (ProviderElementCollection)base[string.Empty]; }
		}
	}
}
