/*
 * Sets the header label of a repeater item to "Return # " followed by the RMA number of the
 * OrderForm wrapped in the bound ObjectRepeaterDataItem. The label is left unchanged when no such
 * wrapper is bound.
 */
using Mediachase.BusinessFoundation;
using Mediachase.Commerce;
using Mediachase.Commerce.Customers;
using Mediachase.Commerce.Extensions;
using Mediachase.Commerce.Manager.Apps.Core.Controls;
using Mediachase.Commerce.Orders;
using Mediachase.Web.Console.Common;
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using EPiServer.Commerce.Order;

namespace Mediachase.Commerce.Manager.Apps.Order.Modules
{
    public class ReturnOrderHeader : MCDataBoundControl
    {
        protected Label lblHeader;

        protected void Page_Load(object sender, EventArgs e)
        {
        }


        public override void DataBind()
        {
            if (DataItem != null)
            {
                ObjectRepeaterDataItem dataItem = DataItem as ObjectRepeaterDataItem;

                if (null != dataItem)
                {
                    OrderForm itemToBind = dataItem.DataItem as OrderForm;
                    // string.Format turns a null RMANumber into an empty string, which leaves just
                    // "Return # ".
                    this.lblHeader.Text = string.Format("Return # {0}", itemToBind.RMANumber);
                }
            }
        }
    }
}
