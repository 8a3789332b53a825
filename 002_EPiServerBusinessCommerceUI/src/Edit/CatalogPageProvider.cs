/*
 * Declares an empty page class deriving from the EPiServer system page.
 */
using EPiServer.Core;
using EPiServer.DataAccess;
using EPiServer.Shell;

namespace EPiServer.Business.Commerce.UI.Edit
{
    public class CatalogPageProvider : EPiServer.UI.SystemPageBase
	{
	}
}
