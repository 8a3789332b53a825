namespace EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.Units.Placeable
{
    /// <summary>
    /// The advert block placed on the start page and the checkout confirmation; its adverts are the page's content.
    /// </summary>
    public class Advertises : ControlBase
    {
    }
}
