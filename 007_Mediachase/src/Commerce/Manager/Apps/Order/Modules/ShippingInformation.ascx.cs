/*
 * Renders one shipment of an order: its address, shipping method and warehouse, plus buttons that
 * open address and shipping-method edit commands. The host binds an ObjectRepeaterDataItem
 * wrapping a Shipment. DataBind loads the order from OrderGroupId, as a payment plan or purchase
 * order depending on the view id, resolves the shipment's ShippingAddressId against order
 * addresses and then customer contact addresses, and fills the labels. DataBind stores the
 * shipment id and matched address id in ViewState, and OnPreRender reads them to build the edit
 * commands, so binding has to happen before pre-render for the buttons to carry real ids.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Web.UI.WebControls;
using EPiServer.Business.Commerce;
using Mediachase.BusinessFoundation;
using Mediachase.Commerce.Catalog.Managers;
using Mediachase.Commerce.Customers;
using Mediachase.Commerce.Manager.Apps_Code.Order;
using Mediachase.Commerce.Orders;
using Mediachase.Commerce.Orders.Managers;
using Mediachase.Commerce.Orders.Search;
using Mediachase.Web.Console.Common;

namespace Mediachase.Commerce.Manager.Apps.Order.Modules
{
	public partial class ShippingInformation : MCDataBoundControl
	{		
        #region Properties
        /// <summary>
        /// HttpContext.Items is checked first, so the page can supply the id for the current
        /// request. Otherwise the "id" query string value is used. The cast expects a boxed int in
        /// either case.
        /// </summary>
        protected int OrderGroupId
        { 
            get
            {
                object entity = System.Web.HttpContext.Current.Items["OrderGroupId"];
                if (entity == null)
                {
                    entity = ManagementHelper.GetIntFromQueryString("id");
                }
                return (int)entity;
            }
        }

        /// <summary>
        /// Kept in ViewState so the id survives postbacks. It is -1 until a shipment is bound, and
        /// the edit commands then receive "-1".
        /// </summary>
        private int _shipmentId
        {
            get
            {
                if (ViewState["__ShipmentId"] != null)
                    return (int)ViewState["__ShipmentId"];

                return -1;
            }
            set
            {
                ViewState["__ShipmentId"] = value;
            }
        }

        /// <summary>
        /// Set only when DataBind matches an order address; otherwise it holds whatever ViewState
        /// already had, which may be null.
        /// </summary>
        private string _addressId
        {
            get
            {
                return (string)ViewState["__addressId"];
            }
            set
            {
                ViewState["__addressId"] = value;
            }
        }
        #endregion

        #region Page Events

        protected void Page_Load(object sender, EventArgs e)
        {
            
        }

        protected override void OnPreRender(EventArgs e)
        {
            // The payment-plan view id switches to the PP address list view and, below, to the PP
            // command names. Every other view id uses the regular ones.
            string viewName = ManagementHelper.GetViewIdFromQueryString().Equals("PaymentPlan-ObjectView")
              ? "PPOrderAddress-List"
              : "OrderAddress-List";

            // Build link for command
            CommandManager cm = CommandManager.GetCurrent(this.Page);

            // Build link for command
            CommandParameters prms = new CommandParameters(viewName.Equals("PPOrderAddress-List")
                ? "cmdShipmentAddressEditPP"
                : "cmdShipmentAddressEdit");
            prms.CommandArguments = new Dictionary<string, string>();
            // These arguments pass the shipment and address ids to the edit command, along with
            // the permission key it checks.
            prms.CommandArguments.Add("ShipmentId", this._shipmentId.ToString());
            prms.CommandArguments.Add("OrderGroupAddressId", this._addressId);
            prms.CommandArguments.Add("permissions", "order:mng:edit");

            // Generate command
            string commandText = cm.AddCommand(string.Empty, string.Empty, viewName, prms, out bool visible);
            // The generated script is wrapped so that it ends with return false, which stops the
            // button from submitting the form.
            this.btnEditAddress.Attributes.Add("onclick", "{" + commandText + ";return false;}");
            // AddCommand reports through visible whether the command is available. When it is not,
            // the button is disabled rather than hidden.
            this.btnEditAddress.Enabled = visible;

            // Build link for command
            prms = new CommandParameters(viewName.Equals("PPOrderAddress-List")
                ? "cmdOrderShippingMethodEditPP"
                : "cmdOrderShippingMethodEdit");
            prms.CommandArguments = new Dictionary<string, string>();
            prms.CommandArguments.Add("ShipmentId", this._shipmentId.ToString());
            prms.CommandArguments.Add("permissions", "order:mng:edit");

            // Generate command
            commandText = cm.AddCommand(string.Empty, string.Empty, viewName, prms, out visible);
            this.btnEditShippingMethod.Attributes.Add("onclick", "{" + commandText + ";return false;}");
            this.btnEditShippingMethod.Enabled = visible;

            base.OnPreRender(e);
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Labels are filled only when a Shipment is bound. base.DataBind runs last, after the
        /// labels are set.
        /// </summary>
        public override void DataBind()
        {
            // Try get order
            Mediachase.Commerce.Orders.OrderGroup order = ManagementHelper.GetViewIdFromQueryString().Equals("PaymentPlan-ObjectView")
                ? OrderHelper.GetPaymentPlanById(OrderGroupId) as Mediachase.Commerce.Orders.OrderGroup
                : OrderHelper.GetPurchaseOrderById(OrderGroupId);

            Shipment ship = null;

            // Get shipment
            ObjectRepeaterDataItem oraDataItem = DataItem as ObjectRepeaterDataItem;
            // Both the wrapper and its inner item must be present. The cast assumes the repeater
            // supplies Shipment objects.
            if ((oraDataItem != null) && (oraDataItem.DataItem != null))
            {
                ship = (Shipment)oraDataItem.DataItem;
                _shipmentId = ship.ShipmentId;
            }

            if (ship != null)
            {
                // Matching first tries the address Name, ignoring case, and then the order-address
                // prefix plus OrderGroupAddressId. For example, an address with
                // OrderGroupAddressId 5 matches when ShippingAddressId equals the prefix followed
                // by "5".
                OrderAddress[] orderAddresses = order.OrderAddresses.ToArray();
                // Try Find corrisponding orderadr
                OrderAddress orderAddress = orderAddresses.FirstOrDefault(x =>
                    string.Compare(x.Name, ship.ShippingAddressId, StringComparison.OrdinalIgnoreCase) == 0);
                if (orderAddress == null)
                {
                    orderAddress = orderAddresses.FirstOrDefault(x =>
                       string.Compare(OrderHelper._OrderAddressValuePrefix + x.OrderGroupAddressId.ToString(), ship.ShippingAddressId, StringComparison.OrdinalIgnoreCase) == 0);
                }

                if (orderAddress != null)
                {
                    // Stored for OnPreRender, where it becomes the OrderGroupAddressId argument of
                    // the edit-address command.
                    _addressId = orderAddress.OrderGroupAddressId.ToString();
                    StringBuilder sb = OrderHelper.BuildAddressString(orderAddress);
                    // A warning is appended when a handoff method meets a non-handoff address, or
                    // a non-handoff method meets a handoff address. Matching pairs get no warning.
                    if (ShippingManager.IsHandoffShippingMethod(ship.ShippingMethodName))
                    {
                        if (!ShippingManager.AddressIsHandoffLocation(orderAddress))
                        {
                            AddAddressShipmentMethodWarning(ship, sb);
                        }
                    } 
                    else if (ShippingManager.AddressIsHandoffLocation(orderAddress))
                    {
                        AddAddressShipmentMethodWarning(ship, sb);
                    }
                    lblShipAddress.Text = sb.ToString();

                    var warehouseRepository = EPiServer.ServiceLocation.ServiceLocator.Current.GetInstance<Mediachase.Commerce.Inventory.IWarehouseRepository>();
                    Mediachase.Commerce.Inventory.IWarehouse warehouse = warehouseRepository.Get(ship.WarehouseCode);
                    if (warehouse != null)
                        lblShipWarehouse.Text = warehouse.Name;
                }
                else
                {
                    // With no matching order address, the shipment may point at one of the
                    // customer's saved addresses. The warehouse is still looked up on this path.
                    var warehouseRepository = EPiServer.ServiceLocation.ServiceLocator.Current.GetInstance<Mediachase.Commerce.Inventory.IWarehouseRepository>();
                    Mediachase.Commerce.Inventory.IWarehouse warehouse = warehouseRepository.Get(ship.WarehouseCode);
                    // Try Find corrisponding contact address
                    if (!String.IsNullOrEmpty(ship.ShippingAddressId))
                    {
                        Mediachase.Commerce.Customers.CustomerContact customer = Mediachase.Commerce.Customers.CustomerContext.Current.GetContactById(order.CustomerId);

                        if (customer != null)
                        {
                            List<Mediachase.Commerce.Customers.CustomerAddress> contactAddresses = CustomerContext.Current.GetContactAddresses(customer).ToList();

                            Mediachase.Commerce.Customers.CustomerAddress address = null;
                            foreach (Mediachase.Commerce.Customers.CustomerAddress _address in contactAddresses)
                            {
                                // Each contact address matches either by the customer-address
                                // prefix plus AddressId or by an exact, case-sensitive Name. The
                                // first hit in list order wins.
                                if (ship.ShippingAddressId.Equals(OrderHelper._CustomerAddressValuePrefix + _address.AddressId.ToString()))
                                {
                                    address = _address;
                                    break;
                                }
                                if (ship.ShippingAddressId.Equals(_address.Name))
                                {
                                    address = _address;
                                    break;
                                }
                            }
                            if (address != null)
                            {
                                // The contact address is converted so that the same formatter
                                // builds the text. No handoff check or warning is applied on this
                                // path, and _addressId is not set.
                                lblShipAddress.Text = OrderHelper.BuildAddressString(OrderHelper.ConvertToOrderAddress(address)).ToString();
                            }
                        }
                    }

                    if (warehouse != null)
                        lblShipWarehouse.Text = warehouse.Name;
                }

                // The method name is HTML-encoded before display.
                string methodDisplayName = GetShippingMethodDisplayName(ship);
                lblShipMethod.Text = methodDisplayName.ToHtmlEncoded();

                // Any label still empty after the lookups gets placeholder text.
                if (String.IsNullOrEmpty(lblShipAddress.Text))
                    lblShipAddress.Text = "<no address>";
                if (String.IsNullOrEmpty(lblShipMethod.Text))
                    lblShipMethod.Text = "<no method name>";
                if (String.IsNullOrEmpty(lblShipWarehouse.Text))
                    lblShipWarehouse.Text = "<no warehouse>";
            }

            base.DataBind();
        }

        private static void AddAddressShipmentMethodWarning(Shipment ship, StringBuilder sb)
        {
            string methodDisplayName = GetShippingMethodDisplayName(ship);
            // The warning is appended to the address text the caller is building, so it shows
            // after the address in lblShipAddress.
            sb.AppendFormat(" * (This address is not eligible for shipping with " + methodDisplayName + ", please change address or shipping method.)");
        }

        private static string GetShippingMethodDisplayName(Shipment ship)
        {
            // "--" is returned when the lookup yields no DTO, no ShippingMethod table or no rows.
            // Otherwise the first row's DisplayName is used.
            string methodDisplayName = "--";
            var shippingMethodDto = ShippingManager.GetShippingMethod(ship.ShippingMethodId);
            if (shippingMethodDto != null
                && shippingMethodDto.ShippingMethod != null
                && shippingMethodDto.ShippingMethod.Rows.Count > 0)
            {
                methodDisplayName = shippingMethodDto.ShippingMethod[0].DisplayName;
            }

            return methodDisplayName;
        }

        #endregion

    }
}
