/*
 * Lets an administrator add a catalog entry as line items to a cart, purchase order or payment
 * plan. When the context is loaded, the form is filled for the entry type: variations and packages
 * use their own pricing and stock, a product uses the variation chosen from a list, and a bundle
 * shows a grid of its component SKUs. Selection postbacks rerun the pricing, warehouse and
 * inventory steps in that order, because the stock display reads the warehouse chosen by the
 * previous step. On save, the page validates, locks the order group for editing, adds or merges
 * the line item into the target shipment with the chosen price and any manual discount, and then
 * persists it. The order group is cached in Page_Load, and every later handler and the save path
 * read it from that field.
 */
namespace Mediachase.Commerce.Manager.Apps.Order.EntryTypes
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.Data;
    using System.Globalization;
	using System.Linq;
	using System.Text;
	using System.Web.UI;
	using System.Web.UI.HtmlControls;
	using System.Web.UI.WebControls;
    using EPiServer;
    using EPiServer.Commerce.Order;
    using EPiServer.Commerce.Order.Internal;
    using EPiServer.Security;
    using EPiServer.ServiceLocation;
    using EPiServer.Web;
    using Mediachase.BusinessFoundation.Data;
    using Mediachase.Commerce;
    using Mediachase.Commerce.Catalog;
    using Mediachase.Commerce.Catalog.Managers;
    using Mediachase.Commerce.Catalog.Objects;
    using EPiServer.DataAbstraction;
    using Mediachase.Commerce.Core;
    using Mediachase.Commerce.Customers;
    using Mediachase.Commerce.Inventory;
    using Mediachase.Commerce.InventoryService;
    using Mediachase.Commerce.Manager;
    using Mediachase.Commerce.Manager.Apps;
    using Mediachase.Commerce.Manager.Apps.Order.Modules;
    using Mediachase.Commerce.Manager.Apps_Code.Order;
    using Mediachase.Commerce.Manager.Core;
    using Mediachase.Commerce.Manager.Core.MetaData;
    using Mediachase.Commerce.Manager.Order;
    using EPiServer.Framework;
    using DiscountType = Mediachase.Commerce.Marketing.PromotionType;
    using Mediachase.Commerce.Orders;
    using Mediachase.Commerce.Pricing;
    using Mediachase.Commerce.Security;
    using Mediachase.Commerce.Website.Helpers;
    using Mediachase.ConsoleManager.Apps.Catalog;
    using Mediachase.MetaDataPlus;
    using Mediachase.Web.Console.Common;
    using Mediachase.Web.Console.Interfaces;
    using Resources;

    /// <summary>
    /// Admin tab control that holds form state across postbacks in ViewState and hidden fields, and
    /// uses the Session only for the warehouse hand-off done in SaveChanges.
    /// </summary>
    public class CatalogEntry : CartBaseUserControl, IAdminTabControl, IDynamicParamControl, IAdminContextControl
	{
        #region Keys
        /// <summary>
        /// Session key constants. The stored value is cleared on the first request in Page_Init.
        /// </summary>
        static class SessionKey
        {
            public const string NewLineItem = "CALRETEC.OrderGroup.LineItem.New";
        }
        #endregion

        /// <summary>
        /// Orders suggested prices so that the ones that apply to the current customer in the
        /// order's market come first. Inside each of the two groups, prices are ordered by market
        /// id, then by price type, then by price code.
        /// </summary>
        class PriceValueSorter : IComparer<IPriceValue>
        {
            public MarketId? FirstMarketId { get; private set; }
            public string FirstUserName { get; private set; }
            public string FirstPriceGroup { get; private set; }

            public PriceValueSorter(MarketId? firstMarketId, string firstUserName, string firstPriceGroup)
            {
                FirstMarketId = firstMarketId;
                FirstUserName = firstUserName;
                FirstPriceGroup = firstPriceGroup;
            }

            /// <summary>
            /// Example: with FirstMarketId "US" and FirstPriceGroup "VIP", a US all-customers price
            /// and a US "VIP" group price both rank before any DE price. Those two US prices then
            /// tie on market and are ordered by CompareCustomerPricing.
            /// </summary>
            public int Compare(IPriceValue x, IPriceValue y)
            {
                int rank;

                var xIsFirst = IsFirst(x);
                var yIsFirst = IsFirst(y);

                if (xIsFirst != yIsFirst)
                {
                    rank = xIsFirst ? -1 : 1;
                }
                else
                {
                    // Market ids are compared ordinally and without case, so "us" and "US" tie and
                    // fall through to the customer pricing comparison.
                    rank = string.Compare(x.MarketId.Value, y.MarketId.Value, StringComparison.OrdinalIgnoreCase);
                    if (rank == 0)
                    {
                        rank = CompareCustomerPricing(x, y);
                    }
                }

                return rank;
            }

            /// <summary>
            /// A price counts as first only in the order's market, and only when it targets all
            /// customers, this customer's user name or this customer's price group. The code
            /// comparisons ignore case, and a null user name or price group matches no non-null
            /// code.
            /// </summary>
            private bool IsFirst(IPriceValue x)
            {
                return x.MarketId == FirstMarketId
                    && (x.CustomerPricing.PriceTypeId == CustomerPricing.PriceType.AllCustomers
                        || (x.CustomerPricing.PriceTypeId == CustomerPricing.PriceType.UserName
                            && string.Equals(x.CustomerPricing.PriceCode, FirstUserName, StringComparison.OrdinalIgnoreCase))
                        || (x.CustomerPricing.PriceTypeId == CustomerPricing.PriceType.PriceGroup
                            && string.Equals(x.CustomerPricing.PriceCode, FirstPriceGroup, StringComparison.OrdinalIgnoreCase)));
            }

            /// <summary>
            /// Prices of the same type are ordered by code. Otherwise the difference of the numeric
            /// price type ids gives the order, so the lower enum value comes first.
            /// </summary>
            private int CompareCustomerPricing(IPriceValue x, IPriceValue y)
            {
                if (x.CustomerPricing.PriceTypeId == y.CustomerPricing.PriceTypeId)
                {
                    return string.Compare(x.CustomerPricing.PriceCode, y.CustomerPricing.PriceCode, StringComparison.OrdinalIgnoreCase);
                }

                return (int)x.CustomerPricing.PriceTypeId - (int)y.CustomerPricing.PriceTypeId;
            }

        }

        /// <summary>
        /// Marker kept in the UnitPriceStatus hidden field. It is set when the user edits the unit
        /// price or when no default price exists, and AddVariationLineItem reads it to choose the
        /// typed price over the looked-up price.
        /// </summary>
        const string UnitPriceManualStatus = "ManuallySet";

        /// <summary>
        /// Injected services are resolved through the service locator when .Service is first read.
        /// </summary>
        Injected<IInventoryProcessor> _inventoryProcessor;

        Injected<IWarehouseRepository> _warehouseRepository;

        Injected<IInventoryService> _inventoryService;

        Injected<IPriceService> _priceService;

        Injected<ReferenceConverter> _referenceConverter;

        #region Controls

        protected HtmlTableRow VariationRow;
        protected DropDownList VariationList;
        protected HtmlTableRow WarehouseRow;
        protected DropDownList WarehouseList;
        protected CustomValidator WarehouseValidator;
        protected HtmlTableRow PackageItemsRow;
        protected DataGrid PackageItemsGrid;
        protected HtmlTableRow BundleItemsRow;
        protected Literal Literal1;
        protected DataGrid BundleItemsGrid;
        protected HtmlTableRow SuggestedPriceRow;
        protected DropDownList SuggestedPriceList;
        protected HtmlTableRow DisplayPriceRow;
        protected Literal DisplayPriceLiteral;
        protected Label DisplayPriceLabel;
        protected HtmlTableRow UnitPriceRow;
        protected Literal PriceLiteral;
        protected TextBox UnitPrice;
        protected RequiredFieldValidator PriceRFValidator;
        protected RangeValidator PriceRangeValidator;
        protected HiddenField UnitPriceStatus;
        protected HtmlTableRow QuantityValueRow;
        protected Literal QuantityLiteral;
        protected TextBox QuantityValue;
        protected RequiredFieldValidator QuantityRFValidator;
        protected RangeValidator QuantityRangeValidator;
        protected HtmlTableRow InventoryRow;
        protected Literal InStockLiteral;
        protected Label InStockLabel;
        protected Literal ReservedLiteral;
        protected Label ReservedLabel;
        protected HtmlTableRow DiscountRow;
        protected Literal DiscountLiteral;
        protected HtmlTableCell DiscountDescrCell;
        protected TextBox DiscountDescr;
        protected TextBox DiscountAmount;
        protected DropDownList DiscountAmountType;
        protected CustomValidator DiscountAmountValidator;
        protected HtmlTableRow DiscountDescrRow;
        protected HtmlTableRow DiscountTotalRow;
        protected Literal DiscountTotalLiteral;
        protected Label DiscountTotalLabel;
        protected HtmlTableRow TotalRow;
        protected Literal TotalLiteral;
        protected Label TotalLabel;
        protected EditTab MetaDataTab;

        #endregion

        #region Properties

        /// <summary>
        /// Id of the entry loaded by LoadContext. It is stored as an invariant-culture string in
        /// ViewState so it survives postbacks, and it reads back as 0 when absent or unparsable.
        /// </summary>
        private int CatalogEntryId
        {
            get { return ManagementHelper.GetIntegerValue(ViewState["CatalogEntryId"], 0); }
            set { ViewState["CatalogEntryId"] = value.ToString(CultureInfo.InvariantCulture); }
        }

        /// <summary>
        /// Remembers whether the loaded entry is a bundle. SetControlEnabledStates uses it to keep
        /// the quantity box enabled when no variation is selected.
        /// </summary>
        private bool IsBundle
        {
            get { return ManagementHelper.GetBooleanValue(ViewState["IsBundle"], false); }
            set { ViewState["IsBundle"] = value.ToString(); }
        }

        #endregion

        #region IDynamicControl Members
        public NameValueCollection Parameters { get; set; }

        /// <summary>
        /// Starts with an empty collection, so Parameters is not null until a caller replaces it.
        /// </summary>
        public CatalogEntry()
        {
            Parameters = new NameValueCollection();
        }

        #endregion

        #region Page Events

        /// <summary>
        /// The quantity change handler is attached in code, so it runs on every request, including
        /// postbacks.
        /// </summary>
        protected void Page_Init(object sender, EventArgs e)
        {
            QuantityValue.TextChanged += new EventHandler(Quantity_TextChanged);

            if (!IsPostBack)
            {
                // Only the first, non-postback request clears the session value, so it survives
                // postbacks within one editing session.
                Session.Remove(SessionKey.NewLineItem);
            }
        }

        /// <summary>
        /// Reprices the line for the new quantity, because tiered prices can change with the
        /// amount. An unparsable quantity leaves quantity at 0, and nothing happens when no
        /// variation or SKU is selected. The handler relies on _currentOrderGroup, which Page_Load
        /// sets because change events are raised after Load.
        /// </summary>
        protected void Quantity_TextChanged(object sender, EventArgs e)
        {
            decimal quantity;
            decimal.TryParse(QuantityValue.Text, out quantity);

            if (string.IsNullOrEmpty(VariationList.SelectedValue))
            {
                return;
            }

            var variationId = DecodeVariationListItem(VariationList.SelectedValue);
            var r = _referenceConverter.Service;
            // The selected value holds a numeric catalog entry id, while the price lookup needs
            // the entry code, so the id is turned into a content link and then into a code.
            var cLink = r.GetContentLink(variationId, CatalogContentType.CatalogEntry, 0);
            var code = r.GetCode(cLink);
            var price = OrderHelper.GetLineItemPrice(_currentOrderGroup.MarketId, _currentOrderGroup.Currency, code, quantity, _currentOrderGroup.CustomerId);
            if (price != null)
            {
                UnitPrice.Text = price.Money.Amount.ToString("F2");
                DisplayPriceLabel.Text = price.Money.ToString();

                // Selects the first suggestion that matches the new price and whose minimum
                // quantity the quantity reaches. Example: with quantity 12 and a looked-up price
                // of 9.00, the items "0|0|10.00|USD" and "1|10|9.00|USD" lead to the second one
                // being selected.
                foreach (ListItem item in SuggestedPriceList.Items)
                {
                    Money unitPrice;
                    decimal minQuantity;

                    DecodeSuggestedPriceListItemValue(item.Value, out unitPrice, out minQuantity);

                    if (unitPrice == price.Money && quantity >= minQuantity)
                    {
                        SuggestedPriceList.ClearSelection();
                        SuggestedPriceList.Items.FindByValue(item.Value).Selected = true;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Any edit to the unit price marks it manual, so the typed amount is used on save when the
        /// user has the change-price permission.
        /// </summary>
        protected void UnitPrice_TextChanged(object sender, EventArgs e)
        {
            SetUnitPriceStatusValueToManual();
        }

        /// <summary>
        /// Order group being edited, cached from the base class in Page_Load for the event
        /// handlers, pricing and SaveChanges that run later in the page lifecycle.
        /// </summary>
        private IOrderGroup _currentOrderGroup;

        protected void Page_Load(object sender, EventArgs e)
        {
            // SetControlEnabledStates in PreRender sets this again, and that later value also
            // takes into account whether a variation is selected.
            UnitPrice.Enabled = IsCustomUnitPriceEnabled();
            // Passes the placeholder text to a client-side handler, which is not defined here,
            // when the description box is clicked.
            DiscountDescr.Attributes.Add("onclick", String.Format("clickclear(this, '{0}')", "enter description"));
            // Discount inputs reset on the first load only, so posted values are kept.
            if (!IsPostBack)
            {
                DiscountAmount.Text = "0";
                DiscountDescr.Text = "enter description";
            }
            // Must be set before any handler or SaveChanges uses _currentOrderGroup. SaveChanges
            // returns without doing anything when it is null.
            _currentOrderGroup = CurrentOrderGroup;
        }

        protected void Page_PreRender(object sender, EventArgs e)
        {
            RefreshTotals();
            SetControlEnabledStates();
        }
        #endregion

        #region IAdminTabControl Members

        /// <summary>
        /// Receives the selected entry from the hosting dialog. Both the SelectedEntry and the
        /// DoInitialization keys are expected, because their values are cast directly. The form is
        /// rebuilt only when DoInitialization is true, so values the user has already entered are
        /// kept otherwise.
        /// </summary>
        public void LoadContext(IDictionary context)
        {
            var entry = (Entry)context["SelectedEntry"];
            var initForm = (bool)context["DoInitialization"];

            var catalog = context["SelectedCatalog"] as string;

            CatalogEntryId = entry.CatalogEntryId;
            CatalogEntryName = entry.Name;

            if (catalog != null)
            {
                CatalogId = catalog;
            }

            if (initForm) 
            {
                InitializeForm(entry);
            }

            // The metadata form is bound on every context load, not only on initialization, so the
            // metadata tab is rebuilt with blank line items each time.
            BindMetaForm();
        }

        /// <summary>
        /// Adds the chosen entry to the order only when validation passes and the order group can
        /// be locked for the current user. Packages also take the first branch, because
        /// InitializeForm puts the package itself into VariationList. A product without variations
        /// and a bundle that contains no SKUs add nothing.
        /// </summary>
        public void SaveChanges(IDictionary context)
        {
            Page.Validate();

            if (!Page.IsValid || _currentOrderGroup == null)
            {
                return;
            }

            if (!LockOrderGroup(_currentOrderGroup))
            {
                return;
            }

            string warehouseCode;
            if (!string.IsNullOrEmpty(VariationList.SelectedValue))
            {
                var variationId = DecodeVariationListItem(VariationList.SelectedValue);
                var variationEntry = LoadCatalogEntry(variationId);

                AddVariationLineItem(variationEntry);
            }
            else
            {
                // if the user is adding a package or a bundle they don't select a variation
                var entry = LoadCatalogEntryWithChildren(CatalogEntryId);

                if (EntryIsBundle(entry))
                {
                    AddBundleLineItems(entry.Entries.Entry);
                }
            }

            // A chosen warehouse code is stored in the session for use after the dialog closes.
            // When the default fulfillment option (empty value) is chosen, an earlier stored code
            // is cleared and shipping addresses are flagged for reload.
            warehouseCode = WarehouseList.SelectedValue;
            if (!string.IsNullOrEmpty(warehouseCode))
            {
                Session["SelectedWarehouseForAddedEntry"] = warehouseCode;
                return;
            }

            if (!string.IsNullOrEmpty(Session["SelectedWarehouseForAddedEntry"] as string))
            {
                Session["SelectedWarehouseForAddedEntry"] = string.Empty;
                Session["ShouldReloadShippingAddresses"] = true;
            }
        }

        /// <summary>
        /// Parses the quantity, which the validators have already checked, and chooses the unit
        /// price. A manual price is used only when it was marked manual and the user may change
        /// prices; otherwise the looked-up list amount is used, or 0 when no price is found.
        /// </summary>
        private void AddVariationLineItem(Entry variationEntry)
        {
            var quantity = decimal.Parse(QuantityValue.Text);

            var priceService = ServiceLocator.Current.GetInstance<IPriceService>();

            var quantityDecimal = Convert.ToDecimal(QuantityValue.Text);
            // variationEntry.ID is the entry code, which the price lookup needs, and the quantity
            // is passed so that quantity-tiered prices apply.
            var price = OrderHelper.GetLineItemPrice(_currentOrderGroup.MarketId, _currentOrderGroup.Currency, variationEntry.ID, quantityDecimal, _currentOrderGroup.CustomerId);

            var listAmount = price != null ? price.Money.Amount : decimal.Zero;
            decimal unitPrice;
            if (UnitPriceStatus.Value == UnitPriceManualStatus && IsCustomUnitPriceEnabled())
            {
                unitPrice = decimal.Parse(UnitPrice.Text);
            }
            else
            {
                unitPrice = listAmount;
            }


            var discountMethod = DiscountAmountType.SelectedValue;
            // The discount type list holds numeric values of the promotion type enum. Only
            // Percentage is treated specially, and every other value is a fixed amount per unit.
            var isPercentageDiscount = Convert.ToInt32(discountMethod) == (int)DiscountType.Percentage;
            var amount = Convert.ToDecimal(DiscountAmount.Text);
            var discountDescr = DiscountDescr.Text;

            // Makes sure the group has a form before GetFirstForm is called.
            PopulateOrderForm();

            var form = _currentOrderGroup.GetFirstForm();

            // The target shipment can be null, and the code below dereferences it when adding.
            IShipment shipment = GetTargetShipment();

            ILineItem lineItem = null;

            // A new line is created when no non-gift line with this code exists anywhere in the
            // form, or when the target shipment lacks one. Example: if the code is already in
            // shipment 1 and the target is shipment 2, a separate line is added to shipment 2.
            // Otherwise the quantities are summed on the existing line.
            var alreadyExistingEntry = form.GetAllLineItems().Any(l => ExistNonGiftItem(l, variationEntry.ID));
            if (!alreadyExistingEntry || (shipment != null && !shipment.LineItems.Any(l => ExistNonGiftItem(l, variationEntry.ID))))
            {
                lineItem = _currentOrderGroup.CreateLineItem(variationEntry.ID);
                lineItem.Quantity = quantity;
                lineItem.DisplayName = variationEntry.Name;
                shipment.LineItems.Add(lineItem);
            }
            else
            {
                // The lookup here matches the non-gift line with this code, so gift lines with
                // the same code are skipped.
                lineItem = shipment.LineItems.FirstOrDefault(l => ExistNonGiftItem(l, variationEntry.ID));
                // reset allocation quantity when user adds the same line item
                lineItem.IsInventoryAllocated = false;
                _currentOrderGroup.UpdateLineItemQuantity(shipment, lineItem, lineItem.Quantity + quantity); // Aggregate
            }

            // The placed price is set after the merge, so an existing line also takes the newly
            // chosen unit price.
            lineItem.PlacedPrice = unitPrice;

            // Update shipment's warehouse and inventory status
            _inventoryProcessor.Service.UpdateInventoryOrRemoveLineItem(shipment, (item, issue) => { });

            // The discount uses the line's quantity after any merge. Example: a 10% discount with
            // unit price 20 and an existing quantity of 2 plus 3 added gives 0.1 × 20 × 5 = 10. A
            // fixed amount of 1.5 gives 1.5 × 5 = 7.5.
            var discountValue = (isPercentageDiscount) ? (amount * 0.01m) * unitPrice * lineItem.Quantity : amount * lineItem.Quantity;
            // A named manual discount is recorded only for a nonzero entered amount. The entry
            // discount is set only when the computed value is nonzero, which also rules out a
            // percentage applied to a zero unit price.
            if (amount != decimal.Zero)
            {
                var discountName = OrderHelper.CreateBackEndDiscountName(discountDescr, discountMethod);
                OrderHelper.AddManualDiscounts(form, lineItem.Code, discountValue, discountName);
            }

            if (discountValue != decimal.Zero)
            {
                lineItem.SetEntryDiscountValue(discountValue);
            }

            // A serializable cart is saved here together with its extended properties. For other
            // order groups, the matching concrete LineItem is found in the first order form by id
            // and passed to the metadata tab, which is left to persist it.
            if (_currentOrderGroup is SerializableCart)
            {
                MetaDataTab.SaveExtendedProperties(lineItem);
                OrderRepository.Service.Save(_currentOrderGroup);
            }
            else
            {
                var mainLineItem = ((OrderGroup)_currentOrderGroup).OrderForms[0].LineItems.FirstOrDefault(li => li.LineItemId == lineItem.LineItemId);
                MetaDataTab.SaveChanges(mainLineItem);
            }
        }

        /// <summary>
        /// No existing order or no target shipment: the first shipment, created on an empty form.
        /// Otherwise the shipment whose id equals ContainerId, or null when there is none.
        /// </summary>
        private IShipment GetTargetShipment()
        {
            var form = _currentOrderGroup.GetFirstForm();
            // A new order group, or a request without a target shipment id, falls back to the
            // first shipment.
            if (OrderGroupId <= 0 || ContainerId == 0)
            {
                //For new shipment need to create first IShipment 
                if (!form.Shipments.Any())
                {
                    form.Shipments.Add(_currentOrderGroup.CreateShipment());
                }
                return _currentOrderGroup.GetFirstShipment();
            }
            return form.Shipments.FirstOrDefault(s => s.ShipmentId == ContainerId);
        }

        /// <summary>
        /// Codes match exactly and with case. Gift lines are excluded, so added quantities are
        /// never merged into a promotion's gift line.
        /// </summary>
        static bool ExistNonGiftItem(ILineItem lineItem, string code)
        {
            return lineItem.Code == code && !lineItem.IsGift;
        }

        /// <summary>
        /// Creates and saves a default-named order form only when the group has none, so
        /// GetFirstForm returns a form afterwards. The order group is saved at this point, before
        /// any line item is added.
        /// </summary>
        private void PopulateOrderForm()
        {
            if (_currentOrderGroup != null && !_currentOrderGroup.Forms.Any())
            {
                var newForm = _currentOrderGroup.CreateOrderForm();
                newForm.Name = Mediachase.Commerce.Orders.OrderForm.DefaultName;
                _currentOrderGroup.Forms.Add(newForm);
                OrderRepository.Service.Save(_currentOrderGroup);
            }
        }

        /// <summary>
        /// The entry's own Disabled status always wins. Otherwise the warehouse inventory record
        /// decides from IsTracked, and the entry's status is kept when no record exists for that
        /// warehouse.
        /// </summary>
        InventoryTrackingStatus GetInventoryStatus(Entry entry, string warehouseCode)
        {
            InventoryTrackingStatus status = entry.InventoryStatus;
            
            if (status == InventoryTrackingStatus.Disabled)
            {
                return status;
            }

            InventoryRecord inventory = _inventoryService.Service.Get(entry.ID, warehouseCode);
            
            if (inventory != null)
            {
                status = inventory.IsTracked ? InventoryTrackingStatus.Enabled : InventoryTrackingStatus.Disabled;
            }
            return status;
        }

        /// <summary>
        /// Adds one line per SKU component of a bundle, scaling each component's relation quantity
        /// by the entered quantity. Example: a bundle of 2 of A and 1 of B added with quantity 3
        /// gives lines of 6 A and 3 B. Product children of the bundle are skipped.
        /// </summary>
        private void AddBundleLineItems(Entry[] bundleItems)
        {
            var quantity = decimal.Parse(QuantityValue.Text);

            var customerPricings = OrderHelper.GetCustomerPricings(_currentOrderGroup.CustomerId);

            var variationPriceFilter = new PriceFilter();
            variationPriceFilter.Currencies = new[] { _currentOrderGroup.Currency };
            variationPriceFilter.CustomerPricing = new[] { CustomerPricing.AllCustomers };
            variationPriceFilter.Quantity = 0;

            // Uses the same currency, but the customer's own pricings. Its quantity is set for
            // each component so that tiered prices apply.
            var bundleItemPriceFilter = new PriceFilter
                {
                    Currencies = variationPriceFilter.Currencies,
                    CustomerPricing = customerPricings,
                };

            foreach (var bundleItem in bundleItems)
            {
                if (EntryIsSku(bundleItem))
                {
                    PopulateOrderForm();

                    ILineItem lineItem = _currentOrderGroup.CreateLineItem(bundleItem.ID);
                    lineItem.DisplayName = bundleItem.Name;
                    lineItem.InventoryTrackingStatus = GetInventoryStatus(bundleItem, WarehouseList.SelectedValue);
                    var catalogKey = new CatalogKey(bundleItem.ID);

                    var price = _priceService.Service.GetPrices(_currentOrderGroup.MarketId, FrameworkContext.Current.CurrentDateTime, catalogKey, variationPriceFilter).SingleOrDefault();

                    bundleItemPriceFilter.Quantity = bundleItem.RelationInfo.Quantity * quantity;
                    // Of all prices that apply to this customer and quantity, the lowest unit
                    // amount is taken.
                    var bundleItemPrice = _priceService.Service.GetPrices(_currentOrderGroup.MarketId, FrameworkContext.Current.CurrentDateTime, catalogKey, bundleItemPriceFilter).OrderBy(p => p.UnitPrice.Amount).FirstOrDefault();

                    if (bundleItemPrice != null)
                    {
                        lineItem.PlacedPrice = bundleItemPrice.UnitPrice.Amount;
                    }
                    else
                    {
                        // Manual line item
                        lineItem.PlacedPrice = -1;
                    }

                    // Set after pricing, with the same product used for the price filter quantity.
                    lineItem.Quantity = bundleItem.RelationInfo.Quantity * quantity;

                    // Same shipment choice as for variations. When a target shipment is not found,
                    // the line item is created but never added.
                    IShipment shipment = GetTargetShipment();

                    if (shipment != null)
                    {
                        shipment.LineItems.Add(lineItem);
                        // The shipment's warehouse becomes the selected one, which is empty for
                        // the default fulfillment option, and each added component sets it again.
                        shipment.WarehouseCode = WarehouseList.SelectedValue;
                    }

                    // Order groups that are not serializable carts save metadata per line item. A
                    // serializable cart is saved once after the loop.
                    if (!(_currentOrderGroup is SerializableCart))
                    {
                        MetaDataTab.SaveChanges((Mediachase.Commerce.Orders.LineItem)lineItem);
                    }
                }
            }
            
            if (_currentOrderGroup is SerializableCart)
            {
                OrderRepository.Service.Save(_currentOrderGroup);
            }
        }

        /// <summary>
        /// Returns true when no lock is needed: a new order group, no command view, or the shopping
        /// cart view. Otherwise an order that is not yet in edit mode is switched into edit mode
        /// for the current contact, and an order already in edit mode is accepted only when the
        /// current contact is its editor.
        /// </summary>
        bool LockOrderGroup(IOrderGroup orderGroup)
        {
            if (orderGroup.OrderLink.OrderGroupId <= 0 || String.IsNullOrEmpty(CommandViewName) || String.Equals(CommandViewName, "ShoppingCart-ObjectView", StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }

            Guid currentId = PrincipalInfo.CurrentPrincipal.GetContactId();

            Guid? editId;
            if (!OrderHelper.IsPurchaseOrderInEditMode(OrderGroupId, out editId))
            {
                // The payment plan view switches a payment plan. Every other view switches the
                // order as a purchase order.
                if (CommandViewName.Equals("PaymentPlan-ObjectView"))
                    OrderHelper.SwitchPaymentPlanToEditMode(_currentOrderGroup as Mediachase.Commerce.Orders.PaymentPlan, currentId);
                else
                    OrderHelper.SwitchPurchaseOrderToEditMode(_currentOrderGroup as IPurchaseOrder, currentId);
                return true;
            }

            return (currentId == editId.Value);
        }

        /// <summary>
        /// Includes inventory and variation data, so InitializeInventory can read InventoryRecords
        /// and InventoryStatus.
        /// </summary>
        private Entry LoadVariationWithChildren(int variationEntryId)
        {
            var variationResponse = new CatalogEntryResponseGroup((CatalogEntryResponseGroup.ResponseGroup.CatalogEntry | CatalogEntryResponseGroup.ResponseGroup.Inventory | CatalogEntryResponseGroup.ResponseGroup.Variations));
            return LoadCatalogEntryWithChildren(variationEntryId, variationResponse);
        }

        /// <summary>
        /// Loads only the base entry data, which is enough for the code and name that
        /// AddVariationLineItem uses.
        /// </summary>
        private Entry LoadCatalogEntry(int catalogEntryId)
        {
            var catalogService = ServiceLocator.Current.GetInstance<CatalogService>();
            var responseGroup = new CatalogEntryResponseGroup(CatalogEntryResponseGroup.ResponseGroup.CatalogEntry);
            return catalogService.GetCatalogEntry(catalogEntryId, responseGroup);
        }

        /// <summary>
        /// Includes associations so that Entries.Entry holds the child entries.
        /// </summary>
        private Entry LoadCatalogEntryWithChildren(int catalogEntryId)
        {
            var context = Mediachase.Commerce.Catalog.CatalogContext.Current;

            var responseGroup = new CatalogEntryResponseGroup((CatalogEntryResponseGroup.ResponseGroup.CatalogEntry | CatalogEntryResponseGroup.ResponseGroup.CatalogEntryAssociations));
            return LoadCatalogEntryWithChildren(catalogEntryId, responseGroup);
        }

        private Entry LoadCatalogEntryWithChildren(int catalogEntryId, CatalogEntryResponseGroup responseGroup)
        {
            var catalogService = ServiceLocator.Current.GetInstance<CatalogService>();
            return catalogService.GetCatalogEntry(catalogEntryId, responseGroup);
        }

        /// <summary>
        /// Resets the form, then fills it according to the entry type. Pricing, warehouse and
        /// inventory run in that order, because InitializeInventory reads the warehouse selected by
        /// InitializeWarehouse. QuantityValue starts at 1.
        /// </summary>
        private void InitializeForm(Entry entry)
        {
            VariationList.Items.Clear();
            SuggestedPriceList.Items.Clear();
            UnitPrice.Text = string.Empty;
            DisplayPriceLabel.Text = string.Empty;
            QuantityValue.Text = "1";
            WarehouseList.Items.Clear();

            if (EntryIsVariation(entry))
            {
                // Variations and packages are their own line item, so a hidden list item holds
                // their id. SelectedValue is then non-empty, and the pricing and save paths treat
                // the entry itself as the one to add.
                VariationList.Items.Add(new ListItem(string.Empty, EncodeVariationListItem(entry)));
                InitializePricing(entry);
                InitializeWarehouse(entry);
                InitializeInventory(entry);
            }

            else if (EntryIsPackage(entry))
            {
                VariationList.Items.Add(new ListItem(string.Empty, EncodeVariationListItem(entry)));
                InitializePackageGrid(entry);
                InitializePricing(entry);
                InitializeWarehouse(entry);
                InitializeInventory(entry);
            }

            else if (EntryIsProduct(entry))
            {
                // A DropDownList with items reports its first item as selected, so the lowest-ID
                // variation is loaded below.
                InitializeVariationList(entry);
                // No variation is loaded when the product has no variation children, since the
                // selected value is then empty.
                var variation = string.IsNullOrEmpty(VariationList.SelectedValue) ? null : LoadVariationWithChildren(DecodeVariationListItem(VariationList.SelectedValue));

                if (variation != null)
                {
                    InitializePricing(variation);
                    InitializeWarehouse(variation);
                    InitializeInventory(variation);
                }
            }

            else if (EntryIsBundle(entry))
            {
                // Bundles get only the component grid and no pricing or warehouse setup, since
                // each component is priced on save.
                InitializeBundleGrid(entry);
            }

            this.IsBundle = EntryIsBundle(entry);

            // Runs after the Initialize steps, so the visibility set here replaces any
            // InventoryRow visibility that InitializeInventory set during initialization.
            SetControlVisibilityStates(entry);
        }
        
        /// <summary>
        /// Rebuilds the warehouse choices. A default fulfillment option with an empty value is
        /// added when any warehouse is a fulfillment center, followed by each active pickup or
        /// delivery warehouse that has an inventory record for the entry and either has no tracking
        /// or has stock available.
        /// </summary>
        private void InitializeWarehouse(Entry entry)
        {
            WarehouseList.Items.Clear();
            var warehouses = _warehouseRepository.Service.List();
            if (warehouses.Any(w => w.IsFulfillmentCenter))
            {
                WarehouseList.Items.Add(new ListItem(OrderStrings.Warehouse_Default_Fulfillment, ""));
            }

            var utcNow = FrameworkContext.Current.CurrentDateTime;
            foreach (var warehouse in warehouses.Where(IsValidFulfillmentOption))
            {
                var inventory = _inventoryService.Service.Get(entry.ID, warehouse.Code);
                if (inventory != null)
                {
                    // Backorder stock counts only while backorders are allowed, and preorder stock
                    // counts only before the entry's start date. Example: purchase 0 with 5
                    // allowed on backorder makes 5 available, so the warehouse is listed.
                    var availableQuantity = inventory.PurchaseAvailableQuantity + (inventory.CanBackorder(utcNow) ? inventory.BackorderAvailableQuantity : 0);
                    var preorderQuantity = (inventory.CanPreorder(utcNow) && utcNow < entry.StartDate) ? inventory.PreorderAvailableQuantity : 0;
                    if (!inventory.IsTracked || availableQuantity > 0 || preorderQuantity > 0)
                    {
                        WarehouseList.Items.Add(new ListItem(string.Format(OrderStrings.Warehouse_Pickup_Fulfillment, warehouse.Name), warehouse.Code));
                    }
                }

            }

        }

        /// <summary>
        /// A warehouse is offered only when it is active and supports pickup or delivery.
        /// </summary>
        private bool IsValidFulfillmentOption(IWarehouse warehouse)
        {
            return warehouse.IsActive && (warehouse.IsPickupLocation || warehouse.IsDeliveryLocation);
        }

        /// <summary>
        /// The variation picker is shown only for products and the package grid only for packages.
        /// Bundles hide every price, inventory, discount and total row.
        /// </summary>
        private void SetControlVisibilityStates(Entry entry)
        {
            var isVariation = EntryIsVariation(entry);
            var isProduct = EntryIsProduct(entry);
            var isPackage = EntryIsPackage(entry);
            var isBundle = EntryIsBundle(entry);

            VariationRow.Visible = isProduct;
            PackageItemsRow.Visible = isPackage;
            BundleItemsRow.Visible = isBundle;
            SuggestedPriceRow.Visible = !isBundle;
            DisplayPriceRow.Visible = !isBundle;
            UnitPriceRow.Visible = !isBundle;
            InventoryRow.Visible = !isBundle;
            DiscountRow.Visible = !isBundle;
            DiscountTotalRow.Visible = !isBundle;
            TotalRow.Visible = !isBundle;
        }

        /// <summary>
        /// Runs in PreRender, after every handler, so these states are the final ones. Price and
        /// discount inputs need a selected variation or SKU, and a bundle still allows the quantity
        /// to be set.
        /// </summary>
        private void SetControlEnabledStates()
        {
            var isVariationSelected = !string.IsNullOrEmpty(VariationList.SelectedValue);
            var isCustomUnitPriceEnabled = IsCustomUnitPriceEnabled();
            // Discount inputs also need the order discount permission, and the unit price needs
            // the change-price permission.
            var isDiscountEnabled = PrincipalInfo.Current.IsPermitted(permission => permission.Order.Discount);

            SuggestedPriceList.Enabled = isVariationSelected;
            UnitPrice.Enabled = isVariationSelected && isCustomUnitPriceEnabled;
            QuantityValue.Enabled = isVariationSelected || IsBundle;
            DiscountAmount.Enabled = isVariationSelected && isDiscountEnabled;
            DiscountAmountType.Enabled = isVariationSelected && isDiscountEnabled;
            DiscountDescr.Enabled = isVariationSelected && isDiscountEnabled;
        }

        private void InitializeVariationList(Entry entry)
        {
            VariationList.Items.Clear();

            // Children may be absent when the entry was loaded without associations, in which case
            // the entry is loaded again with them.
            var children = entry.Entries.Entry;
            if (children == null)
            {
                var entryWithChildren = LoadCatalogEntryWithChildren(CatalogEntryId);
                children = entryWithChildren.Entries.Entry;
            }

            // Only variation children are offered, ordered by ID. The item text is the name, and
            // the value is the numeric catalog entry id.
            var items = children.Where(e => EntryIsVariation(e))
                                .OrderBy(v => v.ID)
                                .Select(variation => new ListItem(variation.Name, EncodeVariationListItem(variation)))
                                .ToArray();

            VariationList.Items.AddRange(items);
        }

        private void InitializePackageGrid(Entry package)
        {
            var children = package.Entries.Entry;
            if (children == null)
            {
                var entryWithChildren = LoadCatalogEntryWithChildren(CatalogEntryId);
                children = entryWithChildren.Entries.Entry;
            }

            // Only variation children are listed. The grid is for display and does not affect how
            // the package is added.
            var variations = children.Where(e => EntryIsVariation(e)).OrderBy(v => v.ID);

            PackageItemsGrid.DataSource = SerializePackageVariationList(variations);
            PackageItemsGrid.DataBind();
        }

        private void InitializeBundleGrid(Entry bundle)
        {

            var children = bundle.Entries.Entry;
            if (children == null)
            {
                // The reload includes inventory and variations so the grid can show stock for each
                // component.
                var responseGroup = new CatalogEntryResponseGroup((CatalogEntryResponseGroup.ResponseGroup.CatalogEntry | CatalogEntryResponseGroup.ResponseGroup.CatalogEntryAssociations | CatalogEntryResponseGroup.ResponseGroup.Inventory | CatalogEntryResponseGroup.ResponseGroup.Variations));
                var entryWithChildren = LoadCatalogEntryWithChildren(CatalogEntryId, responseGroup);
                children = entryWithChildren.Entries.Entry;
            }

            // Both variations and packages count as bundle components, which matches the
            // EntryIsSku filter used in AddBundleLineItems.
            var variations = children.Where(EntryIsSku).OrderBy(v => v.ID).ToList();

            BundleItemsGrid.DataSource = SerializeBundleVariationList(variations);
            BundleItemsGrid.DataBind();
        }

        /// <summary>
        /// Fills the suggested prices with all prices of the entry in the order's currency,
        /// customer-relevant ones first. It shows the market default price, then copies the first
        /// suggestion into UnitPrice.
        /// </summary>
        private void InitializePricing(Entry variation)
        {
            var priceService = ServiceLocator.Current.GetInstance<IPriceService>();

            var catalogKey = new CatalogKey(variation.ID);

            var marketId = _currentOrderGroup.MarketId;
            var currency = _currentOrderGroup.Currency;
            var userName = GetCustomerUserName();
            var priceGroup = GetCustomerPriceGroup();
            IComparer<IPriceValue> priceValueSorter = new PriceValueSorter(marketId, userName, priceGroup);

            var prices = priceService.GetCatalogEntryPrices(catalogKey)
                                     .Where(p => p.UnitPrice.Currency.Equals(currency))
                                     .OrderBy(p => p, priceValueSorter)
                                     .ToList();

            SuggestedPriceList.Items.Clear();
            SuggestedPriceList.Items.AddRange(CreateSuggestedPriceListItems(prices));

            // When no default price exists, the unit price is marked manual, so a price typed by a
            // permitted user is taken on save.
            var listUnitPrice = priceService.GetDefaultPrice(marketId, FrameworkContext.Current.CurrentDateTime, catalogKey, currency);
            if (listUnitPrice != null)
            {
                DisplayPriceLabel.Text = listUnitPrice.UnitPrice.ToString();
            }
            else
            {
                DisplayPriceLabel.Text = string.Empty;
                SetUnitPriceStatusValueToManual();
            }

            if (SuggestedPriceList.Items.Count > 0)
            {
                // Selecting the first suggestion applies its amount and, without the change-price
                // permission, its minimum quantity. Example: a first suggestion with minimum
                // quantity 10 makes any quantity below 10 fail validation.
                SuggestedPriceList.SelectedIndex = 0;
                Money unitPrice;
                decimal minQuantity;
                DecodeSuggestedPriceListItemValue(SuggestedPriceList.SelectedValue, out unitPrice, out minQuantity);
                UnitPrice.Text = unitPrice.Amount.ToString("F2");
                if (!IsCustomUnitPriceEnabled())
                {
                    QuantityRangeValidator.MinimumValue = minQuantity.ToString(CultureInfo.InvariantCulture);
                }
            }
            else
            {
                UnitPrice.Text = string.Empty;
            }
        }

        /// <summary>
        /// Shows stock only for tracked entries that have inventory records. With an existing
        /// selected warehouse, only its record is shown; otherwise stock is summed over active
        /// warehouses, which also covers the default fulfillment option with its empty value.
        /// </summary>
        private void InitializeInventory(Entry variation)
        {
            if (variation != null && variation.InventoryRecords != null && variation.InventoryStatus == Mediachase.Commerce.Inventory.InventoryTrackingStatus.Enabled)
            {
                var warehouseCode = WarehouseList.SelectedValue;

                if (!string.IsNullOrEmpty(warehouseCode) && _warehouseRepository.Service.Get(warehouseCode) != null)
                {
                    var inventory = _inventoryService.Service.Get(variation.ID, warehouseCode);
                    if (inventory != null)
                    {
                        // In stock is purchase-available plus additional quantity, and reserved is
                        // the additional quantity alone. Example: purchase 5 and additional 2 show
                        // 7 in stock and 2 reserved.
                        InStockLabel.Text = (inventory.PurchaseAvailableQuantity + inventory.AdditionalQuantity).ToString("F0");
                        ReservedLabel.Text = inventory.AdditionalQuantity.ToString("F0");

                        return;
                    }
                }

                InventoryRow.Visible = true;
                var sumOfInventories = SumInventories(variation.InventoryRecords);
                InStockLabel.Text = (sumOfInventories.PurchaseAvailableQuantity + sumOfInventories.AdditionalQuantity).ToString("F0");
                ReservedLabel.Text = sumOfInventories.AdditionalQuantity.ToString("F0");
            }
            else
            {
                // Untracked entries hide the row and show the not-checked text in both labels.
                InventoryRow.Visible = false;
                InStockLabel.Text = OrderStrings.Inventory_Not_Check;
                ReservedLabel.Text = OrderStrings.Inventory_Not_Check;
            }
        }

        /// <summary>
        /// Builds a combined, tracked record that starts at zero with the current UTC availability
        /// times. Records whose warehouse is inactive are skipped, and the requested quantities
        /// stay 0. Example: warehouse A (active, purchase 4) and warehouse B (inactive, purchase
        /// 10) sum to a purchase quantity of 4.
        /// </summary>
        public static InventoryRecord SumInventories(IEnumerable<InventoryRecord> inventories)
        {
            var sum = new InventoryRecord
            {
                IsTracked = true,
                PurchaseAvailableQuantity = 0,
                PreorderAvailableQuantity = 0,
                BackorderAvailableQuantity = 0,
                PurchaseRequestedQuantity = 0,
                PreorderRequestedQuantity = 0,
                BackorderRequestedQuantity = 0,
                PurchaseAvailableUtc = DateTime.UtcNow,
                PreorderAvailableUtc = DateTime.UtcNow,
                BackorderAvailableUtc = DateTime.UtcNow,
                AdditionalQuantity = 0,
                ReorderMinQuantity = 0
            };

            var warehouseRepository = ServiceLocator.Current.GetInstance<IWarehouseRepository>();
            foreach (var inventory in inventories)
            {
                if (!warehouseRepository.Get(inventory.WarehouseCode).IsActive)
                    continue;

                sum.BackorderAvailableQuantity += inventory.BackorderAvailableQuantity;
                sum.PurchaseAvailableQuantity += inventory.PurchaseAvailableQuantity;
                sum.PreorderAvailableQuantity += inventory.PreorderAvailableQuantity;
                sum.ReorderMinQuantity += inventory.ReorderMinQuantity;
                sum.AdditionalQuantity += inventory.AdditionalQuantity;
            }

            return sum;
        }

        /// <summary>
        /// Runs the pricing, warehouse and inventory steps again for the newly selected variation,
        /// in the same order as InitializeForm.
        /// </summary>
        private void ChangeSelectedVariation()
        {
            // if the variation list selected value is null or empty this means no variation has been selected and this may be a package or a bundle.
            Entry variation;
            if (string.IsNullOrEmpty(VariationList.SelectedValue))
            {
                variation = null;
            }
            else
            {
                var variationId = DecodeVariationListItem(VariationList.SelectedValue);
                variation = LoadVariationWithChildren(variationId);
            }

            InitializePricing(variation);
            InitializeWarehouse(variation);
            InitializeInventory(variation);
        }
        #endregion

        #region UC Event Handlers
        protected void VariationList_SelectedIndexChanged(Object sender, EventArgs e)
        {
            ChangeSelectedVariation();
        }

        /// <summary>
        /// A warehouse change affects only the stock display, so only inventory is refreshed. The
        /// variation is reloaded for its inventory records.
        /// </summary>
        protected void WarehouseList_SelectedIndexChanged(Object sender, EventArgs e)
        {
            // if the variation list selected value is null or empty this means no variation has been selected and this may be a package or a bundle.
            Entry variation;
            if (string.IsNullOrEmpty(VariationList.SelectedValue))
            {
                variation = null;
            }
            else
            {
                var catalogContext = CatalogContext.Current;
                var variationId = DecodeVariationListItem(VariationList.SelectedValue);
                variation = LoadVariationWithChildren(variationId);
            }

            InitializeInventory(variation);
        }

        /// <summary>
        /// Applies the chosen suggestion's amount and, without the change-price permission, its
        /// minimum quantity. UnitPrice is not marked manual here, so on save AddVariationLineItem
        /// still uses the price from OrderHelper.GetLineItemPrice unless the field was edited.
        /// </summary>
        protected void SuggestedPriceList_SelectedIndexChanged(Object sender, EventArgs e)
        {
            decimal minQuantity;
            Money unitPrice;
            DecodeSuggestedPriceListItemValue(SuggestedPriceList.SelectedValue, out unitPrice, out minQuantity);
            UnitPrice.Text = unitPrice.Amount.ToString("F2");
            if (!IsCustomUnitPriceEnabled())
            {
                QuantityRangeValidator.MinimumValue = minQuantity.ToString(CultureInfo.InvariantCulture);
            }

            RefreshTotals();
        }

        /// <summary>
        /// A percentage must be from 0 to 100. A fixed amount is per unit, since it is multiplied
        /// by quantity later, so it must be from 0 to the unit price. Unparsable input fails
        /// validation, and the error message is set to match the branch taken.
        /// </summary>
        protected void DiscountAmountValidator_Validate(object source, ServerValidateEventArgs args)
        {
            args.IsValid = true;
            try
            {
                var discountAmount = Convert.ToDecimal(args.Value);

                if (Convert.ToInt32(DiscountAmountType.SelectedItem.Value) == (int)DiscountType.Percentage)
                {
                    args.IsValid = discountAmount >= 0 && discountAmount <= 100;
                    DiscountAmountValidator.ErrorMessage = "* Percentage Based discount amount must be between 0 and 100";
                }
                else
                {
                    var price = decimal.Parse(UnitPrice.Text);
                    var quantity = decimal.Parse(QuantityValue.Text);
                    args.IsValid = discountAmount >= 0 && discountAmount <= price;
                    DiscountAmountValidator.ErrorMessage = "* Value Based discount amount must cannot be less than 0 or greater than the price.";
                }
            }
            catch (FormatException)
            {
                args.IsValid = false;
            }
        }

        /// <summary>
        /// Applies only when a specific shipment is being edited. The selected warehouse code must
        /// match that shipment's warehouse code, ignoring case, in every form. Example: a shipment
        /// with "WH1" and a selection of "wh1" passes.
        /// </summary>
        protected void WarehouseList_Validate(object source, ServerValidateEventArgs args)
        {
            var warehouseCode = args.Value;
            if (ContainerId == 0) { return; }
            foreach (IOrderForm form in _currentOrderGroup.Forms)
            {
                if (!string.Equals(form.Shipments.FirstOrDefault(x=>x.ShipmentId==ContainerId).WarehouseCode, warehouseCode, StringComparison.OrdinalIgnoreCase))
                {
                    args.IsValid = false;
                    break;
                }
            }
        }

        #endregion

        #region Private

        /// <summary>
        /// Binds the line item metadata form to one blank LineItem per enabled language. The values
        /// entered there are later written to the real line item by SaveExtendedProperties or
        /// SaveChanges.
        /// </summary>
        private void BindMetaForm()
        {
            MetaDataTab.MetaClassId = OrderContext.Current.LineItemMetaClass.Id;
            MetaDataTab.Languages = ServiceLocator.Current.GetInstance<ILanguageBranchRepository>().ListEnabled().Select(b => b.Culture.Name).ToArray();

            var metaObjectDictionary = new Dictionary<string, MetaObject>();
            foreach (string culture in MetaDataTab.Languages)
            {
                metaObjectDictionary.Add(culture, new Mediachase.Commerce.Orders.LineItem());
            }

            IDictionary controlContext = new ListDictionary();
            controlContext.Add("MetaObjectsContext", metaObjectDictionary);
            MetaDataTab.MDContext = OrderContext.MetaDataContext;
            MetaDataTab.LoadContext(controlContext);
            MetaDataTab.DataBind();
        }

        /// <summary>
        /// Computes the discount and total shown to the user, using the same formulas as
        /// AddVariationLineItem. If any of the three inputs fails to parse, both labels are
        /// cleared.
        /// </summary>
        private void RefreshTotals()
        {
            decimal unitPrice;
            decimal discount;
            decimal quantity;

            if (decimal.TryParse(UnitPrice.Text, out unitPrice) 
                 && decimal.TryParse(DiscountAmount.Text, out discount)
                 && decimal.TryParse(QuantityValue.Text, out quantity))
            {
                decimal totalDiscount;
                if (Convert.ToInt32(DiscountAmountType.SelectedItem.Value) == (int)DiscountType.Percentage)
                {
                    // Example: unit price 20, quantity 3 and 10% give a discount of 6 and a total
                    // of 54.
                    totalDiscount = discount * 0.01m * unitPrice * quantity;
                }
                else
                {
                    totalDiscount = discount * quantity;
                }

                var total = (unitPrice * quantity) - totalDiscount;

                // A fixed discount larger than the line total is shown as a total of 0. Example:
                // 25 off per unit at unit price 20 and quantity 3 gives a discount of 75 and a
                // total of −15, which is shown as 0.
                if (total < decimal.Zero)
                {
                    total = decimal.Zero;
                }

                var currency = new Currency(_currentOrderGroup.Currency);
                
                DiscountTotalLabel.Text = new Money(totalDiscount, currency).ToString();
                TotalLabel.Text = new Money(total, currency).ToString();
            }
            else
            {
                DiscountTotalLabel.Text = string.Empty;
                TotalLabel.Text = string.Empty;
            }
        }

        private bool IsCustomUnitPriceEnabled()
        {
            return PrincipalInfo.Current.IsPermitted(x => x.Order.ChangePrice);
        }

        /// <summary>
        /// Returns null when no user is linked to the order's customer contact. PriceValueSorter
        /// then matches no user-name price that has a non-null code.
        /// </summary>
        private string GetCustomerUserName()
        {
            var currentUser = CustomerContext.Current.GetUserForContactId(new PrimaryKeyId(_currentOrderGroup.CustomerId));
            return currentUser == null ? null : currentUser.UserName;
        }

        /// <summary>
        /// Returns the contact's effective customer group, or null when the contact is not found.
        /// </summary>
        private string GetCustomerPriceGroup()
        {
            var customer = CustomerContext.Current.GetContactById(_currentOrderGroup.CustomerId);
            return customer == null ? null : customer.EffectiveCustomerGroup;
        }

        /// <summary>
        /// A catalog entry can be added from this control only when it is one of the four types
        /// checked here.
        /// </summary>
        internal static bool EntryIsSupported(Entry entry)
        {
            return (EntryIsVariation(entry)
                || EntryIsProduct(entry)
                || EntryIsPackage(entry)
                || EntryIsBundle(entry));
        }

        /// <summary>
        /// Variations and packages are the entries that become line items. Products and bundles are
        /// only containers.
        /// </summary>
        static bool EntryIsSku(Entry entry)
        {
            return (EntryIsVariation(entry) || EntryIsPackage(entry));
        }

        /// <summary>
        /// Entry types are compared without case.
        /// </summary>
        private static bool EntryIsVariation(Entry entry)
        {
            return string.Equals(entry.EntryType, "Variation", StringComparison.OrdinalIgnoreCase);
        }

        private static bool EntryIsProduct(Entry entry)
        {
            return string.Equals(entry.EntryType, "Product", StringComparison.OrdinalIgnoreCase);
        }

        private static bool EntryIsPackage(Entry entry)
        {
            return string.Equals(entry.EntryType, "Package", StringComparison.OrdinalIgnoreCase);
        }

        private void SetUnitPriceStatusValueToManual()
        {
            UnitPriceStatus.Value = UnitPriceManualStatus;
        }

        private static bool EntryIsBundle(Entry entry)
        {
            return string.Equals(entry.EntryType, "Bundle", StringComparison.OrdinalIgnoreCase);
        }

        private string EncodeVariationListItem(Entry variation)
        {
            return variation.CatalogEntryId.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Parses with the current culture. The values come from EncodeVariationListItem as plain
        /// integer strings.
        /// </summary>
        private int DecodeVariationListItem(string value)
        {
            return int.Parse(value);
        }

        /// <summary>
        /// Builds one list item per sorted price, with a text of the form "market, price type[
        /// (code)][, min+]: unit price". Every price's market and price type are expected to be
        /// present in the two lookup dictionaries.
        /// </summary>
        private ListItem[] CreateSuggestedPriceListItems(List<IPriceValue> prices)
        {
            var priceTypeDescriptions = PriceTypeConfiguration.Instance.PriceTypeDefinitions
                                                        .ToDictionary(kvp => kvp.Key, kvp => kvp.Value.Description);

            var marketRepository = ServiceLocator.Current.GetInstance<Mediachase.Commerce.Markets.IMarketService>();
            var marketNames = marketRepository.GetAllMarkets()
                                              .ToDictionary(m => m.MarketId, m => m.MarketName);

            string minQuantityFormat;
            // Whole-number minimum quantities are shown without decimals. Otherwise the digit
            // count starts at 2 and grows, up to 6, until every quantity fits. Example: for 1.5
            // and 2.125, scaling by 100 leaves 212.5 fractional, so the format becomes F3, and
            // scaling by 1000 gives 2125, which is whole.
            if (prices.All(p => p.MinQuantity == decimal.Truncate(p.MinQuantity)))
            {
                minQuantityFormat = "F0";
            }
            else
            {
                // Find longest significant fractional part
                var digits = 2;
                var multiplier = 100m;
                while (digits < 6 && prices.Any(p => (multiplier * p.MinQuantity) != decimal.Truncate(multiplier * p.MinQuantity)))
                {
                    digits += 1;
                    multiplier *= 10m;
                }
                minQuantityFormat = string.Format(CultureInfo.InvariantCulture, "F{0}", digits);
            }

            var items = new ListItem[prices.Count];
            for(var i = 0; i != prices.Count; ++i)
            {
                var price = prices[i];
                var descriptionBuilder = new StringBuilder();
                descriptionBuilder.Append(marketNames[price.MarketId]).Append(", ")
                                  .Append(priceTypeDescriptions[price.CustomerPricing.PriceTypeId]);
                if (price.CustomerPricing.PriceTypeId != CustomerPricing.PriceType.AllCustomers)
                {
                    descriptionBuilder.Append(" (").Append(price.CustomerPricing.PriceCode).Append(")");
                }
                // The minimum quantity suffix is shown only for a positive minimum.
                if (price.MinQuantity > 0)
                {
                    descriptionBuilder.Append(", ").Append(price.MinQuantity.ToString(minQuantityFormat)).Append("+");
                }
                descriptionBuilder.Append(": ").Append(price.UnitPrice.ToString());

                items[i] = new ListItem(descriptionBuilder.ToString(), EncodeSuggestedPriceListItem(price, i));
            }

            return items;
        }

        /// <summary>
        /// The value is "index|minQuantity|amount|currency" in invariant culture, for example
        /// "1|10|9.00|USD". The leading index keeps the values unique, so identical prices remain
        /// separate items.
        /// </summary>
        private string EncodeSuggestedPriceListItem(IPriceValue price, int listIndex)
        {
            return string.Format(CultureInfo.InvariantCulture, "{0}|{1}|{2}|{3}",
                listIndex, price.MinQuantity, price.UnitPrice.Amount, price.UnitPrice.Currency);
        }

        /// <summary>
        /// The index part is ignored. Any parts after the third are joined back with '|', so a
        /// currency text containing the separator is restored whole.
        /// </summary>
        private void DecodeSuggestedPriceListItemValue(string value, out Money unitPrice, out decimal minQuantity)
        {
            var parts = value.Split('|');
            minQuantity = decimal.Parse(parts[1], CultureInfo.InvariantCulture);
            var unitPriceAmount = decimal.Parse(parts[2], CultureInfo.InvariantCulture);
            if (parts.Length == 4)
            {
                unitPrice = new Money(unitPriceAmount, new Currency(parts[3]));
            }
            else
            {
                unitPrice = new Money(unitPriceAmount, new Currency(string.Join("|", parts.Skip(3))));
            }
        }

        /// <summary>
        /// Builds the package grid rows. Every column is a string, and quantities are formatted
        /// with two decimals.
        /// </summary>
        private DataTable SerializePackageVariationList(IEnumerable<Entry> variations)
        {
            var variationTable = new DataTable();
            variationTable.Columns.Add(new DataColumn("CatalogEntryId", typeof(string)));
            variationTable.Columns.Add(new DataColumn("DisplayName", typeof(string)));
            variationTable.Columns.Add(new DataColumn("ID", typeof(string)));
            variationTable.Columns.Add(new DataColumn("Quantity", typeof(string)));

            foreach (var variation in variations)
            {
                variationTable.Rows.Add(variation.CatalogEntryId.ToString(CultureInfo.InvariantCulture), variation.Name, variation.ID, variation.RelationInfo.Quantity.ToString("F2"));
            }

            return variationTable;
        }

        /// <summary>
        /// Fetches the all-customer prices in the order's currency for every component in one call,
        /// keyed by catalog key, and leaves ListPrice empty for components without one.
        /// </summary>
        private DataTable SerializeBundleVariationList(IEnumerable<Entry> variations)
        {
            var priceService = ServiceLocator.Current.GetInstance<IPriceService>();

            var variationPriceFilter = new PriceFilter();
            variationPriceFilter.Currencies = new[] { _currentOrderGroup.Currency };
            variationPriceFilter.CustomerPricing = new[] { CustomerPricing.AllCustomers };
            variationPriceFilter.Quantity = 0;

            var prices = priceService.GetPrices(_currentOrderGroup.MarketId, FrameworkContext.Current.CurrentDateTime, (variations.Select(e => new CatalogKey(e.ID))), variationPriceFilter)
                                        .ToDictionary(p => p.CatalogKey);

            var variationTable = new DataTable();
            variationTable.Columns.Add(new DataColumn("CatalogEntryId", typeof(string)));
            variationTable.Columns.Add(new DataColumn("DisplayName", typeof(string)));
            variationTable.Columns.Add(new DataColumn("ID", typeof(string)));
            variationTable.Columns.Add(new DataColumn("Quantity", typeof(string)));
            variationTable.Columns.Add(new DataColumn("ListPrice", typeof(string)));
            variationTable.Columns.Add(new DataColumn("InStock", typeof(string)));
            variationTable.Columns.Add(new DataColumn("Reserved", typeof(string)));
            foreach (var variation in variations.ToList())
            {
                IPriceValue price;
                prices.TryGetValue(new CatalogKey(variation.ID), out price);
                var row = variationTable.NewRow();
                row["CatalogEntryId"] = variation.CatalogEntryId;
                row["DisplayName"] = variation.Name;
                row["ID"] = variation.ID;
                row["Quantity"] = variation.RelationInfo.Quantity;
                // Stock is shown only for tracked components and sums every inventory record,
                // using the same in-stock and reserved formulas as InitializeInventory.
                if (variation.InventoryRecords != null && variation.InventoryStatus == InventoryTrackingStatus.Enabled)
                {
                    row["InStock"] = variation.InventoryRecords.Sum(i => i.PurchaseAvailableQuantity + i.AdditionalQuantity).ToString("F0");
                    row["Reserved"] = variation.InventoryRecords.Sum(i => i.AdditionalQuantity).ToString("F0");
                }
                else
                {
                    row["InStock"] = string.Empty;
                    row["Reserved"] = string.Empty;
                }

                if (price != null)
                {
                    row["ListPrice"] = price.UnitPrice;
                }
                else
                {
                    row["ListPrice"] = string.Empty;
                }

                variationTable.Rows.Add(row);
            }

            return variationTable;
        }

        #endregion
    }
}
