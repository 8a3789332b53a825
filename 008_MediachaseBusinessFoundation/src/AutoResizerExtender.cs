/*
 * Renders a div whose id is the control's ClientID around the control's own output, and asks
 * ASP.NET AJAX to attach the client component Mediachase.AutoResizer to that div, loading its
 * script from an embedded web resource.
 */
using System.Collections.Generic;
using System.Web.UI;

namespace Mediachase.BusinessFoundation
{
    /// <summary>
    /// Summary description for AutoResizerExtender
    /// </summary>
    public class AutoResizerExtender : ScriptControl
    {
        protected override IEnumerable<ScriptDescriptor> GetScriptDescriptors()
        {
            // The element ID given here must match the id written in Render, or the client
            // component cannot find its element.
            ScriptControlDescriptor descriptor = new ScriptControlDescriptor("Mediachase.AutoResizer", this.ClientID);
            return new ScriptDescriptor[] { descriptor };
        }

        protected override IEnumerable<ScriptReference> GetScriptReferences()
        {
            ScriptReference reference = new ScriptReference();
            // GetType() chooses the assembly where the embedded script resource is looked up.
            reference.Path = Page.ClientScript.GetWebResourceUrl(GetType(), "Mediachase.BusinessFoundation.Util.AutoResizer.js");
            return new ScriptReference[] { reference };
        }

        protected override void Render(HtmlTextWriter writer)
        {
            writer.AddAttribute(HtmlTextWriterAttribute.Id, ClientID);
            writer.RenderBeginTag(HtmlTextWriterTag.Div);
            base.Render(writer);
            writer.RenderEndTag();
        }
    }
}
