/*
 * Shows the billing address of an order group in a meta form and wires the button that opens the
 * address editor. LoadControlValues first looks for a posted command argument naming a
 * non-shipping address, which also repoints the first order form and its payments at that name.
 * Failing that, it uses the form's billing address name, and failing both it creates or clones an
 * address named "Billing Address". The chosen address id is kept in view state, and OnPreRender
 * passes it to the edit command so the editor opens on the same address.
 */
using System;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using EPiServer.Security;
using Mediachase.BusinessFoundation;
using Mediachase.BusinessFoundation.Data;
using Mediachase.BusinessFoundation.MetaForm;
using Mediachase.Commerce.Manager.Apps_Code.Order;
using Mediachase.Commerce.Orders;
using Mediachase.Commerce.Security;
using Mediachase.Web.Console.Common;

namespace Mediachase.Commerce.Manager.Apps.Order.CustomPrimitives
{
    public class OrderBillingAddress : System.Web.UI.UserControl, IFormDocumentControl
    {
        /// <summary>
        /// Name given to a billing address created by LoadControlValues. The form's
        /// BillingAddressId holds address names, so this is also the value the form receives.
        /// </summary>
        public const string _BillingAddressNameString = "Billing Address";

        private OrderGroup _order;
        protected Label Label1;
        protected Literal addrName;
        protected HtmlButton btnEditAddress;
        protected Literal Literal1;
        protected Label Label2;
        protected Literal lblAddress;
        protected Label Label3;
        protected Literal lblPhone;

        #region Properties

        protected int OrderGroupId
        {
            get
            {
                object obj = HttpContext.Current.Items["OrderGroupId"];
                if (obj == null)
                    obj = ManagementHelper.GetIntFromQueryString("id");
                return (int)obj;
            }
        }

        /// <summary>
        /// View state carries the displayed address id across postbacks for the edit command built
        /// in OnPreRender; it reads as empty when never set.
        /// </summary>
        private string _addressId
        {
            get
            {
                string retVal = string.Empty;
                if (ViewState["__addressId"] != null)
                    retVal = ViewState["__addressId"].ToString();
                return retVal;
            }

            set
            {
                ViewState["__addressId"] = value;
            }
        }

        #endregion

        #region Event Handlers

        protected void Page_Load(object sender, EventArgs e)
        {
        }

