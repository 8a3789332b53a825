namespace PathIdent.UI.Apps.Catalog.GridTemplates
{
    using Mediachase.Commerce.Customers;
    using Mediachase.Commerce.Security;
    using Mediachase.Web.Console.Controls;
    using Mediachase.Web.Console.Interfaces;
    using System;
    using System.Web;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;

    /// <summary>
    ///		Summary description for NodeHyperlinkTemplate2.
    /// </summary>
    public class NodeHyperlinkTemplate2 : System.Web.UI.UserControl, ICalretecListViewTemplate
    {
        /// <summary>
        /// Stays null until DataItem is set, and holds the raw row object exactly as assigned.
        /// </summary>
        private object _DataItem = null;

        /// <summary>
        /// These field names must match the control IDs in the .ascx markup. Renaming either side
        /// leaves the field unwired and null.
        /// </summary>
        protected System.Web.UI.WebControls.Image Image1;
        protected System.Web.UI.WebControls.HyperLink HyperLink1;
        protected System.Web.UI.WebControls.HyperLink HyperLink2;
        protected System.Web.UI.WebControls.HyperLink HyperLink3;

        #region GetCellValue
        /// <summary>
        /// Gets the cell value.
        /// </summary>
        /// <param name="val">The val.</param>
        /// <returns></returns>
        protected string GetCellValue(object val)
        {
            // Protected rather than private so binding expressions in the markup can call it,
            // since the markup compiles to a subclass of this class.
            return CalretecListView.GetDataCellValue(val);
        }
        #endregion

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
