using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

namespace EPiServer.Business.Commerce.UI.Edit.ProductPicker
{
    /// <summary>
    /// The product picker field of the edit dialogs: the chosen product's code in a hidden field and its name
    /// in a read-only text box (~/Edit/ProductPicker/SelectProductControl.ascx).
    /// </summary>
    public class SelectProductControl : UserControl
    {
        protected HtmlInputHidden productCode;
        protected TextBox productName;

        /// <summary>
        /// Gets the hidden field holding the product code.
        /// </summary>
        public HtmlInputHidden ValueControl
        {
            get { return productCode; }
        }

        /// <summary>
        /// Gets the text box showing the product name.
        /// </summary>
        public TextBox DisplayControl
        {
            get { return productName; }
        }

        /// <summary>
        /// Gets the chosen product code.
        /// </summary>
        public string ProductCode
        {
            get { return productCode.Value; }
        }
    }
}
