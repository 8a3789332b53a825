using System.Globalization;
using EPiServer.ServiceLocation;

namespace Mediachase.MetaDataPlus
{
	/// <summary>
	/// What meta data is read and written with: the database, the language of the values and
	/// where file data is kept.
	/// </summary>
	public class MetaDataContext
	{
		private string _language;

		/// <summary>
		/// Initializes a new instance of the <see cref="MetaDataContext"/> class on the database.
		/// </summary>
		/// <param name="connectionString">The connection string.</param>
		public MetaDataContext(string connectionString)
		{
			ConnectionString = connectionString;
		}

		/// <summary>
		/// Gets the context registered in the service container.
		/// </summary>
		public static MetaDataContext Instance => ServiceLocator.Current.GetInstance<MetaDataContext>();

		/// <summary>
		/// Gets the context registered in the service container.
		/// </summary>
		public static MetaDataContext DefaultCurrent => Instance;

		/// <summary>
		/// Gets the connection string of the database.
		/// </summary>
		public string ConnectionString { get; }

		/// <summary>
		/// Gets or sets a value indicating whether <see cref="Language"/> follows the culture of the current thread.
		/// </summary>
		public bool UseCurrentThreadCulture { get; set; } = true;

		/// <summary>
		/// Gets or sets a value indicating whether, following the current thread, the UI culture is taken rather than the culture.
		/// </summary>
		public bool UseCurrentUICulture { get; set; }

		/// <summary>
		/// Gets or sets the language of the values, e.g. "en-US"; setting it stops following the current thread.
		/// </summary>
		public string Language
		{
			get
			{
				if (UseCurrentThreadCulture)
				{
					return (UseCurrentUICulture ? CultureInfo.CurrentUICulture : CultureInfo.CurrentCulture).Name;
				}
				return _language;
			}
			set
			{
				_language = value;
				UseCurrentThreadCulture = false;
			}
		}

		/// <summary>
		/// Gets or sets where the data of meta files is kept.
		/// </summary>
		public MetaFileDataStorageType MetaFileDataStorageType { get; set; } = MetaFileDataStorageType.DataBase;

		/// <summary>
		/// Gets or sets the folder that holds the data of meta files kept on local disk.
		/// </summary>
		public string LocalDiskStorage { get; set; }

		/// <summary>
		/// Makes a copy of this context.
		/// </summary>
		public MetaDataContext Clone()
		{
			return (MetaDataContext)MemberwiseClone();
		}

		/// <summary>
		/// Makes a copy of this context for the language.
		/// </summary>
		/// <param name="language">The language.</param>
		public MetaDataContext Clone(string language)
		{
			var clone = Clone();
			clone.Language = language;
			return clone;
		}
	}
}
