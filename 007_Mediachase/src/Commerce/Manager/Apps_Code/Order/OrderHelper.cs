/*
 * Static helpers that the order management pages use to load, lock, validate and edit carts,
 * purchase orders and payment plans. Order groups are looked up first in the edit session, then in
 * the per-request HttpContext.Items cache, then in OrderContext, and each hit is cached back in
 * the request. Editing an order group follows a fixed sequence: lock and put in the session, edit,
 * then unlock and clear the session, request and cache entries. Address helpers build drop-down
 * items whose values start with "OA" for order-group addresses or "CA" for customer addresses.
 * Other helpers add warehouse pickup addresses to an order, encode back-end manual discounts as
 * promotions, look up prices and report line-item validation results as messages.
 */
using EPiServer.Commerce.Order;
using Mediachase.Commerce.Catalog;
using Mediachase.Commerce.Catalog.Managers;
using Mediachase.Commerce.Catalog.Objects;
using Mediachase.Commerce.Customers;
using Mediachase.Commerce.Extensions;
using Mediachase.Commerce.Inventory;
using Resources;
using Mediachase.Commerce.Orders;
using Mediachase.Commerce.Orders.Managers;
using Mediachase.Commerce.Orders.Search;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.UI.WebControls;

namespace Mediachase.Commerce.Manager.Apps_Code.Order
{
	/// <summary>
	/// Holds no instance state; every member is static, and the injected services are shared by all
	/// callers in the process.
	/// </summary>
	public class OrderHelper
	{
        /// <summary>
        /// Placeholder text used by CreateBackEndDiscountName when the user has not typed a
        /// discount description.
        /// </summary>
        public const string DefaultDiscountDescription="enter description"; 
		
        /// <summary>
        /// Marks a discount name as created in the back end; RemoveDiscountPrefix strips exactly
        /// this one character before the name is stored on a promotion.
        /// </summary>
        public const string BackEndDiscountPrefix="@";
        /// <summary>
        /// Suffixes appended to back-end discount names to record whether the amount is a
        /// percentage or a fixed value; GetDiscountsDescription and
        /// GetBackEndDiscountDescriptionPlain remove them again for display.
        /// </summary>
        public const string PercentageBasedSuffix=":PercentageBased";
        public const string ValueBasedSuffix=":ValueBased";
        
		/// <summary>
		/// List-item values for order-group addresses are this prefix plus OrderGroupAddressId,
		/// e.g. "OA12"; CreateShippingAddressByBaseAddressId and GetAddressWarehouseMap use the
		/// same format.
		/// </summary>
		public static readonly string _OrderAddressValuePrefix = "OA";
		/// <summary>
		/// List-item values for customer addresses are this prefix plus the customer AddressId, so
		/// the two address sources can be told apart when a selection is posted back.
		/// </summary>
		public static readonly string _CustomerAddressValuePrefix = "CA";
		/// <summary>
		/// Upper bound on address name length, enforced by both GetSafeAddressName overloads.
		/// </summary>
		public static readonly int _MaxAddressLength = 64;
		
		public const string UnsavedReturnForm = "#UnsavedReturnForm#";
        public const string PurchaseOrderObjectView= "PurchaseOrder-ObjectView";
        public const string PaymentPlanObjectView = "PaymentPlan-ObjectView";
        public const string ShoppingCartObjectView = "ShoppingCart-ObjectView";

        internal const string _SelectedMarketSessionKey = "SelectedMarketSessionKey";
        internal const string _SelectedCurrencySessionKey = "SelectedCurrencySessionKey";

        /// <summary>
        /// Injected&lt;T&gt; resolves the service from the service locator when .Service is read,
        /// so these fields need no setup before the static methods are called.
        /// </summary>
        private static EPiServer.ServiceLocation.Injected<Mediachase.Commerce.InventoryService.IInventoryService> InventoryService;
        private static EPiServer.ServiceLocation.Injected<Mediachase.Commerce.Core.Features.IFeatureSwitch> FeatureSwitch;
        private static EPiServer.ServiceLocation.Injected<ILineItemValidator> _lineItemValidator;
        private static EPiServer.ServiceLocation.Injected<IInventoryProcessor> _inventoryProcessor;
        private static EPiServer.ServiceLocation.Injected<EPiServer.Commerce.Marketing.IPromotionEngine> _promotionEngine;
        private static EPiServer.ServiceLocation.Injected<Mediachase.Commerce.Pricing.IPriceService> _priceService;
        private static EPiServer.ServiceLocation.Injected<EPiServer.Framework.Cache.ISynchronizedObjectInstanceCache> _cache;

		
		/// <summary>
		/// Reports whether the order group is locked, and by whom through editByCustomer; the lock
		/// itself is kept by OrderGroupLockManager.
		/// </summary>
		public static bool IsPurchaseOrderInEditMode(int purchaseOrderId, out Guid? editByCustomer)
		{
			return OrderGroupLockManager.IsOrderGroupLocked(purchaseOrderId, out editByCustomer);
		}
        
		public static bool IsPaymentPlanInEditMode(int paymentPlanId, out Guid? editByUser)
		{
			return OrderGroupLockManager.IsOrderGroupLocked(paymentPlanId, out editByUser);
		}
     
		/// <summary>
		/// Starts editing: the lock is taken before the object is stored in the edit session, so
		/// GetPurchaseOrderById finds the session copy on later requests. Throws
		/// ArgumentNullException for a null order.
		/// </summary>
		public static void SwitchPurchaseOrderToEditMode(IPurchaseOrder purchaseOrder, Guid userId)
		{
			if (purchaseOrder == null)
			{
				throw new ArgumentNullException("purchaseOrder");
			}

			OrderGroupLockManager.LockOrderGroup(purchaseOrder.OrderLink.OrderGroupId, userId);
			OrderSessionManager.SetOrderGroupObject(purchaseOrder);
		}
     
		/// <summary>
		/// Same sequence as SwitchPurchaseOrderToEditMode, for payment plans: lock first, then keep
		/// the plan in the edit session.
		/// </summary>
		public static void SwitchPaymentPlanToEditMode(PaymentPlan plan, Guid userId)
		{
			if (plan == null)
			{
				throw new ArgumentNullException("plan");
			}

			OrderGroupLockManager.LockOrderGroup(plan.OrderGroupId, userId);
			OrderSessionManager.SetOrderGroupObject(plan);
		}

		/// <summary>
		/// Reverses SwitchPurchaseOrderToEditMode: releases the lock, drops the session copy and
		/// the request-cached copy, then evicts the synchronized cache entry. That entry's key is
		/// built from the purchase-order meta class name and the id, so later reads load fresh data
		/// rather than a stale cached order.
		/// </summary>
		public static void ExitPurchaseOrderFromEditMode(int purchaseOrderId)
		{
			OrderGroupLockManager.UnlockOrderGroup(purchaseOrderId);
			OrderSessionManager.ClearOrderGroupObject(purchaseOrderId);
			
			RemoveOrderGroupFromContext(purchaseOrderId);
         var cacheKey = "EP:EC:OS::" + OrderContext.Current.PurchaseOrderMetaClass.Name + ":" + purchaseOrderId;
         _cache.Service.Remove(cacheKey);

		}

