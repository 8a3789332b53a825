/*
 * Turns the order's tracking number, creation date, billing email and status into display strings.
 * Each value falls back to empty text, or to a translated "unknown" status, when the order or the
 * address is missing.
 */
using System;
using EPiServer;
using Mediachase.Commerce.Customers;
using Mediachase.Commerce.Orders;
using EPiServer.Business.Commerce.Welvoria.Controllers;
using EPiServer.Business.Commerce.Welvoria.Extensions;

namespace EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.Units.Placeable.OrderDetail
{
    public partial class OrderInfo : ControlBase
    {
        #region Properties

        public PurchaseOrder PurchaseOrder { get; set; }
        public OrderAddress BillingAddress { get; set; }

        #endregion

        protected override void OnLoad(EventArgs e)
        {
            // Returning before base.OnLoad means that, with no purchase order, the control's Load
            // event handlers are not raised.
            if (PurchaseOrder == null)
                return;

            base.OnLoad(e);
        }

        protected string TrackingNumber
        {
            get
            {
                if (PurchaseOrder == null)
                    return string.Empty;
                return PurchaseOrder.TrackingNumber;
            }
        }

        protected string OrderDate
        {
            get
            {
                if (PurchaseOrder == null)
                    return string.Empty;
                // The creation time is converted through the commerce helper's user date-time
                // method before it is formatted with the default ToString.
                return Mediachase.Commerce.Website.CommonHelper.GetUserDateTime(PurchaseOrder.Created).ToString();
            }
        }

        protected string OrderEmail
        {
            get
            {
                if (BillingAddress == null)
                    return string.Empty;
                return BillingAddress.Email;
            }
        }

        protected string Status
        {
            get
            {
                if (PurchaseOrder == null)
                    return Translate("/Welvoria/MyProfile/OrderDetail/Unknown");
                return PurchaseOrder.Status;
            }
        }
    }
}
