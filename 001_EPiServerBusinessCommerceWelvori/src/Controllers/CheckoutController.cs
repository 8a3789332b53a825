/*
 * Runs a storefront checkout against the current user's default cart, covering shipping options,
 * addresses, shipping methods, payment totals and order placement. Address and shipping calls save
 * order addresses under fixed names and keep those names in cookies, so later calls such as
 * GetBillingAddress find them again by name. Multi-shipment submission splits the cart into
 * packages and stores them in the session entry "ShippingPackage", and PlaceOrderInternal reads
 * that entry to pick how the purchase order is made. Most steps change the cart in memory and
 * persist it with AcceptChanges only after their checks pass. Order placement runs the checkout
 * workflow in a transaction, converts the cart, deletes it and then mails the customer and the
 * store.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Globalization;
using System.Linq;
using System.Web;

using EPiServer.Business.Commerce.Welvoria.Extensions;
using EPiServer.Business.Commerce.Welvoria.Helpers;
using EPiServer.Business.Commerce.Welvoria.Objects;
using EPiServer.Business.Commerce.Welvoria.Services;

using EPiServer.Configuration;

using log4net;

using Mediachase.Commerce;
using Mediachase.Commerce.Catalog;
using Mediachase.Commerce.Catalog.Managers;
using Mediachase.Commerce.Catalog.Objects;
using Mediachase.Commerce.Customers;
using Mediachase.Commerce.Marketing;
using Mediachase.Commerce.Orders;
using Mediachase.Commerce.Orders.Dto;
using Mediachase.Commerce.Orders.Exceptions;
using Mediachase.Commerce.Orders.Managers;
using Mediachase.Commerce.Security;
using Mediachase.Commerce.Shared;
using Mediachase.Commerce.Website;
using Mediachase.Commerce.Website.Helpers;
using PromotionHelper = EPiServer.Business.Commerce.Welvoria.Helpers.PromotionHelper;
using Mediachase.Commerce.Engine.Template;
using Mediachase.Commerce.Website.BaseControls;
using Mediachase.Data.Provider;
using EPiServer.Business.Commerce.UI.Controllers;

namespace EPiServer.Business.Commerce.Welvoria.Controllers
{
    /// <summary>
    /// Checkout Controller
    /// </summary>
    public class CheckoutController
    {

        /// <summary>
        /// Despite the "session" in their names, these two keys are cookie names, read and written
        /// through CookieHelper in SaveOrderAddress and GetBillingAddress. Each cookie holds the
        /// Name of the cart address it points to.
        /// </summary>
        private const string _sessionShippingAddressKey = "CheckoutWizard-ShippingAddressId";
        private const string _sessionBillingAddressKey = "CheckoutWizard-BillingAddressId";
        /// <summary>
        /// These fixed names are the Name values that SaveOrderAddress gives to the single billing
        /// address and the single shipping address. PlaceOrder counts cart addresses by these names
        /// to decide whether checkout may proceed.
        /// </summary>
        private const string _billingAddressKey = "Billing Address";
        private const string _shippingAddressKey = "Shipping Address";
        private readonly ILog Logger = LogManager.GetLogger(typeof(CheckoutController));
        /// <summary>
        /// Reads the current HTTP request on every access, so it needs a live HttpContext.
        /// SetBillingAddress uses it to choose between the guest path and the signed-in path.
        /// </summary>
        private static bool IsAuthenticate
        {
            get { return HttpContext.Current.Request.IsAuthenticated; }
        }
        /// <summary>
        /// Gives access to the cart being checked out, its first order form and its line items. The
        /// default constructor builds it for the default cart of the current user in the current
        /// market.
        /// </summary>
        private CartHelper _cartHelper;
        /// <summary>
        /// Loaded lazily by PlaceOrder the first time a payment is built, and read by
        /// CheckPaymentMethodIsOptional, which therefore must run after that load.
        /// </summary>
        private PaymentMethodDto _paymentMethodDto;
        private ILanguageManager _languageManager;
        private PromotionHelper _promotionHelper;

        /// <summary>
        /// The default constructor
        /// </summary>
        public CheckoutController()
            : this(new DefaultLanguageManager(), new PromotionHelper(), new CartHelper(Cart.DefaultName, SecurityContext.Current.CurrentUserId, (new MarketStorage()).GetCurrentMarket()))
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CheckoutController"/> class.
        /// </summary>
        /// <param name="languageManager">The language service.</param>
        /// <param name="promotionHelper">The promotion helper.</param>
        /// <param name="cartHelper">The cart helper.</param>
        public CheckoutController(ILanguageManager languageManager, PromotionHelper promotionHelper, CartHelper cartHelper)
        {
            // All three dependencies are stored as given, with no null checks. The parameterless
            // constructor passes a default language manager, a new promotion helper and a cart
            // helper for the current user's default cart.
            this._languageManager = languageManager;
            this._cartHelper = cartHelper;
            this._promotionHelper = promotionHelper;
        }

        /// <summary>
        /// Finds a saved address of the signed-in contact by its primary key and then computes
        /// options for it through GetShippingOptions(Address). With no current contact the method
        /// returns an unsuccessful result and touches nothing.
        /// </summary>
        public CheckoutResult GetShippingOptions(Guid addressId)
        {
            var result = new CheckoutResult { IsSuccess = false };

            var customerContact = CustomerContext.Current.CurrentContact;

            if (customerContact == null)
            {
                return result;
            }

            // The primary key is unboxed to a Guid and compared with the requested id.
            // FirstOrDefault yields null when the contact has no address with that id.
            var addr =
                customerContact.ContactAddresses.FirstOrDefault(
                    c => c.PrimaryKeyId != null && (Guid)c.PrimaryKeyId.Value == addressId);

            return GetShippingOptions(new Address(addr));
        }

        /// <summary>
        /// Used for an address typed in at checkout rather than one picked from the address book. A
        /// null address fails with no details. An invalid address fails and carries its validation
        /// results.
        /// </summary>
        public CheckoutResult GetShippingOptionsForNewAddress(Address address)
        {
            if (address == null)
            {
                return new CheckoutResult { IsSuccess = false };
            }
            var validationResult = address.ValidationResults;
            if (!address.IsValid)
            {
                return new CheckoutResult { IsSuccess = false, ValidateAddressResults = validationResult };
            }

            // The validation results are attached to a successful result as well, so the caller
            // can show them in both cases.
            var result = GetShippingOptions(address);
            result.ValidateAddressResults = validationResult;
            return result;
        }

        /// <summary>
        /// Saves the address as the cart's shipping address, drops methods that exclude its country
        /// or region, prices each remaining method for the shipment at that address, and returns
        /// the options cheapest first. Exactly one option is marked selected whenever at least one
        /// option remains.
        /// </summary>
        public CheckoutResult GetShippingOptions(Address address)
        {
            var result = new CheckoutResult { IsSuccess = false };
            if (address == null)
            {
                return result;
            }

            // This also resets the first shipment's method and points the shipment at the saved
            // address. GetShippingRates depends on that link, because it only prices shipments
            // whose ShippingAddressId equals this address's Name.
            var shippingAddress = UpdateShippingAddress(address);


            // An address whose country and region are unknown gives ids of -1 in the filter, so
            // every method is kept.
            var shippingRows = GetUnrestrictedShippingMethodRows(shippingAddress);

            //get shipping rates for each shipping methods
            var shippingRates = GetShippingRates(shippingAddress, shippingRows);
            //sort the rates by amount
            var currency = SiteContext.Current.Currency;
            // Rates are ordered by their raw amounts before any conversion. Rates whose currency
            // cannot be converted to the site currency are dropped, and the rest are shown
            // converted. For example, rates of 5 and 12 in the site currency give options in the
            // order 5 then 12.
            var deliveryOptions = shippingRates.OrderBy(item => item.Money.Amount).Where(
                item => CurrencyFormatter.CanBeConverted(item.Money, currency))
                .Select(item =>
                        new DeliveryOption
                        {
                            Id = item.Id,
                            Name = item.Name,
                            Cost = CurrencyFormatter.ConvertCurrency(item.Money, currency).ToString(),
                            CostAmount = item.Money.Amount,
                            IsSelected = false
                        })
                .ToList();
            //mark the default shipping option item
            var defaultShippingOption = shippingRows.Where(
                s => s.IsDefault && CurrencyFormatter.CanBeConverted(s.Currency, currency)).OrderBy(
                s => s.IsOrderingNull() ? Int32.MaxValue : s.Ordering).ThenBy(
                s => CurrencyFormatter.ConvertCurrency(new Money(s.BasePrice, s.Currency), currency)).
                FirstOrDefault();
            // The default option comes from the methods flagged IsDefault whose currency converts.
            // They are ordered by Ordering, with a null Ordering treated as Int32.MaxValue and so
            // sorted last, and then by converted base price. For example, a default with Ordering
            // 2 beats one with no Ordering even if the second is cheaper.
            if (defaultShippingOption != null)
            {
                // First throws when no option carries the default method's id, such as when that
                // method had no rate for the shipment.
                deliveryOptions.First(t => t.Id == defaultShippingOption.ShippingMethodId).IsSelected = true;
            }
            else if (deliveryOptions.Count > 0) //If not specify the default option then mark the first one as default
            {
                deliveryOptions[0].IsSelected = true;
            }
            result.DeliveryOptions = deliveryOptions;
            result.IsSuccess = true;
            return result;
        }


        /// <summary>
        /// Runs the single-shipment address step: the billing address is set first and then the
        /// shipping method. The cart is saved only when both succeed, and any failure returns a
        /// translated message.
        /// </summary>
        public CheckoutResult SubmitAddressForm(bool useAsDeliveryAddress, Guid selectedShippingMethodId, Address billingAddress, Guid billingAddressId)
        {
            var result = new CheckoutResult { IsSuccess = false };
            // A shipping address must already be in the cart, normally saved earlier by
            // GetShippingOptions.
            if (_cartHelper.Cart.OrderAddresses.Count == 0)
            {
                result.Message = _languageManager.Translate("/Welvoria/Checkout/PaymentStep/Errors/NoAddressFound");
                return result;
            }

            //Address
            if (!SetBillingAddress(useAsDeliveryAddress, billingAddress, billingAddressId, ref result))
            {
                return result;
            }

            //ShippingMethod
            if (!SetShippingMethod(selectedShippingMethodId, ref result))
            {
                return result;
            }
            // Nothing before this line persists the cart, so an early return leaves the stored
            // cart unchanged. Objects already edited in memory keep those edits, however.
            _cartHelper.Cart.AcceptChanges();
            result.IsSuccess = true;
            return result;
        }

        /// <summary>
        /// Chooses the billing address from one of three sources and saves it into the cart under
        /// the billing name. With useAsDeliveryAddress it copies the cart's first order address. A
        /// guest supplies a typed address that must validate. A signed-in user picks a saved
        /// contact address by id. The method returns false, with the result's message and error
        /// flag set, when the chosen source is missing or invalid.
        /// </summary>
        private bool SetBillingAddress(bool useAsDeliveryAddress, Address billingAddress, Guid billingAddressId, ref CheckoutResult result)
        {
            OrderAddress addressToSave = null;
            //get billing address from input
            if (!useAsDeliveryAddress)
            {
                //guest
                if (!IsAuthenticate)
                {
                    //check if billding Address is empty
                    if (billingAddress == null)
                    {
                        result.Message = _languageManager.Translate("/Welvoria/CheckOut/AddressStep/Errors/InputBillingAddressIsEmpty");
                        result.ErrorInBillingAddress = true;
                        return false;
                    }
                    // Validation results are set before the validity check, so the caller gets
                    // them even when the address fails.
                    result.ValidateAddressResults = billingAddress.ValidationResults;
                    if (!billingAddress.IsValid)
                    {
                        result.ErrorInBillingAddress = true;
                        return false;
                    }
                    addressToSave = billingAddress.ToOrderAddress();

                }
                else //authenticated
                {
                    //check if the selected address Id is empty
                    if (billingAddressId.Equals(Guid.Empty))
                    {
                        result.Message = _languageManager.Translate("/Welvoria/CheckOut/AddressStep/Errors/BillingAddressIsMandatory");
                        result.ErrorInBillingAddress = true;
                        return false;
                    }

                    var contact = CustomerContext.Current.CurrentContact;

                    //This contact is a valid CustomerContact object 
                    if (contact == null)
                    {
                        result.Message = _languageManager.Translate("/Welvoria/CheckOut/AddressStep/Errors/NoAddressFound");
                        result.ErrorInBillingAddress = true;
                        return false;
                    }

                    // The id must match a saved address of the current contact. An id from another
                    // contact, or an unknown id, gives NoAddressFound.
                    var customerAddress = contact.ContactAddresses.FirstOrDefault(
                        c => c.PrimaryKeyId != null && c.PrimaryKeyId.Value == billingAddressId);
                    if (customerAddress == null)
                    {
                        result.Message = _languageManager.Translate("/Welvoria/CheckOut/AddressStep/Errors/NoAddressFound");
                        result.ErrorInBillingAddress = true;
                        return false;
                    }
                    addressToSave = (new Address(customerAddress)).ToOrderAddress();
                }
            }
            else
            {
                if (_cartHelper.Cart.OrderAddresses == null || _cartHelper.Cart.OrderAddresses.Count < 1)
                {
                    result.Message = _languageManager.Translate("/Welvoria/CheckOut/AddressStep/Errors/NoAddressFound");
                    result.ErrorInBillingAddress = true;
                    return false;
                }
                // Index 0 is taken as the delivery address. The copy is a new object, so renaming
                // it to the billing name does not rename the shipping address it came from.
                addressToSave = CloneOrderAddress(_cartHelper.Cart.OrderAddresses[0]);
            }
            // The form's BillingAddressId is the address Name, not a key, because cart addresses
            // are looked up by Name.
            _cartHelper.OrderForm.BillingAddressId = SaveOrderAddress(addressToSave, true).Name;
            return true;
        }

        /// <summary>
        /// Gives a fresh OrderAddress with every meta field copied except the three that
        /// CopyAddress skips. The copy therefore has no owning order group and no name until a
        /// caller sets them.
        /// </summary>
        private static OrderAddress CloneOrderAddress(OrderAddress orderAddress)
        {
            var result = new OrderAddress();
            CopyAddress(orderAddress, result);
            return result;
        }

        /// <summary>
        /// Copies every meta field that the destination's meta class defines, by name. The
        /// destination's own row id, order group id and Name are left as they are, so it keeps its
        /// identity and its place in the cart while taking the source's contents.
        /// </summary>
        private static void CopyAddress(OrderAddress source, OrderAddress destination)
        {
            foreach (var field in destination.MetaClass.MetaFields)
            {
                if (!field.Name.Equals("OrderGroupAddressId", StringComparison.OrdinalIgnoreCase) &&
                    !field.Name.Equals("OrderGroupId", StringComparison.OrdinalIgnoreCase) &&
                    !field.Name.Equals("Name", StringComparison.OrdinalIgnoreCase))
                {
                    destination[field.Name] = source[field.Name];
                }
            }
        }

        /// <summary>
        /// Looks up the chosen method in the site language and writes its display name and id onto
        /// every shipment of every order form. An unknown id fails with a translated message and
        /// leaves the shipments untouched.
        /// </summary>
        private bool SetShippingMethod(Guid selectedShippingMethodId, ref CheckoutResult result)
        {
            var shippingMethodDto = ShippingManager.GetShippingMethods(SiteContext.Current.LanguageName);
            var methodRow = shippingMethodDto.ShippingMethod.FindByShippingMethodId(selectedShippingMethodId);

            if (methodRow == null)
            {
                result.Message = _languageManager.Translate("/Welvoria/CheckOut/AddressStep/ShippingMethodNotFound");
                return false;
            }
            foreach (OrderForm form in _cartHelper.Cart.OrderForms)
            {
                foreach (Shipment shipment in form.Shipments)
                {
                    shipment.ShippingMethodName = methodRow.DisplayName;
                    shipment.ShippingMethodId = methodRow.ShippingMethodId;
                }
            }
            return true;
        }

        /// <summary>
        /// Runs the business checkout step. It validates either a multi-shipment allocation or a
        /// single shipping method, then the billing address. With multi-shipment it then splits the
        /// cart into packages. The cart is saved only when every check passes.
        /// </summary>
        public CheckoutResult SubmitCompanyAddressForm(bool isMultipleShipment,
            Guid selectedShippingMethodId,
            DeliveryInfo[] multipleDeliveryInfo,
            bool useAsDeliveryAddress, Address billingAddress, Guid billingAddressId)
        {
            var result = new CheckoutResult { IsSuccess = false };

            //Shipping Method
            if (isMultipleShipment)
            {
                // Maps each catalog entry id to its quantity in the cart. Dictionary.Add throws
                // ArgumentException if two line items share a catalog entry id.
                var productsQuantity = new Dictionary<string, decimal>();
                _cartHelper.LineItems.ToList().ForEach(i => productsQuantity.Add(i.CatalogEntryId, i.Quantity));
                // Validation happens first, but nothing is applied here. The per-package split is
                // only done later in UpdateCart, after the billing address has also passed.
                var validateInfoResult = ValidateMultipleDeliveryInfo(multipleDeliveryInfo, productsQuantity);
                if (!validateInfoResult.IsSuccess)
                {
                    result.Message = validateInfoResult.Message;
                    result.ErrorInMultipleShipment = true;
                    return result;
                }
            }
            else //Single Shipping
            {
                if (!SetShippingMethod(selectedShippingMethodId, ref result))
                {
                    return result;
                }
            }

            // Unlike SubmitAddressForm, this path requires a billing address id for guests too,
            // unless the delivery address is reused. This check therefore runs before
            // SetBillingAddress.
            if (!useAsDeliveryAddress && billingAddressId.Equals(Guid.Empty))
            {
                result.Message = _languageManager.Translate("/Welvoria/Checkout/AddressStep/Errors/BillingAddressIsMandatory");
                result.ErrorInBillingAddress = true;
                return result;
            }
            //Billing Address
            if (!SetBillingAddress(useAsDeliveryAddress, billingAddress, billingAddressId, ref result))
            {
                return result;
            }

            //Update card
            if (isMultipleShipment)
            {
                // This call also stores the packages in the session, which makes
                // PlaceOrderInternal place the order through the multiple-shipping path.
                UpdateCart(multipleDeliveryInfo);
            }
            else
            {
                // Clearing the entry makes PlaceOrderInternal use the plain SaveAsPurchaseOrder
                // for a single shipment.
                HttpContext.Current.Session["ShippingPackage"] = null;
            }

            _cartHelper.Cart.AcceptChanges();
            result.IsSuccess = true;
            return result;
        }

        /// <summary>
        /// Coupons are applied before splitting so the split works on discounted line items. Old
        /// "Shipping_" addresses are dropped and one address per package is added, named from its
        /// address id, so shipments and addresses match by name; this comes before the split, whose
        /// totals tax each shipment at its address.
        /// </summary>
        private void UpdateCart(DeliveryInfo[] multipleDeliveryInfo)
        {
            _promotionHelper.ApplyCouponCode();

            // The package list is built from the delivery rows. It is used three times below: for
            // the address names, for the split, and for the session entry that order placement
            // reads.
            var newPackages = new ShippingPackage().GetShippingPackages(multipleDeliveryInfo);

            // Only addresses whose names start with "Shipping_" are removed. The billing address
            // and the "Shipping Address" used by single shipment stay in the cart.
            foreach (var shippingAddress in _cartHelper.Cart.OrderAddresses)
            {
                if (shippingAddress.Name.StartsWith("Shipping_", StringComparison.OrdinalIgnoreCase))
                {
                    shippingAddress.Delete();
                }
            }

            foreach (var package in newPackages)
            {
                // The address comes from AddressController by the package's address id, not from
                // the posted form, so a stale or unknown id depends on what GetAddress returns.
                var controller = new AddressController();
                var orderAddress = controller.GetAddress(package.AddressId).ToOrderAddress();
                orderAddress.Name = package.AddressId.GetShippingAddressName();
                _cartHelper.Cart.OrderAddresses.Add(orderAddress);
            }

            new MultipleShippingController(_cartHelper.Cart).SplitCart(newPackages);
            // The packages stay in the session for the rest of checkout, until a single-shipment
            // submit clears them.
            HttpContext.Current.Session["ShippingPackage"] = newPackages;
        }

        /// <summary>
        /// Checks that the delivery rows account for every cart product with exactly its cart
        /// quantity, and that every row has a shipping address. It returns the first failure with a
        /// formatted, translated message. Null arguments throw rather than fail.
        /// </summary>
        public CheckoutResult ValidateMultipleDeliveryInfo(DeliveryInfo[] info, Dictionary<string, decimal> cartProductsQuantity)
        {
            if (info == null)
            {
                throw new ArgumentNullException("info");
            }
            if (cartProductsQuantity == null)
            {
                throw new ArgumentNullException("cartProductsQuantity");
            }
            var result = new CheckoutResult { IsSuccess = false };

            // Rows are grouped by product and their quantities summed. For example, rows (A,2),
            // (A,1) and (B,1) give A:3 and B:1, which passes against a cart of A:3 and B:1. Rows
            // of only (A,2) give one product against two, so the check fails with
            // InvalidNumberOfItem and the arguments 1 and 2.
            var delivliedProductsQuantity =
                                info.GroupBy(i => i.ProductId).Select(g => new { ProductId = g.Key, Quantity = g.Sum(i => i.Quantity) });
            // The product count is compared before the id and quantity checks, so a missing
            // product is reported as a count mismatch rather than by name.
            if (cartProductsQuantity.Keys.Count != delivliedProductsQuantity.Count())
            {
                result.Message = String.Format(CultureInfo.CurrentUICulture,
                _languageManager.Translate("/Welvoria/Checkout/AddressStep/Errors/InvalidNumberOfItem"),
                delivliedProductsQuantity.Count(), cartProductsQuantity.Keys.Count);
                return result;
            }
            foreach (var item in delivliedProductsQuantity)
            {
                if (!cartProductsQuantity.Keys.Contains(item.ProductId))
                {
                    result.Message = String.Format(CultureInfo.CurrentUICulture,
                        _languageManager.Translate("/Welvoria/Checkout/AddressStep/Errors/ProductNotFoundInCart"),
                        GetProductDisplayName(item.ProductId));
                    return result;
                }
                var productQuantityInCart = cartProductsQuantity[item.ProductId];
                var productQuantityInDeliveryInfo = item.Quantity;
                // Quantities are compared as decimals but shown as Int32, so a fractional quantity
                // is truncated in the message.
                if (productQuantityInCart != productQuantityInDeliveryInfo)
                {
                    result.Message = String.Format(CultureInfo.CurrentUICulture,
                        _languageManager.Translate("/Welvoria/Checkout/AddressStep/Errors/InvalidQuantity"),
                        GetProductDisplayName(item.ProductId), (Int32)productQuantityInDeliveryInfo, (Int32)productQuantityInCart);
                    return result;
                }
            }

            // check all the shipping are selected correctly 
            if (info.Any(i => Guid.Empty.Equals(i.AddressId)))
            {
                // Every delivery row needs an address, checked only once all products and
                // quantities match. A row with Guid.Empty fails the whole allocation.
                result.Message = _languageManager.Translate("/Welvoria/Checkout/AddressStep/Errors/ShippingAddressIsMandatory");
                return result;
            }
            result.IsSuccess = true;
            return result;
        }

        /// <summary>
        /// Returns null when no line item has this catalog entry id. The comparison is ordinal and
        /// case-sensitive, and the name is limited to 100 characters.
        /// </summary>
        protected virtual string GetProductDisplayName(string catalogEntryId)
        {
            var lineItem = _cartHelper.LineItems.FirstOrDefault(i => i.CatalogEntryId.Equals(catalogEntryId, StringComparison.Ordinal));
            if (lineItem == null)
            {
                return null;
            }

            return lineItem.GetDisplayNameOfCurrentLanguage(100);
        }

        /// <summary>
        /// Removes every order address, resets the cart helper and saves, then merges all shipments
        /// back into one. After this no shipping or billing address remains, so PlaceOrder fails
        /// until the address step runs again.
        /// </summary>
        public CheckoutResult ResetShippingAddress()
        {
            // Reset the shipment info
            _cartHelper.Cart.OrderAddresses.Clear();
            _cartHelper.Reset();
            _cartHelper.Cart.AcceptChanges();

            //In case this is the Single Shipping mode, Merge all the shipments in 1 new shipment
            var multipleShippingController = new MultipleShippingController(_cartHelper.Cart);
            multipleShippingController.MergeShipment();

            return new CheckoutResult { IsSuccess = true };
        }

        /// <summary>
        /// Saves the address under the shipping name and points the first shipment of the first
        /// form at it. The shipment's method is cleared, so a method has to be chosen again for the
        /// new address. The cart is saved even when it has no form or no shipment.
        /// </summary>
        private OrderAddress UpdateShippingAddress(Address address)
        {
            var shippingAddress = SaveOrderAddress(address, false);
            if (_cartHelper.Cart.OrderForms.Count > 0 && _cartHelper.Cart.OrderForms[0].Shipments.Count > 0)
            {
                var shipment = _cartHelper.Cart.OrderForms[0].Shipments[0];
                // Guid.Empty marks the shipment as having no chosen method. SetShippingMethod
                // later fills it.
                shipment.ShippingMethodId = Guid.Empty;
                shipment.ShippingAddressId = shippingAddress.Name;
            }
            _cartHelper.Cart.AcceptChanges();
            return shippingAddress;
        }

        /// <summary>
        /// Converts the posted or saved address to an order address and saves it through the
        /// overload below.
        /// </summary>
        private OrderAddress SaveOrderAddress(Address customerAddress, bool isBillingAddress)
        {

            var address = customerAddress.ToOrderAddress();
            return SaveOrderAddress(address, isBillingAddress);
        }

        /// <summary>
        /// Keeps at most one billing and one shipping address per cookie. When the cookie names an
        /// address still in the cart, that address takes the new field values and is returned.
        /// Otherwise the new address is added and the cookie is set to its name. Either way the
        /// returned address is the one the cart holds.
        /// </summary>
        private OrderAddress SaveOrderAddress(OrderAddress address, bool isBillingAddress)
        {
            // The name is fixed per role, so the cookie always ends up holding "Billing Address"
            // or "Shipping Address".
            address.Name = isBillingAddress ? _billingAddressKey : _shippingAddressKey;
            var cookie = isBillingAddress ? CookieHelper.Get(_sessionBillingAddressKey) : CookieHelper.Get(_sessionShippingAddressKey);
            var orderAddress = cookie != null ? _cartHelper.FindAddressByName(cookie.ToString()) : null;
            if (orderAddress == null)
            {
                _cartHelper.Cart.OrderAddresses.Add(address);
                if (isBillingAddress)
                {
                    CookieHelper.Set(_sessionBillingAddressKey, address.Name);
                }
                else
                {
                    CookieHelper.Set(_sessionShippingAddressKey, address.Name);
                }
            }
            else
            {
                // CopyAddress leaves the existing address's id and Name untouched. The incoming
                // object is discarded and never added to the cart.
                CopyAddress(address, orderAddress);
                return orderAddress;
            }
            return address;
        }

        /// <summary>
        /// Get a full collection of Shipping methods, then eliminate those methods which
        /// have shipping countries / regions rows matched with the input shipping address
        /// </summary>
        /// <param name="shippingAddress">input shipping address</param>
        private static List<ShippingMethodDto.ShippingMethodRow> GetUnrestrictedShippingMethodRows(OrderAddress shippingAddress)
        {
            //Retrieve the country
            CountryDto countryResultDto = CountryManager.GetCountry(shippingAddress.CountryCode, true);
            // A value of -1 means not found and turns off the matching check for that level below.
            // For example, an unknown country code gives countryId -1, so country lists on methods
            // are ignored.
            int countryId = -1;
            int regionId = -1;
            if (countryResultDto.Country != null && countryResultDto.Country.Rows.Count > 0)
                countryId = countryResultDto.Country[0].CountryId;

            //Retrieve the list of state/province
            CountryDto countryDto = CountryManager.GetCountries(true);
            // The region is found by comparing the address's State or RegionCode with the province
            // names of all countries. The first province with an equal name wins, whatever country
            // it belongs to.
            if (countryDto.StateProvince != null && countryDto.StateProvince.Count > 0)
            {
                // Find the region id
                foreach (CountryDto.StateProvinceRow state in countryDto.StateProvince)
                {
                    if (state.Name == shippingAddress.State || state.Name == shippingAddress.RegionCode)
                    {
                        regionId = state.StateProvinceId;
                        break;
                    }
                }
            }

            // Find restricted methods.
            ShippingMethodDto shippingMethods = ShippingManager.GetShippingMethods(SiteContext.Current.LanguageName);
            List<ShippingMethodDto.ShippingMethodRow> rows = new List<ShippingMethodDto.ShippingMethodRow>();
            // A method is kept only when neither its country list nor its region list contains the
            // address's country or region. For example, with the address in country 5, a method
            // listing country 5 is dropped and one listing only country 7 is kept.
            foreach (ShippingMethodDto.ShippingMethodRow row in shippingMethods.ShippingMethod.Rows)
            {
                bool isMatched = false;

                //Check the Country
                if (countryId >= 0)
                {
                    ShippingMethodDto.ShippingCountryRow[] sms = row.GetShippingCountryRows();
                    if (sms != null)
                    {
                        foreach (ShippingMethodDto.ShippingCountryRow sm in sms)
                        {
                            if (sm.CountryId == countryId)
                            {
                                isMatched = true;
                                break;
                            }
                        }
                    }
                }

                if (regionId >= 0)
                {
                    ShippingMethodDto.ShippingRegionRow[] sRegions = row.GetShippingRegionRows();
                    if (sRegions != null)
                    {
                        foreach (ShippingMethodDto.ShippingRegionRow sRegion in sRegions)
                        {
                            if (regionId == sRegion.StateProvinceId)
                            {
                                isMatched = true;
                                break;
                            }
                        }
                    }
                }
                if (!isMatched)
                {
                    rows.Add(row);
                }
            }
            return rows;
        }

        /// <summary>
        /// Instantiates each method's gateway by class name and asks it for one rate per shipment
        /// linked to the given address. Usually only the first shipment is linked, giving one rate
        /// per method. An unresolved class name throws and stops the whole calculation.
        /// </summary>
        private IList<ShippingRate> GetShippingRates(OrderAddress shippingAddress, List<ShippingMethodDto.ShippingMethodRow> shippingRows)
        {
            var result = new List<ShippingRate>();
            //Get shipping cost for each shipping  method.
            foreach (ShippingMethodDto.ShippingMethodRow shippingMethod in shippingRows)
            {
                var shippingType = Type.GetType(shippingMethod.ShippingOptionRow.ClassName);
                if (shippingType == null)
                {
                    throw new TypeInitializationException(shippingMethod.ShippingOptionRow.ClassName,
                                                          null);
                }

                string msg = String.Empty;
                //Calculate shipping rate.
                // The gateways take the market in GetRate and are built with their parameterless constructor.
                var market = (new MarketStorage()).GetCurrentMarket();
                // A new gateway instance is created for each method and reused for all of that
                // method's shipments. Any message the gateway writes into msg is not used.
                var shipping = (IShippingGateway)Activator.CreateInstance(shippingType);
                foreach (var form in _cartHelper.Cart.OrderForms)
                {
                    foreach (var shipment in form.Shipments)
                    {
                        // Shipments are matched by address Name, the same value that
                        // UpdateShippingAddress writes into ShippingAddressId.
                        if (shipment.ShippingAddressId == shippingAddress.Name)
                        {
                            result.Add(shipping.GetRate(market, shippingMethod.ShippingMethodId, shipment, ref msg));

                        }
                    }
                }
            }
            return result;
        }


        /// <summary>
        /// Applies coupons, runs the cart-prepare workflow and reports subtotal, discount, shipping
        /// and total in the site currency. The shipping total is then written back to the cart and
        /// the form, and both are saved. An empty cart returns failure with a translated message
        /// and no costs.
        /// </summary>
        public CheckoutResult GetPaymentCost()
        {
            _promotionHelper.ApplyCouponCode();
            if (_cartHelper.IsEmpty)
            {
                return new CheckoutResult
                {
                    IsSuccess = false,
                    PaymentCost = null,
                    Message = _languageManager.Translate("/Welvoria/CheckOut/AddressStep/CartIsEmpty")
                };
            }

            // The workflow runs before the properties below are read, because the discount and
            // shipping figures come from values it sets on the form.
            OrderGroupWorkflowManager.RunWorkflow(_cartHelper.Cart, OrderGroupWorkflowManager.CartPrepareWorkflowName);

            var cost = new PaymentCost
                {
                    ShippingCost = ShippingPrice,
                    ShippingCostString = ShippingPrice.ToString(),
                    SubtotalCost = SubTotalPrice,
                    SubtotalCostString = SubTotalPrice.ToString(),
                    DiscountAmount = OrderDiscount,
                    DiscountAmountString = OrderDiscount.ToString(),
                    TotalCost = TotalPrice,
                    TotalCostString = TotalPrice.ToString()
                };

            // This writes shipping plus handling, as ShippingPrice sums them, into the
            // ShippingTotal fields.
            _cartHelper.Cart.ShippingTotal = cost.ShippingCost.Amount;
            _cartHelper.OrderForm.ShippingTotal = cost.ShippingCost.Amount;

            _cartHelper.Cart.AcceptChanges();
            _cartHelper.OrderForm.AcceptChanges();

            return new CheckoutResult
            {
                IsSuccess = true,
                PaymentCost = cost
            };
        }

        /// <summary>
        /// Sums list price times quantity over all line items, labelled in the site currency. For
        /// example, two items at 100 and one at 30 give 230.
        /// </summary>
        private Money SubTotalPrice
        {
            get { return new Money(_cartHelper.LineItems.Sum(item => item.ListPrice * item.Quantity), SiteContext.Current.Currency); }
        }

        private Money OrderDiscount
        {
            // The form's discount is the total of its line items' discounts, order-level ones included.
            get { return new Money(_cartHelper.OrderForm.DiscountAmount, SiteContext.Current.Currency); }
        }

        /// <summary>
        /// Reads the first order form directly, so a cart with no forms throws here. Handling is
        /// included in the figure.
        /// </summary>
        private Money ShippingPrice
        {
            get
            {
                OrderForm form = _cartHelper.Cart.OrderForms[0];
                return new Money(form.ShippingTotal + form.HandlingTotal, SiteContext.Current.Currency);
            }
        }

        /// <summary>
        /// For example, subtotal 200, discount 20, shipping 10 and handling 5 give a total of 195.
        /// </summary>
        private Money TotalPrice
        {
            get { return SubTotalPrice - OrderDiscount + ShippingPrice; }
        }

        /// <summary>
        /// A null line item counts as zero discount.
        /// </summary>
        private static decimal GetItemDiscount(LineItem currentLineItem)
        {
            if (currentLineItem == null)
            {
                return decimal.Zero;
            }
            return currentLineItem.LineItemDiscountAmount;
        }

        /// <summary>
        /// To get all the payment step information
        /// </summary>
        public CompanyCheckoutPaymentResult GetPaymentStepInformation(string languageCode)
        {
            // Builds a per-shipment summary for the payment page from the first order form: line
            // items, subtotal, shipping cost, tax, address and method name, plus the order
            // discount and the amount to pay. A cart with no forms returns an unsuccessful result.
            var result = new CompanyCheckoutPaymentResult { IsSuccess = false };

            if (_cartHelper.Cart.OrderForms.Count == 0)
            {
                return result;
            }


            // The check comes before coupons are applied, and it decides both whether the prepare
            // workflow runs and how each line item is built.
            var multiShipment = CheckMultiShipment();

            _promotionHelper.ApplyCouponCode();
            // Carts with several shipments skip the prepare workflow here, so their figures are
            // read as they already stand in the cart.
            if (!multiShipment)
            {
                OrderGroupWorkflowManager.RunWorkflow(_cartHelper.Cart, OrderGroupWorkflowManager.CartPrepareWorkflowName);
            }

            var shipments = new List<CompanyCheckoutShipment>();
            var form = _cartHelper.Cart.OrderForms.ToArray().FirstOrDefault();
            var itemResult = new CompanyCheckoutItemResult();
            var orderFormController = new OrderFormController(form);
            // Shipments are numbered from 1 in form order.
            var index = 1;

            foreach (Shipment shipment in form.Shipments)
            {
                var lineItems = Shipment.GetShipmentLineItems(shipment);
                var lineItemsList = new List<CompanyCheckoutLineItem>();
                foreach (var t in lineItems)
                {
                    var lineItem = new CompanyCheckoutLineItem(t, shipment, multiShipment);
                    lineItemsList.Add(lineItem);
                }

                var companyShipment = new CompanyCheckoutShipment();

                companyShipment.LineItems = lineItemsList.ToArray();
                // The subtotal and tax come from the shipment's own line items through
                // OrderFormController, which is built once for the first form.
                companyShipment.SubtotalCost = orderFormController.GetShipmentSubtotal(shipment).ToString();
                companyShipment.ShippingCost = GetShippingCostForShipment(shipment, languageCode);
                companyShipment.ShipmentTax = orderFormController.CalculateTaxes(shipment).ToString();

                //get shipping address
                var gosAddresses = _cartHelper.Cart.OrderAddresses.ToArray();
                // Name matching is case-sensitive and ordinal. A shipment with no matching address
                // leaves the address fields of its summary unset.
                var shippingAddress = gosAddresses.FirstOrDefault(c => c.Name.Equals(shipment.ShippingAddressId));

                if (shippingAddress != null)
                {
                    // Line2 is shown when Line1 is empty.
                    companyShipment.ShippingAddressContent = !String.IsNullOrEmpty(shippingAddress.Line1) ? shippingAddress.Line1 : shippingAddress.Line2;
                    companyShipment.ShippingAddressTitle = String.Format(CultureInfo.InvariantCulture, "{0} {1}", shippingAddress.FirstName, shippingAddress.LastName);
                    companyShipment.Zip = shippingAddress.PostalCode;

                    // A missing country name is looked up by a case-insensitive code match and
                    // stored on the cart's address object, or set to empty when no country
                    // matches.
                    if (String.IsNullOrEmpty(shippingAddress.CountryName))
                    {
                        var countries = CountryManager.GetCountries().Country;
                        CountryDto.CountryRow countryRow = countries.FirstOrDefault(c => c.Code.Equals(shippingAddress.CountryCode, StringComparison.OrdinalIgnoreCase));
                        shippingAddress.CountryName = countryRow == null ? String.Empty : countryRow.Name;
                    }
                    companyShipment.CountryName = shippingAddress.CountryName;
                }

                companyShipment.ShippingMethodName = shipment.GetDisplayName();

                companyShipment.Index = index++;

                shipments.Add(companyShipment);
            }

            itemResult.Items = shipments.ToArray();

            // The order-level discount is taken from OrderFormController, while the total to pay
            // is the form's own Total.
            itemResult.OrderDiscount = new Money(orderFormController.OrderFormTotalDiscount.Amount, SiteContext.Current.Currency).ToString();

            itemResult.TotalToPay = new Money(form.Total, SiteContext.Current.Currency).ToString();

            result.Result = itemResult;
            result.IsSuccess = true;
            return result;
        }

        /// <summary>
        /// Returns true only when the first order form has more than one shipment. A cart with no
        /// forms counts as a single shipment.
        /// </summary>
        private bool CheckMultiShipment()
        {
            if (_cartHelper.Cart.OrderForms.Count == 0)
            {
                return false;
            }
            var postingForm = _cartHelper.Cart.OrderForms.ToArray().FirstOrDefault();

            if (postingForm.Shipments.ToArray().Length > 1)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Prices one shipment with its own method's gateway, converts the result to the site
        /// currency and subtracts the shipment's shipping discount. The result is returned as a
        /// formatted string. For example, a rate of 12 with a discount of 2, both in the site
        /// currency, gives the formatted value of 10.
        /// </summary>
        protected static string GetShippingCostForShipment(Shipment shipment, string languageCode)
        {
            var shippingMethods = ShippingManager.GetShippingMethods(languageCode);
            // The method list is read in the caller's language. An unresolvable gateway class name
            // throws TypeInitializationException.
            var shippingMethodDto = shippingMethods.ShippingMethod.Where(c => c.ShippingMethodId.Equals(shipment.ShippingMethodId)).FirstOrDefault();
            var shippingType = Type.GetType(shippingMethodDto.ShippingOptionRow.ClassName);

            if (shippingType == null)
            {
                throw new TypeInitializationException(shippingMethodDto.ShippingOptionRow.ClassName, null);
            }

            string errorMessage = String.Empty;

            var shipping = (IShippingGateway)Activator.CreateInstance(shippingType);

            // As written this passed no market; with none the gateway reads the method in the site language.
            var shippingCost = shipping.GetRate(null, shipment.ShippingMethodId, shipment, ref errorMessage).Money;

            if (!shippingCost.Currency.Equals(SiteContext.Current.Currency))
            {
                shippingCost = CurrencyFormatter.ConvertCurrency(shippingCost, SiteContext.Current.Currency);
            }

            // The discount amount is taken to be in the site currency and is subtracted after
            // conversion.
            shippingCost = shippingCost - new Money(shipment.ShippingDiscountAmount, SiteContext.Current.Currency);

            return shippingCost.ToString();
        }

        /// <summary>
        /// To place the whole order
        /// </summary>
        public CheckoutResult PlaceOrder(IEnumerable<IPaymentOption> paymentOptionControls, IEnumerable<PaymentMethodDto.PaymentMethodRow> paymentMethodRows)
        {
            // Replaces the form's payments with new ones built from the paired controls and method
            // rows. It sets the customer id and name on the cart and then places the order. It
            // fails without side effects when the cart lacks a shipping or billing address, or
            // when the cart is empty.
            var result = new CheckoutResult { IsSuccess = false, OrderContent = new OrderContent() };
            OrderAddress[] addresses = _cartHelper.Cart.OrderAddresses.ToArray();
            // Multi-shipment addresses use the "Shipping_" prefix, while single shipment uses the
            // fixed shipping name. Either kind satisfies the check.
            int numShippingAddress = addresses.Count(i => i.Name.StartsWith("Shipping_", StringComparison.OrdinalIgnoreCase)
                                                  || i.Name.Equals(_shippingAddressKey, StringComparison.OrdinalIgnoreCase));

            int numBillingAddress = addresses.Count(i => i.Name.Equals(_billingAddressKey, StringComparison.OrdinalIgnoreCase));
            if (numShippingAddress == 0 || numBillingAddress == 0)
            {
                result.Message = _languageManager.Translate("/Welvoria/Checkout/PaymentStep/Errors/NoAddressFound");
                return result;
            }

            try
            {
                // The empty-cart and null-argument checks sit inside the try.
                // ArgumentNullException is an ArgumentException, so a null list returns its
                // message instead of escaping the method.
                if (_cartHelper.IsEmpty)
                {
                    result.Message = _languageManager.Translate("/Welvoria/CheckOut/AddressStep/CartIsEmpty");
                    return result;
                }
                if (paymentOptionControls == null)
                {
                    throw new ArgumentNullException("paymentOptionControls");
                }
                if (paymentMethodRows == null)
                {
                    throw new ArgumentNullException("paymentMethodRows");
                }

                // Clear Old Payment
                foreach (Payment payment in _cartHelper.OrderForm.Payments)
                {
                    // Payments already on the form are removed first so that retries do not add
                    // up.
                    payment.Delete();
                }

                decimal totalAmount = 0;
                // Controls and method rows are paired by index, so both sequences must be in the
                // same order and the row list must be at least as long.
                for (int i = 0; i < paymentOptionControls.Count(); i++)
                {
                    var controller = paymentOptionControls.ElementAt(i);
                    var newPayment = controller.PreProcess(_cartHelper.OrderForm);

                    if (newPayment != null)
                    {
                        var methodsRow = paymentMethodRows.ElementAt(i);
                        newPayment.PaymentMethodId = methodsRow.PaymentMethodId;
                        newPayment.PaymentMethodName = methodsRow.Name;

                        // The method list is loaded once per controller, before
                        // CheckPaymentMethodIsOptional reads it.
                        if (_paymentMethodDto == null)
                        {
                            _paymentMethodDto = PaymentManager.GetPaymentMethods(SiteContext.Current.LanguageName);
                        }

                        var isOptional = CheckPaymentMethodIsOptional(methodsRow);
                        if (isOptional)
                        {
                            // An optional payment such as a gift card is kept only when it has a
                            // positive amount, and that amount lowers what later required payments
                            // must cover.
                            if (newPayment.Amount > 0)
                            {
                                totalAmount += newPayment.Amount;
                                _cartHelper.OrderForm.Payments.Add(newPayment);
                            }
                        }
                        else
                        {

                            // A required payment is set to whatever part of the form total is
                            // still unpaid, so order matters. For example, with a total of 100, an
                            // optional 30 followed by a card gives the card 70. A card placed
                            // before the optional payment would be set to 100, and the optional 30
                            // would then be added on top.
                            var remainingAmount = _cartHelper.OrderForm.Total - totalAmount;

                            // There are still remaining amount remained to be paid. Add the last found payment method to pay for this amount.
                            if (remainingAmount > 0)
                            {
                                newPayment.Amount = remainingAmount;
                                _cartHelper.OrderForm.Payments.Add(newPayment);
                            }
                        }
                    }
                }

                // The payments are saved before the customer details are set, and those details
                // are saved later by the checkout steps in PlaceOrderInternal.
                _cartHelper.Cart.AcceptChanges();
                _cartHelper.Cart.CustomerId = CustomerContext.Current.CurrentContactId;

                // The billing address is found through the cookie set in SaveOrderAddress. The
                // names are HTML-encoded before they become the cart's customer name.
                var billingAddress = GetBillingAddress();
                _cartHelper.Cart.CustomerName = String.Format(CultureInfo.CurrentCulture, "{0} {1}", StringExtension.ToHtmlEncoded(billingAddress.FirstName), StringExtension.ToHtmlEncoded(billingAddress.LastName));
                var to = billingAddress.Email;
                // The store address from the app settings is used both as the sender of both mails
                // and as the recipient of the store notification.
                var from = ConfigurationManager.AppSettings["Mediachase.StoreEmail"];
                result = PlaceOrderInternal(paymentOptionControls, to, from);
            }
            catch (ArgumentException e)
            {
                // Only ArgumentException and its subclasses are caught here. PlaceOrderInternal
                // handles its own exceptions.
                result.Message = e.Message;
                return result;
            }
            return result;
        }

        /// <summary>
        /// Finds the loaded payment method with the same system keyword, ignoring case, and returns
        /// its "GiftCardIsOptional" parameter parsed as a Boolean. When the method or the parameter
        /// is absent it returns false, so the payment is treated as required.
        /// </summary>
        private bool CheckPaymentMethodIsOptional(PaymentMethodDto.PaymentMethodRow paymentMethodRow)
        {
            foreach (PaymentMethodDto.PaymentMethodRow row in _paymentMethodDto.PaymentMethod)
            {
                if (String.Compare(paymentMethodRow.SystemKeyword, row.SystemKeyword, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    var parameters = row.GetPaymentMethodParameterRows();
                    // Boolean.Parse throws FormatException for a value other than "true" or
                    // "false", in any casing.
                    return parameters.Where(paramRow => paramRow.Parameter == "GiftCardIsOptional").Select(paramRow => Boolean.Parse(paramRow.Value)).FirstOrDefault();
                }
            }
            return false;
        }

        /// <summary>
        /// Inside a transaction scope it runs the checkout workflow, checks that payments cover the
        /// total, converts the cart to a purchase order, records a note and KPIs, deletes the cart
        /// and coupon cookie, and post-processes payments. Mails are sent only after the scope and
        /// only when an order was created. Any caught exception returns its message with IsSuccess
        /// false.
        /// </summary>
        private CheckoutResult PlaceOrderInternal(IEnumerable<IPaymentOption> paymentOptionControls, string customerEmail, string storeEmail)
        {
            var result = new CheckoutResult { IsSuccess = false, OrderContent = new OrderContent() };
            PurchaseOrder purchaseOrder = null;

            try
            {
                // Everything in the block commits only when Complete is reached. Any exception
                // before that leaves the scope uncompleted when it is disposed, which rolls the
                // database work back.
                using (var _ts = new TransactionScope())
                {
                    OrderGroupWorkflowManager.RunWorkflow(_cartHelper.Cart, OrderGroupWorkflowManager.CartCheckOutWorkflowName);

                    // The authorized plus captured payment totals must reach the cart total. For
                    // example, 70 authorized on a total of 100 throws a PaymentException, and the
                    // order is not created.
                    if (_cartHelper.OrderForm.AuthorizedPaymentTotal + _cartHelper.OrderForm.CapturedPaymentTotal < _cartHelper.Cart.Total)
                    {
                        throw new PaymentException(PaymentException.ErrorType.ProviderError, String.Empty, "Failed to process payment.");
                    }
                    // to Convert the shopping cart into a purchase order.
                    var multiShippingSession = HttpContext.Current.Session["ShippingPackage"] as ICollection<ShippingPackage>;
                    // Packages in the session, set by UpdateCart, select the multiple-shipping
                    // placement. Otherwise the cart is saved directly as a purchase order.
                    purchaseOrder = multiShippingSession != null ?
                        new MultipleShippingController(_cartHelper.Cart).PlacePurchaseOrder(multiShippingSession) :
                        _cartHelper.Cart.SaveAsPurchaseOrder();

                    // The site id is stored in "N" format, which is 32 hex digits without hyphens.
                    purchaseOrder.SiteId = SiteContext.Current.SiteId.ToString("N");

                    if (CustomerContext.Current.CurrentContact != null)
                    {
                        CustomerContext.Current.CurrentContact.LastOrder = purchaseOrder.Created;
                    }
                    // The note pattern is filled with the current user name and the fixed source
                    // text "Public site".
                    AddNoteToPurchaseOrder("OrderNote_NewOrderPattern", purchaseOrder, SecurityContext.Current.CurrentUserName, "Public site");
                    purchaseOrder.AcceptChanges();

                    result.OrderContent.OrderNumber = purchaseOrder.TrackingNumber;
                    result.OrderContent.EmailAddress = customerEmail;

                    // This runs before the cart is deleted, because it reads the cart's line
                    // items.
                    IncreaseKPI();
                    // Delete the cart
                    _cartHelper.Cart.Delete();
                    // The cart deletion is persisted inside the same transaction, so a later
                    // failure keeps the cart.
                    _cartHelper.Cart.AcceptChanges();

                    // Delete coupon code cookie
                    var couponCodeCookieName = SecurityContext.Current.GetCurrentUserComplexKey(MarketingContext.ContextConstants.Coupons);
                    // The coupon cookie name is derived from the current user's key. Nothing is
                    // removed when that key is empty.
                    if (!String.IsNullOrEmpty(couponCodeCookieName))
                    {
                        CookieHelper.Remove(couponCodeCookieName);
                    }

                    // Payment controls post-process the new order's first form only after the
                    // order exists and the cart is gone.
                    if (paymentOptionControls.Count() > 0 && purchaseOrder.OrderForms.Count > 0)
                    {
                        foreach (IPaymentOption controlItem in paymentOptionControls)
                        {
                            controlItem.PostProcess(purchaseOrder.OrderForms[0]);
                        }
                    }

                    // The line item names are rewritten in the site language, but purchaseOrder is
                    // not saved again after this.
                    UpdateDisplayNameWithCurrentLanguage(purchaseOrder);

                    // IsSuccess is set only after Complete, so the early returns in the catch
                    // blocks below all report failure.
                    _ts.Complete();
                    result.IsSuccess = true;
                }
            }
            catch (PaymentException exc)
            {
                // Payment and application errors show the inner exception's message when there is
                // one, otherwise their own message.
                Logger.Debug("Exception when placing order.", exc);
                result.Message = exc.InnerException != null ? exc.InnerException.Message : exc.Message;
                return result;
            }
            catch (ApplicationException exc)
            {
                Logger.Debug("Exception when placing order.", exc);
                result.Message = exc.InnerException != null ? exc.InnerException.Message : exc.Message;
                return result;
            }
            catch (System.Threading.ThreadAbortException)
            {
            }
            catch (Exception exc)
            {
                // Other exceptions report their own message. ThreadAbortException is caught
                // separately above with an empty handler, and the runtime raises it again at the
                // end of that handler.
                Logger.Debug("Exception when placing order.", exc);
                result.Message = exc.Message;
                return result;
            }

            // A purchaseOrder that is not null here means the scope completed, because every catch
            // that follows a failure returns early.
            if (purchaseOrder != null)
            {
                // The store address is the sender, the customer is the "to" address, and the store
                // address is also the admin recipient.
                SendMails(purchaseOrder, Settings.Instance.SiteDisplayName,
                            storeEmail,
                            customerEmail,
                            storeEmail);
            }

            return result;
        }

        /// <summary>
        /// Increments the order counter once per region rather than once per item. For example,
        /// three items where two share region R1 and one is in R2 give two calls: for the first R1
        /// item and for the R2 item. Items with no region are skipped.
        /// </summary>
        private void IncreaseKPI()
        {
            List<string> regionList = new List<string>();
            foreach (var item in _cartHelper.LineItems)
            {
                // A new ProductHelper is created for each line item. The region is the catalog
                // node it returns for the item's entry.
                CatalogNode catalogNode = (new ProductHelper()).GetRegion(item.CatalogEntryId);
                if (catalogNode != null)
                {
                    string id = catalogNode.ID;
                    if (!regionList.Contains(id))
                    {
                        regionList.Add(id);
                        CmoGadgetController.IncreaseOrder(item.CatalogEntryId);
                    }
                }
            }
        }

        /// <summary>
        /// Rewrites each line item's display name on every form of the purchase order. A null
        /// order, or one with no forms or no items, is left unchanged.
        /// </summary>
        private static void UpdateDisplayNameWithCurrentLanguage(PurchaseOrder po)
        {
            if (po != null && po.OrderForms != null && po.OrderForms.Count > 0)
            {
                foreach (OrderForm of in po.OrderForms)
                {
                    if (of.LineItems != null && of.LineItems.Count > 0)
                    {
                        foreach (LineItem li in of.LineItems)
                        {
                            li.DisplayName = GetDisplayNameOfCurrentLanguage(li, 100);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Temporarily sets the thread's UI culture to the site language, so the catalog entry name
        /// resolves in that language, and restores the previous culture afterwards. A missing
        /// catalog entry falls back to the item's stored name. A maxSize of zero or less is treated
        /// as 100.
        /// </summary>
        private static string GetDisplayNameOfCurrentLanguage(LineItem item, int maxSize)
        {
            var originalUICulture = System.Threading.Thread.CurrentThread.CurrentUICulture;
            System.Threading.Thread.CurrentThread.CurrentUICulture = new CultureInfo(SiteContext.Current.LanguageName);
            var entry = CatalogContext.Current.GetCatalogEntry(item.CatalogEntryId, new CatalogEntryResponseGroup(CatalogEntryResponseGroup.ResponseGroup.CatalogEntryFull));
            // Both branches trim the name to the same length with StripPreviewText.
            string result = entry != null ? StoreHelper.GetEntryDisplayName(entry).StripPreviewText(maxSize <= 0 ? 100 : maxSize) : item.DisplayName.StripPreviewText(maxSize <= 0 ? 100 : maxSize);
            System.Threading.Thread.CurrentThread.CurrentUICulture = originalUICulture;
            return result;
        }

        /// <summary>
        /// Finds the billing address by the name held in the billing cookie.
        /// </summary>
        private OrderAddress GetBillingAddress()
        {
            string addressId = CookieHelper.Get(_sessionBillingAddressKey);
            return _cartHelper.FindAddressByName(addressId);
        }

        private static void AddNoteToPurchaseOrder(string noteDetailsPatternName, PurchaseOrder purchaseOrder, params string[] parameters)
        {
            var resManager = new StoreResourceManager();
            string detail = resManager.GetString(noteDetailsPatternName);
            // The pattern from the resource manager is filled with the parameters in invariant
            // culture, and the result is added as a system note for the current user.
            string noteDetails = String.Format(CultureInfo.InvariantCulture, detail, parameters);
            OrderNotesManager.AddNoteToPurchaseOrder(purchaseOrder, noteDetails, OrderNoteTypes.System, SecurityContext.Current.CurrentUserId);
        }

        /// <summary>
        /// Sends the mails.
        /// </summary>
        /// <param name="order">The order.</param>
        /// <param name="storeTitle">The store title.</param>
        /// <param name="from">From.</param>
        /// <param name="to">To.</param>
        /// <param name="adminEmailAddress">The admin email address.</param>
        /// <exception cref="System.ArgumentNullException">order</exception>
        private void SendMails(PurchaseOrder order, string storeTitle, string from, string to, string adminEmailAddress)
        {
            if (order == null)
            {
                throw new ArgumentNullException("order");
            }

            // Both mail templates get the order under the key "OrderGroup".
            var dic = new Dictionary<string, object> { { "OrderGroup", order } };

            bool enableSsl;
            // A missing or unparsable Mail.EnableSsl setting means SSL is off.
            if (!Boolean.TryParse(ConfigurationManager.AppSettings.Get("Mail.EnableSsl"), out enableSsl))
            {
                enableSsl = false;
            }

            try
            {
                // The confirmation goes to the customer, with the customer name and store title in
                // its subject. The notification goes to the admin address, with the tracking
                // number and store title in its subject. Both are rendered in the current thread
                // culture.
                var mailController = new MailController(enableSsl, true);
                var msg = String.Format(CultureInfo.InvariantCulture, _languageManager.Translate("/Welvoria/Checkout/ConfirmationStep/Email/OrderConfirm"), order.CustomerName, storeTitle);
                var templateContent = TemplateService.Process("order-purchaseorder-confirm", System.Threading.Thread.CurrentThread.CurrentCulture, dic);
                mailController.SendMail(from, to, msg, templateContent);

                msg = String.Format(CultureInfo.InvariantCulture, _languageManager.Translate("/Welvoria/Checkout/ConfirmationStep/Email/OrderNotification"), order.TrackingNumber, storeTitle);
                templateContent = TemplateService.Process("order-purchaseorder-notify", System.Threading.Thread.CurrentThread.CurrentCulture, dic);
                // If the first mail fails, the exception skips the second mail too.
                mailController.SendMail(from, adminEmailAddress, msg, templateContent);
            }
            catch (FormatException fex)
            {
                // Every mail failure is logged at Debug level and swallowed, so the order, which
                // is already placed, is still reported as successful.
                Logger.Debug(String.Format(CultureInfo.InvariantCulture, "Failed to send emails for order {0}. Format Exception:", order.OrderGroupId), fex);
            }
            catch (System.Net.Mail.SmtpException smtpExc)
            {
                Logger.Debug(String.Format(CultureInfo.InvariantCulture, "Failed to send emails for order {0}. Smtp Exception:", order.OrderGroupId), smtpExc);
            }
            catch (Exception exc)
            {
                Logger.Debug(String.Format(CultureInfo.InvariantCulture, "Failed to send emails for order {0}. Exception:", order.OrderGroupId), exc);
            }
        }
    }
}
