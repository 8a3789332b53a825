using System;
using System.Globalization;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;


namespace Mediachase.BusinessFoundation
{
    /// <summary>
    /// Holds a single string that is given at construction and can be replaced later through the
    /// property. This class does not derive from EventArgs.
    /// </summary>
    public sealed class TopTabsEventArgs
    {
        private string _serverStorageValue;

        /// <summary>
        /// Gets or sets the server storage value.
        /// </summary>
        /// <value>The server storage value.</value>
        public string ServerStorageValue
        {
            get { return _serverStorageValue; }
            set { _serverStorageValue = value; }
        }

        /// <summary>
        /// The value is stored as given, so null is kept as null.
        /// </summary>
        public TopTabsEventArgs(string serverStorageValue)
        {
            _serverStorageValue = serverStorageValue;
        }
    }

    /// <summary>
    /// Provides a tree-like hierarchy that allows us to easily navigate through the Ajax data source.
    /// </summary>
    public class JsTreePanel : ScriptControl
	{

        #region Public Properties
        /// <summary>
        /// Gets or sets the blank image URL.
        /// </summary>
        /// <value>The blank image URL.</value>
        public string BlankImageUrl
        {
            get
            {
                // String settings read back as an empty string when nothing has been stored, so
                // callers and the client script never receive null from this getter.
                if (this.ViewState["_BlankImageUrl"] == null)
                    return string.Empty;

                return this.ViewState["_BlankImageUrl"].ToString();
            }
            set
            {
                // Values kept in view state persist across postbacks only while view state is
                // enabled for the control and its page.
                this.ViewState["_BlankImageUrl"] = value;
            }
        }

        /// <summary>
        /// Gets or sets the web service URL that provides a datasource for the treeview.
        /// </summary>
        /// <value>The tree source URL.</value>
        public string TreeSourceUrl
        {
            get
            {
                if (this.ViewState["_TreeSourceUrl"] == null)
                    return string.Empty;

                return this.ViewState["_TreeSourceUrl"].ToString();
            }
            set
            {
                this.ViewState["_TreeSourceUrl"] = value;
            }
        }

        /// <summary>
        /// Gets or sets the folder id.
        /// </summary>
        /// <value>The folder id.</value>
        public string FolderId
        {
            get
            {
                if (this.ViewState["_FolderId"] == null)
                    return string.Empty;

                return this.ViewState["_FolderId"].ToString();
            }
            set
            {
                this.ViewState["_FolderId"] = value;
            }
        }

        /// <summary>
        /// Gets or sets the root id.
        /// </summary>
        /// <value>The root id.</value>
        public string RootId
        {
            get
            {
                if (this.ViewState["_RootId"] == null)
                    return string.Empty;

                return this.ViewState["_RootId"].ToString();
            }
            set
            {
                this.ViewState["_RootId"] = value;
            }
        }

        /// <summary>
        /// Gets or sets the icon URL.
        /// </summary>
        /// <value>The icon URL.</value>
        public string IconUrl
        {
            get
            {
                if (this.ViewState["_IconUrl"] == null)
                    return string.Empty;

                return this.ViewState["_IconUrl"].ToString();
            }
            set
            {
                this.ViewState["_IconUrl"] = value;
            }
        }

        /// <summary>
        /// Gets or sets the root node text.
        /// </summary>
        /// <value>The root node text.</value>
        public string RootNodeText
        {
            get
            {
                if (this.ViewState["_RootNodeText"] == null)
                    return string.Empty;

                return this.ViewState["_RootNodeText"].ToString();
            }
            set
            {
                this.ViewState["_RootNodeText"] = value;
            }
        }

        /// <summary>
        /// Gets or sets the root HREF command.
        /// </summary>
        /// <value>The root HREF command.</value>
        public string RootHrefCommand
        {
            get
            {
                if (this.ViewState["_RootHrefCommand"] == null)
                    return string.Empty;

                return this.ViewState["_RootHrefCommand"].ToString();
            }
            set
            {
                this.ViewState["_RootHrefCommand"] = value;
            }
        }

        /// <summary>
        /// Gets or sets the root HREF target.
        /// </summary>
        /// <value>The root HREF target.</value>
        public string RootHrefTarget
        {
            get
            {
                if (this.ViewState["_RootHrefTarget"] == null)
                    return string.Empty;

                return this.ViewState["_RootHrefTarget"].ToString();
            }
            set
            {
                this.ViewState["_RootHrefTarget"] = value;
            }
        }

        /// <summary>
        /// Gets or sets the node text CSS.
        /// </summary>
        /// <value>The node text CSS.</value>
        public string NodeTextCss
        {
            get
            {
                if (this.ViewState["_NodeTextCss"] == null)
                    return string.Empty;

                return this.ViewState["_NodeTextCss"].ToString();
            }
            set
            {
                this.ViewState["_NodeTextCss"] = value;
            }
        }

