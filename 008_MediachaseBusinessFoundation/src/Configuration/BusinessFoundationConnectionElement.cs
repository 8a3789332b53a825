using System.Configuration;

namespace Mediachase.BusinessFoundation.Configuration
{
	/// <summary>
	/// The database connection of the business foundation settings, named from connectionStrings.
	/// </summary>
	public class BusinessFoundationConnectionElement : ConfigurationElement
	{
		[ConfigurationProperty("connectionStringName", IsRequired = true)]
		public string ConnectionStringName
		{
			get { return (string)this["connectionStringName"]; }
			set { this["connectionStringName"] = value; }
		}

		/// <summary>
		/// Resolves the named connection string; a name missing from connectionStrings throws
		/// NullReferenceException.
		/// </summary>
		public string Database
		{
			get { return ConfigurationManager.ConnectionStrings[this.ConnectionStringName].ConnectionString; }
		}
	}
}
