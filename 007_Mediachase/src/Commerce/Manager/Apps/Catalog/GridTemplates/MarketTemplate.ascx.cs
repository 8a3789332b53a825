/*
 * Grid cell template that turns the row's market id into a display name. It reads "MarketId.Value"
 * from the row's data item and looks the market up through the market service. It then shows that
 * market's name.
 */
using System;
using ComponentArt.Web.UI;
using Mediachase.Commerce.Markets;
using Mediachase.Web.Console.BaseClasses;

namespace Mediachase.Commerce.Manager.Apps.Catalog.GridTemplates
{
	public partial class MarketTemplate : BaseUserControl
	{

        protected void Page_Load(object sender, EventArgs e)
        {
            var container = Parent as GridServerTemplateContainer;
            var dataValue = container.DataItem["MarketId.Value"] as string;

            if (dataValue != null)
            {
                var market = EPiServer.ServiceLocation.ServiceLocator.Current.GetInstance<IMarketService>().GetMarket(new MarketId(dataValue));
                // An id that matches no market leaves the label as it is.
                if (market != null)
                {
                    MarketLabel.Text = market.MarketName;
                }
            }
        }
	}
}
