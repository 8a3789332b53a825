/*
 * Defines the order management and order administration permissions as PermissionType values in
 * the EPiCommerce group, each named by a colon-separated string. The static fields are the single
 * source of these objects. The instance properties on this transient service return those same
 * objects, so code that resolves the class from the container and code that reads the fields
 * directly see identical permissions. The class holds no state of its own.
 */
using EPiServer.DataAnnotations;
using EPiServer.Security;
using EPiServer.ServiceLocation;

namespace Mediachase.Commerce.Orders
{
    /// <summary>
    /// Allows user to have predefined orders administration permissions. 
    /// </summary>
    [PermissionTypes]
    [ServiceConfiguration(Lifecycle = ServiceInstanceScope.Transient)]
    public class OrdersPermissions
    {
        #region Const
        /// <summary>
        /// Order management permissions
        /// </summary>
        public static readonly PermissionType OrderView = new PermissionType("EPiCommerce", "order:mng:view");
        /// <summary>
        /// Each management name follows order:mng:&lt;action&gt;; the group and name strings define
        /// the permission, and the C# field name plays no part in it.
        /// </summary>
        public static readonly PermissionType OrderCreate = new PermissionType("EPiCommerce", "order:mng:create");
        public static readonly PermissionType OrderEdit = new PermissionType("EPiCommerce", "order:mng:edit");
        public static readonly PermissionType OrderDelete = new PermissionType("EPiCommerce", "order:mng:delete");
        public static readonly PermissionType OrderNotify = new PermissionType("EPiCommerce", "order:mng:notify");
        /// <summary>
        /// This is order:mng:payments, a permission distinct from the order:admin:payments:mng
        /// names further down, which cover payment administration.
        /// </summary>
        public static readonly PermissionType OrderPayments = new PermissionType("EPiCommerce", "order:mng:payments");
        /// <summary>
        /// Multi-word actions add further colon segments, as in split:shipments, instead of joining
        /// the words.
        /// </summary>
        public static readonly PermissionType OrderSplitShipments = new PermissionType("EPiCommerce", "order:mng:split:shipments");
        public static readonly PermissionType OrderDiscretionaryCreditPayment = new PermissionType("EPiCommerce", "order:mng:discretionary:credit:payment");
        public static readonly PermissionType OrderDiscount = new PermissionType("EPiCommerce", "order:mng:discount");
        public static readonly PermissionType OrderChangePrice = new PermissionType("EPiCommerce", "order:mng:change:price");
        /// <summary>
        /// The three return permissions share the order:mng:return prefix, and creating an exchange
        /// is a permission separate from creating a plain return.
        /// </summary>
        public static readonly PermissionType OrderReturnCreate = new PermissionType("EPiCommerce", "order:mng:return:create");
        public static readonly PermissionType OrderReturnCreateExchange = new PermissionType("EPiCommerce", "order:mng:return:create:exchange");
        public static readonly PermissionType OrderReturnReceiving = new PermissionType("EPiCommerce", "order:mng:return:receiving");
        /// <summary>
        /// The name ends in shipment:packing while the field and property say Packaging, so any
        /// check or grant made by string must use packing.
        /// </summary>
        public static readonly PermissionType OrderShipmentPackaging = new PermissionType("EPiCommerce", "order:mng:shipment:packing");
        /// <summary>
        /// Packing and completing a shipment are distinct permission objects, so holding one does
        /// not imply the other.
        /// </summary>
        public static readonly PermissionType OrderShipmentComplete = new PermissionType("EPiCommerce", "order:mng:shipment:complete");

