// Stands in for the CMS host framework: a control that shows one property of a page.
using System.Web;
using System.Web.UI;
using EPiServer.Core;

namespace EPiServer.Web.WebControls
{
    /// <summary>
    /// Renders its inner property, or the property named <see cref="PropertyName"/> of the current
    /// page: an XHTML value as it is, any other value HTML-encoded.
    /// </summary>
    public class Property : Control
    {
        public PropertyData InnerProperty { get; set; }

        public string PropertyName { get; set; }

        public PropertyRenderSettings RenderSettings { get; } = new PropertyRenderSettings();

        protected override void Render(HtmlTextWriter writer)
        {
            var property = InnerProperty ?? (string.IsNullOrEmpty(PropertyName) ? null : (Page as PageBase)?.CurrentPage?.Property[PropertyName]);
            var value = property?.Value;
            if (value == null)
            {
                return;
            }
            writer.Write(value is IHtmlString html ? html.ToHtmlString() : HttpUtility.HtmlEncode(value.ToString()));
        }
    }
}
