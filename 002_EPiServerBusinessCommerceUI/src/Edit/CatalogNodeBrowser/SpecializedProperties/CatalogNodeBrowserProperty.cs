/*
 * Defines a string property whose edit UI lets an editor pick a catalog node.
 * CatalogNodeBrowserProperty hands out a CatalogNodeBrowserPropertyControl bound to itself. In the
 * edit panel the control renders three things: a disabled read-only input showing the node's name,
 * a "..." button, and a hidden TextBox holding the raw value. The button calls the client function
 * BrowserButtonClick with the browser page address, the current value and the client IDs of both
 * inputs. OnLoad registers the script include, and ApplyChanges stores whatever the hidden box
 * posts back, so the client script must write the chosen value there.
 */
using System;
using System.Web;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI;
using EPiServer.Core;
using EPiServer.Web.PropertyControls;
using EPiServer.PlugIn;
using EPiServer.Framework.DataAnnotations;
using Mediachase.Commerce.Catalog;

namespace EPiServer.Business.Commerce.UI.Edit.CatalogNodeBrowser.SpecializedProperties
{
    /// <summary>
    /// CatalogNodeBrowserProperty is a property type which allows content editors to
    /// pick a Category Node from the catalog.
    /// </summary>
    [PropertyDefinitionTypePlugIn(
       DisplayName = "Catalog Node Browser",
       LanguagePath = "/Commerce/catalogBrowserProperty",
       Description = "Catalog Node Browser")]
    [EditorHint("CatalogNodeBrowserProperty")]
    [Serializable]
    public class CatalogNodeBrowserProperty : PropertyString
    {
        /// <summary>
        /// The framework calls this to get the control that renders and edits the property; passing
        /// this as PropertyData lets the control read the stored value and write changes back
        /// through SetValue.
        /// </summary>
        public override IPropertyControl CreatePropertyControl()
        {

            return new CatalogNodeBrowserPropertyControl { PropertyData = this };
        }
    }

    internal class CatalogNodeBrowserPropertyControl : PropertyStringControl
    {
        /// <summary>
        /// Built as a plain input element, not a server input control, so its content is not read
        /// on postback; only the hidden box carries the value.
        /// </summary>
        HtmlGenericControl _nodeCodeTextBox = new HtmlGenericControl("input");
        /// <summary>
        /// Server TextBox whose posted Text becomes the property value in ApplyChanges.
        /// </summary>
        TextBox _hiddenTextBox = new TextBox();

        /// <summary>
        /// Applies the value of the hidden text box
        /// </summary>
        public override void ApplyChanges()
        {
            // Whatever the hidden box posts, including an empty string, becomes the new value.
            this.SetValue(_hiddenTextBox.Text);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // The registration check on the key keeps several instances of this control on one
            // page from including the script more than once.
            if (!Page.ClientScript.IsClientScriptIncludeRegistered(this.GetType(), "CatalogNodeBrowserPropertyControl"))
            {
                var url = VirtualPathUtility.ToAbsolute("~/ClientResources/CatalogNodeBrowser/CatalogNodeBrowser.js");
                Page.ClientScript.RegisterClientScriptInclude("CatalogNodeBrowserPropertyControl", url);
            }
        }

        /// <summary>
        /// Create edit controls
        /// </summary>
        public override void CreateEditControls()
        {
            // Bail out early the rendertype isn't edit
            if (RenderType != RenderType.EditPanel)
            {
                return;
            }

            // Create all controls
            _nodeCodeTextBox.Attributes.Add("type", "text");
            _nodeCodeTextBox.Attributes.Add("class", "episize240");
            _nodeCodeTextBox.Attributes.Add("disabled", "disabled");
            _nodeCodeTextBox.Attributes.Add("style", "background-color: #DDDDDD;color:gray");
            _nodeCodeTextBox.Attributes.Add("readonly", "readonly");
            _nodeCodeTextBox.Attributes.Add("id", "nodeCodeTextBox");
            _nodeCodeTextBox.Attributes.Add("runat", "server");

            _hiddenTextBox.ID = "hiddenField";
            _hiddenTextBox.Attributes.Add("style", "display:none");

            // A null value is treated as an empty string so the branch below always has a string
            // to test.
            var propertyValue = PropertyData.Value == null ? string.Empty : PropertyData.Value.ToString();

            // Add controls to form
            var outerDiv = new HtmlGenericControl("div");
            outerDiv.Attributes.Add("id", "outerDiv");
            outerDiv.Attributes.Add("runat", "server");

            outerDiv.Controls.Add(_nodeCodeTextBox);

            HtmlGenericControl buttonControl= new HtmlGenericControl("input");
            buttonControl.Attributes.Add("type", "button");
            buttonControl.Attributes.Add("id", "browseButton");
            buttonControl.Attributes.Add("class", "epismallbutton");
            buttonControl.Attributes.Add("value", "...");
            outerDiv.Controls.Add(buttonControl);

            outerDiv.Controls.Add(_hiddenTextBox);

            // Load value to text box
            if (!string.IsNullOrEmpty(propertyValue))
            {
                // Looks the value up as a node code; when no node matches, the raw code is shown
                // instead of a name, so a code "Shoes" with no node displays as "Shoes".
                var node = Mediachase.Commerce.Catalog.CatalogContext.Current.GetCatalogNode(propertyValue);

                _nodeCodeTextBox.Attributes["value"] = node == null ? propertyValue : node.Name;
                _hiddenTextBox.Attributes["value"] = propertyValue;
            }
            else
            {
                _nodeCodeTextBox.Attributes["value"] = string.Empty;
                _hiddenTextBox.Attributes["value"] = string.Empty;
            }

            Controls.Add(outerDiv);

            var browserAddress = VirtualPathUtility.ToAbsolute("~/Edit/CatalogNodeBrowser/CatalogNodeBrowser.aspx");
            // Built after the controls are added, when their ClientID reflects the naming
            // containers they sit in; the value is JavaScript-encoded because it is placed inside
            // a quoted string literal.
            buttonControl.Attributes.Add("onclick", "BrowserButtonClick('" + browserAddress + " ', '" + HttpUtility.JavaScriptStringEncode(propertyValue) + "', '" + _nodeCodeTextBox.ClientID + "', '" + _hiddenTextBox.ClientID + "')");
        }
    }
}
