// Stands in for the CMS host framework: content that an editor places inside rich text and that renders as a control.
using System.Web.UI;
using EPiServer.Core;

namespace EPiServer.DynamicContent
{
    public interface IDynamicContentControl
    {
        /// <summary>The control that shows the content on the given page or control.</summary>
        Control GetControl(TemplateControl hostPage);

        /// <summary>The whole state as one string, as it is kept in the rich text.</summary>
        string State { get; set; }

        PropertyDataCollection Properties { get; }
    }
}