        /// <summary>
        /// Gets or sets the icon CSS.
        /// </summary>
        /// <value>The icon CSS.</value>
        public string IconCss
        {
            get
            {
                if (this.ViewState["_IconCss"] == null)
                    return string.Empty;

                return this.ViewState["_IconCss"].ToString();
            }
            set
            {
                this.ViewState["_IconCss"] = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [root visible].
        /// </summary>
        /// <value><c>true</c> if [root visible]; otherwise, <c>false</c>.</value>
        public bool RootVisible
        {
            get
            {
                // With nothing stored, the root node is shown by default. The other boolean
                // settings default to false.
                if (this.ViewState["_RootVisible"] == null)
                    return true;

                // Booleans are stored as bool, and ToString yields "True" or "False".
                // Convert.ToBoolean reads those back in any culture, while a stored value in
                // another form would throw a FormatException.
                return Convert.ToBoolean(this.ViewState["_RootVisible"].ToString(), CultureInfo.InvariantCulture);
            }
            set
            {
                this.ViewState["_RootVisible"] = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the treeview should automatically set its height
        /// based on the number of visible elements in the tree.
        /// </summary>
        /// <value><c>true</c> if [autoHeight]; otherwise, <c>false</c>.</value>
        public bool AutoHeight
        {
            get
            {
                if (this.ViewState["_AutoHeight"] == null)
                    return false;

                return Convert.ToBoolean(this.ViewState["_AutoHeight"].ToString(), CultureInfo.InvariantCulture);
            }
            set
            {
                this.ViewState["_AutoHeight"] = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the treeview should enable scrolling function when the 
        /// rendered height is larger than the size of the content area.
        /// </summary>
        /// <value><c>true</c> if [autoScroll]; otherwise, <c>false</c>.</value>
        public bool AutoScroll
        {
            get
            {
                if (this.ViewState["_AutoScroll"] == null)
                    return false;

                return Convert.ToBoolean(this.ViewState["_AutoScroll"].ToString(), CultureInfo.InvariantCulture);
            }
            set
            {
                this.ViewState["_AutoScroll"] = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to fill to the parent container.
        /// </summary>
        /// <value><c>true</c> if [fill to parent container]; otherwise, <c>false</c>.</value>
        public bool FillToContainer
        {
            get
            {
                if (this.ViewState["_FillToContainer"] == null)
                    return false;

                return Convert.ToBoolean(this.ViewState["_FillToContainer"].ToString(), CultureInfo.InvariantCulture);
            }
            set
            {
                this.ViewState["_FillToContainer"] = value;
            }
        }

        /// <summary>
        /// True to display the borders of the panel's body element, false to hide them (defaults to false).
        /// </summary>
        public bool ShowBorder
        {
            get
            {
                if (this.ViewState["_ShowBorder"] == null)
                    return false;

                return Convert.ToBoolean(this.ViewState["_ShowBorder"].ToString(), CultureInfo.InvariantCulture);
            }
            set
            {
                this.ViewState["_ShowBorder"] = value;
            }
        }

        /// <summary>
        /// Gets or sets the body style.
        /// </summary>
        /// <value>The body style.</value>
        public string BodyStyle
        {
            get
            {
                // This key has no leading underscore, unlike the other settings. Renaming any key
                // loses values already stored under the old name in posted view state.
                if (this.ViewState["BodyStyle"] == null)
                    return string.Empty;

                return this.ViewState["BodyStyle"].ToString();
            }
            set
            {
                this.ViewState["BodyStyle"] = value;
            }
        }
        /// <summary>
        /// Gets or sets the after render script.
        /// </summary>
        /// <value>The after render script.</value>
        public string AfterRenderScript
        {
            get
            {
                // The script text is sent to the client as a plain string property. How it is run
                // is up to the client component.
                if (this.ViewState["AfterRenderScript"] == null)
                    return string.Empty;

                return this.ViewState["AfterRenderScript"].ToString();
            }
            set
            {
                this.ViewState["AfterRenderScript"] = value;
            }
        }

        #endregion

        #region ScriptControl Members

        /// <summary>
        /// Returns a collection of script descriptors that represent ECMAScript (JavaScript)
        /// client components.
        /// </summary>
        /// <returns>A collection of <see cref="T:System.Web.UI.ScriptDescriptor"></see>
        /// objects that represent ECMAScript (JavaScript) client components.</returns>
        protected override IEnumerable<ScriptDescriptor> GetScriptDescriptors()
        {
            // The type name must match the client class registered by the embedded script. The
            // element id is ClientID, the same id Render writes on the div, so the component
            // attaches to that element.
            ScriptControlDescriptor descriptor = new ScriptControlDescriptor("Mediachase.JsTreePanel", this.ClientID);

            // Each property name below must match a client-side property of the same name.
            // FillToContainer is not sent, because it takes effect only through the inline styles
            // written in Render.
            descriptor.AddProperty("treeSourceUrl", this.TreeSourceUrl);
            descriptor.AddProperty("blankImageUrl", this.BlankImageUrl);

            descriptor.AddProperty("folderId", this.FolderId);
            descriptor.AddProperty("rootId", this.RootId);

            descriptor.AddProperty("iconUrl", this.IconUrl);

            descriptor.AddProperty("rootNodeText", this.RootNodeText);
            descriptor.AddProperty("rootHrefCommand", this.RootHrefCommand);
            descriptor.AddProperty("rootHrefTarget", this.RootHrefTarget);
            descriptor.AddProperty("nodeTextCss", this.NodeTextCss);
            descriptor.AddProperty("iconCss", this.IconCss);

            // Boolean settings reach the client as JSON true or false, not as strings.
            descriptor.AddProperty("rootVisible", this.RootVisible);
            descriptor.AddProperty("autoHeight", this.AutoHeight);
            descriptor.AddProperty("autoScroll", this.AutoScroll);

            descriptor.AddProperty("showBorder", this.ShowBorder);
            descriptor.AddProperty("bodyStyle", this.BodyStyle);

            descriptor.AddProperty("afterRenderScript", this.AfterRenderScript);

            // Only one descriptor is returned, so one client component is created per control
            // instance.
            return new ScriptDescriptor[] { descriptor };
        }

        /// <summary>
        /// Identifies a collection of <see cref="T:System.Web.UI.ScriptReference"></see> objects to be provided to the client associated to an instance of a System.Web.UI.ScriptControl class.
        /// </summary>
        /// <returns>A collection of <see cref="T:System.Web.UI.ScriptReference"></see> objects.</returns>
        protected override IEnumerable<ScriptReference> GetScriptReferences()
        {
            ScriptReference reference = new ScriptReference();
            // The resource name must match the embedded resource's full manifest name and a
            // WebResource attribute in the assembly. GetType() resolves the assembly of the
            // runtime type, so a subclass in another assembly would look for the script there.
            reference.Path = Page.ClientScript.GetWebResourceUrl(GetType(), "Mediachase.BusinessFoundation.TreePanel.JsTreePanelExtender.js");
            return new ScriptReference[] { reference };
        }

        /// <summary>
        /// Raises the <see cref="E:System.Web.UI.Page.Load"></see> event. This method notifies the server control that it should perform actions common to each HTTP request for the page it is associated with, such as setting up a database query.
        /// </summary>
        /// <param name="e">An <see cref="T:System.EventArgs"></see> object that contains the event data.</param>
        protected override void OnLoad(EventArgs e)
        {
            // A control without an ID gets a generated one of the form JsTreePanel_ plus 32 hex
            // digits, so that the client id written on the div in Render is one the page assigned.
            // It is set before base.OnLoad so that code running during the load phase sees the
            // same ID.
            if (this.ID == null)
            {
                this.ID = string.Format("JsTreePanel_{0}", System.Guid.NewGuid().ToString("N"));
            }

            base.OnLoad(e);
        }

        /// <summary>
        /// Renders the control inside a div element that carries the control's client id.
        /// </summary>
        protected override void Render(HtmlTextWriter writer)
        {
            // Render a div.
            writer.AddAttribute("id", ClientID);
            // With all four edges pinned at 0px and absolute positioning, the div stretches to its
            // nearest positioned ancestor. The parent element needs a non-static position for this
            // to fill the intended container.
            if( FillToContainer )
            {
                writer.AddStyleAttribute(HtmlTextWriterStyle.Position, "absolute" );
                writer.AddStyleAttribute(HtmlTextWriterStyle.Left, "0px" );
                // Right and bottom are passed by name because the HtmlTextWriterStyle enumeration
                // has no members for them.
                writer.AddStyleAttribute("right", "0px" );
                writer.AddStyleAttribute(HtmlTextWriterStyle.Top, "0px" );
                writer.AddStyleAttribute("bottom", "0px" );
            }
            // Attributes and styles added above apply only to the next tag opened, so they must be
            // added before RenderBeginTag.
            writer.RenderBeginTag("div");
            // The base ScriptControl render registers this control's script descriptors with the
            // ScriptManager. Without this call the client component is never created, even though
            // the div still renders.
            base.Render(writer);
            writer.RenderEndTag();
        }

        #endregion
    }
}
