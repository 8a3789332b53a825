using System;
using System.Globalization;
using EPiServer.Business.Commerce.Welvoria.Objects;
using Mediachase.Commerce.Catalog.Objects;
using Mediachase.Commerce.Website;
using Mediachase.Commerce.Website.Helpers;
using Mediachase.MetaDataPlus;
using Mediachase.MetaDataPlus.Configurator;
using System.ServiceModel.Activation;

namespace EPiServer.Business.Commerce.Welvoria.Services
{
	/// <summary>
	/// The Compare product service
	/// </summary>
	[AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
	public class CompareProductService : ICompareProductService
	{
		/// <summary>
		/// Maximum products per meta class in the comparison cookie; it also fills the placeholder
		/// of the limit message.
		/// </summary>
		private const int Limit = 4;

		/// <summary>
		/// The default constructor wires the static catalog and cookie helpers; the other
		/// constructor accepts substitutes for them.
		/// </summary>
		public CompareProductService()
			: this(new DefaultLanguageManager(), new PrivateCommonHelper(), new PrivateCatalogContext(), new PrivateMetaHelper())
		{
		}

		public CompareProductService(ILanguageManager languageManager, ICommonHelper commonHelper, ICatalogContext catalogContext, IMetaHelper metaHelper)
		{
			_languageManager = languageManager;
			_commonHelper = commonHelper;
			_catalogContext = catalogContext;
			_metaHelper = metaHelper;
		}

		private ILanguageManager _languageManager;
		private ICommonHelper _commonHelper;
		private ICatalogContext _catalogContext;
		private IMetaHelper _metaHelper;

		/// <summary>
		/// Add the product according to the given product code to the comparison page.
		/// </summary>
		/// <param name="productCode">The product code.</param>
		public ResultMessage AddToCompareList(string productCode)
		{
			return ExecuteServiceCall(productCode, (entry) =>
			{
				// A product already in the list reports success without writing the cookie again,
				// so repeated adds are harmless.
				if (!IsInCompareList(entry))
				{
					// The count is per meta class, so four products of one class do not block a
					// product of another class.
					if (GetCompareProductsAmount(entry) >= Limit)
					{
						return new ResultMessage()
						{
							IsSuccess = false,
							Message = string.Format(CultureInfo.InvariantCulture, _languageManager.Translate("/Welvoria/Service/MaximumReached"), Limit)
						};
					}

					AddToCompareList(entry);
				}

				return new ResultMessage()
				{
					IsSuccess = true,
					Message = _languageManager.Translate("/Welvoria/Service/SuccessfullyAdded")
				};
			});
		}

		/// <summary>
		/// Remove the product according to the given product code from the comparison page.
		/// </summary>
		/// <param name="productCode">The product code.</param>
		public ResultMessage RemoveFromCompareList(string productCode)
		{
            // Reports success even when the product was not in the list.
            return ExecuteServiceCall(productCode, (entry) =>
            {
                RemoveFromCompareList(entry);
                return new ResultMessage()
                {
                    IsSuccess = true,
#pragma warning disable 618
                    Message = _languageManager.Translate("/Welvoria/Service/SuccessfullyRemoved")
#pragma warning restore 618
                };
            });
		}

		/// <summary>
		/// Checks whether the product exists in the comparison page according to the given product code.
		/// </summary>
		/// <param name="productCode">The product code.</param>
		public ResultMessage IsInCompareList(string productCode)
		{
			// IsSuccess carries the membership answer here, not whether the call worked.
			return ExecuteServiceCall(productCode, (entry) =>
			{
				return new ResultMessage()
				{
					IsSuccess = IsInCompareList(entry),
					Message = string.Empty
				};
			});
		}

		/// <summary>
		/// Execute compare product service.
		/// </summary>
		/// <param name="productCode">The product code.</param>
		/// <param name="serviceBody">The service body.</param>
		/// <returns>The result message.</returns>
		private ResultMessage ExecuteServiceCall(string productCode, Func<Entry, ResultMessage> serviceBody)
		{
			Entry entry;
			// An empty code or an unknown product returns NoSuchProduct before the service body
			// runs, so bodies always receive a non-null entry.
			if (string.IsNullOrEmpty(productCode) || (entry = _catalogContext.GetCatalogEntry(productCode)) == null)
			{
				return new ResultMessage()
				{
					IsSuccess = false,
					Message = _languageManager.Translate("/Welvoria/Service/NoSuchProduct")
				};
			}

			return serviceBody(entry);
		}

		/// <summary>
		/// Add a product to the comparison page.
		/// </summary>
		/// <param name="entry">The product.</param>
		private void AddToCompareList(Entry entry)
		{
			// Cookie entries are keyed by entry id and meta class name, so every operation must
			// resolve the same class name for a product.
			_commonHelper.SetCompareCookie(entry.CatalogEntryId.ToString(CultureInfo.CurrentCulture), GetMetaClassName(entry));
		}

		/// <summary>
		/// Remove a product from the comparison page.
		/// </summary>
		/// <param name="entry">The product.</param>
		private void RemoveFromCompareList(Entry entry)
		{
			_commonHelper.RemoveProductFromCookie(entry.CatalogEntryId.ToString(CultureInfo.CurrentCulture), GetMetaClassName(entry));
		}

		/// <summary>
		/// Checks whether the product exists in the comparison page.
		/// </summary>
		/// <param name="entry">The product.</param>
		private bool IsInCompareList(Entry entry)
		{
			return _commonHelper.GetCompareProductsIds(GetMetaClassName(entry)).Contains(entry.CatalogEntryId);
		}

		/// <summary>
		/// Gets number of products added into cookie.
		/// </summary>
		/// <param name="entry">The product</param>
		private int GetCompareProductsAmount(Entry entry)
		{
			return _commonHelper.GetCompareProductsAmount(GetMetaClassName(entry));
		}

		/// <summary>
		/// Gets the meta class name of product.
		/// </summary>
		/// <param name="entry">The product.</param>
		private string GetMetaClassName(Entry entry)
		{
			// An unknown meta class gives an empty name, and the cookie operations then use that
			// empty key.
			MetaClass metaClass = _metaHelper.LoadMetaClassCached(_catalogContext.MetadataContext, entry.MetaClassId);
			if (metaClass == null)
			{
				return string.Empty;
			}

			return metaClass.Name;
		}

		/// <summary>
		/// Thin wrappers that delegate to the static helpers and catalog context.
		/// </summary>
		private class PrivateCommonHelper : ICommonHelper
		{
			public int SetCompareCookie(string productId, string mcId)
			{
				return CommonHelper.SetCompareCookie(productId, mcId);
			}

			public int RemoveProductFromCookie(string productId, string mcId)
			{
				return CommonHelper.RemoveProductFromCookie(productId, mcId);
			}

			public System.Collections.Generic.IList<int> GetCompareProductsIds(string mcId)
			{
				return CommonHelper.GetCompareProductsIds(mcId);
			}

			public int GetCompareProductsAmount(string mcId)
			{
				return CommonHelper.GetCompareProductsAmount(mcId);
			}
		}

		private class PrivateCatalogContext : ICatalogContext
		{
            public Entry GetCatalogEntry(string code)
			{
				return Mediachase.Commerce.Catalog.CatalogContext.Current.GetCatalogEntry(code);
			}

			public MetaDataContext MetadataContext
			{
				get
				{
					return Mediachase.Commerce.Catalog.CatalogContext.MetaDataContext;
				}
				set
				{
					Mediachase.Commerce.Catalog.CatalogContext.MetaDataContext = value;
				}
			}
		}

		private class PrivateMetaHelper : IMetaHelper
		{
			public MetaClass LoadMetaClassCached(MetaDataContext context, int metaClassId)
			{
				return Mediachase.Commerce.Storage.MetaHelper.LoadMetaClassCached(context, metaClassId);
			}
		}
	}
}
