/*
 * Reads the temporary file storage section: an enabled flag, a timeout, the name of the default
 * provider, and a list of provider settings. As in the other sections, static
 * ConfigurationProperty fields are registered once in a static collection and accessed through the
 * base indexer. TempFileStorageProviders turns the raw ProviderSettingsCollection into
 * TempFileStorageProvider instances on first use and then keeps them for later calls.
 * ValidateDefaultProvider checks that the configured default name appears among the provider
 * entries.
 */
using System.Configuration;
using System.Web.Configuration;

namespace Mediachase.FileUploader.Web.Configuration
{
    public class TempFileStorageSection : ConfigurationSection
    {
        static ConfigurationPropertyCollection _properties = null;
        /// <summary>
        /// The default provider name must be at least one character long. ValidateDefaultProvider
        /// fails unless a provider entry with this name, or with the built-in default
        /// McLocalDiskTempFileStorageProvider, is listed under providers.
        /// </summary>
        static readonly ConfigurationProperty _propDefaultProvider = new ConfigurationProperty("defaultProvider", typeof(string), "McLocalDiskTempFileStorageProvider", null, new StringValidator(1), ConfigurationPropertyOptions.None);
        static readonly ConfigurationProperty _propEnabled = new ConfigurationProperty("enabled", typeof(bool), true, ConfigurationPropertyOptions.None);
        /// <summary>
        /// Timeout defaults to 60. The section stores the integer as given and does not check its
        /// range.
        /// </summary>
        static readonly ConfigurationProperty _propTimeout = new ConfigurationProperty("timeout", typeof(int), 60, ConfigurationPropertyOptions.None);
        static readonly ConfigurationProperty _propProviders = new ConfigurationProperty("providers", typeof(ProviderSettingsCollection), null, ConfigurationPropertyOptions.None);

        /// <summary>
        /// Holds the instantiated providers. TempFileStorageProviders fills it on first access, and
        /// every later access reuses it.
        /// </summary>
        private TempFileStorageProviderCollection _tempFileStorageProviders;

        static TempFileStorageSection()
        {
            _properties = new ConfigurationPropertyCollection();

            _properties.Add(_propDefaultProvider);
            _properties.Add(_propEnabled);
            _properties.Add(_propTimeout);
            _properties.Add(_propProviders);
        }

        public TempFileStorageSection()
        {
        }

        protected override ConfigurationPropertyCollection Properties
        {
            get { return _properties; }
        }

        [StringValidator(MinLength = 1)]
        [ConfigurationProperty("defaultProvider", DefaultValue = "McLocalDiskTempFileStorageProvider")]
        public string DefaultProvider
        {
            get
            {
                return (string)base[_propDefaultProvider];
            }

            set
            {
                base[_propDefaultProvider] = value;
            }
        }

        [ConfigurationProperty("enabled", DefaultValue = true)]
        public bool Enabled
        {
            get
            {
                return (bool)base[_propEnabled];
            }

            set
            {
                base[_propEnabled] = value;
            }
        }

        [ConfigurationProperty("timeout", DefaultValue = 60)]
        public int Timeout
        {
            get
            {
                return (int)base[_propTimeout];
            }

            set
            {
                base[_propTimeout] = value;
            }
        }

        [ConfigurationProperty("providers")]
        public ProviderSettingsCollection Providers
        {
            get
            {
                return (ProviderSettingsCollection)base[_propProviders];
            }
        }

        // TempFileStorageProviderCollection
        public TempFileStorageProviderCollection TempFileStorageProviders
        {
            get
            {
                // The outer check lets calls after the first skip the lock. The inner check makes
                // sure that two threads arriving together build the collection only once.
                if (this._tempFileStorageProviders == null)
                {
                    lock (this)
                    {
                        if (this._tempFileStorageProviders == null)
                        {
                            TempFileStorageProviderCollection col = new TempFileStorageProviderCollection();
                            // ProvidersHelper creates one provider per entry in Providers,
                            // requires each one to derive from TempFileStorageProvider, and adds
                            // it to col. The field is assigned only after col is fully filled, so
                            // no reader sees a partly built collection.
                            ProvidersHelper.InstantiateProviders(this.Providers, col, typeof(TempFileStorageProvider));
                            this._tempFileStorageProviders = col;
                        }
                    }
                }

                return this._tempFileStorageProviders;
            }
        }

        internal void ValidateDefaultProvider()
        {
            // The lookup runs only when a default name is set. For example, defaultProvider="Disk"
            // with no provider entry named Disk throws.
            if (!string.IsNullOrEmpty(this.DefaultProvider) && this.Providers[this.DefaultProvider] == null)
            {
                // The exception carries the source file and line number where the defaultProvider
                // attribute was read, so the error points at the configuration entry that caused
                // it.
                throw new ConfigurationErrorsException(
                    "Default TempFileStorageProvider must exist.", this.ElementInformation.Properties[_propDefaultProvider.Name].Source, this.ElementInformation.Properties[_propDefaultProvider.Name].LineNumber);
            }
        }
    }
}
