using System;
using EPiServer.Core;
using EPiServer.Framework.DataAnnotations;
using EPiServer.PlugIn;

namespace EPiServer.Business.Commerce.UI.Edit.ProductPicker.SpecializedProperties
{
    /// <summary>
    /// ProductPickerProperty is a property type which allows content editors to pick a product from
    /// the catalog; the product's code is stored as a string.
    /// </summary>
    [PropertyDefinitionTypePlugIn(
       DisplayName = "Product Picker",
       LanguagePath = "/Commerce/productPickerProperty",
       Description = "Product Picker")]
    [EditorHint("ProductPickerProperty")]
    [Serializable]
    public class ProductPickerProperty : PropertyString
    {
    }
}
