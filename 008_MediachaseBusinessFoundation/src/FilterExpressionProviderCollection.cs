using System;
using System.Linq;
using System.Configuration;
using System.Configuration.Provider;

namespace Mediachase.BusinessFoundation
{
	/// <summary>
	/// Collection of <see cref="FilterExpressionProvider"/> objects.
	/// </summary>
	public class FilterExpressionProviderCollection : ProviderCollection
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="FilterExpressionProviderCollection"/> class.
		/// </summary>
		public FilterExpressionProviderCollection() { }

		/// <summary>
		/// Gets a <see cref="FilterExpressionProvider"/> with the specified name from
		/// the object.
		/// </summary>
		public new FilterExpressionProvider this[string name] { get { return (FilterExpressionProvider)base[name]; } }

		/// <summary>
		/// Adds a <see cref="T:System.Configuration.Provider.ProviderBase"/>
		/// to the <see cref="T:System.Configuration.Provider.ProviderCollection"/>.
		/// </summary>
		///
		/// <param name="provider">The <see cref="T:System.Configuration.Provider.ProviderBase"/>
		/// to add to the
		/// <see cref="T:System.Configuration.Provider.ProviderCollection"/>.</param>
		///
		/// <exception cref="T:System.ArgumentNullException">The
		/// <paramref name="provider"/> parameter is null.</exception>
		/// <exception cref="T:System.NotSupportedException">The
		/// <see cref="T:System.Configuration.Provider.ProviderCollection"/> is
		/// read-only.-or- A <see cref="T:System.Configuration.Provider.ProviderBase"/> cannot be
		/// added to the <see cref="T:System.Configuration.Provider.ProviderCollection"/> because the
		/// collection is read-only.</exception>
		public override void Add(ProviderBase provider)
		{
			if (provider == null)
				throw new ArgumentNullException("provider");

			// Only FilterExpressionProvider instances may enter the collection, so the cast in the
			// string indexer cannot fail for a stored provider.
			if (!(provider is FilterExpressionProvider))
				throw new ArgumentException("Provider must be inherited from FilterExpressionProvider class.");

			// The cast selects the typed overload below, not this override again.
			this.Add((FilterExpressionProvider)provider);
		}

		/// <summary>
		/// Adds a <see cref="FilterExpressionProvider"/> to the <see cref="ProviderCollection"/> . 
		/// </summary>
		/// <param name="provider">The <see cref="FilterExpressionProvider"/> to add to the <see cref="ProviderCollection"/>.</param>
		public void Add(FilterExpressionProvider provider)
		{
			if (provider == null)
				throw new ArgumentNullException("provider");

			base.Add(provider);
		}

		/// <summary>
		/// Add an array of <see cref="FilterExpressionProvider"/> objects to the <see cref="ProviderCollection"/>.  
		/// </summary>
		/// <param name="providerArray">An array of <see cref="FilterExpressionProvider"/> to add to the <see cref="ProviderCollection"/>.</param>
		public void AddArray(FilterExpressionProvider[] providerArray)
		{
			if (providerArray == null)
				throw new ArgumentNullException("providerArray");

			foreach (FilterExpressionProvider provider in providerArray)
			{
				// The base indexer returns null when no provider has this name. Each provider is
				// added before the next one is checked, so a name repeated within the array is
				// also rejected. Providers added before the failing one stay in the collection.
				if (this[provider.Name] != null)
					throw new ArgumentException("Multiple providers with same name '" + provider.Name + "'.");

				this.Add(provider);
			}
		}
	}
}
