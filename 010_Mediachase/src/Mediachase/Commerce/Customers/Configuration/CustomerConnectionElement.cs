using System;
using System.Configuration;

namespace Mediachase.Commerce.Customers.Configuration
{
	/// <summary>
	/// Summary description for CustomerConnectionElement.
	/// </summary>
	public class CustomerConnectionElement : ConfigurationElement 
	{
		private string _ConnectionStringName;

		/// <summary>
		/// Initializes a new instance of the <see cref="CustomerConnectionElement"/> class.
		/// </summary>
		public CustomerConnectionElement()
		{
		}

		#region Properties

		/// <summary>
		/// Gets or sets the name of the connection string.
		/// </summary>
		/// <value>The name of the connection string.</value>
		[ConfigurationProperty("connectionStringName", IsRequired = true)]
		public string ConnectionStringName
		{
			get
			{
				// The configured name is read again while the cached name is null or empty, so
				// setting null or empty restores the configured name.
				if (String.IsNullOrEmpty(_ConnectionStringName))
				{
					_ConnectionStringName = (string)this["connectionStringName"];
				}
				return _ConnectionStringName;
			}
			set
			{
				_ConnectionStringName = value;
			}
		}

		/// <summary>
		/// Gets the main database.
		/// </summary>
		/// <value>The main database.</value>
		public string MainDatabase
		{
			get
			{
				// Throws NullReferenceException when no connection string has this name.
				return ConfigurationManager.ConnectionStrings[ConnectionStringName].ConnectionString;
			}
		}

		#endregion

		#region Overrides
		/// <summary>
		/// Indicates whether the element is read-only.
		/// </summary>
		/// <returns>
		/// true if the element is read-only; otherwise, false.
		/// </returns>
		public override bool IsReadOnly()
		{
			return false;
		}
		#endregion
	}
}