		/// <summary>
		/// Unlocks a <paramref name="paymentPlanOrderId"/> and clears it from OrderSessionManager and the HTTP context.
		/// </summary>
		/// <param name="paymentPlanOrderId">The order id.</param>
		public static void ExitPaymentPlanFromEditMode(int paymentPlanOrderId)
		{
			OrderGroupLockManager.UnlockOrderGroup(paymentPlanOrderId);
			OrderSessionManager.ClearOrderGroupObject(paymentPlanOrderId);
			
			RemoveOrderGroupFromContext(paymentPlanOrderId);
		}

        /// <summary>
        /// Returns only what GetShoppingCartById, GetPaymentPlanById or GetPurchaseOrderById cached
        /// for this request; returns null when nothing is cached or the cached object is not an
        /// OrderGroup.
        /// </summary>
        public static OrderGroup GetOrderGroupFromContext(int orderGroupId)
        {
            string contextKey = GetOrderGroupContextKey(orderGroupId);
            return HttpContext.Current.Items[contextKey] as OrderGroup;
        }

        /// <summary>
        /// Removes the request-cached copy so the next lookup in the same request falls through to
        /// the session or the database.
        /// </summary>
        public static void RemoveOrderGroupFromContext(int orderGroupId)
        {
            string contextKey = GetOrderGroupContextKey(orderGroupId);
            if (HttpContext.Current.Items.Contains(contextKey))
            {
                HttpContext.Current.Items.Remove(contextKey);
            }
        }

		/// <summary>
		/// Carts are not put in the edit session: the request cache is checked first, then the cart
		/// is loaded through OrderContext and cached in HttpContext.Items for the rest of the
		/// request. Returns null when no cart has this id.
		/// </summary>
		public static Cart GetShoppingCartById(int orderGroupId)
		{
			string contextKey = GetOrderGroupContextKey(orderGroupId);
			Cart cart = HttpContext.Current.Items[contextKey] as Cart;

			if (cart == null)
			{
				cart = OrderContext.Current.Get<Cart>(orderGroupId);
				HttpContext.Current.Items[contextKey] = cart;
			}

			if (cart != null)
			{
				HttpContext.Current.Items[contextKey] = cart;
			}

			return cart;
		}

		/// <summary>
		/// Lookup order: edit-session copy; if there is none and the order group is locked, load it
		/// and place it in the session; otherwise the request cache, then a fresh load. Any plan
		/// found is cached in HttpContext.Items, so repeated calls in one request return the same
		/// instance.
		/// </summary>
		public static IPaymentPlan GetPaymentPlanById(int orderGroupId)
		{
			PaymentPlan paymentPlan = OrderSessionManager.GetOrderGroupObject(orderGroupId) as PaymentPlan;
			Guid? editByUser;

		    // The lock check goes through the same OrderGroupLockManager call used for purchase
		    // orders, so it applies to any order-group id, including a payment plan's.
		    if ((paymentPlan == null) && IsPurchaseOrderInEditMode(orderGroupId, out editByUser))
			{
				paymentPlan = OrderContext.Current.Get<PaymentPlan>(orderGroupId);
				OrderSessionManager.SetOrderGroupObject(paymentPlan);
			}

			string contextKey = GetOrderGroupContextKey(orderGroupId);
			if (paymentPlan == null)
			{
				paymentPlan = HttpContext.Current.Items[contextKey] as PaymentPlan;
			}

			if (paymentPlan == null)
			{
				paymentPlan = OrderContext.Current.Get<PaymentPlan>(orderGroupId);
			}

			if (paymentPlan != null)
			{
				HttpContext.Current.Items[contextKey] = paymentPlan;
			}

			return paymentPlan;
		}

		/// <summary>
		/// Same lookup chain as GetPaymentPlanById: session copy, then a load into the session
		/// while the order is locked, then the request cache, then OrderContext. The session is
		/// only filled when the load returned an order, and the result (possibly null) is returned
		/// after caching in the request.
		/// </summary>
		public static PurchaseOrder GetPurchaseOrderById(int orderGroupId)
		{
			PurchaseOrder purchaseOrder = OrderSessionManager.GetOrderGroupObject(orderGroupId) as PurchaseOrder;
			Guid? editByUser;

			if (purchaseOrder == null && IsPurchaseOrderInEditMode(orderGroupId, out editByUser))
			{
				purchaseOrder = OrderContext.Current.Get<PurchaseOrder>(orderGroupId);
				if (purchaseOrder != null)
				{
					OrderSessionManager.SetOrderGroupObject(purchaseOrder);
				}
			}

			string contextKey = GetOrderGroupContextKey(orderGroupId);
			if (purchaseOrder == null)
			{
				purchaseOrder = HttpContext.Current.Items[contextKey] as PurchaseOrder;
			}

			if (purchaseOrder == null)
			{
				purchaseOrder = OrderContext.Current.Get<PurchaseOrder>(orderGroupId);
			}

			if (purchaseOrder != null)
			{
				HttpContext.Current.Items[contextKey] = purchaseOrder;
			}

			return purchaseOrder;
		}

        /// <summary>
        /// Runs the checks in a fixed order: validate and drop invalid items, update inventory,
        /// apply promotions, then update inventory again. The second inventory pass is needed
        /// because promotions can add gift items that were not checked the first time. Issues are
        /// collected per line item without duplicates; the returned dictionary is empty when
        /// nothing was reported.
        /// </summary>
        public static IDictionary<ILineItem, IList<ValidationIssue>> ValidateLineItems(IOrderGroup orderGroup)
        {
            var validationIssues = new Dictionary<ILineItem, IList<ValidationIssue>>();
            
            // Each extension method reports removals and adjustments through the callback, which
            // records them via AddValidationIssues rather than throwing.
            IOrderGroupExtensions.ValidateOrRemoveLineItems(orderGroup, (item, issue) => AddValidationIssues(validationIssues, item, issue), _lineItemValidator.Service);
            IOrderGroupExtensions.UpdateInventoryOrRemoveLineItems(orderGroup, (item, issue) => AddValidationIssues(validationIssues, item, issue), _inventoryProcessor.Service);
            // Discounts are applied after the first inventory pass, so promotions only see line
            // items that survived validation and stock checks.
            IOrderGroupExtensions.ApplyDiscounts(orderGroup, _promotionEngine.Service, new EPiServer.Commerce.Marketing.PromotionEngineSettings());
            // In this pass any inventory issue on a gift item is reported as
            // RemovedGiftDueToInsufficientQuantityInInventory, whatever the processor reported, so
            // GetValidationMessages shows the gift-specific text for it.
            IOrderGroupExtensions.UpdateInventoryOrRemoveLineItems(orderGroup, 
                (item, issue) =>
                {
                    if (item.IsGift)
                    {
                        AddValidationIssues(validationIssues, item, ValidationIssue.RemovedGiftDueToInsufficientQuantityInInventory);

                    }
                    else
                    {
                        AddValidationIssues(validationIssues, item, issue);
                    }
                }, _inventoryProcessor.Service);

            return validationIssues;
        }

