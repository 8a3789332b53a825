namespace PathIdent.UI.Apps.Catalog.GridTemplates
{
    using Mediachase.Commerce.Customers;
    using Mediachase.Commerce.Security;
    using Mediachase.Web.Console.Controls;
    using Mediachase.Web.Console.Interfaces;
    using System;
    using System.Web;
    using System.Web.UI;
    using System.Web.UI.WebControls;

    /// <summary>
    ///		Summary description for NodeHyperlinkTemplate.
    /// </summary>
    public class NodeHyperlinkTemplate : System.Web.UI.UserControl, ICalretecListViewTemplate
    {
        /// <summary>
        /// Stays null until DataItem is set. The value is kept as the raw row object, with no cast
        /// or check here.
        /// </summary>
        private object _DataItem = null;

        /// <summary>
        /// These field names must match the control IDs in the .ascx markup. If either side is
        /// renamed, the field is never wired and stays null.
        /// </summary>
        protected System.Web.UI.WebControls.Image Image2;
        protected System.Web.UI.WebControls.HyperLink HyperLink2;

        #region Page_Load

        /// <summary>
        /// Handles the Load event of the Page control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        protected void Page_Load(object sender, System.EventArgs e)
        {

        }
        #endregion

        #region DataItem
        /// <summary>
        /// Gets or sets the data item.
        /// </summary>
        /// <value>The data item.</value>
        public object DataItem
        {
            get
            {
                return this._DataItem;
            }
            set
            {
                this._DataItem = value;
            }
        }

        #endregion
    }
}
