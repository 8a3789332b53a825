/*
 * Grid cell template that shows the row's currency code by copying
 * "UnitPrice.Currency.CurrencyCode" from the row's data item into the label when that value is a
 * string.
 */
using System;
using ComponentArt.Web.UI;

namespace Mediachase.Commerce.Manager.Apps.Catalog.GridTemplates
{	
	public partial class CurrencyTemplate  : System.Web.UI.UserControl
	{
        protected void Page_Load(object sender, EventArgs e)
        {
            var container = Parent as GridServerTemplateContainer;
            var currencyValue = container.DataItem["UnitPrice.Currency.CurrencyCode"] as string;

            if(currencyValue != null)
            {
                CurrencyLabel.Text = currencyValue;
            }
        }
    }
}