        /// <summary>
        /// Resolved from the service locator on every read rather than held in a field.
        /// </summary>
        private static Mediachase.Commerce.Inventory.IWarehouseRepository WarehouseRepository
        {
            get
            {
                return EPiServer.ServiceLocation.ServiceLocator.Current.GetInstance<Mediachase.Commerce.Inventory.IWarehouseRepository>();
            }
        }

        /// <summary>
        /// Creates the list for a line item on first use and ignores an issue already recorded for
        /// that item, so each item lists each issue at most once. Items are keyed by reference
        /// through the dictionary's default comparer.
        /// </summary>
        internal static void AddValidationIssues(IDictionary<ILineItem, IList<ValidationIssue>> issues, ILineItem lineItem, ValidationIssue issue)
        {
            if ( !issues.ContainsKey(lineItem) )
            {
                issues.Add(lineItem, new List<ValidationIssue>());
            }

            if ( !issues[lineItem].Contains(issue) )
            {
                issues[lineItem].Add(issue);
            }
        }

        /// <summary>
        /// Turns each recorded issue into one localized message formatted with the line item's
        /// code. Several removal reasons share the "unavailable item" text, and all quantity
        /// adjustments share one text. None yields no message, and any issue not listed falls to
        /// the pre-processing-failure text. Messages come out grouped by line item, in dictionary
        /// order.
        /// </summary>
        public static IEnumerable<string> GetValidationMessages(IDictionary<ILineItem, IList<ValidationIssue>> validationIssueCollections)
        {
            var messages = new List<string>();
            foreach (var issueCollectionKvp in validationIssueCollections)
            {
                foreach (var issue in issueCollectionKvp.Value)
                {
                    switch (issue)
                    {
                        case ValidationIssue.RemovedGiftDueToInsufficientQuantityInInventory:
                            messages.Add(String.Format(OrderStrings.GiftItem_RemovedDueToInsufficientQuantityInInventory, issueCollectionKvp.Key.Code));
                            break;
                        case ValidationIssue.CannotProcessDueToMissingOrderStatus:
                            messages.Add(String.Format(OrderStrings.LineItem_CannotProcessDueToMissingOrderStatus, issueCollectionKvp.Key.Code));
                            break;
                        case ValidationIssue.RemovedDueToCodeMissing:
                        case ValidationIssue.RemovedDueToNotAvailableInMarket:
                        case ValidationIssue.RemovedDueToInactiveWarehouse:
                        case ValidationIssue.RemovedDueToMissingInventoryInformation:
                        case ValidationIssue.RemovedDueToUnavailableCatalog:
                        case ValidationIssue.RemovedDueToUnavailableItem:
                            messages.Add(String.Format(OrderStrings.LineItem_RemovedDueToUnavailableItem, issueCollectionKvp.Key.Code));
                            break;
                        case ValidationIssue.RemovedDueToInsufficientQuantityInInventory:
                            messages.Add(String.Format(OrderStrings.LineItem_RemovedDueToInsufficientQuantityInInventory, issueCollectionKvp.Key.Code));
                            break;
                        case ValidationIssue.RemovedDueToInvalidPrice:
                            messages.Add(String.Format(OrderStrings.LineItem_RemovedDueToInvalidPrice, issueCollectionKvp.Key.Code));
                            break;
                        case ValidationIssue.RemovedDueToInvalidMaxQuantitySetting:
                            messages.Add(String.Format(OrderStrings.LineItem_RemovedDueToInvalidMaxQuantitySetting, issueCollectionKvp.Key.Code));
                            break;
                        case ValidationIssue.AdjustedQuantityByMinQuantity:
                        case ValidationIssue.AdjustedQuantityByMaxQuantity:
                        case ValidationIssue.AdjustedQuantityByBackorderQuantity:
                        case ValidationIssue.AdjustedQuantityByPreorderQuantity:
                        case ValidationIssue.AdjustedQuantityByAvailableQuantity:
                            messages.Add(String.Format(OrderStrings.LineItem_AdjustedQuantity, issueCollectionKvp.Key.Code));
                            break;
                        case ValidationIssue.PlacedPricedChanged:
                            messages.Add(String.Format(OrderStrings.LineItem_PlacedPricedChanged, issueCollectionKvp.Key.Code));
                            break;
                        case ValidationIssue.None:
                            break;
                        default:
                            messages.Add(String.Format(OrderStrings.LineItem_PreProcessingFailure, issueCollectionKvp.Key.Code));
                            break;
                    }
                }
            }
            return messages;
        }

        /// <summary>
        /// Returns hand-off (pickup) locations first, then shipping addresses, each list built and
        /// deduplicated separately by GetAddressesDS.
        /// </summary>
        public static IEnumerable<ListItem> GetAllAddressesDS(OrderGroup og, Guid contactId)
        {
            // GetContactById may return no contact; the called overloads then list only the order
            // group's own addresses.
            CustomerContact customerContact = CustomerContext.Current.GetContactById(contactId);
            return GetAllAddressesDS(og, customerContact);
        }

        public static IEnumerable<ListItem> GetAllAddressesDS(OrderGroup og, CustomerContact customerContact)
        {
            List<ListItem> addresses = new List<ListItem>();
            addresses.AddRange(GetAddressesDS(og, customerContact, true));
            addresses.AddRange(GetAddressesDS(og, customerContact, false));
            return addresses;
        }

        public static IEnumerable<ListItem> GetAddressesDS(OrderGroup og, Guid contactId, bool returnHandOffLocations)
        {
            CustomerContact customerContact = CustomerContext.Current.GetContactById(contactId);
            return GetAddressesDS(og, customerContact, returnHandOffLocations);
        }

        public static IEnumerable<ListItem> GetHandoffLocationAddressesDS(OrderGroup og, Guid contactId)
        {
            CustomerContact customerContact = CustomerContext.Current.GetContactById(contactId);
            return GetHandoffLocationAddressesDS(og, customerContact);
        }

        public static IEnumerable<ListItem> GetHandoffLocationAddressesDS(OrderGroup og, CustomerContact customerContact)
        {
            return GetAddressesDS(og, customerContact, true);
        }

        public static IEnumerable<ListItem> GetShippingAddressesDS(OrderGroup og, Guid contactId)
        {
            CustomerContact customerContact = CustomerContext.Current.GetContactById(contactId);
            return GetShippingAddressesDS(og, customerContact);
        }

