using System.Configuration;

namespace Mediachase.BusinessFoundation.Configuration
{
	/// <summary>
	/// Configuration element for one module entry, identified only by its required name attribute.
	/// </summary>
	public class ModuleElement : ConfigurationElement
	{
		const string _name = "name";

		/// <summary>
		/// Initializes a new instance of the <see cref="ModuleElement"/> class.
		/// </summary>
		public ModuleElement()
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
				// A missing name is rejected by the configuration system because the attribute is
				// required.
				return (string)base[_name];
			}
			set
			{
				base[_name] = value;
			}
		}
	}
}
