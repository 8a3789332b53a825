/*
 * Carries a list of grid actions, a grid id and a control id to a client component named
 * Mediachase.ControlUpdateExtender. GridId and ControlUpdateId live in ViewState, so they survive
 * postbacks. ActionList is a plain field, so it must be refilled on every request before script
 * descriptors are built. Render writes a div whose id is this ClientID, and the descriptor targets
 * the same ClientID.
 */
using System;
using System.Collections.Generic;
using System.Web.Script.Serialization;
using System.Web.UI;

namespace Mediachase.BusinessFoundation
{
    /// <summary>
    /// Passes client grid actions and the control to update to the client-side
    /// script in ControlUpdateExtender.js.
    /// </summary>
    [TargetControlType(typeof(Control))]
    public class ControlUpdateExtender : ExtenderControl
    {
        /// <summary>
        /// Not kept in ViewState, so the list starts empty on each request.
        /// </summary>
        private List<ClientGridAction> actionList;

        #region Public Properties

        /// <summary>
        /// Gets or sets the client id of the grid component.
        /// </summary>
        public string GridId
        {
            get
            {
                if (this.ViewState["__GridId"] != null)
                    return this.ViewState["__GridId"].ToString();

                return String.Empty;
            }

            set
            {
                this.ViewState["__GridId"] = value;
            }
        }
        public string ControlUpdateId
        {
            get
            {
                if (this.ViewState["__ControlUpdateId"] != null)
                    return this.ViewState["__ControlUpdateId"].ToString();

                return String.Empty;
            }

            set
            {
                this.ViewState["__ControlUpdateId"] = value;
            }
        }
        /// <summary>
        /// Created lazily, so callers can add items without a null check.
        /// </summary>
        public List<ClientGridAction> ActionList
        {
            get
            {
                if (actionList == null)
                {
                    actionList = new List<ClientGridAction>();
                }
                return actionList;
            }
        }
        #endregion

        #region Overridden Methods

        /// <summary>
        /// Each id is added only when it is non-empty, so an unset id leaves out that client
        /// property entirely. The action list is always sent, even when empty.
        /// </summary>
        protected override IEnumerable<ScriptDescriptor> GetScriptDescriptors(Control targetControl)
        {
            ScriptControlDescriptor descriptor = new ScriptControlDescriptor("Mediachase.ControlUpdateExtender", this.ClientID);
            if (ControlUpdateId != String.Empty)
                descriptor.AddElementProperty("controlUpdate", ControlUpdateId);

            if (GridId != String.Empty)
                descriptor.AddComponentProperty("jsGrid", GridId);

            // The list goes through UtilHelper.JsonSerialize and reaches the client as a single
            // string value.
            descriptor.AddProperty("actionList", UtilHelper.JsonSerialize(ActionList));

            return new ScriptDescriptor[] { descriptor };
        }

        protected override IEnumerable<ScriptReference> GetScriptReferences()
        {
            ScriptReference reference = new ScriptReference();
            // The script comes from a resource embedded in this type's assembly. The resource name
            // must match the embedded file exactly.
            reference.Path = this.Page.ClientScript.GetWebResourceUrl(this.GetType(), "Mediachase.BusinessFoundation.Grid.ControlUpdateExtender.js");

            return new ScriptReference[] { reference };
        }

        protected override void Render(HtmlTextWriter writer)
        {
            // This div supplies the DOM element with this ClientID that the client component is
            // created on.
            writer.AddAttribute(HtmlTextWriterAttribute.Id, ClientID);
            writer.RenderBeginTag(HtmlTextWriterTag.Div);
            base.Render(writer);
            writer.RenderEndTag();
        }

        #endregion
    }
}