        public static IEnumerable<ListItem> GetShippingAddressesDS(OrderGroup og, CustomerContact customerContact)
        {
            return GetAddressesDS(og, customerContact, false);
        }

        /// <summary>
        /// Order-group addresses come before customer addresses, so when both produce the same
        /// display text the order-group entry ("OA" value) is kept and the customer entry is
        /// dropped. For example, an order address and a saved customer address both shown as "1
        /// Main St, Springfield" yield one item.
        /// </summary>
        public static IEnumerable<ListItem> GetAddressesDS(OrderGroup og, CustomerContact customerContact, bool returnHandOffLocations)
        {
            List<ListItem> addresses = new List<ListItem>();
            addresses.AddRange(GetOrderGroupAddresses(og, null, returnHandOffLocations));
            addresses.AddRange(GetCustomerAddresses(og, customerContact, returnHandOffLocations));
            return addresses.GroupBy(x => x.Text).Select(g => g.First()).ToList();
        }

        /// <summary>
        /// Like the other GetAddressesDS, but in hand-off mode it only lists order-group pickup
        /// addresses whose "OA" value is a key in addressWarehouseMaps, e.g. the map built by
        /// AddWarehouseToOrderAddresses.
        /// </summary>
        public static IEnumerable<ListItem> GetAddressesDS(OrderGroup og, Guid contactId, bool returnHandOffLocations, Dictionary<string, string> addressWarehouseMaps)
        {
            CustomerContact customerContact = CustomerContext.Current.GetContactById(contactId);
            List<ListItem> addresses = new List<ListItem>();
            addresses.AddRange(GetOrderGroupAddresses(og, addressWarehouseMaps, returnHandOffLocations));
            addresses.AddRange(GetCustomerAddresses(og, customerContact, returnHandOffLocations));
            return addresses.GroupBy(x => x.Text).Select(g => g.First()).ToList();
        }

        /// <summary>
        /// Wraps one entry code in an array; a null code lets every active pickup warehouse
        /// qualify, because IsWarehouseAvailable skips the inventory check for an empty code.
        /// </summary>
        public static Dictionary<string, string> GetWarehouseAddresses(OrderGroup orderGroup, string entryCode)
        {
            return GetWarehouseAddressesForListEntries(orderGroup, new string[] { entryCode });
        }

        /// <summary>
        /// Adds the addresses of all active pickup warehouses to the order group and discards the
        /// address-to-warehouse map.
        /// </summary>
        public static void AddWarehouseToOrderAddresses(OrderGroup orderGroup)
        {
            GetWarehouseAddresses(orderGroup, null);
        }

        /// <summary>
        /// Adds to the order group the address of each active pickup warehouse that has an
        /// inventory record for every given entry code. Returns a map from "OA" list values to
        /// warehouse codes.
        /// </summary>
        public static Dictionary<string, string> AddWarehouseToOrderAddresses(OrderGroup orderGroup, IEnumerable<string> entryCodes)
        {
            return GetWarehouseAddressesForListEntries(orderGroup, entryCodes);
        }

        /// <summary>
        /// Looks the warehouse up by code and converts its contact information.
        /// </summary>
        public static OrderAddress ConvertWarehouseContactInfoToOrderAddress(string warehouseCode)
        {
            return ConvertWarehouseContactInfoToOrderAddress(WarehouseRepository.Get(warehouseCode));
        }

        /// <summary>
        /// Copies the warehouse contact fields into a new, unattached OrderAddress. The address
        /// name is the warehouse name cut to the 64-character limit, not the contact name.
        /// </summary>
        public static OrderAddress ConvertWarehouseContactInfoToOrderAddress(IWarehouse warehouse)
        {
            return new OrderAddress()
            {
                City = warehouse.ContactInformation.City,
                CountryCode = warehouse.ContactInformation.CountryCode,
                CountryName = warehouse.ContactInformation.CountryName,
                DaytimePhoneNumber = warehouse.ContactInformation.DaytimePhoneNumber,
                Email = warehouse.ContactInformation.Email,
                EveningPhoneNumber = warehouse.ContactInformation.EveningPhoneNumber,
                FirstName = warehouse.ContactInformation.FirstName,
                LastName = warehouse.ContactInformation.LastName,
                Line1 = warehouse.ContactInformation.Line1,
                Line2 = warehouse.ContactInformation.Line2,
                Name = GetSafeAddressName(warehouse.Name),
                PostalCode = warehouse.ContactInformation.PostalCode,
                RegionName = warehouse.ContactInformation.RegionName,
                RegionCode = warehouse.ContactInformation.RegionCode,
                State = warehouse.ContactInformation.State
            };
        }

        /// <summary>
        /// Adds the address to the order group unless an equal one is already there; on a match the
        /// ref parameter is replaced by the existing address. Returns the OrderGroupAddressId of
        /// the address now held by the order group, which GetAddressWarehouseMap turns into an "OA"
        /// list value.
        /// </summary>
        public static int AddOrderAddressToOrderGroup(ref OrderAddress address, OrderGroup orderGroup, string addressName)
        {
            bool addressAdded = false;
            foreach (OrderAddress old in orderGroup.OrderAddresses)
            {
                // Both addresses go through ConvertToCustomerAddress because the equality check
                // compares CustomerAddress objects.
                if (CustomerAddressHelper.CheckAddressesEquality(ConvertToCustomerAddress(old), ConvertToCustomerAddress(address)))
                {
                    addressAdded = true;
                    address = old;
                    break;
                }
            }

            if (!addressAdded)
            {
                // AddNew creates a row attached to the order group with its id and parent; that id
                // and parent are copied onto the caller's address, which then replaces the new row
                // at the same index. The group thus keeps the caller's field values under the
                // generated identity.
                OrderAddress updatedAddress = orderGroup.OrderAddresses.AddNew();
                int index = orderGroup.OrderAddresses.IndexOf(updatedAddress);
                address["OrderGroupAddressId"] = updatedAddress.OrderGroupAddressId;
                address.SetParent(updatedAddress.Parent);
                // Keeps an existing name, otherwise uses addressName, otherwise a new GUID string,
                // then trims to 64 characters.
                address.Name = !string.IsNullOrEmpty(address.Name) ? address.Name : GetSafeAddressName(!string.IsNullOrEmpty(addressName) ? addressName : System.Guid.NewGuid().ToString());
                updatedAddress = address;
                orderGroup.OrderAddresses[index] = updatedAddress;
            }

            return address.OrderGroupAddressId;
        }

        public static string CreateShippingAddressByBaseAddressId(OrderGroup og, string baseAddressId)
        {
            return CreateShippingAddressByBaseAddressId(og, baseAddressId, null);
        }

