/*
 * Registers a productlink button, with its group, sort index and icon, in the TinyMCE editor; the
 * class itself holds no code.
 */
using EPiServer.Editor.TinyMCE;

namespace EPiServer.Business.Commerce.UI.Edit.ProductPicker.ProductLink
{
    [TinyMCEPluginButton(
        Description = "productlink",
        GroupName = "productlink",
        ButtonSortIndex = 10,
        ButtonName = "productlink",
        PlugInName = "productlink",
        IconUrl = "Editor/tinymce/plugins/productlink/Images/product_link.gif")]
    public class ProductLinkTinyMcePlugin
    {
    }
}
