using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using EPiServer.Business.Commerce.Welvoria.Extensions;
using EPiServer.Business.Commerce.Welvoria.Objects;
using EPiServer.Business.Commerce.Providers;
using EPiServer.Business.Commerce.Services;
using EPiServer.Common.Security;
using EPiServer.Core;
using EPiServer.DataAbstraction;
using EPiServer.ServiceLocation;
using Mediachase.Commerce;
using Mediachase.Commerce.Catalog.Dto;
using Mediachase.Commerce.Catalog.Managers;
using Mediachase.Commerce.Catalog.Objects;
using Mediachase.Commerce.Customers;
using Mediachase.Commerce.Pricing;
using Mediachase.Commerce.Website.Helpers;
using Mediachase.MetaDataPlus.Configurator;

namespace EPiServer.Business.Commerce.Welvoria.Helpers
{
	/// <summary>
	/// This helper class has method that can be used to get product detail
	/// </summary>
	public class ProductHelper
	{
		/// <summary>
		/// Meta field attribute key; a field joins the comparison only when this attribute parses
		/// as a boolean true.
		/// </summary>
		private const string IS_USED_FOR_COMPARE = "UseInComparing";

		/// <summary>
		/// Shared by every instance, so GetProductGuid(entryRow) runs one caller at a time across
		/// the whole process.
		/// </summary>
		private static object _lock = new object();

		private Func<Mediachase.Commerce.Catalog.Dto.CatalogEntryDto.CatalogEntryRow, Guid> _getProductGuid;
		private Func<string, Mediachase.Commerce.Catalog.Dto.CatalogEntryDto> _getCatalogEntryDataObject;
		private Func<CommentEntityType, string, Guid, ProductCommentResult> _getCommentList;
		private Func<string, Guid> _getProductGuidByProductCode;
		private Func<PageData, string> _getProductParentPageLink;
        private Func<Mediachase.Commerce.Catalog.Dto.CatalogEntryDto.CatalogEntryRow, string, PageData> _getProductViewPage;
		private Currency _currentCurrency;
		private string _currentCustomerGroup;
		private IUser _currentUser;

		/// <summary>
		/// The storefront's own sources: the catalog, the product comments, and the pages that the
		/// catalog page provider maps the entries to.
		/// </summary>
		public ProductHelper()
		{
			_getProductGuid = GetProductGuid;
			_getCatalogEntryDataObject = Mediachase.Commerce.Catalog.CatalogContext.Current.GetCatalogEntryDto;
			_getCommentList = new ProductComment().GetCommentList;
			_getProductGuidByProductCode = GetProductGuid;
			_getProductViewPage = (entryRow, languageCode) => EPiServer.DataFactory.Instance.GetPage(new PageReference(MappedPPDB.Instance.LoadMapping("CatalogPageProvider", entryRow).Id, "CatalogPageProvider"));
			_getProductParentPageLink = GetProductParentPageLink;
		}

		/// <summary>
		/// Each constructor fills only its own delegates or context values, so a method works only
		/// when the instance was built with the constructor that sets the fields it reads.
		/// </summary>
		public ProductHelper(Func<Mediachase.Commerce.Catalog.Dto.CatalogEntryDto.CatalogEntryRow, string, PageData> getProductViewPage, Func<PageData, string> getProductParentPageLink, Func<string, Mediachase.Commerce.Catalog.Dto.CatalogEntryDto> getCatalogEntryDataObject)
		{
			_getProductViewPage = getProductViewPage;
			_getProductParentPageLink = getProductParentPageLink;
			_getCatalogEntryDataObject = getCatalogEntryDataObject;
		}

