// Stands in for the CMS host framework: the base of controls that show or edit a property.
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using EPiServer.Core;

namespace EPiServer.Web.PropertyControls
{
    /// <summary>
    /// Makes the edit controls when shown in the edit panel and the view controls otherwise. Viewed,
    /// the property's value is written HTML-encoded.
    /// </summary>
    public abstract class PropertyDataControl : CompositeControl, IPropertyControl
    {
        public PropertyData PropertyData { get; set; }

        public RenderType RenderType { get; set; }

        protected override void CreateChildControls()
        {
            if (RenderType == RenderType.EditPanel)
            {
                CreateEditControls();
            }
            else
            {
                CreateDefaultControls();
            }
        }

        public virtual void CreateDefaultControls()
        {
            Controls.Add(new LiteralControl(HttpUtility.HtmlEncode(PropertyData?.ToString() ?? string.Empty)));
        }

        public virtual void CreateEditControls()
        {
        }

        public virtual void ApplyChanges()
        {
        }

        /// <summary>Sets the value of the property.</summary>
        protected virtual void SetValue(object value)
        {
            PropertyData.Value = value;
        }
    }
}
