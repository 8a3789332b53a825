using System;
using System.Collections.Specialized;
using System.Configuration;
using System.Configuration.Provider;
using System.Web.Profile;
using System.Web.Security;

using Mediachase.Commerce.Customers;

namespace Mediachase.Commerce.Customers.Profile.Providers
{
	/// <summary>
	/// Summary description for CustomerSqlProfileProvider.
	/// </summary>
	public class CustomerSqlProfileProvider : SqlProfileProvider
	{
		#region Variables
		/// <summary>
		/// Taken from the connectionStrings entry named by connectionStringName. It stays empty
		/// when no entry has that name.
		/// </summary>
		protected string p_connectionString = "";
		/// <summary>
		/// Seconds. This value is kept when commandTimeout is absent or empty.
		/// </summary>
		protected int p_commandTimeout = 30;
		private string _ApplicationName = string.Empty;

		/// <summary>
		/// Gets or sets the name of the application to store and retrieve data for.
		/// </summary>
		/// <returns>The name of the application to store and retrieve data for.</returns>
		/// <exception cref="System.ArgumentNull">A null<see cref="T:System.ArgumentNullException"></see>reference (Nothing in Visual Basic) was passed in a set operation.</exception>
		/// <exception cref="System.ArgumentException">An empty string was passed in a set operation.</exception>
		/// <exception cref="System.Configuration.Provider.ProviderException"> The length of the property value in a set operation is longer than the maximum length allowed in the database.</exception>
		public override string ApplicationName
		{
			get
			{
				// A null or empty value set here falls back to the name the base provider was
				// configured with. The value is kept in this class only, and the base setter never
				// runs.
				if (!String.IsNullOrEmpty(_ApplicationName))
					return _ApplicationName;

				return base.ApplicationName;
			}
			set
			{
				_ApplicationName = value;
			}
		}
		#endregion

		#region Initialize
		/// <summary>
		/// Initializes the specified name.
		/// </summary>
		/// <param name="name">The name.</param>
		/// <param name="config">The config.</param>
		public override void Initialize(string name, NameValueCollection config)
		{
			// These are read before base.Initialize, which removes the attributes it recognises
			// from config.
			string connectionStringName = config["connectionStringName"];
			string commandTimeout = config["commandTimeout"];

			base.Initialize(name, config);

			ConnectionStringSettings connectionStringSettings = ConfigurationManager.ConnectionStrings[connectionStringName];
			if (connectionStringSettings != null)
			{
				p_connectionString = connectionStringSettings.ConnectionString;
			}

			if (!String.IsNullOrEmpty(commandTimeout))
			{
				// A non-numeric value throws FormatException and stops initialization.
				p_commandTimeout = Convert.ToInt32(commandTimeout);
			}
		}

		
		/// <summary>
		/// When overridden in a derived class, gets the collection of profile property-value pairs from a data source for the specified application instance.
		/// </summary>
		/// <param name="sc">A <see cref="T:System.Configuration.SettingsContext"></see> describing the current application use.</param>
		/// <param name="properties">A <see cref="T:System.Configuration.SettingsPropertyCollection"></see> containing the settings property group whose values are to be retrieved.</param>
		/// <returns>
		/// A <see cref="T:System.Configuration.SettingsPropertyValueCollection"></see> containing the values for the specified settings property group.
		/// </returns>
		public override SettingsPropertyValueCollection GetPropertyValues(SettingsContext sc, SettingsPropertyCollection properties)
		{
			SettingsPropertyValueCollection settingsCollection = base.GetPropertyValues(sc, properties);
			// The indexer returns null when the requested property group has no PageSettings.
			if (settingsCollection["PageSettings"] != null)
			{
				// Forces binary serialization for PageSettings, whatever the configuration
				// declares. The change is made on the SettingsProperty itself, not on this result
				// only.
				settingsCollection["PageSettings"].Property.SerializeAs = SettingsSerializeAs.Binary;
			}
			return settingsCollection;
		}

		#endregion

	}

	/// <summary>
	/// Summary description for CustomerSqlRoleProvider.
	/// </summary>
	public class CustomerSqlRoleProvider : SqlRoleProvider
	{
		
		private string _ApplicationName = string.Empty;

		/// <summary>
		/// Gets or sets the name of the application to store and retrieve role information for.
		/// </summary>
		/// <returns>The name of the application to store and retrieve role information for.</returns>
		/// <exception cref="T:System.ArgumentException">The application name is null.-or-The application name is an empty string.</exception>
		/// <exception cref="T:System.Configuration.Provider.ProviderException">The application name that is returned is more than 256 characters long.</exception>
		public override string ApplicationName
		{
			get
			{
				// Same rule as the profile provider: a null or empty stored name falls back to the
				// base name.
				if (!String.IsNullOrEmpty(_ApplicationName))
					return _ApplicationName;

				return base.ApplicationName;
			}
			set
			{
				_ApplicationName = value;
			}
		}
	}



	/// <summary>
	/// Summary description for CustomerSqlMembershipProvider.
	/// </summary>
	public class CustomerSqlMembershipProvider : SqlMembershipProvider
	{
		
		private string _ApplicationName = string.Empty;

		/// <summary>
		/// Gets or sets the name of the application to store and retrieve membership information for.
		/// </summary>
		/// <value></value>
		/// <returns>The name of the application to store and retrieve membership information for.</returns>
		/// <exception cref="System.ArgumentNull">A<see cref="T:System.ArgumentNullException"></see> when the value in a set operation is a null reference (Nothing in Visual Basic) </exception>
		/// <exception cref="System.ArgumentException">An <see cref="T:System.ArgumentException"></see> when an empty string is passed in a set operation.</exception>
		/// <exception cref="System.Configuration.Provider.ProviderException">The value supplied in a set operation is greater than 256 characters.</exception>
		public override string ApplicationName
		{
			get
			{
				// Same rule as the profile provider: a null or empty stored name falls back to the
				// base name.
				if (!String.IsNullOrEmpty(_ApplicationName))
					return _ApplicationName;

				return base.ApplicationName;
			}
			set
			{
				_ApplicationName = value;
			}
		}

		/// <summary>
		/// A password as the base provider generates it, with any comma made a full stop: under Mono the base provider
		/// refuses an old password holding a comma, so a reset password (about one in seven) could not be changed.
		/// </summary>
		public override string GeneratePassword()
		{
			return base.GeneratePassword().Replace(',', '.');
		}
	}
}