        /// <summary>
        /// Resolves a posted list value to an address name. An "OA" value finds the existing order
        /// address by id. A "CA" value finds the customer's saved address and creates a new order
        /// address in og from it, optionally renamed to addressName. Returns null for an empty id
        /// or null og, and an empty string when the id has neither prefix or matches nothing.
        /// </summary>
        public static string CreateShippingAddressByBaseAddressId(OrderGroup og, string baseAddressId, string addressName)
        {
            if (string.IsNullOrEmpty(baseAddressId) || og == null)
            {
                return null;
            }

            string address = string.Empty;
            if (baseAddressId.StartsWith(OrderHelper._OrderAddressValuePrefix))
            {
                baseAddressId = baseAddressId.Substring(OrderHelper._OrderAddressValuePrefix.Length);
                // Ids are compared as strings without case, so "OA12" matches the address whose
                // OrderGroupAddressId is 12.
                OrderAddress orderAddress = og.OrderAddresses.ToArray().FirstOrDefault(x => (string.Compare(x.OrderGroupAddressId.ToString(), baseAddressId, StringComparison.OrdinalIgnoreCase) == 0));
                if (orderAddress != null)
                {
                    address = orderAddress.Name;
                }
            }
            else if (baseAddressId.StartsWith(OrderHelper._CustomerAddressValuePrefix))
            {
                baseAddressId = baseAddressId.Substring(OrderHelper._CustomerAddressValuePrefix.Length);
                IEnumerable<CustomerAddress> contactAddresses = null;
                // The contact comes from the order group's CustomerId, so only that customer's
                // saved addresses can be chosen.
                CustomerContact customerContact = CustomerContext.Current.GetContactById(og.CustomerId);
                if (customerContact != null)
                {
                    contactAddresses = customerContact.ContactAddresses;
                    if (contactAddresses != null && contactAddresses.Count() > 0)
                    {
                        CustomerAddress customerAddress = contactAddresses.FirstOrDefault(x => (string.Compare(x.AddressId.ToString(), baseAddressId, StringComparison.OrdinalIgnoreCase) == 0));
                        if (customerAddress != null)
                        {
                            // This adds a row to og.OrderAddresses each time it is called, so
                            // selecting the same customer address twice creates two order
                            // addresses.
                            OrderAddress orderAddress = CreateOrderAddressByCustomerAddress(og, customerAddress);
                            if (!string.IsNullOrEmpty(addressName))
                            {
                                orderAddress.Name = addressName;
                            }
                            address = orderAddress.Name;
                        }
                    }
                }
            }

            return address;
        }

		/// <summary>
		/// Builds the order address through the OrderAddress constructor that takes a
		/// CustomerAddress.
		/// </summary>
		public static OrderAddress ConvertToOrderAddress(CustomerAddress address)
		{
			return new OrderAddress(address);
		}

		/// <summary>
		/// Copies the address fields into a new customer address. The organization is linked by id
		/// when exactly one organization has that name, ignoring case; otherwise only the name is
		/// kept. SingleOrDefault throws when several organizations share the name. The name is cut
		/// to 64 characters.
		/// </summary>
		public static CustomerAddress ConvertToCustomerAddress(OrderAddress address)
		{
			CustomerAddress customerAddress = CustomerAddress.CreateForApplication();
			Organization organization = CustomerContext.Current.GetOrganizations().SingleOrDefault(c => c.Name.Equals(address.Organization, StringComparison.OrdinalIgnoreCase));
			customerAddress.City = address.City;
			customerAddress.CountryCode = address.CountryCode;
			customerAddress.CountryName = address.CountryName;
			customerAddress.DaytimePhoneNumber = address.DaytimePhoneNumber;
			customerAddress.Email = address.Email;
			customerAddress.EveningPhoneNumber = address.EveningPhoneNumber;
			customerAddress.FirstName = address.FirstName;
			customerAddress.LastName = address.LastName;
			customerAddress.Line1 = address.Line1;
			customerAddress.Line2 = address.Line2;
			customerAddress.Name = OrderHelper.GetSafeAddressName(address.Name);
			if (organization != null)
			{
				customerAddress.OrganizationId = organization.PrimaryKeyId;
			}
			else
			{
				customerAddress.OrganizationName = address.Organization;
			}

			customerAddress.PostalCode = address.PostalCode;
			customerAddress.RegionName = address.RegionName;
			customerAddress.RegionCode = address.RegionCode;
			customerAddress.State = address.State;
			return customerAddress;
		}

		/// <summary>
		/// Adds a new order address to og and fills it from the customer address, stamping Created
		/// in UTC. Returns null and adds nothing if either argument is null.
		/// </summary>
		public static OrderAddress CreateOrderAddressByCustomerAddress(OrderGroup og, CustomerAddress srcAddress)
		{
			if (og == null || srcAddress == null)
			{
				return null;
			}

			OrderAddress oa = og.OrderAddresses.AddNew();

			oa.Name = OrderHelper.GetSafeAddressName(srcAddress.Name);
			oa.FirstName = srcAddress.FirstName;
			oa.LastName = srcAddress.LastName;
			oa.Organization = srcAddress.Organization;
			oa.Line1 = srcAddress.Line1;
			oa.Line2 = srcAddress.Line2;
			oa.City = srcAddress.City;
			oa.State = srcAddress.State;
			oa.RegionName = srcAddress.RegionName;
			oa.RegionCode = srcAddress.RegionCode;
			oa.CountryCode = srcAddress.CountryCode;
			oa.CountryName = srcAddress.CountryName;
			oa.PostalCode = srcAddress.PostalCode;
			oa.DaytimePhoneNumber = srcAddress.DaytimePhoneNumber;
			oa.EveningPhoneNumber = srcAddress.EveningPhoneNumber;
			oa.Email = srcAddress.Email;
			oa.Created = DateTime.UtcNow;

			return oa;
		}

		/// <summary>
		/// Combines a prefix and a name within 64 characters by shortening the prefix, never the
		/// name. Example: prefix "Shipping-" (9 chars) and a 60-character name give saveLength =
		/// min(9, 64 - 60) = 4, so the result is "Ship" plus the name, 64 characters. A name of 64
		/// or more characters drops the prefix and is truncated; with only one of the two given,
		/// that one is truncated.
		/// </summary>
		public static string GetSafeAddressName(string prefix, string name)
		{
			string addressName = string.Empty;

			if (!String.IsNullOrEmpty(prefix))
			{
				if (!String.IsNullOrEmpty(name))
				{
					if (name.Length >= _MaxAddressLength)
					{
						addressName = OrderHelper.GetSafeAddressName(name);
					}
					else
					{
						int saveLength = Math.Min(prefix.Length, _MaxAddressLength - name.Length);
						addressName = prefix.Substring(0, saveLength) + name;
					}
				}
				else
				{
					addressName = OrderHelper.GetSafeAddressName(prefix);
				}
			}
			else
			{
				addressName = OrderHelper.GetSafeAddressName(name);
			}
			return addressName;
		}

