<%@ Application Language="C#" Inherits="EPiServer.Global" %>
<script runat="server">
    // A catalog entry's page: its SEO URL (or ?ec=<code>) is shown by the wine detail template. The images that
    // web.config's handler serves from the asset library's folders (by their library path) are no catalog URLs, nor
    // are the handlers' URLs (WebResource.axd, ScriptResource.axd) and the script, style and icon files.
    protected override void RegisterRoutes(System.Web.Routing.RouteCollection routes)
    {
        routes.Ignore("{resource}.axd/{*pathInfo}");
        routes.Ignore("{*file}", new { file = @".*\.(js|css|ico)" });
        routes.Ignore("{*image}", new { image = @".*\.(jpg|png|gif)" });
        routes.Add("CatalogEntry", new Mediachase.Commerce.Website.Handlers.CatalogEntryRoute("{*path}", "~/Templates/Welvoria/Pages/WineDetail.aspx"));
    }
</script>
