<%@ Application Language="C#" Inherits="EPiServer.Global" %>
<script runat="server">
    // A catalog entry's page: its SEO URL (or ?ec=<code>) is shown by the wine detail template.
    protected override void RegisterRoutes(System.Web.Routing.RouteCollection routes)
    {
        routes.Add("CatalogEntry", new Mediachase.Commerce.Website.Handlers.CatalogEntryRoute("{*path}", "~/Templates/Welvoria/Pages/WineDetail.aspx"));
    }
</script>