		/// <summary>
		/// Truncates to the first 64 characters and returns null or empty input unchanged.
		/// </summary>
		public static string GetSafeAddressName(string name)
		{
			string safeName = name;

			if (!String.IsNullOrEmpty(safeName) && safeName.Length > _MaxAddressLength)
			{
				safeName = name.Substring(0, _MaxAddressLength);
			}

			return safeName;
		}

		/// <summary>
		/// Two nulls are equal, and a null never equals a non-null address. Otherwise ten fields
		/// are compared, ignoring case and treating null and empty as equal. Fields outside that
		/// set, such as postal code, country and email, do not affect the result.
		/// </summary>
		public static bool CheckAddressesEquality(CustomerAddress address1, CustomerAddress address2)
		{
			bool retVal = false;

			if (address1 == null && address2 == null)
			{
				retVal = true;
			}

			else if (address1 == null && address2 != null)
			{
				retVal = false;
			}

			else if (address1 != null && address2 == null)
			{
				retVal = false;
			}

			else if (address1 != null && address2 != null)
			{
				retVal = AddressStringsEqual(address1.City, address2.City)
						&& AddressStringsEqual(address1.DaytimePhoneNumber, address2.DaytimePhoneNumber)
						&& AddressStringsEqual(address1.EveningPhoneNumber, address2.EveningPhoneNumber)
						&& AddressStringsEqual(address1.FirstName, address2.FirstName)
						&& AddressStringsEqual(address1.LastName, address2.LastName)
						&& AddressStringsEqual(address1.Line1, address2.Line1)
						&& AddressStringsEqual(address1.Line2, address2.Line2)
						&& AddressStringsEqual(address1.Organization, address2.Organization)
						&& AddressStringsEqual(address1.RegionCode, address2.RegionCode)
						&& AddressStringsEqual(address1.RegionName, address2.RegionName);
			}
			return retVal;
		}
    
        
        /// <summary>
        /// Returns "2" when the name ends with the value-based suffix and "1" otherwise, including
        /// names with no suffix; these codes match those read by GetDiscountAmountTypeSuffix.
        /// </summary>
        public static string GetDiscountValueType(string discountname)
        {
            return discountname.EndsWith(ValueBasedSuffix) ? "2" : "1";
        }

        /// <summary>
        /// "1" maps to the percentage suffix; every other value, including null, maps to the
        /// value-based suffix.
        /// </summary>
        public static string GetDiscountAmountTypeSuffix(string discountAmountTypeValue)
        {
            return discountAmountTypeValue=="1" ? PercentageBasedSuffix : ValueBasedSuffix;
        }

        public static string CreateBackEndDiscountName(string discountDescription, string discountAmountType)
        {
            return String.Format("{0}{1}{2}", BackEndDiscountPrefix, discountDescription == DefaultDiscountDescription ? DefaultDiscountDescription : discountDescription, GetDiscountAmountTypeSuffix(discountAmountType));
        }

        public static string GetBackEndDiscountDescriptionPlain(string discountDescription)
        {
            if (discountDescription.EndsWith(PercentageBasedSuffix))
            {
                return discountDescription.Substring(0, discountDescription.LastIndexOf(PercentageBasedSuffix));
            }

            if (discountDescription.EndsWith(ValueBasedSuffix))
            {
                return discountDescription.Substring(0, discountDescription.LastIndexOf(ValueBasedSuffix));
            }

            return discountDescription;
        }
        
        /// <summary>
        /// Returns the names of discounts applied to the line item, joined with ", " and with type
        /// suffixes removed. With the new workflow enabled it collects manual promotions that
        /// include the item's code, plus line-item promotions whose free-gift status matches the
        /// item's gift status. Otherwise it shows the first manual discount for the item's code,
        /// provided the line item is found in the form.
        /// </summary>
        public static string GetDiscountNamesList(IOrderForm orderForm, ILineItem lineItem)
        {
            var discounts = new List<string>();

            if (FeatureSwitch.Service.IsVNextWorkflowEnabled())
            {
                //Get manual discounts
                //The Discount Type is manual for (Order and Item level) discounts manual created at backend order page
                discounts = orderForm.Promotions
                                .Where(p => p.DiscountType == EPiServer.Commerce.Marketing.DiscountType.Manual && p.Entries.Any(e => e.EntryCode == lineItem.Code))
                                .Select(p => p.Name)
                                .Distinct()
                                .ToList();

                //Get free gift and item discounts
                discounts.AddRange(orderForm.Promotions
                                .Where(p =>
                                            (
                                                p.DiscountType == EPiServer.Commerce.Marketing.DiscountType.LineItem && lineItem.IsGift == (p.RewardType == EPiServer.Commerce.Marketing.RewardType.FreeGift)
                                            )
                                            && p.Entries.Any(e => e.EntryCode == lineItem.Code)).Select(p => p.Name));
            }
            else
            {
                // This branch requires a concrete OrderForm; the cast throws for any other
                // IOrderForm implementation.
                var backEndOrderForm = (OrderForm)orderForm;
                //For line-items, we need to populate the "Discount Name" column.
                var li = backEndOrderForm.LineItems.FirstOrDefault(l => l.LineItemId == lineItem.LineItemId);
                if (li != null)
                {
                    var discountName = GetManualDiscount(orderForm, li.Code)?.Name ?? string.Empty;
                    if (discountName != string.Empty && !discounts.Contains(discountName))
                    {
                        discounts.Add(discountName);
                    }
                }
            }


            return GetDiscountsDescription(discounts);
        }

        /// <summary>
        /// Joins the non-empty parts with ", " after Line1, preferring region and country names
        /// over their codes. Example: Line1 "1 Main St", City "Springfield", PostalCode "12345", no
        /// country name and CountryCode "US" give "1 Main St, Springfield, 12345, US".
        /// </summary>
        public static StringBuilder BuildAddressString(OrderAddress addr)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(addr.Line1);

            if (!String.IsNullOrEmpty(addr.Line2))
                sb.AppendFormat(" {0}", addr.Line2);

            if (!String.IsNullOrEmpty(addr.City))
                sb.AppendFormat(", {0}", addr.City);

            if (!String.IsNullOrEmpty(addr.RegionName))
                sb.AppendFormat(", {0}", addr.RegionName);
            else if (!String.IsNullOrEmpty(addr.RegionCode))
                sb.AppendFormat(", {0}", addr.RegionCode);

            if (!String.IsNullOrEmpty(addr.PostalCode))
                sb.AppendFormat(", {0}", addr.PostalCode);

            if (!String.IsNullOrEmpty(addr.CountryName))
                sb.AppendFormat(", {0}", addr.CountryName);
            else if (!String.IsNullOrEmpty(addr.CountryCode))
                sb.AppendFormat(", {0}", addr.CountryCode);


            return sb;
        }

