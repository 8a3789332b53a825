namespace EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.Units.Placeable
{
    /// <summary>
    /// The start page's about-us box; its markup shows the page's properties.
    /// </summary>
    public class AboutUs : ControlBase
    {
    }
}
