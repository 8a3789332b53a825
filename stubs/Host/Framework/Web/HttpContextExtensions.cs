// Stands in for the CMS host framework: the routing request context of a WebForms request.
using System.Web;
using System.Web.Routing;

namespace EPiServer.Framework.Web
{
    public static class HttpContextExtensions
    {
        /// <summary>Gets the request's routing context; a request that no route matched gets one with empty route data.</summary>
        public static RequestContext GetRequestContext(this HttpContext context)
        {
            return context.Request.RequestContext ?? new RequestContext(new HttpContextWrapper(context), new RouteData());
        }
    }
}