        /// <summary>
        /// Order administration permissions
        /// </summary>
        public static readonly PermissionType OrderMetaClassView = new PermissionType("EPiCommerce", "order:admin:meta:cls:mng:view");
        /// <summary>
        /// Administration names follow order:admin:&lt;area&gt;:mng:&lt;action&gt;, with meta:cls
        /// as the area here; every area below has view, delete, create and edit, and taxes also has
        /// import.
        /// </summary>
        public static readonly PermissionType OrderMetaClassDelete = new PermissionType("EPiCommerce", "order:admin:meta:cls:mng:delete");
        public static readonly PermissionType OrderMetaClassCreate = new PermissionType("EPiCommerce", "order:admin:meta:cls:mng:create");
        public static readonly PermissionType OrderMetaClassEdit = new PermissionType("EPiCommerce", "order:admin:meta:cls:mng:edit");
        public static readonly PermissionType OrderMetaFieldView = new PermissionType("EPiCommerce", "order:admin:meta:fld:mng:view");
        public static readonly PermissionType OrderMetaFieldDelete = new PermissionType("EPiCommerce", "order:admin:meta:fld:mng:delete");
        public static readonly PermissionType OrderMetaFieldCreate = new PermissionType("EPiCommerce", "order:admin:meta:fld:mng:create");
        public static readonly PermissionType OrderMetaFieldEdit = new PermissionType("EPiCommerce", "order:admin:meta:fld:mng:edit");
        /// <summary>
        /// Despite the View prefix on these four field names, they cover all four administrative
        /// actions on payments; the action is the last name segment.
        /// </summary>
        public static readonly PermissionType OrderViewPayments = new PermissionType("EPiCommerce", "order:admin:payments:mng:view");
        public static readonly PermissionType OrderViewPaymentsDelete = new PermissionType("EPiCommerce", "order:admin:payments:mng:delete");
        public static readonly PermissionType OrderViewPaymentsCreate = new PermissionType("EPiCommerce", "order:admin:payments:mng:create");
        public static readonly PermissionType OrderViewPaymentsEdit = new PermissionType("EPiCommerce", "order:admin:payments:mng:edit");
        /// <summary>
        /// Shipping administration is split into jurisdictions, providers, packages and methods,
        /// each with its own segment after shipping and its own four actions.
        /// </summary>
        public static readonly PermissionType OrderShippingJurView = new PermissionType("EPiCommerce", "order:admin:shipping:jur:mng:view");
        public static readonly PermissionType OrderShippingJurDelete = new PermissionType("EPiCommerce", "order:admin:shipping:jur:mng:delete");
        public static readonly PermissionType OrderShippingJurCreate = new PermissionType("EPiCommerce", "order:admin:shipping:jur:mng:create");
        public static readonly PermissionType OrderShippingJurEdit = new PermissionType("EPiCommerce", "order:admin:shipping:jur:mng:edit");
        public static readonly PermissionType OrderShippingProvView = new PermissionType("EPiCommerce", "order:admin:shipping:providers:mng:view");
        public static readonly PermissionType OrderShippingProvDelete = new PermissionType("EPiCommerce", "order:admin:shipping:providers:mng:delete");
        public static readonly PermissionType OrderShippingProvCreate = new PermissionType("EPiCommerce", "order:admin:shipping:providers:mng:create");
        public static readonly PermissionType OrderShippingProvEdit = new PermissionType("EPiCommerce", "order:admin:shipping:providers:mng:edit");
        public static readonly PermissionType OrderShippingPckgView = new PermissionType("EPiCommerce", "order:admin:shipping:packages:mng:view");
        public static readonly PermissionType OrderShippingPckgDelete = new PermissionType("EPiCommerce", "order:admin:shipping:packages:mng:delete");
        public static readonly PermissionType OrderShippingPckgCreate = new PermissionType("EPiCommerce", "order:admin:shipping:packages:mng:create");
        public static readonly PermissionType OrderShippingPckgEdit = new PermissionType("EPiCommerce", "order:admin:shipping:packages:mng:edit");
        public static readonly PermissionType OrderShippingMethodsView = new PermissionType("EPiCommerce", "order:admin:shipping:methods:mng:view");
        public static readonly PermissionType OrderShippingMethodsDelete = new PermissionType("EPiCommerce", "order:admin:shipping:methods:mng:delete");
        public static readonly PermissionType OrderShippingMethodsCreate = new PermissionType("EPiCommerce", "order:admin:shipping:methods:mng:create");
        public static readonly PermissionType OrderShippingMethodsEdit = new PermissionType("EPiCommerce", "order:admin:shipping:methods:mng:edit");
        public static readonly PermissionType OrderTaxesView = new PermissionType("EPiCommerce", "order:admin:taxes:mng:view");
        public static readonly PermissionType OrderTaxesDelete = new PermissionType("EPiCommerce", "order:admin:taxes:mng:delete");
        public static readonly PermissionType OrderTaxesCreate = new PermissionType("EPiCommerce", "order:admin:taxes:mng:create");
        public static readonly PermissionType OrderTaxesEdit = new PermissionType("EPiCommerce", "order:admin:taxes:mng:edit");
        /// <summary>
        /// Import is the one extra action, present only for taxes, under the same
        /// order:admin:taxes:mng prefix as its other four.
        /// </summary>
        public static readonly PermissionType OrderTaxesImport = new PermissionType("EPiCommerce", "order:admin:taxes:mng:import");
        /// <summary>
        /// Unlike every other name here, this one has no mng or admin segment, only a single
        /// segment after order.
        /// </summary>
        public static readonly PermissionType OrderTabView = new PermissionType("EPiCommerce", "order:tabviewpermission");
        #endregion

