/*
 * Grid cell template that shows the description of the row's price type. It reads
 * "CustomerPricing.PriceTypeId" from the row's data item and searches the configured price type
 * definitions for a matching key.
 */
using System;
using ComponentArt.Web.UI;
using Mediachase.Commerce.Pricing;
using Mediachase.Web.Console.BaseClasses;

namespace Mediachase.Commerce.Manager.Apps.Catalog.GridTemplates
{
	public partial class SaleTypeTemplate : BaseUserControl
	{
        protected void Page_Load(object sender, EventArgs e)
        {
            var container = Parent as GridServerTemplateContainer;
            var dataValue = container.DataItem["CustomerPricing.PriceTypeId"];

            if (dataValue != null)
            {
                foreach (var priceType in PriceTypeConfiguration.Instance.PriceTypeDefinitions)
                {
                    // Key and data value are compared as strings, so the data item need not share
                    // the key's type. A match with an empty description is skipped and the search
                    // goes on, and the first match that has a description wins.
                    if (priceType.Key.ToString() == dataValue.ToString() && !string.IsNullOrEmpty(priceType.Value.Description))
                    {
                        SaleTypeLabel.Text = priceType.Value.Description;
                        break;
                    }
                }
            }
        }
    }
}
