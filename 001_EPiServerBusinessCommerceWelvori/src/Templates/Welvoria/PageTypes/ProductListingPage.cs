/*
 * Defines the catalog listing page type. Editors choose a catalog node, set a page size and add a
 * bottom advertisement. The type also implements ISearchable so that the page and its children
 * stay out of search indexing.
 */
namespace EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.PageTypes
{
    using System.ComponentModel.DataAnnotations;

    using EPiServer.Business.Commerce.UI.Edit.CatalogNodeBrowser.SpecializedProperties;
    using EPiServer.Core;
    using EPiServer.DataAnnotations;
    using EPiServer.Framework.Localization;
    using EPiServer.Search;

    [ContentType(
        DisplayName = "Product Listing",
        GUID = "0d3d892d-41d9-4964-9295-37ec4216ce8e",
        Description = "Page to list all products in a Catalog Node",
        GroupName = "Welvoria",
        Order = 1100,
        AvailableInEditMode = true)]
    public class ProductListingPage : WelvoriaPage, ISearchable
    {
        /// <summary>
        /// Stored as a string whose editor is the catalog node browser. CultureSpecific lets each
        /// language point at a different node.
        /// </summary>
        [BackingType(typeof(CatalogNodeBrowserProperty))]
        [CultureSpecific]
        [Display(Name = "Catalog Node", Description = "The catalog node", GroupName = "Information", Order = 1)]
        [Searchable(false)]
        [UIHint("CatalogNode")]
        public virtual string CatalogNode { get; set; }

        /// <summary>
        /// ScaffoldColumn(false) hides this field from the edit form, so its value can only be set
        /// from code.
        /// </summary>
        [ScaffoldColumn(false)]
        [Searchable(false)]
        [Display(Name = "Node Name", Description = "The page name", GroupName = "Information", Order = 2)]
        public virtual string NodeName { get; set; }

        /// <summary>
        /// Reads as 0 when never set, so code that pages the listing receives 0 rather than a
        /// missing value.
        /// </summary>
        [Display(Name = "ItemPerPage", Description = "Item per page", GroupName = "Information", Order = 3)]
        [Searchable(false)]
        public virtual int ItemPerPage { get; set; }

        [Display(Name = "Bottom Advertise", Description = "Bottom Advertise", GroupName = "Information", Order = 4)]
        [Searchable(false)]
        public virtual XhtmlString BottomAdvertise { get; set; }

        /// <summary>
        /// Both ISearchable members return a constant false, so the page and its children are left
        /// out of indexing whatever their content.
        /// </summary>
        public bool IsSearchable { get { return false; } }

        public bool AllowReIndexChildren { get { return false; } }
    }
}
