using EPiServer.Shell.ViewComposition;

namespace EPiServer.Business.Commerce.UI.Edit
{
    /// <summary>
    /// Registers a catalog widget in the CMS asset pane; the class has no members because all
    /// wiring lives in the attribute.
    /// </summary>
    [Component(
        LanguagePath = "/commerce/components/catalogs",
        SortOrder = 50,
        // Define the area(s) the component should appear in
        PlugInAreas = "/episerver/cms/assets/defaultgroup",
        // Allow the widget to display both on both CMS and Commerce pages
        Categories = "commerce,cms",
        // Specify a unique type identifier
        WidgetType = "commerce.component.Catalogs")]
    public class CatalogsComponent
    {

    }
}
