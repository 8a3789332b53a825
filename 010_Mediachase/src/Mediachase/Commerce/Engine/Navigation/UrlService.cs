using System;
using System.Configuration;
using System.Configuration.Provider;
using System.Web;
using System.Web.Configuration;
using System.Web.UI;

namespace Mediachase.Commerce.Engine.Navigation
{
    #region UrlProvider
    /// <summary>
    /// Abstract class from which all Url providers should inherit.
    /// </summary>
    [Obsolete("This class should no longer be used. Use UrlResolver instead. Will remain at least until April 2016.")]
    public abstract class UrlProvider : ProviderBase
    {
        /// <summary>
        /// Returns a Url for the given command name using the specified command parameters.
        /// </summary>
        /// <param name="commandName">The command name for the Url that needs to be built.</param>
        /// <param name="commandParams">The command parameters for the Url that needs to be built.</param>
        /// <returns>A Url for the given command and parameters.</returns>
        [Obsolete("This method should no longer be used. Use UrlResolver instead. Will remain at least until April 2016.")]
        public abstract string GetUrl(string commandName, params object[] commandParams);

        /// <summary>
        /// Returns a Url for the given command name using the specified command parameters.
        /// </summary>
        /// <param name="commandName">The command name for the Url that needs to be built.</param>
        /// <returns>A Url for the given command and parameters.</returns>
        [Obsolete("This method should no longer be used. Use UrlResolver instead. Will remain at least until April 2016.")]
        public abstract string GetUrl(string commandName);

        /// <summary>
        /// Resolves the URL.
        /// </summary>
        /// <param name="source">The sourcePage.</param>
        /// <param name="relativeUrl">The relative URL.</param>
        [Obsolete("This method should no longer be used. Use UrlResolver instead. Will remain at least until April 2016.")]
        public virtual string ResolveUrl(object source, string relativeUrl)
        {
            // Null or empty input gives an empty string. Without a Page or Control source the URL
            // comes back unchanged, so app-relative "~/" paths are resolved only against a
            // control.
            if (String.IsNullOrEmpty(relativeUrl))
                return String.Empty;

            if (source == null)
                return relativeUrl;

            if (source is Page)
                return ((Page)source).ResolveUrl(relativeUrl);

            if (source is Control)
                return ((Control)source).ResolveUrl(relativeUrl);

            return relativeUrl;
        }
    }


    #region UrlProviderCollection
    /// <summary>
    /// Represents a strongly-typed collection of UrlProvider objects.
    /// </summary>
    [Obsolete("This class should no longer be used. Use UrlResolver instead. Will remain at least until April 2016.")]
    public class UrlProviderCollection : ProviderCollection
    {
        /// <summary>
        /// Gets the <see cref="Mediachase.Commerce.Engine.Navigation.UrlProvider"/> with the specified name.
        /// </summary>
        /// <param name="name">The name.</param>
        new public UrlProvider this[string name]
        {
            // ProviderCollection returns null for an unknown name, so this gives null rather than
            // throwing.
            get
            {
                return (UrlProvider)base[name];
            }
        }

        /// <summary>
        /// Adds the specified provider.
        /// </summary>
        /// <param name="provider">The provider.</param>
        public override void Add(ProviderBase provider)
        {
            if (provider == null)
            {
                throw new ArgumentNullException("provider");
            }

            // Only UrlProvider instances are admitted, so the indexer's cast cannot fail.
            if (!(provider is UrlProvider))
            {
                throw new ArgumentException("Invalid provider type", "provider");
            }

            base.Add(provider);
        }
    }
    #endregion

    #endregion
    /// <summary>
    /// State is static: every instance and the static methods share one provider and one
    /// collection.
    /// </summary>
    [Obsolete("This class should no longer be used. Use UrlResolver instead. Will remain at least until April 2016.")]
    public class UrlService
    {
        // The provider object that is wrapped by this instance.
        private static UrlProvider _provider = null;
        private static UrlProviderCollection _providers = null;
        // Provider Lock, used for load provider
        private static object _lock = new object();

        [Obsolete("This property should no longer be used. Use UrlResolver instead. Will remain at least until April 2016.")]
        public UrlProvider Provider
        {
            get { return _provider; }
            // Setting a provider before first use makes the static methods skip loading
            // configuration, and Providers then stays null.
            set { _provider = value; }
        }

        [Obsolete("This property should no longer be used. Use UrlResolver instead. Will remain at least until April 2016.")]
        public UrlProviderCollection Providers
        {
            get { return _providers; }
        }

        /// <summary>
        /// Returns the URL for the given command and command params.
        /// </summary>
        /// <param name="commandName">Command name</param>
        /// <param name="commandParams">Parameters for current command</param>
        /// <returns>Url for given command and command's params</returns>
        [Obsolete("This method should no longer be used. Use UrlResolver instead. Use this method can leads to Unable to load default UrlProvider problem. Will remain at least until April 2016.")]
        static public string GetUrl(string commandName, params object[] commandParams)
        {
            // The first call loads providers from configuration and may throw ProviderException.
            LoadProviders();
            return _provider.GetUrl(commandName, commandParams);
        }

        /// <summary>
        /// Returns the URL for the given command and command params.
        /// </summary>
        /// <param name="commandName">Command name</param>
        /// <returns>Url for given command and command's params</returns>
        [Obsolete("This method should no longer be used. Use UrlResolver instead. Use this method can leads to Unable to load default UrlProvider problem. Will remain at least until April 2016.")]
        static public string GetUrl(string commandName)
        {
            LoadProviders();
            return _provider.GetUrl(commandName);
        }

        /// <summary>
        /// Resolve Url
        /// </summary>
        [Obsolete("This method should no longer be used. Use UrlResolver instead. Use this method can leads to Unable to load default UrlProvider problem. Will remain at least until April 2016.")]
        static public string ResolveUrl(object source, string relativeUrl)
        {
            LoadProviders();
            return _provider.ResolveUrl(source, relativeUrl);
        }

        /// <summary>
        /// Loads provider configuration and instantiates registered providers and set them to Provider and Providers accordingly
        /// </summary>
        /// <exception cref="ProviderException">Thrown if unable to gain instance of registered provider</exception>
        /// <exception cref="ProviderException">Thrown failed to find the specified provider</exception>
        static private void LoadProviders()
        {
            // avoid claiming lock if providers are already loaded
            if (_provider == null)
            {
                // Checked again inside the lock so that a thread which waited does not load a
                // second time.
                lock (_lock)
                {
                    // do this again to make sure _provider is still null
                    if (_provider == null)
                    {
                        // Get a reference to the <urlService> section
                        UrlProviderSection section = (UrlProviderSection)ConfigurationManager.GetSection("FrameworkProviders/urlService");

                        // Load registered providers and point _provider to the default provider
                        _providers = new UrlProviderCollection();
                        // A configuration section without a providers element is rejected.
                        if (section.Providers == null)
                            throw new ProviderException("Failed to initialize porvider section");


                        try
                        {
                            ProvidersHelper.InstantiateProviders(section.Providers, _providers, typeof(UrlProvider));

                        }
                        catch (Exception ex)
                        {
                            // Any failure while creating providers surfaces as a ProviderException
                            // carrying the inner message.
                            throw new ProviderException(string.Format("Failed to load the UrlProvider. Exception: {0}", ex.Message));
                        }
                        // An unknown default name yields null and throws below. Because _provider
                        // stays null, the next call tries to load again and replaces _providers.
                        _provider = _providers[section.DefaultProvider];

                        if (_provider == null)
                            throw new ProviderException("Unable to load default UrlProvider");

                    }
                }
            }
        }
    }
}
