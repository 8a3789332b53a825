using System;
using System.Configuration.Provider;

namespace Mediachase.Commerce.Engine.Template
{
	/// <summary>
	/// Collection of template providers.
	/// </summary>
	[Serializable]
	[Obsolete("The template engine is no longer used. Can use content like page data to accomplish the same goals. Will remain at least until Aug 2020")]
	public class TemplateProviderCollection : ProviderCollection
	{
		/// <summary>
		/// Gets the template provider.
		/// </summary>
		/// <value>The template provider.</value>
		public TemplateProvider this[string name]
		{
			// Add admits only TemplateProvider, so this cast does not throw for stored items. An
			// unknown name gives null.
			get { return (TemplateProvider)base[name]; }
		}

		#region Methods

		/// <summary>
		/// Adds an object to the end of the <see cref="T:System.Configuration.Provider.ProviderCollection"/>.
		/// </summary>
		/// <exception cref="System.ArgumentNullException">The <paramref name="provider"/> is null.</exception>
		/// <exception cref="System.ArgumentException">The <paramref name="provider"/> is not a <see cref="TemplateProvider"/>.</exception>
		/// <param name="provider">The <see cref="T:System.Configuration.Provider.ProviderBase"/> to be added.</param>
		public override void Add(ProviderBase provider)
		{
			if (provider == null)
				throw new ArgumentNullException("provider");

			// Rejecting other provider types here keeps the indexer's cast valid for everything
			// the collection holds.
			if (!(provider is TemplateProvider))
				throw new ArgumentException("Invalid provider type", "provider");

			base.Add(provider);
		}
		#endregion

	}
}