        /// <summary>
        /// Records a back-end discount as a manual promotion whose whole saving sits on the one
        /// entry code, with an order-level saving of zero. Existing discounts are not replaced, so
        /// callers that want a single discount per item call RemoveManualDiscounts first.
        /// </summary>
        public static void AddManualDiscounts(IOrderForm orderForm, string lineItemCode, decimal discountValue, string discountName)
        {
            discountName = RemoveDiscountPrefix(discountName);
            EPiServer.Commerce.Marketing.PromotionInformation discountInfo = new EPiServer.Commerce.Marketing.PromotionInformation()
            {
                Name = discountName,
                Description = discountName,
                DiscountType = EPiServer.Commerce.Marketing.DiscountType.Manual,
                Entries = new List<EPiServer.Commerce.Marketing.PromotionInformationEntry>()
                {
                    new EPiServer.Commerce.Marketing.PromotionInformationEntry()
                    {
                        EntryCode = lineItemCode, SavedAmount = discountValue
                    }
                },
                OrderForm = new EPiServer.Commerce.Marketing.PromotionInformationOrderForm()
                {
                    SavedAmount = decimal.Zero
                }
            };

            orderForm.Promotions.Add(discountInfo);
        }

        /// <summary>
        /// Strips one leading "@" character and throws for a null name.
        /// </summary>
        public static string RemoveDiscountPrefix(string discountName)
        {
            if (discountName.StartsWith(BackEndDiscountPrefix))
            {
                return discountName.Substring(1);
            }
            return discountName;
        }

        /// <summary>
        /// Wraps the lowest applicable unit price in a Price, or returns null when the price
        /// service has no matching price for the customer's pricing groups.
        /// </summary>
        public static Price GetLineItemPrice(MarketId marketId, Currency currency, string lineItemCode, decimal quantity, Guid customerId)
        {
            IEnumerable<Mediachase.Commerce.Pricing.CustomerPricing> customerPricing = GetCustomerPricings(customerId);

            var price = GetLineItemPrice(marketId, currency, new CatalogKey(lineItemCode), quantity, customerPricing);

            if (!price.HasValue)
            {
                return null;
            }

            return new Price(price.Value);
        }

        /// <summary>
        /// Asks the price service for prices valid now in the market for this currency and quantity
        /// and the given customer pricing groups. Picks the smallest unit price, so a 9.00 group
        /// price wins over a 10.00 all-customers price. Returns null when no price matches.
        /// </summary>
        public static Money? GetLineItemPrice(MarketId marketId, Currency currency, CatalogKey catalogKey, decimal quantity, IEnumerable<Mediachase.Commerce.Pricing.CustomerPricing> customerPricing)
        {
            Mediachase.Commerce.Pricing.PriceFilter filter   = new Mediachase.Commerce.Pricing.PriceFilter
            {
                Quantity = quantity,
                Currencies = new[] { currency },
                CustomerPricing = customerPricing,
                ReturnCustomerPricing = false
            };
            return _priceService.Service
                .GetPrices(marketId, DateTime.UtcNow, catalogKey, filter)
                .OrderBy(pv => pv.UnitPrice)
                .FirstOrDefault()?.UnitPrice;
        }

        /// <summary>
        /// Always includes the all-customers entry, so customers without a contact still get
        /// general prices. The user-name and price-group entries are added only when the contact,
        /// its user and those values exist.
        /// </summary>
        public static IEnumerable<Mediachase.Commerce.Pricing.CustomerPricing> GetCustomerPricings(Guid customerId)
        {
            var customerPricing = new List<Mediachase.Commerce.Pricing.CustomerPricing>();
            CustomerContact contact = CustomerContext.Current.GetContactById(customerId);

            customerPricing.Add(Mediachase.Commerce.Pricing.CustomerPricing.AllCustomers);

            if (contact != null)
            {
                var user = CustomerContext.Current.GetUserForContact(contact);

                if (user != null && !String.IsNullOrEmpty(user.UserName))
                {
                    customerPricing.Add(new Mediachase.Commerce.Pricing.CustomerPricing(Mediachase.Commerce.Pricing.CustomerPricing.PriceType.UserName, user.UserName));
                }

                if (!String.IsNullOrEmpty(contact.EffectiveCustomerGroup))
                {
                    customerPricing.Add(new Mediachase.Commerce.Pricing.CustomerPricing(Mediachase.Commerce.Pricing.CustomerPricing.PriceType.PriceGroup, contact.EffectiveCustomerGroup));
                }
            }
            return customerPricing;
        }
        
        /// <summary>
        /// Returns the first manual promotion listing this entry code, or null.
        /// </summary>
        public static EPiServer.Commerce.Marketing.PromotionInformation GetManualDiscount(IOrderForm orderForm, string lineItemCode)
        {
            return orderForm.Promotions.FirstOrDefault(p => p.DiscountType == EPiServer.Commerce.Marketing.DiscountType.Manual && p.Entries.Any(e => e.EntryCode == lineItemCode));
        }

        /// <summary>
        /// Iterates over a copy taken with ToList, so removing from Promotions inside the loop does
        /// not disturb the enumeration. Returns true if at least one manual discount for the code
        /// was removed.
        /// </summary>
        public static bool RemoveManualDiscounts(IOrderForm orderForm, string lineItemCode)
        {
            bool retval = false;

            var itemsToRemove = orderForm.Promotions.ToList().Where(p => p.DiscountType == EPiServer.Commerce.Marketing.DiscountType.Manual && p.Entries.Any(e => e.EntryCode == lineItemCode));

            foreach (var item in itemsToRemove)
            {
                orderForm.Promotions.Remove(item);
                retval = true;
            }

            return retval;
        }

        
        /// <summary>
        /// Moves quantity units of a line item from one shipment to another, merging by code into
        /// an existing destination item or creating one. A zero quantity, or an item not in the
        /// source shipment, changes nothing. Moving the item's full quantity or more removes it
        /// from the source; a smaller amount splits it between the two shipments.
        /// </summary>
        public static void MoveLineItemToShipment(IOrderGroup order, ILineItem lineItem, IShipment srcShipment, IShipment destShipment, decimal quantity)
        {
            if (quantity == decimal.Zero)
            {
                return;
            }

            if (!srcShipment.LineItems.Contains(lineItem))
            {
                return;
            }
            
            if (!destShipment.LineItems.Any(l => l.Code == lineItem.Code))
            {
                destShipment.LineItems.Add(order.CreateLineItem(lineItem.Code));
            }

            var destItem = destShipment.LineItems.First(l => l.Code == lineItem.Code);
            
            // The destination's quantity is saved before CopyPropertiesFrom and restored
            // afterwards, so the copy takes price and other properties but not the source
            // quantity.
            var q = destItem.Quantity;
            destItem.CopyPropertiesFrom(lineItem);
            destItem.Quantity = q;

            // Example: source 5 units, move 5: the destination gains 5 and the source line is
            // removed. Moving 7 adds all 7 to the destination.
            if (quantity >= lineItem.Quantity)
            {
                destItem.Quantity += quantity;
                srcShipment.LineItems.Remove(lineItem);  
                return;
            }

            // Example: source 5 units, move 2: the first source item with the same code drops to 3
            // and the destination gains 2.
            var srcItem = srcShipment.LineItems.First(l => l.Code == lineItem.Code);
            
            srcItem.Quantity -= quantity;
            destItem.Quantity += quantity;
        }

