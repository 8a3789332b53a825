namespace EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.Units
{
    /// <summary>
    /// Base of the buy modules: a display module of the entry whose buy box it shows.
    /// </summary>
    public class BuyModuleControlBase : DisplayModuleControlBase
    {
    }
}
