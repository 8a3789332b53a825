namespace Resources {
    internal partial class CommerceManager {
        
        internal static string SITESTRUCTUREHOME_MODIFY {
            get {
                return ResourceManager.GetString("SITESTRUCTUREHOME_MODIFY", resourceCulture);
            }
        }
        
        internal static string SITESTRUCTUREHOME_MOVE {
            get {
                return ResourceManager.GetString("SITESTRUCTUREHOME_MOVE", resourceCulture);
            }
        }
        
        internal static string SITESTRUCTUREHOME_NEW {
            get {
                return ResourceManager.GetString("SITESTRUCTUREHOME_NEW", resourceCulture);
            }
        }
        
        internal static string SITESTRUCTUREHOME_SITE_STRUCTURE {
            get {
                return ResourceManager.GetString("SITESTRUCTUREHOME_SITE_STRUCTURE", resourceCulture);
            }
        }
        
        internal static string SKULOOKUP_FIND {
            get {
                return ResourceManager.GetString("SKULOOKUP_FIND", resourceCulture);
            }
        }
        
        internal static string SKULOOKUP_HDR_NAME {
            get {
                return ResourceManager.GetString("SKULOOKUP_HDR_NAME", resourceCulture);
            }
        }
        
        internal static string SKULOOKUP_HDR_SELECT {
            get {
                return ResourceManager.GetString("SKULOOKUP_HDR_SELECT", resourceCulture);
            }
        }
        
        internal static string SKULOOKUP_SEARCH {
            get {
                return ResourceManager.GetString("SKULOOKUP_SEARCH", resourceCulture);
            }
        }
        
        internal static string SKUS_DELETE {
            get {
                return ResourceManager.GetString("SKUS_DELETE", resourceCulture);
            }
        }
        
        internal static string SKUS_DUPLICATE {
            get {
                return ResourceManager.GetString("SKUS_DUPLICATE", resourceCulture);
            }
        }
        
        internal static string SKUS_NAME {
            get {
                return ResourceManager.GetString("SKUS_NAME", resourceCulture);
            }
        }
        
        internal static string SKUS_PRICE {
            get {
                return ResourceManager.GetString("SKUS_PRICE", resourceCulture);
            }
        }
        
        internal static string SKUS_VISIBLE {
            get {
                return ResourceManager.GetString("SKUS_VISIBLE", resourceCulture);
            }
        }
        
        internal static string SKU_ADD_EDIT_CLASS {
            get {
                return ResourceManager.GetString("SKU_ADD_EDIT_CLASS", resourceCulture);
            }
        }
        
        internal static string SKU_ATTRIBUTES {
            get {
                return ResourceManager.GetString("SKU_ATTRIBUTES", resourceCulture);
            }
        }
        
        internal static string SKU_ATTRIBUTES_CLASS {
            get {
                return ResourceManager.GetString("SKU_ATTRIBUTES_CLASS", resourceCulture);
            }
        }
        
        internal static string SKU_ATTRIBUTE_CLASS_WARNING {
            get {
                return ResourceManager.GetString("SKU_ATTRIBUTE_CLASS_WARNING", resourceCulture);
            }
        }
        
        internal static string SKU_AVAILABLE {
            get {
                return ResourceManager.GetString("SKU_AVAILABLE", resourceCulture);
            }
        }
        
        internal static string SKU_BILLING_CYCLE_LENGTH {
            get {
                return ResourceManager.GetString("SKU_BILLING_CYCLE_LENGTH", resourceCulture);
            }
        }
        
        internal static string SKU_BILL_ON_RECURRING_BASIS {
            get {
                return ResourceManager.GetString("SKU_BILL_ON_RECURRING_BASIS", resourceCulture);
            }
        }
        
        internal static string SKU_CAN_BE_SHIPPED {
            get {
                return ResourceManager.GetString("SKU_CAN_BE_SHIPPED", resourceCulture);
            }
        }
        
        internal static string SKU_CHANGE {
            get {
                return ResourceManager.GetString("SKU_CHANGE", resourceCulture);
            }
        }
        
        internal static string SKU_CLASSES_DESCRIPTION {
            get {
                return ResourceManager.GetString("SKU_CLASSES_DESCRIPTION", resourceCulture);
            }
        }
        
        internal static string SKU_CODE_DESCRIPTION {
            get {
                return ResourceManager.GetString("SKU_CODE_DESCRIPTION", resourceCulture);
            }
        }
        
        internal static string SKU_CREATED {
            get {
                return ResourceManager.GetString("SKU_CREATED", resourceCulture);
            }
        }
        
        internal static string SKU_EDIT_PACKAGES {
            get {
                return ResourceManager.GetString("SKU_EDIT_PACKAGES", resourceCulture);
            }
        }
        
        internal static string SKU_EDIT_PACKAGE_CHARGES {
            get {
                return ResourceManager.GetString("SKU_EDIT_PACKAGE_CHARGES", resourceCulture);
            }
        }
        
        internal static string SKU_EDIT_TAXES {
            get {
                return ResourceManager.GetString("SKU_EDIT_TAXES", resourceCulture);
            }
        }
        
        internal static string SKU_EDIT_WAREHOUSES {
            get {
                return ResourceManager.GetString("SKU_EDIT_WAREHOUSES", resourceCulture);
            }
        }
        
        internal static string SKU_ERROR_EMPTY_NAME {
            get {
                return ResourceManager.GetString("SKU_ERROR_EMPTY_NAME", resourceCulture);
            }
        }
        
        internal static string SKU_ERROR_EMPTY_PRICE {
            get {
                return ResourceManager.GetString("SKU_ERROR_EMPTY_PRICE", resourceCulture);
            }
        }
        
        internal static string SKU_ERROR_INCORRECT_PRICE {
            get {
                return ResourceManager.GetString("SKU_ERROR_INCORRECT_PRICE", resourceCulture);
            }
        }
        
        internal static string SKU_LANGUAGE {
            get {
                return ResourceManager.GetString("SKU_LANGUAGE", resourceCulture);
            }
        }
        
        internal static string SKU_LAST_UPDATED {
            get {
                return ResourceManager.GetString("SKU_LAST_UPDATED", resourceCulture);
            }
        }
        
        internal static string SKU_LICENSE_AGREEMENT {
            get {
                return ResourceManager.GetString("SKU_LICENSE_AGREEMENT", resourceCulture);
            }
        }
        
        internal static string SKU_LICENSE_TYPE {
            get {
                return ResourceManager.GetString("SKU_LICENSE_TYPE", resourceCulture);
            }
        }
        
        internal static string SKU_NAME {
            get {
                return ResourceManager.GetString("SKU_NAME", resourceCulture);
            }
        }
        
        internal static string SKU_NAME_DESCRIPTION {
            get {
                return ResourceManager.GetString("SKU_NAME_DESCRIPTION", resourceCulture);
            }
        }
        
        internal static string SKU_OUT_OF_STOCK_VISIBLE {
            get {
                return ResourceManager.GetString("SKU_OUT_OF_STOCK_VISIBLE", resourceCulture);
            }
        }
        
        internal static string SKU_PRICE {
            get {
                return ResourceManager.GetString("SKU_PRICE", resourceCulture);
            }
        }
        
        internal static string SKU_PRICE_DESCRIPTION {
            get {
                return ResourceManager.GetString("SKU_PRICE_DESCRIPTION", resourceCulture);
            }
        }
        
        internal static string SKU_PRODUCT {
            get {
                return ResourceManager.GetString("SKU_PRODUCT", resourceCulture);
            }
        }
        
        internal static string SKU_RECURRINGCYCLE1 {
            get {
                return ResourceManager.GetString("SKU_RECURRINGCYCLE1", resourceCulture);
            }
        }
        
        internal static string SKU_RECURRINGCYCLE2 {
            get {
                return ResourceManager.GetString("SKU_RECURRINGCYCLE2", resourceCulture);
            }
        }
        
        internal static string SKU_RECURRINGCYCLE3 {
            get {
                return ResourceManager.GetString("SKU_RECURRINGCYCLE3", resourceCulture);
            }
        }
        
        internal static string SKU_RECURRINGCYCLE4 {
            get {
                return ResourceManager.GetString("SKU_RECURRINGCYCLE4", resourceCulture);
            }
        }
        
        internal static string SKU_RECURRING_CONTINUE {
            get {
                return ResourceManager.GetString("SKU_RECURRING_CONTINUE", resourceCulture);
            }
        }
        
        internal static string SKU_RECURRING_PICK_ONE {
            get {
                return ResourceManager.GetString("SKU_RECURRING_PICK_ONE", resourceCulture);
            }
        }
        
        internal static string SKU_REGULAR_BILLING_CYCLE {
            get {
                return ResourceManager.GetString("SKU_REGULAR_BILLING_CYCLE", resourceCulture);
            }
        }
        
        internal static string SKU_REGULAR_BILLING_CYCLE_DESCRIPTION {
            get {
                return ResourceManager.GetString("SKU_REGULAR_BILLING_CYCLE_DESCRIPTION", resourceCulture);
            }
        }
        
        internal static string SKU_REORDER_MIN_QUANTITY {
            get {
                return ResourceManager.GetString("SKU_REORDER_MIN_QUANTITY", resourceCulture);
            }
        }
        
        internal static string SKU_RESERVED_QUANTITY {
            get {
                return ResourceManager.GetString("SKU_RESERVED_QUANTITY", resourceCulture);
            }
        }
        
        internal static string SKU_RETURN_TO_PRODUCT {
            get {
                return ResourceManager.GetString("SKU_RETURN_TO_PRODUCT", resourceCulture);
            }
        }
        
        internal static string SKU_SERIAL_NUMBER_SET {
            get {
                return ResourceManager.GetString("SKU_SERIAL_NUMBER_SET", resourceCulture);
            }
        }
        
        internal static string SKU_SHIPPING {
            get {
                return ResourceManager.GetString("SKU_SHIPPING", resourceCulture);
            }
        }
        
        internal static string SKU_SHIPPING_PACKAGE {
            get {
                return ResourceManager.GetString("SKU_SHIPPING_PACKAGE", resourceCulture);
            }
        }
        
        internal static string SKU_SHIPPING_PACKAGE_DESCRIPTION {
            get {
                return ResourceManager.GetString("SKU_SHIPPING_PACKAGE_DESCRIPTION", resourceCulture);
            }
        }
        
        internal static string SKU_SKUID {
            get {
                return ResourceManager.GetString("SKU_SKUID", resourceCulture);
            }
        }
        
        internal static string SKU_SOFTWARE_SPECIFIC_PARAMETERS {
            get {
                return ResourceManager.GetString("SKU_SOFTWARE_SPECIFIC_PARAMETERS", resourceCulture);
            }
        }
        
        internal static string SKU_SOFTWARE_SPECIFIC_PARAMETERS_DESCRIPTION {
            get {
                return ResourceManager.GetString("SKU_SOFTWARE_SPECIFIC_PARAMETERS_DESCRIPTION", resourceCulture);
            }
        }
        
        internal static string SKU_STANDARD_INFO {
            get {
                return ResourceManager.GetString("SKU_STANDARD_INFO", resourceCulture);
            }
        }
        
        internal static string SKU_STOCK_KEEPING_UNIT {
            get {
                return ResourceManager.GetString("SKU_STOCK_KEEPING_UNIT", resourceCulture);
            }
        }
        
        internal static string SKU_STOCK_QUANTITY {
            get {
                return ResourceManager.GetString("SKU_STOCK_QUANTITY", resourceCulture);
            }
        }
        
        internal static string SKU_STOP_RECURRING_AFTER {
            get {
                return ResourceManager.GetString("SKU_STOP_RECURRING_AFTER", resourceCulture);
            }
        }
        
        internal static string SKU_TAX_CATEGORY {
            get {
                return ResourceManager.GetString("SKU_TAX_CATEGORY", resourceCulture);
            }
        }
        
        internal static string SKU_TOTAL_RESERVED_QUANTITY {
            get {
                return ResourceManager.GetString("SKU_TOTAL_RESERVED_QUANTITY", resourceCulture);
            }
        }
        
        internal static string SKU_TOTAL_STOCK_QUANTITY {
            get {
                return ResourceManager.GetString("SKU_TOTAL_STOCK_QUANTITY", resourceCulture);
            }
        }
        
        internal static string SKU_WAREHOUSE {
            get {
                return ResourceManager.GetString("SKU_WAREHOUSE", resourceCulture);
            }
        }
        
        internal static string SKU_WAREHOUSE_NOT_SPECIFIED {
            get {
                return ResourceManager.GetString("SKU_WAREHOUSE_NOT_SPECIFIED", resourceCulture);
            }
        }
        
        internal static string SKU_WEIGHT {
            get {
                return ResourceManager.GetString("SKU_WEIGHT", resourceCulture);
            }
        }
        
        internal static string SmallDateTime {
            get {
                return ResourceManager.GetString("SmallDateTime", resourceCulture);
            }
        }
        
        internal static string SmallInt {
            get {
                return ResourceManager.GetString("SmallInt", resourceCulture);
            }
        }
        
        internal static string SmallMoney {
            get {
                return ResourceManager.GetString("SmallMoney", resourceCulture);
            }
        }
        
        internal static string SM_AFFILIATES {
            get {
                return ResourceManager.GetString("SM_AFFILIATES", resourceCulture);
            }
        }
        
        internal static string SM_AFFILIATE_SALES {
            get {
                return ResourceManager.GetString("SM_AFFILIATE_SALES", resourceCulture);
            }
        }
        
        internal static string SM_ALL_AFFILIATES {
            get {
                return ResourceManager.GetString("SM_ALL_AFFILIATES", resourceCulture);
            }
        }
        
        internal static string SM_ALL_DOWNLOADS {
            get {
                return ResourceManager.GetString("SM_ALL_DOWNLOADS", resourceCulture);
            }
        }
        
        internal static string SM_ALL_NEWS {
            get {
                return ResourceManager.GetString("SM_ALL_NEWS", resourceCulture);
            }
        }
        
        internal static string SM_ALL_NEWS_CATEGORIES {
            get {
                return ResourceManager.GetString("SM_ALL_NEWS_CATEGORIES", resourceCulture);
            }
        }
        
        internal static string SM_ALL_POLL {
            get {
                return ResourceManager.GetString("SM_ALL_POLL", resourceCulture);
            }
        }
        
        internal static string SM_ALL_PRODUCTS {
            get {
                return ResourceManager.GetString("SM_ALL_PRODUCTS", resourceCulture);
            }
        }
        
        internal static string SM_ALL_SKUS {
            get {
                return ResourceManager.GetString("SM_ALL_SKUS", resourceCulture);
            }
        }
        
        internal static string SM_ALL_VIRTUAL_PAGES {
            get {
                return ResourceManager.GetString("SM_ALL_VIRTUAL_PAGES", resourceCulture);
            }
        }
        
        internal static string SM_BATCH_UPDATE {
            get {
                return ResourceManager.GetString("SM_BATCH_UPDATE", resourceCulture);
            }
        }
        
        internal static string SM_BUILTIN_TEMPLATES {
            get {
                return ResourceManager.GetString("SM_BUILTIN_TEMPLATES", resourceCulture);
            }
        }
        
        internal static string SM_CAMPAIGNS {
            get {
                return ResourceManager.GetString("SM_CAMPAIGNS", resourceCulture);
            }
        }
        
        internal static string SM_CATALOG {
            get {
                return ResourceManager.GetString("SM_CATALOG", resourceCulture);
            }
        }
        
        internal static string SM_CATEGORY_STATS {
            get {
                return ResourceManager.GetString("SM_CATEGORY_STATS", resourceCulture);
            }
        }
        
        internal static string SM_CONFIGURATION {
            get {
                return ResourceManager.GetString("SM_CONFIGURATION", resourceCulture);
            }
        }
        
        internal static string SM_CONFIGURE {
            get {
                return ResourceManager.GetString("SM_CONFIGURE", resourceCulture);
            }
        }
        
        internal static string SM_CONFIGURE_TAXES {
            get {
                return ResourceManager.GetString("SM_CONFIGURE_TAXES", resourceCulture);
            }
        }
        
        internal static string SM_CONTENTMANAGEMENT {
            get {
                return ResourceManager.GetString("SM_CONTENTMANAGEMENT", resourceCulture);
            }
        }
        
        internal static string SM_COUNTRIES {
            get {
                return ResourceManager.GetString("SM_COUNTRIES", resourceCulture);
            }
        }
        
        internal static string SM_COUPONS {
            get {
                return ResourceManager.GetString("SM_COUPONS", resourceCulture);
            }
        }
        
        internal static string SM_CREATE {
            get {
                return ResourceManager.GetString("SM_CREATE", resourceCulture);
            }
        }
        
        internal static string SM_CURRENCY_RATES {
            get {
                return ResourceManager.GetString("SM_CURRENCY_RATES", resourceCulture);
            }
        }
        
        internal static string SM_CUSTOMERS {
            get {
                return ResourceManager.GetString("SM_CUSTOMERS", resourceCulture);
            }
        }
        
        internal static string SM_CUSTOMER_DETAILS {
            get {
                return ResourceManager.GetString("SM_CUSTOMER_DETAILS", resourceCulture);
            }
        }
        
        internal static string SM_CUSTOMER_ROLES {
            get {
                return ResourceManager.GetString("SM_CUSTOMER_ROLES", resourceCulture);
            }
        }
        
        internal static string SM_DICTIONARIES {
            get {
                return ResourceManager.GetString("SM_DICTIONARIES", resourceCulture);
            }
        }
        
        internal static string SM_EDIT_ADDRESS {
            get {
                return ResourceManager.GetString("SM_EDIT_ADDRESS", resourceCulture);
            }
        }
        
        internal static string SM_EDIT_AFFILIATE {
            get {
                return ResourceManager.GetString("SM_EDIT_AFFILIATE", resourceCulture);
            }
        }
        
        internal static string SM_EDIT_ATTRIBUTE {
            get {
                return ResourceManager.GetString("SM_EDIT_ATTRIBUTE", resourceCulture);
            }
        }
        
        internal static string SM_EDIT_CART {
            get {
                return ResourceManager.GetString("SM_EDIT_CART", resourceCulture);
            }
        }
        
        internal static string SM_EDIT_CATEGORY {
            get {
                return ResourceManager.GetString("SM_EDIT_CATEGORY", resourceCulture);
            }
        }
        
        internal static string SM_EDIT_CHARGE {
            get {
                return ResourceManager.GetString("SM_EDIT_CHARGE", resourceCulture);
            }
        }
        
        internal static string SM_EDIT_CUSTOMER {
            get {
                return ResourceManager.GetString("SM_EDIT_CUSTOMER", resourceCulture);
            }
        }
        
        internal static string SM_EDIT_DOWNLOAD {
            get {
                return ResourceManager.GetString("SM_EDIT_DOWNLOAD", resourceCulture);
            }
        }
        
        internal static string SM_EDIT_GATEWAY {
            get {
                return ResourceManager.GetString("SM_EDIT_GATEWAY", resourceCulture);
            }
        }
        
        internal static string SM_EDIT_LANGUAGE {
            get {
                return ResourceManager.GetString("SM_EDIT_LANGUAGE", resourceCulture);
            }
        }
        
        internal static string SM_EDIT_LICENSE {
            get {
                return ResourceManager.GetString("SM_EDIT_LICENSE", resourceCulture);
            }
        }
        
        internal static string SM_EDIT_MASTER_TEMPLATE {
            get {
                return ResourceManager.GetString("SM_EDIT_MASTER_TEMPLATE", resourceCulture);
            }
        }
        
        internal static string SM_EDIT_PACKAGE {
            get {
                return ResourceManager.GetString("SM_EDIT_PACKAGE", resourceCulture);
            }
        }
        
        internal static string SM_EDIT_PRODUCT {
            get {
                return ResourceManager.GetString("SM_EDIT_PRODUCT", resourceCulture);
            }
        }
        
        internal static string SM_EDIT_PRODUCT_EDITORIAL_REVIEW {
            get {
                return ResourceManager.GetString("SM_EDIT_PRODUCT_EDITORIAL_REVIEW", resourceCulture);
            }
        }
        
        internal static string SM_EDIT_SERVICE {
            get {
                return ResourceManager.GetString("SM_EDIT_SERVICE", resourceCulture);
            }
        }
        
        internal static string SM_EDIT_SHIPPING {
            get {
                return ResourceManager.GetString("SM_EDIT_SHIPPING", resourceCulture);
            }
        }
        
        internal static string SM_EDIT_SHIPPING_METHOD {
            get {
                return ResourceManager.GetString("SM_EDIT_SHIPPING_METHOD", resourceCulture);
            }
        }
        
        internal static string SM_EDIT_SKU {
            get {
                return ResourceManager.GetString("SM_EDIT_SKU", resourceCulture);
            }
        }
        
        internal static string SM_EDIT_TAX_CATEGORY {
            get {
                return ResourceManager.GetString("SM_EDIT_TAX_CATEGORY", resourceCulture);
            }
        }
        
        internal static string SM_EDIT_TAX_REGIONS {
            get {
                return ResourceManager.GetString("SM_EDIT_TAX_REGIONS", resourceCulture);
            }
        }
        
        internal static string SM_EDIT_TAX_REGION_CATEGORY {
            get {
                return ResourceManager.GetString("SM_EDIT_TAX_REGION_CATEGORY", resourceCulture);
            }
        }
        
        internal static string SM_EDIT_TAX_VALUES {
            get {
                return ResourceManager.GetString("SM_EDIT_TAX_VALUES", resourceCulture);
            }
        }
        
        internal static string SM_EDIT_TEMPLATE {
            get {
                return ResourceManager.GetString("SM_EDIT_TEMPLATE", resourceCulture);
            }
        }
        
        internal static string SM_EDIT_USER {
            get {
                return ResourceManager.GetString("SM_EDIT_USER", resourceCulture);
            }
        }
        
        internal static string SM_EDIT_VIRTUAL_PAGE {
            get {
                return ResourceManager.GetString("SM_EDIT_VIRTUAL_PAGE", resourceCulture);
            }
        }
        
        internal static string SM_EDIT_WAREHOUSE {
            get {
                return ResourceManager.GetString("SM_EDIT_WAREHOUSE", resourceCulture);
            }
        }
        
        internal static string SM_EVENT_SETTINGS {
            get {
                return ResourceManager.GetString("SM_EVENT_SETTINGS", resourceCulture);
            }
        }
        
        internal static string SM_FIND_ORDERS {
            get {
                return ResourceManager.GetString("SM_FIND_ORDERS", resourceCulture);
            }
        }
        
        internal static string SM_GATEWAYS {
            get {
                return ResourceManager.GetString("SM_GATEWAYS", resourceCulture);
            }
        }
        
        internal static string SM_GEOGRAPHICS {
            get {
                return ResourceManager.GetString("SM_GEOGRAPHICS", resourceCulture);
            }
        }
        
        internal static string SM_GLOBAL_SETTINGS {
            get {
                return ResourceManager.GetString("SM_GLOBAL_SETTINGS", resourceCulture);
            }
        }
        
        internal static string SM_HOME {
            get {
                return ResourceManager.GetString("SM_HOME", resourceCulture);
            }
        }
        
        internal static string SM_IMPORT_CATALOG {
            get {
                return ResourceManager.GetString("SM_IMPORT_CATALOG", resourceCulture);
            }
        }
        
        internal static string SM_IMPORT_MANAGER {
            get {
                return ResourceManager.GetString("SM_IMPORT_MANAGER", resourceCulture);
            }
        }
        
        internal static string SM_LANGUAGES {
            get {
                return ResourceManager.GetString("SM_LANGUAGES", resourceCulture);
            }
        }
        
        internal static string SM_LICENSE_AGREEMENTS {
            get {
                return ResourceManager.GetString("SM_LICENSE_AGREEMENTS", resourceCulture);
            }
        }
        
        internal static string SM_LISTS {
            get {
                return ResourceManager.GetString("SM_LISTS", resourceCulture);
            }
        }
        
        internal static string SM_LOG_OFF {
            get {
                return ResourceManager.GetString("SM_LOG_OFF", resourceCulture);
            }
        }
        
        internal static string SM_MANAGE_ORDER_SHIPMENTS {
            get {
                return ResourceManager.GetString("SM_MANAGE_ORDER_SHIPMENTS", resourceCulture);
            }
        }
        
        internal static string SM_MANAGE_USER {
            get {
                return ResourceManager.GetString("SM_MANAGE_USER", resourceCulture);
            }
        }
        
        internal static string SM_MASTER_TEMPLATES {
            get {
                return ResourceManager.GetString("SM_MASTER_TEMPLATES", resourceCulture);
            }
        }
        
        internal static string SM_MESSAGE_QUEUE {
            get {
                return ResourceManager.GetString("SM_MESSAGE_QUEUE", resourceCulture);
            }
        }
        
        internal static string SM_META_ATTRIBUTES {
            get {
                return ResourceManager.GetString("SM_META_ATTRIBUTES", resourceCulture);
            }
        }
        
        internal static string SM_META_CLASSES {
            get {
                return ResourceManager.GetString("SM_META_CLASSES", resourceCulture);
            }
        }
        
        internal static string SM_NEW_AFFILIATE {
            get {
                return ResourceManager.GetString("SM_NEW_AFFILIATE", resourceCulture);
            }
        }
        
        internal static string SM_NEW_CAMPAIGN {
            get {
                return ResourceManager.GetString("SM_NEW_CAMPAIGN", resourceCulture);
            }
        }
        
        internal static string SM_NEW_CATEGORY {
            get {
                return ResourceManager.GetString("SM_NEW_CATEGORY", resourceCulture);
            }
        }
        
        internal static string SM_NEW_COUPON {
            get {
                return ResourceManager.GetString("SM_NEW_COUPON", resourceCulture);
            }
        }
        
        internal static string SM_NEW_CUSTOMER {
            get {
                return ResourceManager.GetString("SM_NEW_CUSTOMER", resourceCulture);
            }
        }
        
        internal static string SM_NEW_DOWNLOAD {
            get {
                return ResourceManager.GetString("SM_NEW_DOWNLOAD", resourceCulture);
            }
        }
        
        internal static string SM_NEW_GATEWAY {
            get {
                return ResourceManager.GetString("SM_NEW_GATEWAY", resourceCulture);
            }
        }
        
        internal static string SM_NEW_LICENSE {
            get {
                return ResourceManager.GetString("SM_NEW_LICENSE", resourceCulture);
            }
        }
        
        internal static string SM_NEW_NEWS {
            get {
                return ResourceManager.GetString("SM_NEW_NEWS", resourceCulture);
            }
        }
        
        internal static string SM_NEW_NEWS_CATEGORY {
            get {
                return ResourceManager.GetString("SM_NEW_NEWS_CATEGORY", resourceCulture);
            }
        }
        
        internal static string SM_NEW_ORDER_STATUS {
            get {
                return ResourceManager.GetString("SM_NEW_ORDER_STATUS", resourceCulture);
            }
        }
        
        internal static string SM_NEW_PAYMENT_PLAN {
            get {
                return ResourceManager.GetString("SM_NEW_PAYMENT_PLAN", resourceCulture);
            }
        }
        
        internal static string SM_NEW_POLL {
            get {
                return ResourceManager.GetString("SM_NEW_POLL", resourceCulture);
            }
        }
        
        internal static string SM_NEW_PRODUCT {
            get {
                return ResourceManager.GetString("SM_NEW_PRODUCT", resourceCulture);
            }
        }
        
        internal static string SM_NEW_SERVICE {
            get {
                return ResourceManager.GetString("SM_NEW_SERVICE", resourceCulture);
            }
        }
        
        internal static string SM_NEW_SHIPPING_METHOD {
            get {
                return ResourceManager.GetString("SM_NEW_SHIPPING_METHOD", resourceCulture);
            }
        }
        
        internal static string SM_NEW_USER {
            get {
                return ResourceManager.GetString("SM_NEW_USER", resourceCulture);
            }
        }
        
        internal static string SM_NEW_VIRTUAL_PAGE {
            get {
                return ResourceManager.GetString("SM_NEW_VIRTUAL_PAGE", resourceCulture);
            }
        }
        
        internal static string SM_NEW_WAREHOUSE {
            get {
                return ResourceManager.GetString("SM_NEW_WAREHOUSE", resourceCulture);
            }
        }
        
        internal static string SM_ORDERS {
            get {
                return ResourceManager.GetString("SM_ORDERS", resourceCulture);
            }
        }
        
        internal static string SM_ORDER_SALES {
            get {
                return ResourceManager.GetString("SM_ORDER_SALES", resourceCulture);
            }
        }
        
        internal static string SM_ORDER_STATUSES {
            get {
                return ResourceManager.GetString("SM_ORDER_STATUSES", resourceCulture);
            }
        }
        
        internal static string SM_OUT_OF_STOCK {
            get {
                return ResourceManager.GetString("SM_OUT_OF_STOCK", resourceCulture);
            }
        }
        
        internal static string SM_OVERVIEW {
            get {
                return ResourceManager.GetString("SM_OVERVIEW", resourceCulture);
            }
        }
        
        internal static string SM_PACKAGES {
            get {
                return ResourceManager.GetString("SM_PACKAGES", resourceCulture);
            }
        }
        
        internal static string SM_PAGES_STATS {
            get {
                return ResourceManager.GetString("SM_PAGES_STATS", resourceCulture);
            }
        }
        
        internal static string SM_PAGE_GROUPS_STATS {
            get {
                return ResourceManager.GetString("SM_PAGE_GROUPS_STATS", resourceCulture);
            }
        }
        
        internal static string SM_PAYMENT_GATEWAYS {
            get {
                return ResourceManager.GetString("SM_PAYMENT_GATEWAYS", resourceCulture);
            }
        }
        
        internal static string SM_PAYMENT_PLANS {
            get {
                return ResourceManager.GetString("SM_PAYMENT_PLANS", resourceCulture);
            }
        }
        
        internal static string SM_PRODUCT_STATS {
            get {
                return ResourceManager.GetString("SM_PRODUCT_STATS", resourceCulture);
            }
        }
        
        internal static string SM_PROMOTIONS {
            get {
                return ResourceManager.GetString("SM_PROMOTIONS", resourceCulture);
            }
        }
        
        internal static string SM_REAL_TIME_CARTS {
            get {
                return ResourceManager.GetString("SM_REAL_TIME_CARTS", resourceCulture);
            }
        }
        
        internal static string SM_REFERRING_SITES {
            get {
                return ResourceManager.GetString("SM_REFERRING_SITES", resourceCulture);
            }
        }
        
        internal static string SM_REGIONS {
            get {
                return ResourceManager.GetString("SM_REGIONS", resourceCulture);
            }
        }
        
        internal static string SM_REPORTING_SERVER {
            get {
                return ResourceManager.GetString("SM_REPORTING_SERVER", resourceCulture);
            }
        }
        
        internal static string SM_REPORTS {
            get {
                return ResourceManager.GetString("SM_REPORTS", resourceCulture);
            }
        }
        
        internal static string SM_REVIEWS {
            get {
                return ResourceManager.GetString("SM_REVIEWS", resourceCulture);
            }
        }
        
        internal static string SM_SALES_REPORTS {
            get {
                return ResourceManager.GetString("SM_SALES_REPORTS", resourceCulture);
            }
        }
        
        internal static string SM_SERIAL_NUMBER_SET {
            get {
                return ResourceManager.GetString("SM_SERIAL_NUMBER_SET", resourceCulture);
            }
        }
        
        internal static string SM_SERIAL_NUMBER_SETS {
            get {
                return ResourceManager.GetString("SM_SERIAL_NUMBER_SETS", resourceCulture);
            }
        }
        
        internal static string SM_SERVICES {
            get {
                return ResourceManager.GetString("SM_SERVICES", resourceCulture);
            }
        }
        
        internal static string SM_SERVICE_HISTORY {
            get {
                return ResourceManager.GetString("SM_SERVICE_HISTORY", resourceCulture);
            }
        }
        
        internal static string SM_SHIPPING_GATEWAYS {
            get {
                return ResourceManager.GetString("SM_SHIPPING_GATEWAYS", resourceCulture);
            }
        }
        
        internal static string SM_SITE_SETTINGS {
            get {
                return ResourceManager.GetString("SM_SITE_SETTINGS", resourceCulture);
            }
        }
        
        internal static string SM_SITE_STRUCTURE {
            get {
                return ResourceManager.GetString("SM_SITE_STRUCTURE", resourceCulture);
            }
        }
        
        internal static string SM_SKUS_SALES {
            get {
                return ResourceManager.GetString("SM_SKUS_SALES", resourceCulture);
            }
        }
        
        internal static string SM_STORE_LOGS {
            get {
                return ResourceManager.GetString("SM_STORE_LOGS", resourceCulture);
            }
        }
        
        internal static string SM_TAXES {
            get {
                return ResourceManager.GetString("SM_TAXES", resourceCulture);
            }
        }
    }
}
