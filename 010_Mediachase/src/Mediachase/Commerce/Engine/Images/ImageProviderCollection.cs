using System;
using System.Configuration.Provider;

namespace Mediachase.Commerce.Engine.Images
{
	[Serializable]
	public class ImageProviderCollection : ProviderCollection
	{
		/// <summary>
		/// Gets the image provider.
		/// </summary>
		/// <value>The image provider.</value>
		public ImageProvider this[string name]
		{
			// Add admits only ImageProvider, so this cast does not throw for stored items. An
			// unknown name gives null.
			get { return (ImageProvider)base[name]; }
		}

		#region Methods

		/// <summary>
		/// Adds an object to the end of the <see cref="T:System.Configuration.Provider.ProviderCollection"/>.
		/// </summary>
		/// <exception cref="System.ArgumentNullException">The <paramref name="provider"/> is null.</exception>
		/// <exception cref="System.ArgumentException">The <paramref name="provider"/> is not an <see cref="ImageProvider"/>.</exception>
		/// <param name="provider">The <see cref="T:System.Configuration.Provider.ProviderBase"/> to be added.</param>
		public override void Add(ProviderBase provider)
		{
			if (provider == null)
				throw new ArgumentNullException("provider");

			// Rejecting other types here keeps the indexer's cast valid for everything stored.
			if (!(provider is ImageProvider))
				throw new ArgumentException("Invalid provider type", "provider");

			base.Add(provider);
		}
		#endregion

	}
}
