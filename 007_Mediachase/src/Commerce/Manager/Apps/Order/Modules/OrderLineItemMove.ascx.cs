/*
 * Lets a user move some or all of one line item's quantity out of its shipment, either into
 * another existing shipment or into a new one with its own shipping method and address. On the
 * first GET, BindData finds the order and shipment from query-string ids, sets the allowed
 * quantity range, lists the other shipments and filters shipping methods by the source shipment's
 * warehouse. Changing the shipping method rebinds the address list; handoff methods also keep the
 * order's original addresses and an address-to-warehouse map in Session across postbacks.
 * SaveControlValues packs the choices into a string dictionary, removes order addresses added
 * while choosing, and clears the session-held order group.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI;
using Mediachase.BusinessFoundation;
using Mediachase.Commerce;
using Mediachase.Commerce.Manager.Apps_Code.Order;
using Mediachase.Commerce.Orders;
using Mediachase.Web.Console.Common;
using Mediachase.Web.Console.Interfaces;
using EPiServer.Commerce.Order;
using Mediachase.Commerce.Orders.Managers;
using System.Web.UI.WebControls;
using EPiServer.ServiceLocation;
using Mediachase.Commerce.Inventory;
using Mediachase.Commerce.Orders.Dto;
using Mediachase.Commerce.Security;
using Mediachase.Commerce.Customers;
using Mediachase.Commerce.Shared;
using EPiServer.Commerce.Order.Internal;

namespace Mediachase.Commerce.Manager.Apps.Order.Modules
{
    public partial class OrderLineItemMove : System.Web.UI.UserControl, IFrameFormControl
    {
        /// <summary>
        /// ViewState key for the text of the shipping method bound last time, so
        /// BindAddressBasedOnShippingMethod can tell whether the method switched between handoff
        /// and non-handoff.
        /// </summary>
        private const string _previousShipMethodName = "_previousShipMethodName";

        private List<OrderAddress> originalOrderAddresses;

        /// <summary>
        /// Backed by a field for the current request and by Session across postbacks; the getter
        /// falls back to Session when the field is null, so a list set in one request is still
        /// readable after a postback builds a new control instance.
        /// </summary>
        protected List<OrderAddress> OriginalOrderAddresses
        {
            get
            {
                if (originalOrderAddresses != null)
                {
                    return originalOrderAddresses;
                }
                else
                {
                    return Session["_originalOrderAddresses"] as List<OrderAddress>;
                }
            }
            set
            {
                originalOrderAddresses = value;
                Session["_originalOrderAddresses"] = value;
            }
        }

        private Dictionary<string, string> _addressWarehouseMap;
        /// <summary>
        /// Maps address list values to warehouse codes for handoff shipping methods;
        /// SaveControlValues uses it to turn the selected address into ShipmentWarehouseCode. It
        /// uses the same field-then-Session storage as OriginalOrderAddresses.
        /// </summary>
        protected Dictionary<string, string> AddressWarehouseMap
        {
            get
            {
                if (_addressWarehouseMap != null)
                {
                    return _addressWarehouseMap;
                }
                else
                {
                    return Session["_addressWarehouseMap"] as Dictionary<string, string>;
                }
            }
            set
            {
                _addressWarehouseMap = value;
                Session["_addressWarehouseMap"] = value;
            }
        }

        protected int LineItemId
        {
            get
            {
                return ManagementHelper.GetIntFromQueryString("LineItemId");
            }
        }

        protected int ShipmentId
        {
            get
            {
                return ManagementHelper.GetIntFromQueryString("ContainerId");
            }
        }

        public int OrderGroupId
        {
            get
            {
                return ManagementHelper.GetIntFromQueryString("id");
            }
        }

        public Guid CustomerId
        {
            get
            {
                return ManagementHelper.GetGuidFromQueryString("customerid");
            }
        }

        private OrderGroup _orderGroup;
        /// <summary>
        /// Loaded once and cached for the request. A positive id loads a stored order, which is a
        /// payment plan when CommandViewName is "PaymentPlan-ObjectView" and a purchase order
        /// otherwise. Any other id takes the order group held by OrderSessionManager.
        /// </summary>
        protected OrderGroup CurrentOrderGroup
        {
            get
            {
                if (_orderGroup == null)
                {
                    if (OrderGroupId > 0)
                    {
                        if (!string.IsNullOrEmpty(Request.QueryString["CommandViewName"]) && Request.QueryString["CommandViewName"].Equals("PaymentPlan-ObjectView"))
                        {
                            _orderGroup = OrderHelper.GetPaymentPlanById(OrderGroupId) as OrderGroup;
                        }
                        else
                        {
                            _orderGroup = OrderHelper.GetPurchaseOrderById(OrderGroupId);
                        }
                    }
                    else
                    {
                        _orderGroup = OrderSessionManager.GetNewOrderGroupObject(OrderGroupId, 0);
                    }
                }
                return _orderGroup;
            }
        }

        protected LineItem CurrentLineItem
        {
            get
            {
                // Looks only in the first order form, as every lookup in this control does.
                return CurrentOrderGroup.OrderForms[0].LineItems.FindItem(this.LineItemId);
            }
        }

        protected Shipment CurrentShipment
        {
            get
            {
                if (CurrentOrderGroup == null)
                {
                    return null;
                }

                // Null when there is no order or when no shipment in the first form matches
                // ContainerId; BindData then shows an error and hides the form.
                return CurrentOrderGroup.OrderForms[0].Shipments.ToArray().FirstOrDefault(x => x.ShipmentId == ShipmentId);
            }
        }

        protected string CommandName
        {
            get
            {
                return ManagementHelper.GetValueFromQueryString("commandName", string.Empty);
            }
        }

        protected bool IsEditMode
        {
            get { return this.LineItemId != 0; }
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            // The stylesheet is registered on every request, but data is bound only on the first
            // GET, so postbacks keep the user's selections and the list items restored from
            // ViewState.
            this.Page.ClientScript.RegisterClientScriptBlock(this.GetType(), "ordercss", "<link type=\"text/css\" rel=\"stylesheet\" href=\"" + CommerceHelper.GetAbsolutePath("~/Apps/Shell/Styles/css/order.css") + "\" />");

            lblErrorInfo.Text = string.Empty;
            if (!IsPostBack)
            {
                BindData();
            }
        }

        protected void Page_PreRender(object sender, EventArgs e)
        {
            // Skipped when the address list is empty, because SelectedItem would then be null.
            if (ddlNewShippingAddress.Items.Count > 0)
            {
                string initScript = string.Format("initSelector('{0}', '{1}', '{2}');",
                    ddlNewShippingAddress.ClientID, hfSelectedShippingAddress.ClientID, ddlNewShippingAddress.SelectedItem.Value);
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "initSelector", initScript, true);
            }
        }

        private void BindData()
        {
            Shipment shipment = this.CurrentShipment;

            if (shipment == null)
            {
                this.lblErrorInfo.Visible = true;
                this.lblErrorInfo.Text = string.Format("Shipment with id={0} is not found in this order.", this.ShipmentId);
                this.FormPanel.Visible = false;
                return;
            }

            // The item must belong to this shipment, not just to the order; otherwise an error is
            // shown and the form is hidden.
            LineItem lineItem = Shipment.GetClonedLineItemsForShipment(shipment).FirstOrDefault(x => x.LineItemId == this.LineItemId);
            if (lineItem == null)
            {
                this.lblErrorInfo.Visible = true;
                this.lblErrorInfo.Text = string.Format("LineItem with id={0} is not found in this shipment.", this.LineItemId);
                this.FormPanel.Visible = false;
                return;
            }

            // A negative result falls back to the line item's own quantity.
            decimal quantity = Shipment.GetLineItemQuantity(shipment, lineItem.LineItemId);
            if (quantity < 0)
            {
                quantity = lineItem.Quantity;
            }

            // With a quantity of 1 or less the box is disabled and holds the whole quantity.
            // Example: with quantity 5 and the item alone in its shipment, the range is 1–4 with a
            // default of 4, so the source shipment keeps at least one unit; if other items share
            // the shipment, the range is 1–5. Convert.ToInt32 rounds fractional quantities.
            this.tbQuantityToMove.Enabled = quantity > 1;
            if (this.tbQuantityToMove.Enabled)
            {
                bool singleLineItemInShipment = shipment.LineItemIndexes.Length <= 1;

                this.QuantityToMoveRangeValidator.MinimumValue = 1.ToString();
                this.QuantityToMoveRangeValidator.MaximumValue = singleLineItemInShipment ? (Convert.ToInt32(quantity) - 1).ToString() : Convert.ToInt32(quantity).ToString();
                this.tbQuantityToMove.Text = QuantityToMoveRangeValidator.MaximumValue;
            }
            else
            {
                this.tbQuantityToMove.Text = Convert.ToInt32(quantity).ToString();
            }

            // if there is at least one other shipment, user may select "To Existing Shipment" option
            if (this.CurrentOrderGroup.OrderForms[0].Shipments.Count > 1)
            {
                this.rbExistingShipment.Checked = this.CurrentOrderGroup.OrderForms[0].Shipments.Count > 1;
                // Each other shipment is labelled with the resource prefix plus its 1-based
                // position in the form's shipment list. The current shipment maps to null and is
                // filtered out afterwards, so numbering keeps its gaps. Example: moving from the
                // second of three shipments lists "…1" and "…3".
                this.ddlShipments.Items.AddRange(this.CurrentOrderGroup.OrderForms[0].Shipments.Cast<Shipment>().Select((sh, index) =>
                {
                    if (sh.ShipmentId == this.ShipmentId)
                    {
                        return null;
                    }
                    return new ListItem(string.Format("{0}{1}", UtilHelper.GetResFileString("{OrderStrings:Shipment_No_Sign}"), index + 1), sh.ShipmentId.ToString());
                }).Where(li => li != null).ToArray());
                this.rbExistingShipment.Checked = true;
            }
            else
            {
                // With only one shipment there is no other target, so a new shipment is the only
                // choice.
                this.rbNewShipment.Checked = true;
                this.rbExistingShipment.Enabled = false;
            }

            var shippingMethods = ShippingManager.GetShippingMethodsByMarket(CurrentOrderGroup.MarketId.Value, false);
            IWarehouseRepository warehouseRepository = ServiceLocator.Current.GetInstance<IWarehouseRepository>();
            // Takes the first active warehouse whose code matches the shipment's, ignoring case. A
            // fulfillment center offers every method for the market; a pickup or delivery location
            // offers only the method named "In Store Pickup". If no warehouse matches, or it has
            // neither flag, the data source stays unset.
            IWarehouse warehouse = warehouseRepository.List().FirstOrDefault(w => w.Code.Equals(shipment.WarehouseCode, StringComparison.OrdinalIgnoreCase) && w.IsActive);

            if (warehouse != null)
            {
                if (warehouse.IsFulfillmentCenter)
                {
                    this.ddlNewShippingMethod.DataSource = shippingMethods.ShippingMethod;
                }
                else if (warehouse.IsPickupLocation || warehouse.IsDeliveryLocation)
                {
                    this.ddlNewShippingMethod.DataSource = shippingMethods.ShippingMethod.Where(x => (x.Name.Equals("In Store Pickup")));
                }                
            }
            // BindAddressBasedOnShippingMethod reads SelectedItem.Text straight away, so it is
            // called only when the method list is not empty.
            this.ddlNewShippingMethod.DataBind();

            if (this.ddlNewShippingMethod.Items.Count > 0)
            {
                this.BindAddressBasedOnShippingMethod();
            }
            // A move to an existing shipment requires a target shipment; a move to a new shipment
            // requires an address and a shipping method. ToggleValidators applies the same rule on
            // postbacks.
            this.ShipmentRequiredValidator.Enabled = this.rbExistingShipment.Checked;
            this.NewAddressRequiredValidator.Enabled = !this.rbExistingShipment.Checked;
            this.ShippingMethodRequiredValidator.Enabled = !this.rbExistingShipment.Checked;
            BindShipmentRateCalculateDecisions();
        }

        /// <summary>
        /// Each charge checkbox is enabled only when its shipment does not skip shipping-rate
        /// calculation. The source is CurrentShipment. A new target shipment always enables the
        /// second box. An existing target is looked up by the ddlShipments value across all order
        /// forms. If neither radio is checked, the second box is left as it was.
        /// </summary>
        private void BindShipmentRateCalculateDecisions()
        {
            chkboxChargeForFromShipmentChange.Enabled = !CurrentShipment.ShouldSkipCalculatingShippingRate();

            if (this.rbNewShipment.Checked && !this.rbExistingShipment.Checked)
            {
                chkboxChargeForToShipmentChange.Enabled = true;
                return;
            }
            if (this.rbExistingShipment.Checked)
            {
                int shipmentId = int.Parse(this.ddlShipments.SelectedValue);
                Shipment shipment = this.CurrentOrderGroup.OrderForms.SelectMany(of => of.Shipments).Single(s => s.ShipmentId == shipmentId);
                chkboxChargeForToShipmentChange.Enabled = !shipment.ShouldSkipCalculatingShippingRate();
            }
        }

        internal readonly string _OrderAddressPrefix = "OA";
        internal readonly string _CustomerAddressPrefix = "CA";

        #region IFrameFormControl Members

        public string ValidationGroup
        {
            // Taken from the quantity validator so the hosting frame validates the same group as
            // this form's validators.
            get { return QuantityToMoveRequired.ValidationGroup; }
        }

        public void LoadControlValues(object sender)
        {

        }

        /// <summary>
        /// Values are strings; booleans become "True" or "False". ShippingMethodId and
        /// ShippingMethodName are added only when a method is selected. ShipmentWarehouseCode is
        /// added only for a handoff method whose selected address appears in the warehouse map.
        /// </summary>
        public IDictionary<string, string> SaveControlValues(object sender)
        {
            var result = new Dictionary<string, string>();
            result.Add("NewShipment", this.rbNewShipment.Checked.ToString());
            if (ddlNewShippingMethod.SelectedItem != null)
            {
                result.Add("ShippingMethodId", this.ddlNewShippingMethod.SelectedValue);
                result.Add("ShippingMethodName", this.ddlNewShippingMethod.SelectedItem.Text);

                if (ShippingManager.IsHandoffShippingMethod(this.ddlNewShippingMethod.SelectedItem.Text) && AddressWarehouseMap != null
                    && AddressWarehouseMap.ContainsKey(ddlNewShippingAddress.SelectedValue))
                    result.Add("ShipmentWarehouseCode", AddressWarehouseMap[ddlNewShippingAddress.SelectedValue]);
            }
            result.Add("ExistingShipmentId", this.ddlShipments.SelectedValue);
            result.Add("ShippingAddressId", this.ddlNewShippingAddress.SelectedValue);
            result.Add("Quantity", this.tbQuantityToMove.Text);
            result.Add("ChargeForFromShipment", this.chkboxChargeForFromShipmentChange.Checked.ToString());
            result.Add("ChargeForToShipment", this.chkboxChargeForToShipmentChange.Checked.ToString());

            //Remove unwanted 
            if (OriginalOrderAddresses != null && OriginalOrderAddresses.Count > 0)
            {
                List<OrderAddress> addressesForRemoval = new List<OrderAddress>();

                foreach (OrderAddress oAddress in CurrentOrderGroup.OrderAddresses)
                {
                    if (!oAddress.Name.Equals(ddlNewShippingAddress.SelectedItem.Text) && !ContainsAddress(OriginalOrderAddresses, oAddress))
                    {
                        addressesForRemoval.Add(oAddress);
                    }
                }

                foreach (OrderAddress addr in addressesForRemoval)
                {
                    CurrentOrderGroup.OrderAddresses.Remove(addr);
                }

                Session.Remove("_originalOrderAddresses");
            }
            
            // The session-held order group is cleared whatever the order id is.
            OrderSessionManager.ClearOrderGroupObject(CurrentOrderGroup.OrderGroupId);

            return result;
        }

        #endregion

        /// <summary>
        /// Matches by value, not by reference: both sides are converted to CustomerAddress and
        /// compared with CheckAddressesEquality. The target is converted once, outside the loop.
        /// </summary>
        private bool ContainsAddress(List<OrderAddress> addresses, OrderAddress address)
        {
            CustomerAddress currentCust = OrderHelper.ConvertToCustomerAddress(address);
            foreach (OrderAddress oAddress in addresses)
            {
                if (OrderHelper.CheckAddressesEquality(OrderHelper.ConvertToCustomerAddress(oAddress), currentCust))
                {
                    return true;
                }
            }

            return false;
        }

        protected void ddlNewShippingMethod_SelectedIndexChanged(object sender, EventArgs e)
        {
            BindAddressBasedOnShippingMethod();
        }

        private void BindAddressBasedOnShippingMethod()
        {
            // For a handoff method, snapshots the current order addresses, builds the warehouse
            // map for this line item's code and stores the order group in OrderSessionManager, so
            // SaveControlValues can later strip the added addresses.
            bool isHandoffShippingMethod = ShippingManager.IsHandoffShippingMethod(this.ddlNewShippingMethod.SelectedItem.Text);

            if (isHandoffShippingMethod)
            {
                OriginalOrderAddresses = CurrentOrderGroup.OrderAddresses.Cast<OrderAddress>().ToList();
                AddressWarehouseMap = OrderHelper.GetWarehouseAddresses(this.CurrentOrderGroup, CurrentLineItem.Code);
                OrderSessionManager.SetOrderGroupObject(CurrentOrderGroup);
            }

            // The address list is rebuilt on the first bind, or when the method switches between
            // handoff and non-handoff. Switching between two non-handoff methods keeps the list
            // and its selection.
            if (this.ViewState[_previousShipMethodName] == null || ShippingManager.IsHandoffShippingMethod(this.ViewState[_previousShipMethodName].ToString()) != isHandoffShippingMethod)
            {
                ListItem[] addresses = OrderHelper.GetAddressesDS(this.CurrentOrderGroup, this.CurrentOrderGroup.CustomerId, isHandoffShippingMethod, AddressWarehouseMap).ToArray();
                this.ddlNewShippingAddress.Items.Clear();
                this.ddlNewShippingAddress.Items.AddRange(addresses);
                this.ddlNewShippingAddress.DataBind();
            }
            // Saved after the comparison above, so the next change is compared against this
            // method.
            this.ViewState[_previousShipMethodName] = this.ddlNewShippingMethod.SelectedItem.Text;
        }

        protected void rbNewShipment_CheckedChanged(object sender, EventArgs e)
        {
            ToggleValidators();
            BindShipmentRateCalculateDecisions();
        }

        /// <summary>
        /// Called by both radio handlers before BindShipmentRateCalculateDecisions, keeping the
        /// validators in line with the chosen move mode.
        /// </summary>
        private void ToggleValidators()
        {
            var isMoveToExisting = this.rbExistingShipment.Checked;
            this.ShipmentRequiredValidator.Enabled = isMoveToExisting;
            this.NewAddressRequiredValidator.Enabled = !isMoveToExisting;
            this.ShippingMethodRequiredValidator.Enabled = !isMoveToExisting;
        }

        protected void rbExistingShipment_CheckedChanged(object sender, EventArgs e)
        {
            ToggleValidators();
            BindShipmentRateCalculateDecisions();
        }

        protected void ddlShipments_SelectedIndexChanged(object sender, EventArgs e)
        {
            BindShipmentRateCalculateDecisions();
        }
    }
}