		/// <summary>
		/// Constructor
		/// </summary>
		public ProductHelper(Func<Mediachase.Commerce.Catalog.Dto.CatalogEntryDto.CatalogEntryRow, Guid> getProductGuid, Func<string, CatalogEntryDto> getCatalogEntryDataObject, Func<CommentEntityType, string, Guid, ProductCommentResult> getCommentList, Func<string, Guid> getProductGuidByproductCode)
		{
			_getProductGuid = getProductGuid;
			_getCatalogEntryDataObject = getCatalogEntryDataObject;
			_getCommentList = getCommentList;
			_getProductGuidByProductCode = getProductGuidByproductCode;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ProductHelper" /> class.
		/// </summary>
		/// <param name="currentCurrency">The current currency.</param>
		/// <param name="currentUser">The current user.</param>
		/// <param name="currentCustomerGroup">The current customer group.</param>
		public ProductHelper(Currency currentCurrency, IUser currentUser, string currentCustomerGroup)
		{
			_currentCurrency = currentCurrency;
			_currentUser = currentUser;
			_currentCustomerGroup = currentCustomerGroup;
		}

		/// <summary>
		/// Gets unique guid of the product
		/// </summary>
		/// <param name="productCode">code of the product</param>
		/// <returns>The unique guid of the product</returns>
		public virtual Guid GetProductGuid(string productCode)
		{
			// Returns Guid.Empty when the lookup gives null or no rows; with several rows only the
			// first is used.
			CatalogEntryDto productObject = _getCatalogEntryDataObject(productCode);
			if (productObject != null && productObject.CatalogEntry != null && productObject.CatalogEntry.Count > 0)
			{
				return _getProductGuid(productObject.CatalogEntry[0]);
			}
			return Guid.Empty;
		}

		/// <summary>
		/// Gets unique guid of the product
		/// </summary>
		/// <param name="entryRow"> Collection containing information about catalog entry</param>
		/// <returns>Unique guid of the product</returns>
		public virtual Guid GetProductGuid(CatalogEntryDto.CatalogEntryRow entryRow)
		{
			// Mapping load and page fetch run under the static lock, so concurrent callers queue
			// here.
			lock (_lock)
			{
				// Get linked episerver content id from the catalog entry row
				int episerverProductId = MappedPPDB.Instance.LoadMapping("CatalogPageProvider", entryRow).Id;

				// Get page guid from page data using the linked episerver content id
				return EPiServer.DataFactory.Instance.GetPage(new PageReference(episerverProductId, "CatalogPageProvider")).PageGuid;
			}
		}

		/// <summary>
		/// Function that get list of features to be used in compare
		/// </summary>
		/// <param name="metaClass">This specifies the MetaClass object.</param>
		/// <param name="productsToCompare">This specifies the Entry array objects(Products).</param>
		/// <returns>Returns list of features to be used in compare</returns>
		public virtual Collection<CompareFeature> GetCompareFeatureList(MetaClass metaClass, Entry[] productsToCompare)
		{
			// Stays empty, never null, when metaClass, productsToCompare or the field list is
			// null.
			var compareFeatureList = new Collection<CompareFeature>();

			if (metaClass != null && productsToCompare != null)
			{
				if (metaClass.UserMetaFields != null)
				{
					foreach (MetaField metaField in metaClass.UserMetaFields)
					{
						BuildCompareFeatureList(productsToCompare, compareFeatureList, metaField.Attributes[IS_USED_FOR_COMPARE], metaField.FriendlyName, metaField.Name);
					}
				}
			}

			return compareFeatureList;
		}

		/// <summary>
		/// Build Feature list to be used in compare
		/// </summary>
		/// <param name="productsToCompare">Products to be compared</param>
		/// <param name="compareFeatureList">Feature list as collection of compare feature</param>
		/// <param name="useInComparingAttribute">"UseInComparing" attribute is set or not.</param>
		/// <param name="metaFieldFriendlyName"> The display name of mefa field</param>
		/// <param name="metaFieldName"> The name of meta field</param>
		private static void BuildCompareFeatureList(Entry[] productsToCompare, Collection<CompareFeature> compareFeatureList, string useInComparingAttribute, string metaFieldFriendlyName, string metaFieldName)
		{
			// One feature row per meta field, holding one value per product in the same order as
			// productsToCompare.
			bool featureShouldBeUseInCompare = false;

			// A field with no friendly name or no name is skipped before its compare flag is read.
			if (string.IsNullOrEmpty(metaFieldFriendlyName) || string.IsNullOrEmpty(metaFieldName))
			{
				return;
			}

			// verify weather the attribute is set or not.
			if (!bool.TryParse(useInComparingAttribute, out featureShouldBeUseInCompare) || !featureShouldBeUseInCompare)
			{
				return;
			}

			// remove the marginpercentage.
			if (metaFieldFriendlyName.Equals("Margin Percentage", StringComparison.OrdinalIgnoreCase))
			{
				return;
			}

			var compareFeature = new CompareFeature();

			// set the title to be used
			compareFeature.Title = metaFieldFriendlyName;

			// get the attributes
			Collection<string> coll = compareFeature.Attributes;

			// A product without the attribute, or with an empty value array, adds an empty string
			// so positions still line up with products.
			foreach (Entry product in productsToCompare)
			{
				string strValues = string.Empty;
				ItemAttribute category = product.ItemAttributes[metaFieldName];
				if (category != null)
				{
					if (category.Value != null && category.Value.Length > 0)
					{
						strValues = category.Value[0];
					}
				}

				coll.Add(strValues);
			}

			// compare the attributes for equality
			if (coll.Count > 1)
			{
				int index;
				// The flag is set only when the loop reaches the last index without breaking, so
				// one mismatch leaves it false.
				for (index = 1; index < coll.Count; index++)
				{
					// get out of the loop if values are not equal for any of them
					if (string.Compare(coll[index - 1], coll[index], StringComparison.OrdinalIgnoreCase) != 0)
					{
						break;
					}

					// if all the values are equal that mean index should reach to count-1.
					if (index == (coll.Count) - 1)
					{
						compareFeature.EqualValues = true;
					}
				}
			}

			compareFeatureList.Add(compareFeature);
		}

		/// <summary>
		/// Gets the collection of attributes to be used for product comparison
		/// </summary>
		/// <param name="metaClass">The metaClass of product</param>
		/// <param name="product">product</param>
		/// <param name="attributesList">list of attributes used for comparison</param>
		public virtual Collection<AttributeEntry> GetListOfAttributes(MetaClass metaClass, Entry product, Collection<AttributeEntry> attributesList)
		{
			// Appends to the caller's list and returns that same list; a null metaClass or product
			// returns it unchanged.
			if (metaClass != null && product != null)
			{
				var metaFieldCollection = metaClass.UserMetaFields;
				if (metaFieldCollection != null && metaFieldCollection.Count > 0)
				{
					foreach (MetaField field in metaFieldCollection)
					{
						BuildAttributesList(product, attributesList, field.Attributes[IS_USED_FOR_COMPARE], field.FriendlyName, field.Name, field.Description);
					}
				}
			}

			return attributesList;
		}

		/// <summary>
		/// Build the list of attributes to be shown in the compare product page
		/// </summary>
		/// <param name="product">the product</param>
		/// <param name="attributesList">the collection of attributes</param>
		/// <param name="useInComparingAttribute">"UseInComparing" attribute is set or not.</param>
		/// <param name="metaFieldFriendlyName"> The display name of mefa field.</param>
		/// <param name="metaFieldName"> The name of meta field.</param>
		/// <param name="metaFieldDescription"> The description of meta field.</param>
		private static void BuildAttributesList(Entry product, Collection<AttributeEntry> attributesList, string useInComparingAttribute, string metaFieldFriendlyName, string metaFieldName, string metaFieldDescription)
		{
			// Unlike BuildCompareFeatureList, a missing attribute or empty value adds nothing, so
			// the list can be shorter than the field count.
			var attributeEntry = new AttributeEntry();

			if (product == null)
			{
				throw new ArgumentNullException("product");
			}

			if (string.IsNullOrEmpty(metaFieldFriendlyName) || string.IsNullOrEmpty(metaFieldName))
			{
				return;
			}

			bool attributeShouldBeUseInCompare;

			// verify weather the attribute is set or not.
			if (!bool.TryParse(useInComparingAttribute, out attributeShouldBeUseInCompare))
			{
				return;
			}

			// remove the marginpercentage and displayname.
			if (metaFieldFriendlyName.Equals("Display Name", StringComparison.OrdinalIgnoreCase) || metaFieldFriendlyName.Equals("Margin Percentage", StringComparison.OrdinalIgnoreCase))
			{
				return;
			}

			if (attributeShouldBeUseInCompare)
			{
				attributeEntry.Title = metaFieldFriendlyName;
				string strValues = string.Empty;
				ItemAttribute attribute = product.ItemAttributes[metaFieldName];

				if (attribute == null)
				{
					return;
				}

				if (attribute.Value != null && attribute.Value.Length > 0)
				{
					strValues = attribute.Value[0];
				}

				if (string.IsNullOrEmpty(strValues))
				{
					return;
				}

				// remove  "0" attribute value
				if (attribute.Type == "Float" || attribute.Type == "Decimal" || attribute.Type == "Integer")
				{
					if (Convert.ToDouble(strValues, CultureInfo.InvariantCulture).Equals(0))
					{
						return;
					}
				}

				attributeEntry.Value = strValues;
				attributeEntry.Description = metaFieldDescription;
				attributesList.Add(attributeEntry);
			}
		}

		/// <summary>
		/// Get the MetaClass name from the common helper, if current meta class name is emapty otherwise current meta class name.
		/// </summary>
		/// <param name="currentMetaClassName">CurrentMeta ClassName derived from CompareCustomerControl.</param>
		/// <param name="metaClassNameInQueryString">metaClassName from Query String.</param>
		/// <param name="getCompareProducts">Get compare products.</param>
		/// <param name="getCompareMetaClasses">Get compare MetaClasses.</param>
		/// <returns>The meta class name</returns>
		public virtual string GetMetaClassName(string currentMetaClassName, string metaClassNameInQueryString, Func<string, Entries> getCompareProducts, Func<string[]> getCompareMetaClasses)
		{
			// Both delegates are checked up front because either may be called below.
			if (getCompareProducts == null)
			{
				throw new ArgumentNullException("getCompareProducts");
			}

			if (getCompareMetaClasses == null)
			{
				throw new ArgumentNullException("getCompareMetaClasses");
			}

			// If currentMeta Classname is empty override it with url query string.
			string metaClassName = currentMetaClassName;
			if (string.IsNullOrEmpty(metaClassName))
			{
				metaClassName = metaClassNameInQueryString;
			}

			// The chosen name is kept whenever its Entries has a non-null Entry array, even an
			// empty one.
			if (!string.IsNullOrEmpty(metaClassName))
			{
				Entries list = getCompareProducts(metaClassName);
				if (list.Entry != null)
				{
					return metaClassName;
				}
			}

			// Pick another suitable metaClassName if the current metaClassName doesn't have any products.
			string[] compareMetaClasses = getCompareMetaClasses();
			if (compareMetaClasses != null)
			{
				foreach (string value in compareMetaClasses)
				{
					Entry[] list = getCompareProducts(value).Entry;
					if (list != null && list.Length > 0)
					{
						metaClassName = value;
						break;
					}
				}
			}

			return metaClassName;
		}

		/// <summary>
		/// Gets the product description without HTML Encoding.
		/// </summary>
		/// <param name="entry">The entry.</param>
		/// <param name="numberOfChar">The number of char.</param>
		/// <returns>The product description</returns>
		public virtual string GetProductDescription(Entry entry, int numberOfChar)
		{
			if (entry == null)
			{
				throw new ArgumentNullException("entry");
			}

			// Tags other than BR are stripped before truncating, so numberOfChar counts text
			// rather than markup.
			string description = Convert.ToString(entry.ItemAttributes["Description"], CultureInfo.InvariantCulture).StripHtmlTagsButSkipBRTag();
			// Zero or a negative count returns the whole stripped description.
			if (numberOfChar <= 0)
			{
				return description;
			}

			return description.StripPreviewText(numberOfChar);
		}

		/// <summary>
		/// Gets the new line items list to populate quantity dropdown list.
		/// </summary>
		/// <param name="entry">The product entry.</param>
		/// <param name="cartHelper">The cart helper.</param>
		/// <returns>The new line items list.</returns>
		public virtual IEnumerable<int> GetQuantities(Entry entry, CartHelper cartHelper)
		{
			if (entry == null)
			{
				throw new ArgumentNullException("entry");
			}

			if (cartHelper == null)
			{
				throw new ArgumentNullException("cartHelper");
			}

			var newLineItems = new List<int>();

			// The list runs from MinQuantity to the remaining maximum inclusive; with min 1, max 6
			// and 2 in the cart it is 1 to 4, and empty when the maximum is below the minimum.
			int startValue = (int)entry.ItemAttributes.MinQuantity;
			int maximumQuantity = CalculateMaximumQuantity(entry, cartHelper);
			for (int counter = startValue; counter <= maximumQuantity; counter++)
			{
				newLineItems.Add(counter);
			}

			return newLineItems;
		}

		/// <summary>
		/// Calculates the maximum quantity of the product that can get added to cart.
		/// </summary>
		/// <param name="entry">The entry.</param>
		/// <param name="cartHelper">The cart helper.</param>
		/// <returns>The maximum quantity</returns>
		public virtual int CalculateMaximumQuantity(Entry entry, CartHelper cartHelper)
		{
			if (entry == null)
			{
				throw new ArgumentNullException("entry");
			}

			if (cartHelper == null)
			{
				throw new ArgumentNullException("cartHelper");
			}

			// Calculate the maxQuantity with the MaximumQuantity metadata and order quantity.
			// Subtract the quantity of the product already in the shopping cart.
			var existingItem = System.Linq.Enumerable.FirstOrDefault(cartHelper.LineItems, x => x.CatalogEntryId == entry.ID);
			// Both limits are cast to int, dropping any fractional part.
			int maxQuantity = (int)entry.ItemAttributes.MaxQuantity;

			// Only the first cart line for this entry is subtracted; with MaxQuantity 12 and 5 in
			// the cart the result is 7, and it can be zero or negative.
			if (existingItem != null)
			{
				maxQuantity -= (int)existingItem.Quantity;
			}

			return maxQuantity;
		}

		/// <summary>
		/// Gets the number of review of the any product.
		/// </summary>
		/// <param name="productCode">The product code.</param>
		/// <returns>Number of reviews.</returns>
		public virtual int GetNumberOfReview(string productCode)
		{
			CatalogEntryDto productObject = _getCatalogEntryDataObject(productCode);
			int numberOfReview = 0;
			if (productObject != null && productObject.CatalogEntry != null && productObject.CatalogEntry.Count != 0)
			{
				ProductCommentResult result = _getCommentList(CommentEntityType.Catalog, productObject.CatalogEntry[0].CatalogEntryId.ToString(CultureInfo.CurrentCulture), _getProductGuidByProductCode(productCode));
				// Only approved comments count, so pending or rejected reviews do not raise the
				// number.
				numberOfReview = result.Items.Count(c => c.Status == EPiServer.Common.EntityStatus.Approved);
			}

			return numberOfReview;
		}

		/// <summary>
		/// Gets the parent category of the passed product.
		/// </summary>
		/// <param name="entry">The product.</param>
		/// <returns>The catalog node.</returns>
		public virtual CatalogNode GetRegion(Entry entry)
		{
			if (entry == null || entry.Nodes == null)
			{
				return null;
			}

			// Returns the first linked node whose own meta class is named "Region", ignoring case;
			// entries without such a node give null.
			foreach (CatalogNode node in entry.Nodes.CatalogNode)
			{
				CatalogNodeDto.CatalogNodeDataTable cat = Mediachase.Commerce.Catalog.CatalogContext.Current.GetCatalogNodeDto(node.CatalogNodeId).CatalogNode;
				for (int i = 0; i < cat.Count; i++)
				{
					if (cat[i] != null)
					{
						MetaClass metaClass = Mediachase.Commerce.Storage.MetaHelper.LoadMetaClassCached(Mediachase.Commerce.Catalog.CatalogContext.MetaDataContext, cat[i].MetaClassId);
						if (metaClass.Name.Equals("Region", StringComparison.OrdinalIgnoreCase))
						{
							return node;
						}
					}
				}
			}

			return null;
		}

		/// <summary>
		/// Gets the identifier of product parent node.
		/// </summary>
		/// <param name="catalogEntryId">The identifier of product.</param>
		/// <returns>The identifier of parent node.</returns>
		public virtual int GetRegionId(int catalogEntryId)
		{
			Entry entry = Mediachase.Commerce.Catalog.CatalogContext.Current.GetCatalogEntry(catalogEntryId, new CatalogEntryResponseGroup(CatalogEntryResponseGroup.ResponseGroup.Nodes));
			CatalogNode parent = this.GetRegion(entry);
			if (parent != null)
			{
				return parent.CatalogNodeId;
			}

			// Zero means no region node was found.
			return 0;
		}

		/// <summary>
		/// Gets the parent category of the product.
		/// </summary>
		/// <param name="productCode">The product code.</param>
		/// <returns>The parent node.</returns>
		public virtual CatalogNode GetRegion(string productCode)
		{
			Entry entry = Mediachase.Commerce.Catalog.CatalogContext.Current.GetCatalogEntry(productCode, new CatalogEntryResponseGroup(CatalogEntryResponseGroup.ResponseGroup.Nodes));
			return this.GetRegion(entry);
		}

		/// <summary>
		/// Gets the identifier of product parent node.
		/// </summary>
		/// <param name="productCode">The product code.</param>
		/// <returns>The identifier of parent node.</returns>
		public virtual int GetRegionId(string productCode)
		{
			CatalogNode node = this.GetRegion(productCode);
			if (node != null)
			{
				return node.CatalogNodeId;
			}

			return 0;
		}

		/// <summary>
		/// Gets parent category page link of the product.
		/// </summary>
		/// <param name="productCode">The product code.</param>
		/// <param name="languageCode">The language code.</param>
		/// <returns>The product category page link.</returns>
		public virtual string GetRegionPageLink(string productCode, string languageCode)
		{
			if (String.IsNullOrEmpty(productCode))
			{
				return null;
			}

			CatalogEntryDto productObject = _getCatalogEntryDataObject(productCode);
			// Uses the first catalog row, or null when there are none, and leaves the null case to
			// the delegates.
			PageData page = _getProductViewPage(productObject.CatalogEntry.FirstOrDefault(), languageCode);

			// Return link corresponding to Category/Brand and not Product
			return _getProductParentPageLink(page);
		}

		/// <summary>
		/// Gets the parent category name of the product.
		/// </summary>
		/// <param name="productCode">The product code.</param>
		/// <returns>The parent node name.</returns>
		public virtual string GetRegionDisplayName(string productCode)
		{
			// The node name is HTML-encoded, so the result can go straight into markup.
			return StoreHelper.GetNodeDisplayName(GetRegion(productCode)).ToHtmlEncoded();
		}

		/// <summary>
		/// Gets the friendly page link of the Parent Page
		/// </summary>
		/// <param name="pageData">Current page</param>
		/// <returns>Parent page link</returns>
		private static string GetProductParentPageLink(PageData pageData)
		{
			// Create link with the language of the page
			return BreadcrumbsFactory.GetParentPage(pageData).PageLink.GetFriendlyPageLink();
		}
	}
}
