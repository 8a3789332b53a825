using System.Web.Services;

namespace Mediachase.Commerce.Catalog.Impl
{
    /// <summary>
    /// The base of the catalog web service: publishes the catalog system of the current context as
    /// a web service.
    /// </summary>
    public class CatalogContextProxyImpl : WebService
    {
    }
}