        /// <summary>
        /// Example: names "Summer:PercentageBased" and "Staff:ValueBased" become "Summer, Staff".
        /// </summary>
        private static string GetDiscountsDescription(IEnumerable<string> discounts)
        {
            string description = string.Join(", ", discounts.ToArray());
            description = description.Replace(PercentageBasedSuffix, string.Empty).Replace(ValueBasedSuffix, string.Empty);
            return description;
        }

        /// <summary>
        /// Key for HttpContext.Items, e.g. "OrderGroup_42"; carts, plans and orders share this key
        /// space, which is why the lookups cast with "as".
        /// </summary>
        private static string GetOrderGroupContextKey(int orderGroupId)
        {
            return "OrderGroup_" + orderGroupId.ToString();
        }

        /// <summary>
        /// True when both are null or empty, or when they are equal ignoring case; "abc" and "ABC"
        /// match, while "" and " " do not.
        /// </summary>
        private static bool AddressStringsEqual(string str1, string str2)
        {
            return ((string.IsNullOrEmpty(str1) && string.IsNullOrEmpty(str2)) || (string.Compare(str1, str2, StringComparison.OrdinalIgnoreCase) == 0));
        }

        /// <summary>
        /// In hand-off mode yields pickup addresses, optionally restricted to the keys of
        /// addressWarehouseMaps, with the address name as text. In shipping mode it yields
        /// non-pickup addresses with the full address string as text. Each value is "OA" plus the
        /// address id, and a null order group yields nothing.
        /// </summary>
        private static IEnumerable<ListItem> GetOrderGroupAddresses(OrderGroup orderGroup, Dictionary<string, string> addressWarehouseMaps, bool returnHandOffLocations)
        {
            if (orderGroup != null)
            {
                foreach (OrderAddress orderAddress in orderGroup.OrderAddresses)
                {
                    string address = string.Format("{0}{1}", OrderHelper._OrderAddressValuePrefix, orderAddress.OrderGroupAddressId.ToString());
                    if ((returnHandOffLocations && ShippingManager.AddressIsHandoffLocation(orderAddress) && (addressWarehouseMaps == null || addressWarehouseMaps.ContainsKey(address)))
                        || (!returnHandOffLocations && !ShippingManager.AddressIsHandoffLocation(orderAddress)))
                    {
                        yield return new ListItem(returnHandOffLocations ? orderAddress.Name : OrderAddressHelper.GetAddressString(orderAddress), address);
                    }
                }
            }
        }

        /// <summary>
        /// Yields the contact's saved addresses with "CA" values. In hand-off mode only pickup
        /// addresses are yielded, showing their names. In shipping mode, pickup addresses and
        /// addresses equal to one already on the order group are skipped, so the same place is not
        /// offered twice. The order group's addresses are read in shipping mode, so it must not be
        /// null there.
        /// </summary>
        private static IEnumerable<ListItem> GetCustomerAddresses(OrderGroup orderGroup, CustomerContact customerContact, bool returnHandOffLocations)
        {
            if (customerContact != null && customerContact.ContactAddresses != null)
            {
                foreach (CustomerAddress ca in customerContact.ContactAddresses)
                {
                    if (returnHandOffLocations && !ShippingManager.AddressIsHandoffLocation(ca))
                    {
                        continue;
                    }
                    if (!returnHandOffLocations && (ShippingManager.AddressIsHandoffLocation(ca)
                        || orderGroup.OrderAddresses.Any(oa => CheckAddressesEquality(ca, OrderHelper.ConvertToCustomerAddress(oa)))))
                    {
                        continue;
                    }

                    string address = string.Format("{0}{1}", _CustomerAddressValuePrefix, ca.AddressId.ToString());
                    yield return new ListItem(returnHandOffLocations ? ca.Name : CustomerAddressHelper.GetAddressString(ca), address);
                }
            }
        }

        /// <summary>
        /// A warehouse qualifies when it is active and a pickup location; with an entry code it
        /// also needs an inventory record for that code, whatever the quantity.
        /// </summary>
        private static bool IsWarehouseAvailable(IWarehouse warehouse, string entryCode)
        {
            bool isAvailable = warehouse.IsActive && warehouse.IsPickupLocation;
            if (string.IsNullOrEmpty(entryCode))
            {
                return isAvailable;
            }

            return (InventoryService.Service.Get(entryCode, warehouse.Code) != null) && isAvailable;
        }

        /// <summary>
        /// Returns false as soon as one entry code fails the check.
        /// </summary>
        private static bool IsWarehouseAvailable(IWarehouse warehouse, IEnumerable<string> entryCodes)
        {
            foreach (string entryCode in entryCodes)
            {
                if (!IsWarehouseAvailable(warehouse, entryCode))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Duplicate entry codes are merged by the HashSet before warehouses are checked, so each
        /// code is looked up once per warehouse.
        /// </summary>
        private static Dictionary<string, string> GetWarehouseAddressesForListEntries(OrderGroup orderGroup, IEnumerable<string> entryCodes)
        {
            IEnumerable<IWarehouse> availableWarehouses = GetAvailableWarehouses(new HashSet<string>(entryCodes));
            return GetAddressWarehouseMap(orderGroup, availableWarehouses);
        }

        /// <summary>
        /// Adds each warehouse's address to the order group, reusing an equal address already
        /// there, and maps its "OA" list value to the warehouse code. When two warehouses share an
        /// address, the first one keeps the mapping.
        /// </summary>
        private static Dictionary<string, string> GetAddressWarehouseMap(OrderGroup orderGroup, IEnumerable<IWarehouse> warehouses)
        {
            Dictionary<string, string> mapping = new Dictionary<string, string>();
            foreach (IWarehouse warehouse in warehouses)
            {
                OrderAddress warehouseAddress = ConvertWarehouseContactInfoToOrderAddress(warehouse);
                int index = AddOrderAddressToOrderGroup(ref warehouseAddress, orderGroup, warehouseAddress.Name);
                string address = OrderHelper._OrderAddressValuePrefix + index.ToString();
                if (!mapping.ContainsKey(address))
                {
                    mapping.Add(address, warehouse.Code);
                }
            }

            return mapping;
        }

        /// <summary>
        /// Filters lazily: the inventory checks run when the result is enumerated, here inside
        /// GetAddressWarehouseMap.
        /// </summary>
        private static IEnumerable<IWarehouse> GetAvailableWarehouses(IEnumerable<string> entryCodes)
        {
            return WarehouseRepository.List().Where(w => IsWarehouseAvailable(w, entryCodes));
        }
	}
}
