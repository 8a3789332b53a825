using Mediachase.Commerce.Catalog;
using Mediachase.Search;
using System;
using System.Collections.Specialized;
using System.Linq;
using EPiServer.ServiceLocation;

namespace Mediachase.Commerce.Website.Search
{
	public partial class SearchFilterHelper
	{
        private static Injected<NodeIdentityResolver> _nodeIdentityResolver;

		public static StringCollection GetOutlinesForNode(string nodeCode)
		{
			var nodeName = nodeCode;

			var outlines = new StringCollection();
			var nodeId = _nodeIdentityResolver.Service.GetIdsByCodes(new[] { nodeCode }).Values.FirstOrDefault();
			// A code with no match yields 0, so an empty collection is returned.
			if (nodeId == 0)
			{
				return outlines;
			}

			// get node
            var dtoDes = CatalogContext.Current.GetCatalogNodeDto(nodeId);
            var catalog = CatalogContext.Current.GetCatalogDto(dtoDes.CatalogNode[0].CatalogId);

			var nodeIndex = dtoDes.CatalogNode[0].ParentNodeId;
            
			if (nodeIndex != 0)
			{
				// The loop stops when the parent id becomes 0 or a lookup returns no node rows.
				for (; (dtoDes = CatalogContext.Current.GetCatalogNodeDto(nodeIndex)) != null; )
				{
					if (dtoDes.CatalogNode.Any())
					{
						// Each ancestor's code is prepended; for "shoes" under "mens", the result
						// is "mens/shoes".
						nodeName = string.Format("{1}/{0}", nodeName, dtoDes.CatalogNode[0].Code);
						nodeIndex = dtoDes.CatalogNode[0].ParentNodeId;
						if (nodeIndex == 0)
							break;
					}
					else
						break;
				}
			}

			nodeName = catalog.Catalog[0].Name + "/" + nodeName;
			outlines.Add(nodeName ?? "");
			outlines.Add(nodeName + "/*");

			return outlines;
		}
	}

	public class SelectedFilter
	{
		/// <summary>
		/// Filter name
		/// </summary>
		public string Name { get; set; }

		/// <summary>
		/// Href for remove filter value url
		/// </summary>
		public string RemoveUrl { get; set; }

		/// <summary>
		/// Value name
		/// </summary>
		public string ValueName { get; set; }
		/// <summary>
		/// Filter
		/// </summary>
		public SearchFilter Filter { get; set; }

		/// <summary>
		/// Simple Value
		/// </summary>
		public SimpleValue SimpleValue { get; set; }

		/// <summary>
		/// Range Value
		/// </summary>
		public RangeValue RangeValue { get; set; }

		/// <summary>
		/// Price Range Value
		/// </summary>
		public PriceRangeValue PriceRangeValue { get; set; }
	}
}
