#region
using System;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Web;
using Mediachase.FileUploader.Web.Configuration;

#endregion

namespace Mediachase.FileUploader.Web
{
	/// <summary>
	/// Holds only TempFileStorageProvider instances; the base-typed Add rejects any other provider
	/// type.
	/// </summary>
	public class TempFileStorageProviderCollection : System.Configuration.Provider.ProviderCollection
	{
		/// <summary>
		/// Add implementation.
		/// </summary>
		/// <param name="provider"></param>
		public override void Add(System.Configuration.Provider.ProviderBase provider)
		{
			if (provider == null)
				throw new ArgumentNullException("provider");

			// Configuration loading adds providers through this base-typed overload, so the type
			// check runs here.
			if (!(provider is TempFileStorageProvider))
				throw new ArgumentException(string.Format("Provider must implement the interface '{0}'", (typeof(TempFileStorageProvider)).Name), "provider");

			this.Add((TempFileStorageProvider)provider);
		}

		/// <summary>
		/// Adds a <see cref="Mediachase.FileUploader.Web.TempFileStorageProvider"/>.
		/// </summary>
		/// <param name="provider">A <see cref="Mediachase.FileUploader.Web.TempFileStorageProvider"/>.</param>
		public void Add(TempFileStorageProvider provider)
		{
			if (provider == null)
				throw new ArgumentNullException("provider");

			base.Add(provider);
		}

		/// <summary>
		/// Adds a range of <see cref="Mediachase.FileUploader.Web.TempFileStorageProvider"/>(s).
		/// </summary>
		/// <param name="providerArray">An array of <see cref="Mediachase.FileUploader.Web.TempFileStorageProvider"/>(s).</param>
		public void AddArray(TempFileStorageProvider[] providerArray)
		{
			if (providerArray == null)
				throw new ArgumentNullException("providerArray");

			foreach (TempFileStorageProvider tvp in providerArray)
			{
				// Names must be unique: a duplicate throws before anything is added. Providers
				// added earlier in the same array stay in the collection.
				if (this[tvp.Name] != null)
					throw new ArgumentException("TempFileStorageProvider already exists.");
				this.Add(tvp);
			}
		}

		/// <summary>
		/// Gets the provider with the specified name.
		/// </summary>
		/// <value>The provider with the specified name.</value>
		public new TempFileStorageProvider this[string name]
		{
			get { return (TempFileStorageProvider)base[name]; }
		}

	}

	/// <summary>
	/// Provides access to the state of a client <see cref="System.IO.Stream"/>(s) being uploaded via  <see cref="Mediachase.FileUploader.Web.FileUploaderHandler"/>.
	/// </summary>
	public static class TempFileStorage
	{

		/// <summary>
		/// Stays true only when the section exists and enables it. A missing section turns the
		/// feature off.
		/// </summary>
		private static bool _enabled = true;
		private static TempFileStorageProvider _provider = null;
		private static volatile TempFileStorageProviderCollection _providers = null;
		private static int _timeout = 60;

		internal static void Initialize()
		{
			// Double-checked lock: the outer test skips locking after the first load, and the
			// inner test stops two threads from both reading the configuration.
			if (_providers == null)
			{
				lock (typeof(TempFileStorage))
				{
					if (_providers == null)
					{
						TempFileStorageSection config = (TempFileStorageSection)ConfigurationManager.GetSection("mediachase.fileUploader/tempFileStorage");

						// With no configuration section there is an empty collection and no
						// default provider, so Provider returns null.
						if (config == null)
						{
							_enabled = false;
							_providers = new TempFileStorageProviderCollection();
						}
						else
						{
							_timeout = config.Timeout;
							_enabled = config.Enabled;
							// Validated before lookup so a misnamed default provider fails here
							// instead of leaving a null default in place.
							config.ValidateDefaultProvider();

							TempFileStorageProviderCollection providers = config.TempFileStorageProviders;
							_provider = providers[config.DefaultProvider];
							// Frozen after loading so providers cannot be added once the static
							// state is shared across requests.
							providers.SetReadOnly();
							_providers = providers;
						}
					}
				}
			}
		}

		/// <summary>
		/// Gets the TempFileStorage timeout in seconds.
		/// </summary>
		/// <value>The time-out period in seconds. The default value is 60 (1 minute).</value>
		public static int Timeout
		{
			get
			{
				// Every accessor loads the configuration lazily, so the first access from any
				// thread triggers the load.
				TempFileStorage.Initialize();
				return _timeout;
			}
		}

		/// <summary>
		/// Gets the TempFileStorage enabled state.
		/// </summary>
		/// <value>true if tempFileStorage is enabled; otherwise false.</value>
		public static bool Enabled
		{
			get
			{
				TempFileStorage.Initialize();
				return _enabled;
			}
		}

		/// <summary>
		/// Gets the default provider from configuration.
		/// </summary>
		/// <value>The default <see cref="Mediachase.FileUploader.Web.TempFileStorageProvider"/> from configuration.</value>
		public static TempFileStorageProvider Provider
		{
			get
			{
				TempFileStorage.Initialize();
				return _provider;
			}
		}

		/// <summary>
		/// Gets the TempFileStorageProviderCollection. 
		/// </summary>
		/// <value>The TempFileStorageProviderCollection.</value>
		public static TempFileStorageProviderCollection Providers
		{
			get
			{
				TempFileStorage.Initialize();
				return _providers;
			}
		}
	}
}
