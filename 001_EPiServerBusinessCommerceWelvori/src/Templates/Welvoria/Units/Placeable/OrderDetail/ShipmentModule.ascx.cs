/*
 * Binds an order form's shipments to a repeater and works out the shipping cost of each shipment
 * in the site currency. A new OrderFormController wraps the form each time it is read.
 */
using System;
using System.Linq;
using System.Web.UI.WebControls;
using EPiServer.Business.Commerce.Welvoria.Controllers;
using EPiServer.Business.Commerce.Welvoria.Helpers;
using Mediachase.Commerce;
using Mediachase.Commerce.Orders;
using Mediachase.Commerce.Orders.Dto;
using Mediachase.Commerce.Orders.Managers;
using Mediachase.Commerce.Shared;
using Mediachase.Commerce.Website;

namespace EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.Units.Placeable.OrderDetail
{
    public partial class ShipmentModule : ControlBase
    {
        protected Repeater OrderShipments;

        public OrderForm OrderForm { get; set; }

        protected OrderFormController OrderFormController
        {
            get
            {
                return new OrderFormController(OrderForm);
            }
        }

        /// <summary>
        /// Looks up the shipment's method among those for the page language. When no method
        /// matches, the stored shipping subtotal minus the discount is returned; for example, 15
        /// less 5 gives 10. Otherwise the method's gateway class is created by name and asked for a
        /// rate in the current market. That rate is converted to the site currency if needed, and
        /// the shipping discount is subtracted from it.
        /// </summary>
        protected Money CalculateShippingCost(Shipment shipment)
        {
            var shippingMethods = ShippingManager.GetShippingMethods(this.CurrentPage.LanguageID);
            // this is not a very good way to do this since we are going to the database here
            // should probably at some point come up with better way to do this.
            var shippingMethod = shippingMethods.ShippingMethod.Where(c => c.ShippingMethodId.Equals(shipment.ShippingMethodId)).FirstOrDefault();
            if (shippingMethod == null)
                return new Money(shipment.ShippingSubTotal - shipment.ShippingDiscountAmount, SiteContext.Current.Currency);
            Type type = System.Type.GetType(shippingMethod.ShippingOptionRow.ClassName);
            // A class name that cannot be resolved to a type throws instead of falling back to the
            // stored subtotal.
            if (type == null)
                throw new TypeInitializationException(shippingMethod.ShippingOptionRow.ClassName, null);
            string message = String.Empty;
            IShippingGateway shippingGateway = (IShippingGateway)Activator.CreateInstance(type);
            Money shipCost = shippingGateway.GetRate(new MarketStorage().GetCurrentMarket(), shipment.ShippingMethodId, shipment, ref message).Money;
            if (!shipCost.Currency.Equals(SiteContext.Current.Currency))
                shipCost = CurrencyFormatter.ConvertCurrency(shipCost, SiteContext.Current.Currency);
            shipCost = shipCost - new Money(shipment.ShippingDiscountAmount, SiteContext.Current.Currency);
            return shipCost;
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            if (OrderForm != null)
            {
                OrderShipments.DataSource = OrderForm.Shipments;
                DataBind();
            }
        }
    }
}
