/*
 * Reads the upload progress section, which has the same shape as the temporary storage section:
 * enabled, timeout, defaultProvider and a providers list. Static ConfigurationProperty fields are
 * registered once in a static collection and read through the base indexer. ProgressStateProviders
 * creates UploadProgressProvider instances from the provider settings on first use and caches
 * them. ValidateDefaultProvider checks that the default name matches one of the listed entries.
 */
using System.Configuration;
using System.Web.Configuration;

namespace Mediachase.FileUploader.Web.Configuration
{
    public class UploadProgressSection : ConfigurationSection
    {
        static ConfigurationPropertyCollection _properties = null;
        /// <summary>
        /// The default name falls back to McInProcessProgressStateProvider and must be at least one
        /// character long. ValidateDefaultProvider fails unless an entry with that name is listed
        /// under providers.
        /// </summary>
        static readonly ConfigurationProperty _propDefaultProvider = new ConfigurationProperty("defaultProvider", typeof(string), "McInProcessProgressStateProvider", null, new StringValidator(1), ConfigurationPropertyOptions.None);
        static readonly ConfigurationProperty _propEnabled = new ConfigurationProperty("enabled", typeof(bool), true, ConfigurationPropertyOptions.None);
        /// <summary>
        /// Timeout defaults to 60 and is stored as given, without a range check.
        /// </summary>
        static readonly ConfigurationProperty _propTimeout = new ConfigurationProperty("timeout", typeof(int), 60, ConfigurationPropertyOptions.None);
        static readonly ConfigurationProperty _propProviders = new ConfigurationProperty("providers", typeof(ProviderSettingsCollection), null, ConfigurationPropertyOptions.None);

        /// <summary>
        /// Cache of the instantiated progress providers. ProgressStateProviders fills it once and
        /// reuses it on every later call.
        /// </summary>
        private UploadProgressProviderCollection _tempFileStorageProviders;

        static UploadProgressSection()
        {
            _properties = new ConfigurationPropertyCollection();

            _properties.Add(_propDefaultProvider);
            _properties.Add(_propEnabled);
            _properties.Add(_propTimeout);
            _properties.Add(_propProviders);
        }

        public UploadProgressSection()
        {
        }

        protected override ConfigurationPropertyCollection Properties
        {
            get { return _properties; }
        }

        [StringValidator(MinLength = 1)]
        [ConfigurationProperty("defaultProvider", DefaultValue = "McInProcessProgressStateProvider")]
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

        public UploadProgressProviderCollection ProgressStateProviders
        {
            get
            {
                // The check is repeated inside the lock so that concurrent first calls build only
                // one collection, while later calls return without locking.
                if (this._tempFileStorageProviders == null)
                {
                    lock (this)
                    {
                        if (this._tempFileStorageProviders == null)
                        {
                            UploadProgressProviderCollection col = new UploadProgressProviderCollection();
                            // Each entry in Providers is created as an UploadProgressProvider and
                            // added to col. The field is set only after col is complete.
                            ProvidersHelper.InstantiateProviders(this.Providers, col, typeof(UploadProgressProvider));
                            this._tempFileStorageProviders = col;
                        }
                    }
                }

                return this._tempFileStorageProviders;
            }
        }

        internal void ValidateDefaultProvider()
        {
            // An empty default name skips the check. A name with no matching provider entry throws
            // ConfigurationErrorsException, reporting the file and line of the defaultProvider
            // attribute.
            if (!string.IsNullOrEmpty(this.DefaultProvider) && this.Providers[this.DefaultProvider] == null)
            {
                throw new ConfigurationErrorsException(
                    "Default ProgressStateProvider must exist.", this.ElementInformation.Properties[_propDefaultProvider.Name].Source, this.ElementInformation.Properties[_propDefaultProvider.Name].LineNumber);
            }
        }
    }
}
