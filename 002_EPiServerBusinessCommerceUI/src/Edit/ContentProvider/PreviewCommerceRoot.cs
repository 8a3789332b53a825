/*
 * Preview template for the commerce root. Unlike the other previews, OnLoad reads no property and
 * shows a localized root name from the /commerce/contenttype/rootcontentname resource.
 */
using System;
using System.Web.UI.WebControls;
using EPiServer.Business.Commerce.ContentProviders;
using EPiServer.Core;
using EPiServer.Framework.DataAnnotations;
using EPiServer.Framework.Localization;
using EPiServer.Web;
using EPiServer.Web.Routing;
namespace EPiServer.Business.Commerce.UI.Edit.ContentProvider
{
    [TemplateDescriptor(Inherited=true, Tags=new[] {RenderingTags.Preview})]
    public class PreviewCommerceRoot : ContentSourcePageBase<CommerceRootContent>, IRenderTemplate<CommerceRootContent>
    {
        protected Label contentName;

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);


            // The text is fixed, but it is set only when the route resolves to root content.
            if (CurrentContent != null)
            {
                contentName.Text = LocalizationService.Current.GetString("/commerce/contenttype/rootcontentname");
            }
        }
    }
}
