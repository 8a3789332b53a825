/*
 * Loads one purchase order, chosen by the OrderId query string value, and exposes its forms,
 * billing address and discount total for the child controls. OnLoad data-binds the page, or shows
 * an invalid-order message when no order can be loaded. On a normal page the order is fetched only
 * for the current contact. On a company page any order may be fetched by ID, but it is discarded
 * unless its customer belongs to the current contact's organization. The order and the billing
 * address are cached in fields after they are first resolved.
 */
using System;
using System.Linq;
using System.Web.UI.WebControls;
using EPiServer.Business.Commerce.Welvoria.Controllers;
using Mediachase.Commerce.Customers;
using Mediachase.Commerce.Orders;
using Mediachase.Commerce;

namespace EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.Units.Placeable.OrderDetail
{
    public partial class OrderDetail : ControlBase
    {
        #region Fields

        private PurchaseOrder _order;
        private int _orderGroupId;
        private OrderAddress _orderBillingAddress;

        #endregion

        #region Protected controls

        protected Label InvalidOrder;
        protected PlaceHolder OrderDetailContent;
        protected OrderInfo OrderInfo;
        protected OrderAddressModule BillingAddress;
        protected PaymentInformation PaymentInformation;
        protected ShipmentModule Shipment;

        #endregion

        #region Properties

        public bool IsCompanyOrderDetailPage { get; set; }

        #endregion

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // A missing order means OrderForms is null. In that case the content is hidden and
            // binding is skipped.
            if (OrderForms == null)
            {
                OrderDetailContent.Visible = false;
                InvalidOrder.Visible = true;
                return;
            }
            DataBind();
        }

        public int OrderGroupId
        {
            get
            {
                // Zero counts as not yet read, so the query string is parsed on every access until
                // it yields a non-zero number.
                if (_orderGroupId == 0)
                {
                    string id = Request.QueryString["OrderId"];
                    // Text that does not parse gives -1. An OrderId of "0" gives 0. Neither passes
                    // the greater-than-zero check in Order, so no order is loaded.
                    if (!int.TryParse(id, out _orderGroupId))
                        return -1;
                }

                return _orderGroupId;
            }
        }

        protected PurchaseOrder Order
        {
            get
            {
                if (_order == null && OrderGroupId > 0)
                {
                    if (!IsCompanyOrderDetailPage)
                    {
                        _order = OrderContext.Current.GetPurchaseOrder(CustomerContext.Current.CurrentContactId, OrderGroupId);
                    }
                    else
                    {
                        _order = OrderContext.Current.GetPurchaseOrderById(OrderGroupId);
                        if (_order != null)
                        {
                            CustomerContact contact = CustomerContext.Current.GetContactById(_order.CustomerId);
                            // Drops the order when its customer has no contact record or belongs
                            // to a different organization from the current contact.
                            if (contact == null || contact.ContactOrganization != CustomerContext.Current.CurrentContact.ContactOrganization)
                                _order = null;
                        }
                    }
                }
                return _order;
            }
        }

        protected OrderFormCollection OrderForms
        {
            //Considering we get information from purchase order, this include all orders instead that available in the shipment
            get { return Order != null ? Order.OrderForms : null; }
        }

        protected OrderForm FirstOrderForm
        {
            get
            {
                return OrderForms == null || OrderForms.Count == 0 ? null : OrderForms[0];
            }
        }

        protected OrderAddress OrderBillingAddress
        {
            get
            {
                if (FirstOrderForm == null)
                    return null;
                if (_orderBillingAddress == null && !string.IsNullOrEmpty(FirstOrderForm.BillingAddressId))
                {
                    // The billing address is the order address whose Name equals the first form's
                    // BillingAddressId. It stays null when no address matches.
                    _orderBillingAddress = Order.OrderAddresses.ToArray().FirstOrDefault(a => a.Name == FirstOrderForm.BillingAddressId);
                }
                return _orderBillingAddress;
            }
        }

        protected Money DiscountTotal
        {
            get
            {
                // A new controller is built from the first order form on every read of this
                // property.
                return new OrderFormController(FirstOrderForm).OrderFormTotalDiscount;
            }
        }
    }
}
