#pragma warning disable 1591

namespace Resources {
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal partial class CommerceManager {
        
        internal static string OBJECTDOWNLOADEDIT_HDR_CREATED {
            get {
                return ResourceManager.GetString("OBJECTDOWNLOADEDIT_HDR_CREATED", resourceCulture);
            }
        }
        
        internal static string OBJECTDOWNLOADEDIT_HDR_DELETE {
            get {
                return ResourceManager.GetString("OBJECTDOWNLOADEDIT_HDR_DELETE", resourceCulture);
            }
        }
        
        internal static string OBJECTDOWNLOADEDIT_HDR_DOWNLOADS_COUNT {
            get {
                return ResourceManager.GetString("OBJECTDOWNLOADEDIT_HDR_DOWNLOADS_COUNT", resourceCulture);
            }
        }
        
        internal static string OBJECTDOWNLOADEDIT_HDR_NAME {
            get {
                return ResourceManager.GetString("OBJECTDOWNLOADEDIT_HDR_NAME", resourceCulture);
            }
        }
        
        internal static string OBJECTDOWNLOADEDIT_HDR_TYPE {
            get {
                return ResourceManager.GetString("OBJECTDOWNLOADEDIT_HDR_TYPE", resourceCulture);
            }
        }
        
        internal static string OBJECTDOWNLOADEDIT_HDR_VERSION {
            get {
                return ResourceManager.GetString("OBJECTDOWNLOADEDIT_HDR_VERSION", resourceCulture);
            }
        }
        
        internal static string OBJECTDOWNLOADEDIT_NAME {
            get {
                return ResourceManager.GetString("OBJECTDOWNLOADEDIT_NAME", resourceCulture);
            }
        }
        
        internal static string OBJECTDOWNLOADEDIT_POLICY {
            get {
                return ResourceManager.GetString("OBJECTDOWNLOADEDIT_POLICY", resourceCulture);
            }
        }
        
        internal static string OBJECTDOWNLOADEDIT_RELEASE_DATE {
            get {
                return ResourceManager.GetString("OBJECTDOWNLOADEDIT_RELEASE_DATE", resourceCulture);
            }
        }
        
        internal static string OBJECTDOWNLOADEDIT_RELEASE_DATE_DESCRIPTION {
            get {
                return ResourceManager.GetString("OBJECTDOWNLOADEDIT_RELEASE_DATE_DESCRIPTION", resourceCulture);
            }
        }
        
        internal static string OBJECTDOWNLOADEDIT_RETURN_TO_LIST {
            get {
                return ResourceManager.GetString("OBJECTDOWNLOADEDIT_RETURN_TO_LIST", resourceCulture);
            }
        }
        
        internal static string OBJECTDOWNLOADEDIT_SET_NAME {
            get {
                return ResourceManager.GetString("OBJECTDOWNLOADEDIT_SET_NAME", resourceCulture);
            }
        }
        
        internal static string OBJECTDOWNLOADEDIT_SET_NAME_DESCRIPTION {
            get {
                return ResourceManager.GetString("OBJECTDOWNLOADEDIT_SET_NAME_DESCRIPTION", resourceCulture);
            }
        }
        
        internal static string OBJECTDOWNLOADEDIT_SET_NAME_SAVE {
            get {
                return ResourceManager.GetString("OBJECTDOWNLOADEDIT_SET_NAME_SAVE", resourceCulture);
            }
        }
        
        internal static string OBJECTDOWNLOADEDIT_TYPE {
            get {
                return ResourceManager.GetString("OBJECTDOWNLOADEDIT_TYPE", resourceCulture);
            }
        }
        
        internal static string OBJECTDOWNLOADEDIT_TYPE_DESCRIPTION {
            get {
                return ResourceManager.GetString("OBJECTDOWNLOADEDIT_TYPE_DESCRIPTION", resourceCulture);
            }
        }
        
        internal static string OBJECTDOWNLOADEDIT_URL_DESCRIPTION {
            get {
                return ResourceManager.GetString("OBJECTDOWNLOADEDIT_URL_DESCRIPTION", resourceCulture);
            }
        }
        
        internal static string OBJECTDOWNLOADEDIT_VERSION {
            get {
                return ResourceManager.GetString("OBJECTDOWNLOADEDIT_VERSION", resourceCulture);
            }
        }
        
        internal static string OBJECTDOWNLOADEDIT_VERSIONS_ARCHIVE {
            get {
                return ResourceManager.GetString("OBJECTDOWNLOADEDIT_VERSIONS_ARCHIVE", resourceCulture);
            }
        }
        
        internal static string OBJECTDOWNLOADEDIT_VERSION_EXAMPLE {
            get {
                return ResourceManager.GetString("OBJECTDOWNLOADEDIT_VERSION_EXAMPLE", resourceCulture);
            }
        }
        
        internal static string OBJECTDOWNLOADEDIT_VERSION_INCORRECT_FORMAT {
            get {
                return ResourceManager.GetString("OBJECTDOWNLOADEDIT_VERSION_INCORRECT_FORMAT", resourceCulture);
            }
        }
        
        internal static string OBJECTDOWNLOAD_ADD_DOWNLOAD {
            get {
                return ResourceManager.GetString("OBJECTDOWNLOAD_ADD_DOWNLOAD", resourceCulture);
            }
        }
        
        internal static string OBJECTDOWNLOAD_ASSIGN_DOWNLOAD {
            get {
                return ResourceManager.GetString("OBJECTDOWNLOAD_ASSIGN_DOWNLOAD", resourceCulture);
            }
        }
        
        internal static string OBJECTDOWNLOAD_ASSIGN_WARNING {
            get {
                return ResourceManager.GetString("OBJECTDOWNLOAD_ASSIGN_WARNING", resourceCulture);
            }
        }
        
        internal static string OBJECTDOWNLOAD_AVAILABLE_DOWNLOADS {
            get {
                return ResourceManager.GetString("OBJECTDOWNLOAD_AVAILABLE_DOWNLOADS", resourceCulture);
            }
        }
        
        internal static string OBJECTDOWNLOAD_CLICK_TO_CREATE_DOWNLOAD {
            get {
                return ResourceManager.GetString("OBJECTDOWNLOAD_CLICK_TO_CREATE_DOWNLOAD", resourceCulture);
            }
        }
        
        internal static string OBJECTDOWNLOAD_FIND_DOWNLOAD {
            get {
                return ResourceManager.GetString("OBJECTDOWNLOAD_FIND_DOWNLOAD", resourceCulture);
            }
        }
        
        internal static string OBJECTDOWNLOAD_HDR_CREATED {
            get {
                return ResourceManager.GetString("OBJECTDOWNLOAD_HDR_CREATED", resourceCulture);
            }
        }
        
        internal static string OBJECTDOWNLOAD_HDR_DOWNLOADS_COUNT {
            get {
                return ResourceManager.GetString("OBJECTDOWNLOAD_HDR_DOWNLOADS_COUNT", resourceCulture);
            }
        }
        
        internal static string OBJECTDOWNLOAD_HDR_NAME {
            get {
                return ResourceManager.GetString("OBJECTDOWNLOAD_HDR_NAME", resourceCulture);
            }
        }
        
        internal static string OBJECTDOWNLOAD_HDR_SELECT {
            get {
                return ResourceManager.GetString("OBJECTDOWNLOAD_HDR_SELECT", resourceCulture);
            }
        }
        
        internal static string OBJECTDOWNLOAD_HDR_TYPE {
            get {
                return ResourceManager.GetString("OBJECTDOWNLOAD_HDR_TYPE", resourceCulture);
            }
        }
        
        internal static string OBJECTDOWNLOAD_HDR_VERSION {
            get {
                return ResourceManager.GetString("OBJECTDOWNLOAD_HDR_VERSION", resourceCulture);
            }
        }
        
        internal static string OBJECTDOWNLOAD_MANAGE {
            get {
                return ResourceManager.GetString("OBJECTDOWNLOAD_MANAGE", resourceCulture);
            }
        }
        
        internal static string OBJECTDOWNLOAD_MANAGE_DOWNLOADS {
            get {
                return ResourceManager.GetString("OBJECTDOWNLOAD_MANAGE_DOWNLOADS", resourceCulture);
            }
        }
        
        internal static string OBJECTDOWNLOAD_NEED_PACKAGES {
            get {
                return ResourceManager.GetString("OBJECTDOWNLOAD_NEED_PACKAGES", resourceCulture);
            }
        }
        
        internal static string OBJECTDOWNLOAD_OBJECT_DOWNLOADS {
            get {
                return ResourceManager.GetString("OBJECTDOWNLOAD_OBJECT_DOWNLOADS", resourceCulture);
            }
        }
        
        internal static string OBJECTDOWNLOAD_REMOVE {
            get {
                return ResourceManager.GetString("OBJECTDOWNLOAD_REMOVE", resourceCulture);
            }
        }
        
        internal static string OBJECTDOWNLOAD_SEARCH_DOWNLOADS {
            get {
                return ResourceManager.GetString("OBJECTDOWNLOAD_SEARCH_DOWNLOADS", resourceCulture);
            }
        }
        
        internal static string OBJECTDOWNLOAD_SELECT_DOWNLOAD {
            get {
                return ResourceManager.GetString("OBJECTDOWNLOAD_SELECT_DOWNLOAD", resourceCulture);
            }
        }
        
        internal static string OBJECTDOWNLOAD_UPDATE_DOWNLOAD {
            get {
                return ResourceManager.GetString("OBJECTDOWNLOAD_UPDATE_DOWNLOAD", resourceCulture);
            }
        }
        
        internal static string OBJECT_EMPTY_WARNING {
            get {
                return ResourceManager.GetString("OBJECT_EMPTY_WARNING", resourceCulture);
            }
        }
        
        internal static string OBJECT_PICK_ONE_WARNING {
            get {
                return ResourceManager.GetString("OBJECT_PICK_ONE_WARNING", resourceCulture);
            }
        }
        
        internal static string ORDERATTRIBUTES_KEY {
            get {
                return ResourceManager.GetString("ORDERATTRIBUTES_KEY", resourceCulture);
            }
        }
        
        internal static string ORDERATTRIBUTES_VALUE {
            get {
                return ResourceManager.GetString("ORDERATTRIBUTES_VALUE", resourceCulture);
            }
        }
        
        internal static string ORDERSBYDATES_CREATED {
            get {
                return ResourceManager.GetString("ORDERSBYDATES_CREATED", resourceCulture);
            }
        }
        
        internal static string ORDERSBYDATES_EXPORT_EXCEL {
            get {
                return ResourceManager.GetString("ORDERSBYDATES_EXPORT_EXCEL", resourceCulture);
            }
        }
        
        internal static string ORDERSBYDATES_EXPORT_XML {
            get {
                return ResourceManager.GetString("ORDERSBYDATES_EXPORT_XML", resourceCulture);
            }
        }
        
        internal static string ORDERSBYDATES_ORDER_ID {
            get {
                return ResourceManager.GetString("ORDERSBYDATES_ORDER_ID", resourceCulture);
            }
        }
        
        internal static string ORDERSBYDATES_PERSON {
            get {
                return ResourceManager.GetString("ORDERSBYDATES_PERSON", resourceCulture);
            }
        }
        
        internal static string ORDERSBYDATES_RUN_REPORT {
            get {
                return ResourceManager.GetString("ORDERSBYDATES_RUN_REPORT", resourceCulture);
            }
        }
        
        internal static string ORDERSBYDATES_SKUS {
            get {
                return ResourceManager.GetString("ORDERSBYDATES_SKUS", resourceCulture);
            }
        }
        
        internal static string ORDERSBYDATES_STATUS {
            get {
                return ResourceManager.GetString("ORDERSBYDATES_STATUS", resourceCulture);
            }
        }
        
        internal static string ORDERSBYDATES_TOTAL {
            get {
                return ResourceManager.GetString("ORDERSBYDATES_TOTAL", resourceCulture);
            }
        }
        
        internal static string ORDERSHIPMENTS_AS_OF {
            get {
                return ResourceManager.GetString("ORDERSHIPMENTS_AS_OF", resourceCulture);
            }
        }
        
        internal static string ORDERSHIPMENTS_EDIT_SHIPMENT {
            get {
                return ResourceManager.GetString("ORDERSHIPMENTS_EDIT_SHIPMENT", resourceCulture);
            }
        }
        
        internal static string ORDERSHIPMENTS_HDR_ITEMS_ORDERED {
            get {
                return ResourceManager.GetString("ORDERSHIPMENTS_HDR_ITEMS_ORDERED", resourceCulture);
            }
        }
        
        internal static string ORDERSHIPMENTS_HDR_PRICE {
            get {
                return ResourceManager.GetString("ORDERSHIPMENTS_HDR_PRICE", resourceCulture);
            }
        }
        
        internal static string ORDERSHIPMENTS_ITEMS_SUBTOTAL {
            get {
                return ResourceManager.GetString("ORDERSHIPMENTS_ITEMS_SUBTOTAL", resourceCulture);
            }
        }
        
        internal static string ORDERSHIPMENTS_OF {
            get {
                return ResourceManager.GetString("ORDERSHIPMENTS_OF", resourceCulture);
            }
        }
        
        internal static string ORDERSHIPMENTS_PACKAGE_VIA {
            get {
                return ResourceManager.GetString("ORDERSHIPMENTS_PACKAGE_VIA", resourceCulture);
            }
        }
        
        internal static string ORDERSHIPMENTS_SHIPMENT {
            get {
                return ResourceManager.GetString("ORDERSHIPMENTS_SHIPMENT", resourceCulture);
            }
        }
        
        internal static string ORDERSHIPMENTS_SHIPMENT_DISCOUNT {
            get {
                return ResourceManager.GetString("ORDERSHIPMENTS_SHIPMENT_DISCOUNT", resourceCulture);
            }
        }
        
        internal static string ORDERSHIPMENTS_SHIPPED_ON {
            get {
                return ResourceManager.GetString("ORDERSHIPMENTS_SHIPPED_ON", resourceCulture);
            }
        }
        
        internal static string ORDERSHIPMENTS_SHIPPING_AND_HANDLING {
            get {
                return ResourceManager.GetString("ORDERSHIPMENTS_SHIPPING_AND_HANDLING", resourceCulture);
            }
        }
        
        internal static string ORDERSHIPMENTS_SHIPPING_INFORMATION {
            get {
                return ResourceManager.GetString("ORDERSHIPMENTS_SHIPPING_INFORMATION", resourceCulture);
            }
        }
        
        internal static string ORDERSHIPMENTS_SHIPPING_SPEED {
            get {
                return ResourceManager.GetString("ORDERSHIPMENTS_SHIPPING_SPEED", resourceCulture);
            }
        }
        
        internal static string ORDERSHIPMENTS_TAXES {
            get {
                return ResourceManager.GetString("ORDERSHIPMENTS_TAXES", resourceCulture);
            }
        }
        
        internal static string ORDERSHIPMENTS_TOTAL_BEFORE_TAX {
            get {
                return ResourceManager.GetString("ORDERSHIPMENTS_TOTAL_BEFORE_TAX", resourceCulture);
            }
        }
        
        internal static string ORDERSHIPMENTS_TOTAL_FOR_THIS_SHIPMENT {
            get {
                return ResourceManager.GetString("ORDERSHIPMENTS_TOTAL_FOR_THIS_SHIPMENT", resourceCulture);
            }
        }
        
        internal static string ORDERSHIPMENTS_TRACK_SHIPMENT {
            get {
                return ResourceManager.GetString("ORDERSHIPMENTS_TRACK_SHIPMENT", resourceCulture);
            }
        }
        
        internal static string ORDERSHIPMENT_BACK_TO_ORDER {
            get {
                return ResourceManager.GetString("ORDERSHIPMENT_BACK_TO_ORDER", resourceCulture);
            }
        }
        
        internal static string ORDERSHIPMENT_DESCRIPTION {
            get {
                return ResourceManager.GetString("ORDERSHIPMENT_DESCRIPTION", resourceCulture);
            }
        }
        
        internal static string ORDERSHIPMENT_DETAILS {
            get {
                return ResourceManager.GetString("ORDERSHIPMENT_DETAILS", resourceCulture);
            }
        }
        
        internal static string ORDERSHIPMENT_DISCOUNT {
            get {
                return ResourceManager.GetString("ORDERSHIPMENT_DISCOUNT", resourceCulture);
            }
        }
        
        internal static string ORDERSHIPMENT_EXTENDED {
            get {
                return ResourceManager.GetString("ORDERSHIPMENT_EXTENDED", resourceCulture);
            }
        }
        
        internal static string ORDERSHIPMENT_GENERAL_INFO {
            get {
                return ResourceManager.GetString("ORDERSHIPMENT_GENERAL_INFO", resourceCulture);
            }
        }
        
        internal static string ORDERSHIPMENT_ORDER_DATE {
            get {
                return ResourceManager.GetString("ORDERSHIPMENT_ORDER_DATE", resourceCulture);
            }
        }
        
        internal static string ORDERSHIPMENT_ORDER_NUMBER {
            get {
                return ResourceManager.GetString("ORDERSHIPMENT_ORDER_NUMBER", resourceCulture);
            }
        }
        
        internal static string ORDERSHIPMENT_PRICE {
            get {
                return ResourceManager.GetString("ORDERSHIPMENT_PRICE", resourceCulture);
            }
        }
        
        internal static string ORDERSHIPMENT_QTY {
            get {
                return ResourceManager.GetString("ORDERSHIPMENT_QTY", resourceCulture);
            }
        }
        
        internal static string ORDERSHIPMENT_QTY_SHIPPED {
            get {
                return ResourceManager.GetString("ORDERSHIPMENT_QTY_SHIPPED", resourceCulture);
            }
        }
        
        internal static string ORDERSHIPMENT_RETURN_TO_LIST {
            get {
                return ResourceManager.GetString("ORDERSHIPMENT_RETURN_TO_LIST", resourceCulture);
            }
        }
        
        internal static string ORDERSHIPMENT_SHIPMENT_STATUS {
            get {
                return ResourceManager.GetString("ORDERSHIPMENT_SHIPMENT_STATUS", resourceCulture);
            }
        }
        
        internal static string ORDERSHIPMENT_SHIPPING_ADDRESS {
            get {
                return ResourceManager.GetString("ORDERSHIPMENT_SHIPPING_ADDRESS", resourceCulture);
            }
        }
        
        internal static string ORDERSHIPMENT_SHIPPING_AND_HANDLING_COST {
            get {
                return ResourceManager.GetString("ORDERSHIPMENT_SHIPPING_AND_HANDLING_COST", resourceCulture);
            }
        }
        
        internal static string ORDERSHIPMENT_SHIPPING_METHOD {
            get {
                return ResourceManager.GetString("ORDERSHIPMENT_SHIPPING_METHOD", resourceCulture);
            }
        }
        
        internal static string ORDERSHIPMENT_SHIPPING_SPEED {
            get {
                return ResourceManager.GetString("ORDERSHIPMENT_SHIPPING_SPEED", resourceCulture);
            }
        }
        
        internal static string ORDERSHIPMENT_SKU {
            get {
                return ResourceManager.GetString("ORDERSHIPMENT_SKU", resourceCulture);
            }
        }
        
        internal static string ORDERSHIPMENT_TAX {
            get {
                return ResourceManager.GetString("ORDERSHIPMENT_TAX", resourceCulture);
            }
        }
        
        internal static string ORDERSHIPMENT_TRACKING_NUMBER {
            get {
                return ResourceManager.GetString("ORDERSHIPMENT_TRACKING_NUMBER", resourceCulture);
            }
        }
        
        internal static string ORDERSKUSBYDATES_ACTIVE {
            get {
                return ResourceManager.GetString("ORDERSKUSBYDATES_ACTIVE", resourceCulture);
            }
        }
        
        internal static string ORDERSKUSBYDATES_NAME {
            get {
                return ResourceManager.GetString("ORDERSKUSBYDATES_NAME", resourceCulture);
            }
        }
        
        internal static string ORDERSKUSBYDATES_REVENUE {
            get {
                return ResourceManager.GetString("ORDERSKUSBYDATES_REVENUE", resourceCulture);
            }
        }
        
        internal static string ORDERSKUSBYDATES_RUN_REPORT {
            get {
                return ResourceManager.GetString("ORDERSKUSBYDATES_RUN_REPORT", resourceCulture);
            }
        }
        
        internal static string ORDERSKUSBYDATES_SOLD {
            get {
                return ResourceManager.GetString("ORDERSKUSBYDATES_SOLD", resourceCulture);
            }
        }
        
        internal static string ORDERSKUS_DISCOUNT {
            get {
                return ResourceManager.GetString("ORDERSKUS_DISCOUNT", resourceCulture);
            }
        }
        
        internal static string ORDERSKUS_HDR_DESCRIPTION {
            get {
                return ResourceManager.GetString("ORDERSKUS_HDR_DESCRIPTION", resourceCulture);
            }
        }
        
        internal static string ORDERSKUS_HDR_DISCOUNT {
            get {
                return ResourceManager.GetString("ORDERSKUS_HDR_DISCOUNT", resourceCulture);
            }
        }
        
        internal static string ORDERSKUS_HDR_PRICE {
            get {
                return ResourceManager.GetString("ORDERSKUS_HDR_PRICE", resourceCulture);
            }
        }
        
        internal static string ORDERSKUS_HDR_QTY {
            get {
                return ResourceManager.GetString("ORDERSKUS_HDR_QTY", resourceCulture);
            }
        }
        
        internal static string ORDERSKUS_HDR_QTY_SHIPPED {
            get {
                return ResourceManager.GetString("ORDERSKUS_HDR_QTY_SHIPPED", resourceCulture);
            }
        }
        
        internal static string ORDERSKUS_HDR_SUBTOTAL {
            get {
                return ResourceManager.GetString("ORDERSKUS_HDR_SUBTOTAL", resourceCulture);
            }
        }
        
        internal static string ORDERSKUS_SERIAL_NUMBERS {
            get {
                return ResourceManager.GetString("ORDERSKUS_SERIAL_NUMBERS", resourceCulture);
            }
        }
        
        internal static string ORDERSKUS_SHIPPING_AND_HANDLING {
            get {
                return ResourceManager.GetString("ORDERSKUS_SHIPPING_AND_HANDLING", resourceCulture);
            }
        }
        
        internal static string ORDERSKUS_SUBTOTAL {
            get {
                return ResourceManager.GetString("ORDERSKUS_SUBTOTAL", resourceCulture);
            }
        }
        
        internal static string ORDERSKUS_TAXES {
            get {
                return ResourceManager.GetString("ORDERSKUS_TAXES", resourceCulture);
            }
        }
        
        internal static string ORDERSKUS_TOTAL {
            get {
                return ResourceManager.GetString("ORDERSKUS_TOTAL", resourceCulture);
            }
        }
        
        internal static string ORDERSSEARCH_COMPANY {
            get {
                return ResourceManager.GetString("ORDERSSEARCH_COMPANY", resourceCulture);
            }
        }
        
        internal static string ORDERSSEARCH_CUSTOMER_EMAIL {
            get {
                return ResourceManager.GetString("ORDERSSEARCH_CUSTOMER_EMAIL", resourceCulture);
            }
        }
        
        internal static string ORDERSSEARCH_FIRST_NAME {
            get {
                return ResourceManager.GetString("ORDERSSEARCH_FIRST_NAME", resourceCulture);
            }
        }
        
        internal static string ORDERSSEARCH_LAST_NAME {
            get {
                return ResourceManager.GetString("ORDERSSEARCH_LAST_NAME", resourceCulture);
            }
        }
        
        internal static string ORDERSSEARCH_ORDER_NUMBER {
            get {
                return ResourceManager.GetString("ORDERSSEARCH_ORDER_NUMBER", resourceCulture);
            }
        }
        
        internal static string ORDERSSEARCH_PERFORM_BATCH {
            get {
                return ResourceManager.GetString("ORDERSSEARCH_PERFORM_BATCH", resourceCulture);
            }
        }
        
        internal static string ORDERSSEARCH_SEARCH {
            get {
                return ResourceManager.GetString("ORDERSSEARCH_SEARCH", resourceCulture);
            }
        }
        
        internal static string ORDERSTATUSEDIT_CREATED {
            get {
                return ResourceManager.GetString("ORDERSTATUSEDIT_CREATED", resourceCulture);
            }
        }
        
        internal static string ORDERSTATUSEDIT_ERROR_DELETE {
            get {
                return ResourceManager.GetString("ORDERSTATUSEDIT_ERROR_DELETE", resourceCulture);
            }
        }
        
        internal static string ORDERSTATUSEDIT_ERROR_EMPTY_FRIENDLY_NAME {
            get {
                return ResourceManager.GetString("ORDERSTATUSEDIT_ERROR_EMPTY_FRIENDLY_NAME", resourceCulture);
            }
        }
        
        internal static string ORDERSTATUSEDIT_ERROR_EMPTY_NAME {
            get {
                return ResourceManager.GetString("ORDERSTATUSEDIT_ERROR_EMPTY_NAME", resourceCulture);
            }
        }
        
        internal static string ORDERSTATUSEDIT_FRIENDLY_NAME {
            get {
                return ResourceManager.GetString("ORDERSTATUSEDIT_FRIENDLY_NAME", resourceCulture);
            }
        }
        
        internal static string ORDERSTATUSEDIT_NAME {
            get {
                return ResourceManager.GetString("ORDERSTATUSEDIT_NAME", resourceCulture);
            }
        }
        
        internal static string ORDERSTATUSEDIT_RETURN_TO_LIST {
            get {
                return ResourceManager.GetString("ORDERSTATUSEDIT_RETURN_TO_LIST", resourceCulture);
            }
        }
        
        internal static string ORDERSTATUSES_ERROR_DELETE {
            get {
                return ResourceManager.GetString("ORDERSTATUSES_ERROR_DELETE", resourceCulture);
            }
        }
        
        internal static string ORDERSTATUSES_HDR_NAME {
            get {
                return ResourceManager.GetString("ORDERSTATUSES_HDR_NAME", resourceCulture);
            }
        }
        
        internal static string ORDERSTATUSES_NEW_ORDER_STATUS {
            get {
                return ResourceManager.GetString("ORDERSTATUSES_NEW_ORDER_STATUS", resourceCulture);
            }
        }
        
        internal static string ORDERS_COMPLETED {
            get {
                return ResourceManager.GetString("ORDERS_COMPLETED", resourceCulture);
            }
        }
        
        internal static string ORDERS_ORDER_ID {
            get {
                return ResourceManager.GetString("ORDERS_ORDER_ID", resourceCulture);
            }
        }
        
        internal static string ORDERS_PERFORM_BATCH {
            get {
                return ResourceManager.GetString("ORDERS_PERFORM_BATCH", resourceCulture);
            }
        }
        
        internal static string ORDERS_PERSON {
            get {
                return ResourceManager.GetString("ORDERS_PERSON", resourceCulture);
            }
        }
        
        internal static string ORDERS_STATUS {
            get {
                return ResourceManager.GetString("ORDERS_STATUS", resourceCulture);
            }
        }
        
        internal static string ORDERS_STATUS_COMPLETED {
            get {
                return ResourceManager.GetString("ORDERS_STATUS_COMPLETED", resourceCulture);
            }
        }
        
        internal static string ORDERS_TOTAL {
            get {
                return ResourceManager.GetString("ORDERS_TOTAL", resourceCulture);
            }
        }
        
        internal static string ORDER_ALL {
            get {
                return ResourceManager.GetString("ORDER_ALL", resourceCulture);
            }
        }
        
        internal static string ORDER_ATTRIBUTES {
            get {
                return ResourceManager.GetString("ORDER_ATTRIBUTES", resourceCulture);
            }
        }
        
        internal static string ORDER_AUTHORIZATION_CODE {
            get {
                return ResourceManager.GetString("ORDER_AUTHORIZATION_CODE", resourceCulture);
            }
        }
        
        internal static string ORDER_BILLING_INFORMATION {
            get {
                return ResourceManager.GetString("ORDER_BILLING_INFORMATION", resourceCulture);
            }
        }
        
        internal static string ORDER_CANCEL_ORDER {
            get {
                return ResourceManager.GetString("ORDER_CANCEL_ORDER", resourceCulture);
            }
        }
        
        internal static string ORDER_CARDHOLDERS_NAME {
            get {
                return ResourceManager.GetString("ORDER_CARDHOLDERS_NAME", resourceCulture);
            }
        }
        
        internal static string ORDER_CARDHOLDERS_NAME_AS_ON_CARD {
            get {
                return ResourceManager.GetString("ORDER_CARDHOLDERS_NAME_AS_ON_CARD", resourceCulture);
            }
        }
        
        internal static string ORDER_CARD_CODE {
            get {
                return ResourceManager.GetString("ORDER_CARD_CODE", resourceCulture);
            }
        }
        
        internal static string ORDER_CARD_EXPIRATION_DATE {
            get {
                return ResourceManager.GetString("ORDER_CARD_EXPIRATION_DATE", resourceCulture);
            }
        }
        
        internal static string ORDER_CARD_NUMBER {
            get {
                return ResourceManager.GetString("ORDER_CARD_NUMBER", resourceCulture);
            }
        }
        
        internal static string ORDER_COMPLETE {
            get {
                return ResourceManager.GetString("ORDER_COMPLETE", resourceCulture);
            }
        }
        
        internal static string ORDER_COMPLETE_ORDER {
            get {
                return ResourceManager.GetString("ORDER_COMPLETE_ORDER", resourceCulture);
            }
        }
        
        internal static string ORDER_CONFIRMATION_CODE {
            get {
                return ResourceManager.GetString("ORDER_CONFIRMATION_CODE", resourceCulture);
            }
        }
        
        internal static string ORDER_CREATE_SHIPMENT {
            get {
                return ResourceManager.GetString("ORDER_CREATE_SHIPMENT", resourceCulture);
            }
        }
        
        internal static string ORDER_DATE {
            get {
                return ResourceManager.GetString("ORDER_DATE", resourceCulture);
            }
        }
        
        internal static string ORDER_DELIVERY_STATUS {
            get {
                return ResourceManager.GetString("ORDER_DELIVERY_STATUS", resourceCulture);
            }
        }
        
        internal static string ORDER_DESCRIPTION_CANCEL_ORDER {
            get {
                return ResourceManager.GetString("ORDER_DESCRIPTION_CANCEL_ORDER", resourceCulture);
            }
        }
        
        internal static string ORDER_DESCRIPTION_CANCEL_ORDER1 {
            get {
                return ResourceManager.GetString("ORDER_DESCRIPTION_CANCEL_ORDER1", resourceCulture);
            }
        }
        
        internal static string ORDER_DESCRIPTION_COMPLETE_ORDER {
            get {
                return ResourceManager.GetString("ORDER_DESCRIPTION_COMPLETE_ORDER", resourceCulture);
            }
        }
        
        internal static string ORDER_DESCRIPTION_COMPLETE_ORDER1 {
            get {
                return ResourceManager.GetString("ORDER_DESCRIPTION_COMPLETE_ORDER1", resourceCulture);
            }
        }
        
        internal static string ORDER_DESCRIPTION_DELIVERY_STATUS {
            get {
                return ResourceManager.GetString("ORDER_DESCRIPTION_DELIVERY_STATUS", resourceCulture);
            }
        }
        
        internal static string ORDER_DESCRIPTION_OVERALL_ORDER_STATUS {
            get {
                return ResourceManager.GetString("ORDER_DESCRIPTION_OVERALL_ORDER_STATUS", resourceCulture);
            }
        }
        
        internal static string ORDER_DOWNLOAD_FROM {
            get {
                return ResourceManager.GetString("ORDER_DOWNLOAD_FROM", resourceCulture);
            }
        }
        
        internal static string ORDER_EDIT_STATUSES_LIST {
            get {
                return ResourceManager.GetString("ORDER_EDIT_STATUSES_LIST", resourceCulture);
            }
        }
        
        internal static string ORDER_EMAIL {
            get {
                return ResourceManager.GetString("ORDER_EMAIL", resourceCulture);
            }
        }
        
        internal static string ORDER_ERROR_USE_PAYMENT_PLAN {
            get {
                return ResourceManager.GetString("ORDER_ERROR_USE_PAYMENT_PLAN", resourceCulture);
            }
        }
        
        internal static string ORDER_ERROR_USE_PAYMENT_PLAN2 {
            get {
                return ResourceManager.GetString("ORDER_ERROR_USE_PAYMENT_PLAN2", resourceCulture);
            }
        }
        
        internal static string ORDER_ERROR_USE_PAYMENT_PLAN_NO {
            get {
                return ResourceManager.GetString("ORDER_ERROR_USE_PAYMENT_PLAN_NO", resourceCulture);
            }
        }
    }
}

#pragma warning restore 1591
