/*
 * Preview template for catalog content. After the base page resolves the requested item, OnLoad
 * writes the item's ProductName property, formatted by ToWebString, into the contentName label.
 */
using System;
using System.Web.UI.WebControls;
using EPiServer.Business.Commerce.ContentProviders;
using EPiServer.Core;
using EPiServer.Framework.DataAnnotations;
using EPiServer.Web;
using EPiServer.Web.Routing;

namespace EPiServer.Business.Commerce.UI.Edit.ContentProvider
{
    [TemplateDescriptor(Inherited=true, Tags=new[] {RenderingTags.Preview})]
    public class PreviewCatalog : ContentSourcePageBase<CatalogContent>, IRenderTemplate<CatalogContent>
    {
        protected Label contentName;

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);


            // CurrentContent stays null when the route holds no content link, and the label then
            // keeps its markup text.
            if (CurrentContent != null)
            {
                contentName.Text = CurrentContent.Property["ProductName"].ToWebString();
            }
        }
    }
}