        protected override void OnPreRender(EventArgs e)
        {
            // Only the view name "PaymentPlan-ObjectView" selects the payment plan command and
            // address list; any other value, including the default, uses the purchase order ones.
            string viewName = ManagementHelper.GetValueFromQueryString("_v", "PurchaseOrder-ObjectView");

            CommandManager cm = CommandManager.GetCurrent(Page);
            var cp = new CommandParameters((viewName.Equals("PaymentPlan-ObjectView")) ? "cmdOrderAddressEditPP" : "cmdOrderAddressEdit");
            cp.CommandArguments = new System.Collections.Generic.Dictionary<string, string>();
            cp.CommandArguments.Add("OrderGroupAddressId", this._addressId);
            cp.CommandArguments.Add("permissions", "order:mng:edit");
            bool isPublic;
            // AddCommand returns the client script for the command and reports isPublic; the
            // button is disabled whenever isPublic comes back false.
            string js = cm.AddCommand(string.Empty, viewName.Equals("PaymentPlan-ObjectView") ? "PPOrderAddress-List" : "OrderAddress-List", string.Empty, cp, out isPublic);
            // Doubled braces in the format string emit literal braces, giving "{script;return
            // false;}" so a click runs the command without posting back.
            btnEditAddress.Attributes.Add("onclick", string.Format("{{{0};return false;}}", js));
            btnEditAddress.Disabled = isPublic == false;

            base.OnPreRender(e);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Loads the control values.
        /// </summary>
        /// <param name="sender">The _order.</param>
        public void LoadControlValues(object sender)
        {
            if (sender != null)
            {
                _order = (OrderGroup)sender;
            }

            // A null sender falls back to an order set by an earlier call on this instance.
            if (_order != null)
            {
                // On a postback, __EVENTARGUMENT may hold a JSON object whose CommandArguments say
                // which address the editor returned.
                string paramValue = Request.Params["__EVENTARGUMENT"];
                OrderForm form = _order.OrderForms.Count > 0 ? _order.OrderForms[0] : null;
                OrderAddress[] addrArray = _order.OrderAddresses.ToArray();
                OrderAddress addr = null;

                if (!string.IsNullOrWhiteSpace(paramValue) && form != null)
                {
                    var serializer = new System.Web.Script.Serialization.JavaScriptSerializer();
                    // The as-cast yields null for JSON that is not an object, and invalid JSON
                    // makes the serializer throw.
                    var jsonArgs = serializer.DeserializeObject(paramValue) as System.Collections.Generic.Dictionary<string, object>;

                    if (jsonArgs != null)
                    {
                        // The indexer throws KeyNotFoundException when the object has no
                        // "CommandArguments" key.
                        var commandArguments = jsonArgs["CommandArguments"] as System.Collections.Generic.Dictionary<string, object>;
                        if (commandArguments != null && commandArguments.ContainsKey("IsShippingAddress"))
                        {
                            bool value = false;
                            // Only a parsable false IsShippingAddress counts as a billing change;
                            // "true" or unparsable text leave the choice to the fallback below.
                            if (bool.TryParse(commandArguments["IsShippingAddress"].ToString(), out value) && !value)
                            {
                                object addressName = null;
                                if (commandArguments.TryGetValue("AddressName", out addressName))
                                {
                                    // Name matching ignores case, so "billing address" finds
                                    // "Billing Address". With no match, addr stays null; the
                                    // fallback then searches for the new BillingAddressId, finds
                                    // nothing again, and creates a fresh address.
                                    addr = addrArray.FirstOrDefault(x => string.Compare(x.Name, addressName.ToString(), StringComparison.OrdinalIgnoreCase) == 0);
                                    form.BillingAddressId= addressName.ToString();

                                    // Every payment of the form is pointed at the same billing
                                    // address name so payments and form agree.
                                    foreach (Payment payt in form.Payments)
                                    {
                                        if (payt.BillingAddressId != form.BillingAddressId)
                                            payt.BillingAddressId = form.BillingAddressId;
                                    }
                                }
                            }
                        }
                    }
                }

                if (addr == null)
                {
                    // Without an order form the lookup uses an empty name, which matches only an
                    // address whose name is an empty string.
                    string billingAddressId = form == null ? string.Empty : form.BillingAddressId;
                    // Try retrieve with specified name
                    addr = addrArray.FirstOrDefault(x => string.Compare(x.Name, billingAddressId, StringComparison.OrdinalIgnoreCase) == 0);
                    if (addr == null)
                    {
                        // if there are no addresses, create a new one
                        if (addrArray.Length == 0)
                        {
                            addr = _order.OrderAddresses.AddNew();
                        }
                        else
                        {
                            // When addresses already exist, the new billing address is built from
                            // the first one through OrderAddressHelper.Clone instead of starting
                            // empty.
                            addr = OrderAddressHelper.Clone(_order, _order.OrderAddresses[0]);
                        }

                        // Renaming to the fixed billing name and storing that name on the form
                        // lets the next load find this address by name.
                        addr.Name = _BillingAddressNameString;
                        if (form != null)
                            form.BillingAddressId = addr.Name;
                    }
                }

                _addressId = addr.OrderGroupAddressId.ToString();

                if (addr != null)
                {
                    addrName.Text = addr.Name;

                    var strBuilder = OrderHelper.BuildAddressString(addr);

                    lblAddress.Text = strBuilder.ToString();

                    strBuilder = new StringBuilder();
                    string daytimePhone = addr.DaytimePhoneNumber;
                    string eveningPhone = addr.EveningPhoneNumber;

                    // Daytime "111" with evening "222" gives "111, 222 (Evening)". Numbers equal
                    // ignoring case show once, an evening number alone gives "222 (Evening)", and
                    // neither leaves the label empty.
                    if (!string.IsNullOrEmpty(daytimePhone))
                    {
                        strBuilder.Append(daytimePhone);

                        if (!string.IsNullOrEmpty(eveningPhone) && !daytimePhone.Equals(eveningPhone, StringComparison.OrdinalIgnoreCase))
                            strBuilder.AppendFormat(", {0} (Evening)", eveningPhone);
                    }
                    else if (!string.IsNullOrEmpty(eveningPhone))
                        strBuilder.AppendFormat("{0} (Evening)", eveningPhone);

                    lblPhone.Text = strBuilder.ToString();
                }
            }
        }

        public void SaveControlValues(object sender)
        {
        }

        #endregion

        /// <summary>
        /// True for a new order, for one not in edit mode, and for one in edit mode by the current
        /// contact. False when the order is in edit mode and the recorded contact differs or is
        /// null.
        /// </summary>
        private bool IsEditMode()
        {
            bool retVal = true;
            Guid userId = PrincipalInfo.CurrentPrincipal.GetContactId();
            Guid? recent = null;
            if (OrderGroupId != 0 && OrderHelper.IsPurchaseOrderInEditMode(OrderGroupId, out recent))
            {
                if (!(recent == userId))
                    retVal = false;
            }
            return retVal;
        }
    }
}
