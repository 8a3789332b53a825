// Stands in for the CMS host framework: reads the routed content and language of a request.
using System.Web.Routing;
using EPiServer.Core;

namespace EPiServer.Web.Routing
{
    /// <summary>Reads the route values "node" (the content reference) and "language" of the request.</summary>
    public static class RequestContextExtension
    {
        public static ContentReference GetContentLink(this RequestContext requestContext)
        {
            var value = requestContext?.RouteData?.Values["node"];
            return value as ContentReference
                ?? (value != null && ContentReference.TryParse(value.ToString(), out var link) ? link : ContentReference.EmptyReference);
        }

        public static string GetLanguage(this RequestContext requestContext) =>
            requestContext?.RouteData?.Values["language"] as string;
    }
}
