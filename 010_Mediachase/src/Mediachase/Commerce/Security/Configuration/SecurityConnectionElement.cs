/*
 * Describes the section's Connection element. It stores the name of a connection string, and
 * AppDatabase resolves that name against the application's connectionStrings collection.
 */
using System.Configuration;

namespace Mediachase.Commerce.Security.Configuration
{
	/// <summary>
	/// Represents the connection configuration element.
	/// </summary>
	public class SecurityConnectionElement : ConfigurationElement
	{
		/// <summary>
		/// Constructor.
		/// </summary>
		public SecurityConnectionElement()
		{
		}
		[ConfigurationProperty("connectionStringName", IsRequired = true)]
		public string ConnectionStringName
		{
			get { return (string)this["connectionStringName"]; }
			set { this["connectionStringName"] = value; }
		}

		public string AppDatabase
		{
			// The name is looked up on every call, so a change through the setter takes effect on
			// the next read.
			get { return ConfigurationManager.ConnectionStrings[(string)this["connectionStringName"]].ConnectionString; }
		}

		#region ConfigurationElement properties & members

		public override bool IsReadOnly()
		{
			return false;
		}

		#endregion

	}
}
