using Mediachase.Commerce.Catalog;
using Mediachase.Commerce.Catalog.Dto;
using System.Linq;
using System.Web;
using System.Web.Routing;

namespace Mediachase.Commerce.Website.Handlers
{
	/// <summary>
	/// Defines the structure for a route that is used for navigation to catalog entry pages.
	/// </summary>
	public class CatalogEntryRoute : Route
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="CatalogEntryRoute"/> class.
		/// </summary>
		/// <param name="url">The URL.</param>
		/// <param name="physicalFile">The physical file.</param>
		public CatalogEntryRoute(string url, string physicalFile)
			: base(url, new PageRouteHandler(physicalFile, false))
		{ }

		/// <summary>
		/// Returns routing information if the SEO URI or the entry code from the query string exists within the catalog.
		/// </summary>
		/// <param name="httpContext">The <see cref="HttpContextBase"/> that represents the context of the HTTP request.</param>
		/// <returns>
		/// An object that contains data describing the matching route, if a catalog entry is found; otherwise, null.
		/// </returns>
		public override RouteData GetRouteData(HttpContextBase httpContext)
		{
			// Returning null makes ASP.NET Routing try the next route in the table, so this route
			// claims a request only when a catalog entry is found.
			RouteData data = null;
			// Get CatalogEntryDto for node content by SEO uri
			string path = httpContext.Request.AppRelativeCurrentExecutionFilePath.Substring(2) + httpContext.Request.PathInfo;
			// Substring(2) drops the leading "~/" of the app-relative path, so
			// "~/shoes/red-boot.aspx" is looked up as "shoes/red-boot.aspx".
			CatalogEntryDto dto = CatalogContext.Current.GetCatalogEntryByUriDto(path, null);

			// Create route data and add information on node content
			data = new RouteData(this, RouteHandler);

			//Lets try to do a search against object id
			if (dto.CatalogItemSeo.Count == 0)
			{
				// Used only when no SEO record matches the path, for example "?ec=BOOT-01".
				string contentKey = httpContext.Request.QueryString["ec"];
				if (!string.IsNullOrEmpty(contentKey))
				{
					dto = CatalogContext.Current.GetCatalogEntryDto(contentKey);
				}
			}

			// no content found
			if (dto == null || dto.CatalogEntry.Count == 0)
				return null;

			// The page reads the entry code and the loaded dto from DataTokens, so they are not
			// loaded a second time.
			data.DataTokens.Add("ec", dto.CatalogEntry[0].Code);
			data.DataTokens.Add("EntryDto", dto);

			return data;
		}
	}
}