        /// <summary>
        /// Each property returns its static field unchanged, one property per field with the Order
        /// prefix dropped; since the class is registered as transient, each resolve yields a new
        /// instance exposing the same shared PermissionType objects.
        /// </summary>
        public PermissionType View => OrderView;
        public PermissionType Create => OrderCreate;
        public PermissionType Edit => OrderEdit;
        public PermissionType Delete => OrderDelete;
        public PermissionType Notify => OrderNotify;
        public PermissionType Payments => OrderPayments;
        public PermissionType SplitShipments => OrderSplitShipments;
        public PermissionType DiscretionaryCreditPayment => OrderDiscretionaryCreditPayment;
        public PermissionType Discount => OrderDiscount;
        public PermissionType ChangePrice => OrderChangePrice;
        public PermissionType ReturnCreate => OrderReturnCreate;
        public PermissionType ReturnCreateExchange => OrderReturnCreateExchange;
        public PermissionType ReturnReceiving => OrderReturnReceiving;
        public PermissionType ShipmentPackaging => OrderShipmentPackaging;
        public PermissionType ShipmentComplete => OrderShipmentComplete;
        /// <summary>
        /// From here the properties mirror the administration fields, in the same area-by-area
        /// order as their declarations.
        /// </summary>
        public PermissionType MetaClassView => OrderMetaClassView;
        public PermissionType MetaClassDelete => OrderMetaClassDelete;
        public PermissionType MetaClassCreate => OrderMetaClassCreate;
        public PermissionType MetaClassEdit => OrderMetaClassEdit;
        public PermissionType MetaFieldView => OrderMetaFieldView;
        public PermissionType MetaFieldDelete => OrderMetaFieldDelete;
        public PermissionType MetaFieldCreate => OrderMetaFieldCreate;
        public PermissionType MetaFieldEdit => OrderMetaFieldEdit;
        /// <summary>
        /// These four keep the ViewPayments prefix of their fields, so ViewPaymentsCreate returns
        /// the admin payments create permission, not a viewing one.
        /// </summary>
        public PermissionType ViewPayments => OrderViewPayments;
        public PermissionType ViewPaymentsDelete => OrderViewPaymentsDelete;
        public PermissionType ViewPaymentsCreate => OrderViewPaymentsCreate;
        public PermissionType ViewPaymentsEdit => OrderViewPaymentsEdit;
        /// <summary>
        /// ShippingJur, ShippingProv and ShippingPckg keep the shortened area names of their
        /// fields, while the permission names spell out providers and packages.
        /// </summary>
        public PermissionType ShippingJurView => OrderShippingJurView;
        public PermissionType ShippingJurDelete => OrderShippingJurDelete;
        public PermissionType ShippingJurCreate => OrderShippingJurCreate;
        public PermissionType ShippingJurEdit => OrderShippingJurEdit;
        public PermissionType ShippingProvView => OrderShippingProvView;
        public PermissionType ShippingProvDelete => OrderShippingProvDelete;
        public PermissionType ShippingProvCreate => OrderShippingProvCreate;
        public PermissionType ShippingProvEdit => OrderShippingProvEdit;
        public PermissionType ShippingPckgView => OrderShippingPckgView;
        public PermissionType ShippingPckgDelete => OrderShippingPckgDelete;
        public PermissionType ShippingPckgCreate => OrderShippingPckgCreate;
        public PermissionType ShippingPckgEdit => OrderShippingPckgEdit;
        public PermissionType ShippingMethodsView => OrderShippingMethodsView;
        public PermissionType ShippingMethodsDelete => OrderShippingMethodsDelete;
        public PermissionType ShippingMethodsCreate => OrderShippingMethodsCreate;
        public PermissionType ShippingMethodsEdit => OrderShippingMethodsEdit;
        public PermissionType TaxesView => OrderTaxesView;
        public PermissionType TaxesDelete => OrderTaxesDelete;
        public PermissionType TaxesCreate => OrderTaxesCreate;
        public PermissionType TaxesEdit => OrderTaxesEdit;
        public PermissionType TaxesImport => OrderTaxesImport;
        /// <summary>
        /// TabView returns order:tabviewpermission, the one permission outside both the management
        /// and the administration naming patterns.
        /// </summary>
        public PermissionType TabView => OrderTabView;
    }
}
