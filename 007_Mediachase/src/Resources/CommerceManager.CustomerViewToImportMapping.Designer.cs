namespace Resources {
    using System;
    
    
    internal partial class CommerceManager {

        internal static string CUSTOMERVIEW_UNIQUEID {
            get {
                return ResourceManager.GetString("CUSTOMERVIEW_UNIQUEID", resourceCulture);
            }
        }

        internal static string CUSTOMER_ADDRESS_SAME_AS_BILLING {
            get {
                return ResourceManager.GetString("CUSTOMER_ADDRESS_SAME_AS_BILLING", resourceCulture);
            }
        }

        internal static string CUSTOMER_ATTRIBUTES {
            get {
                return ResourceManager.GetString("CUSTOMER_ATTRIBUTES", resourceCulture);
            }
        }

        internal static string CUSTOMER_BASIC_INFO {
            get {
                return ResourceManager.GetString("CUSTOMER_BASIC_INFO", resourceCulture);
            }
        }

        internal static string CUSTOMER_BILLING_ADDRESS {
            get {
                return ResourceManager.GetString("CUSTOMER_BILLING_ADDRESS", resourceCulture);
            }
        }

        internal static string CUSTOMER_CONTACT {
            get {
                return ResourceManager.GetString("CUSTOMER_CONTACT", resourceCulture);
            }
        }

        internal static string CUSTOMER_CREATED {
            get {
                return ResourceManager.GetString("CUSTOMER_CREATED", resourceCulture);
            }
        }

        internal static string CUSTOMER_DISCOUNT {
            get {
                return ResourceManager.GetString("CUSTOMER_DISCOUNT", resourceCulture);
            }
        }

        internal static string CUSTOMER_EMAIL {
            get {
                return ResourceManager.GetString("CUSTOMER_EMAIL", resourceCulture);
            }
        }

        internal static string CUSTOMER_EMAIL_BLANK {
            get {
                return ResourceManager.GetString("CUSTOMER_EMAIL_BLANK", resourceCulture);
            }
        }

        internal static string CUSTOMER_EMAIL_INVALID {
            get {
                return ResourceManager.GetString("CUSTOMER_EMAIL_INVALID", resourceCulture);
            }
        }

        internal static string CUSTOMER_FIRST_NAME {
            get {
                return ResourceManager.GetString("CUSTOMER_FIRST_NAME", resourceCulture);
            }
        }

        internal static string CUSTOMER_ISDISABLED {
            get {
                return ResourceManager.GetString("CUSTOMER_ISDISABLED", resourceCulture);
            }
        }

        internal static string CUSTOMER_LAST_NAME {
            get {
                return ResourceManager.GetString("CUSTOMER_LAST_NAME", resourceCulture);
            }
        }

        internal static string CUSTOMER_LAST_UPDATED {
            get {
                return ResourceManager.GetString("CUSTOMER_LAST_UPDATED", resourceCulture);
            }
        }

        internal static string CUSTOMER_LOGIN {
            get {
                return ResourceManager.GetString("CUSTOMER_LOGIN", resourceCulture);
            }
        }

        internal static string CUSTOMER_LOGIN_BLANK {
            get {
                return ResourceManager.GetString("CUSTOMER_LOGIN_BLANK", resourceCulture);
            }
        }

        internal static string CUSTOMER_NO_DISCOUNT {
            get {
                return ResourceManager.GetString("CUSTOMER_NO_DISCOUNT", resourceCulture);
            }
        }

        internal static string CUSTOMER_PASSWORD {
            get {
                return ResourceManager.GetString("CUSTOMER_PASSWORD", resourceCulture);
            }
        }

        internal static string CUSTOMER_PASSWORD_BLANK {
            get {
                return ResourceManager.GetString("CUSTOMER_PASSWORD_BLANK", resourceCulture);
            }
        }

        internal static string CUSTOMER_RETURN_TO_LIST {
            get {
                return ResourceManager.GetString("CUSTOMER_RETURN_TO_LIST", resourceCulture);
            }
        }

        internal static string CUSTOMER_ROLES {
            get {
                return ResourceManager.GetString("CUSTOMER_ROLES", resourceCulture);
            }
        }

        internal static string CUSTOMER_SHIPPING_ADDRESS {
            get {
                return ResourceManager.GetString("CUSTOMER_SHIPPING_ADDRESS", resourceCulture);
            }
        }

        internal static string CUSTOMER_UNIQUEID {
            get {
                return ResourceManager.GetString("CUSTOMER_UNIQUEID", resourceCulture);
            }
        }

        internal static string Date {
            get {
                return ResourceManager.GetString("Date", resourceCulture);
            }
        }

        internal static string DATEPICKER_CHOOSE_DATE {
            get {
                return ResourceManager.GetString("DATEPICKER_CHOOSE_DATE", resourceCulture);
            }
        }

        internal static string DateTime {
            get {
                return ResourceManager.GetString("DateTime", resourceCulture);
            }
        }

        internal static string DATETIMECLIENTCONTROL_DATEFORMAT {
            get {
                return ResourceManager.GetString("DATETIMECLIENTCONTROL_DATEFORMAT", resourceCulture);
            }
        }

        internal static string DATETIMECLIENTCONTROL_RESET {
            get {
                return ResourceManager.GetString("DATETIMECLIENTCONTROL_RESET", resourceCulture);
            }
        }

        internal static string DATETIMEFILTER_ANY {
            get {
                return ResourceManager.GetString("DATETIMEFILTER_ANY", resourceCulture);
            }
        }

        internal static string DATETIMEFILTER_DATE_RANGE {
            get {
                return ResourceManager.GetString("DATETIMEFILTER_DATE_RANGE", resourceCulture);
            }
        }

        internal static string DATETIMEFILTER_FROM {
            get {
                return ResourceManager.GetString("DATETIMEFILTER_FROM", resourceCulture);
            }
        }

        internal static string DATETIMEFILTER_LAST_MONTH {
            get {
                return ResourceManager.GetString("DATETIMEFILTER_LAST_MONTH", resourceCulture);
            }
        }

        internal static string DATETIMEFILTER_LAST_WEEK {
            get {
                return ResourceManager.GetString("DATETIMEFILTER_LAST_WEEK", resourceCulture);
            }
        }

        internal static string DATETIMEFILTER_LAST_YEAR {
            get {
                return ResourceManager.GetString("DATETIMEFILTER_LAST_YEAR", resourceCulture);
            }
        }

        internal static string DATETIMEFILTER_THIS_MONTH {
            get {
                return ResourceManager.GetString("DATETIMEFILTER_THIS_MONTH", resourceCulture);
            }
        }

        internal static string DATETIMEFILTER_THIS_WEEK {
            get {
                return ResourceManager.GetString("DATETIMEFILTER_THIS_WEEK", resourceCulture);
            }
        }

        internal static string DATETIMEFILTER_THIS_YEAR {
            get {
                return ResourceManager.GetString("DATETIMEFILTER_THIS_YEAR", resourceCulture);
            }
        }

        internal static string DATETIMEFILTER_TO {
            get {
                return ResourceManager.GetString("DATETIMEFILTER_TO", resourceCulture);
            }
        }

        internal static string DATETIMEFILTER_TODAY {
            get {
                return ResourceManager.GetString("DATETIMEFILTER_TODAY", resourceCulture);
            }
        }

        internal static string DATETIMEFILTER_YESTERDAY {
            get {
                return ResourceManager.GetString("DATETIMEFILTER_YESTERDAY", resourceCulture);
            }
        }

        internal static string Decimal {
            get {
                return ResourceManager.GetString("Decimal", resourceCulture);
            }
        }

        internal static string DEFAULT_ADMINISTRATION_SITE {
            get {
                return ResourceManager.GetString("DEFAULT_ADMINISTRATION_SITE", resourceCulture);
            }
        }

        internal static string DEFAULT_ADMIN_ACCOUNTS {
            get {
                return ResourceManager.GetString("DEFAULT_ADMIN_ACCOUNTS", resourceCulture);
            }
        }

        internal static string DEFAULT_AFFILIATE_SALES_REPORT {
            get {
                return ResourceManager.GetString("DEFAULT_AFFILIATE_SALES_REPORT", resourceCulture);
            }
        }

        internal static string DEFAULT_ANONYMOUS {
            get {
                return ResourceManager.GetString("DEFAULT_ANONYMOUS", resourceCulture);
            }
        }

        internal static string DEFAULT_AVAILABLE_TOOLS {
            get {
                return ResourceManager.GetString("DEFAULT_AVAILABLE_TOOLS", resourceCulture);
            }
        }

        internal static string DEFAULT_CATALOG {
            get {
                return ResourceManager.GetString("DEFAULT_CATALOG", resourceCulture);
            }
        }

        internal static string DEFAULT_CATALOG_MANAGEMENT {
            get {
                return ResourceManager.GetString("DEFAULT_CATALOG_MANAGEMENT", resourceCulture);
            }
        }

        internal static string DEFAULT_CONFIGURATION {
            get {
                return ResourceManager.GetString("DEFAULT_CONFIGURATION", resourceCulture);
            }
        }

        internal static string DEFAULT_CREATE_NEW_ACCOUNT {
            get {
                return ResourceManager.GetString("DEFAULT_CREATE_NEW_ACCOUNT", resourceCulture);
            }
        }

        internal static string DEFAULT_CREATE_NEW_CUSTOMER {
            get {
                return ResourceManager.GetString("DEFAULT_CREATE_NEW_CUSTOMER", resourceCulture);
            }
        }

        internal static string DEFAULT_CURRENCY_CANT_BE_DELETED {
            get {
                return ResourceManager.GetString("DEFAULT_CURRENCY_CANT_BE_DELETED", resourceCulture);
            }
        }

        internal static string DEFAULT_CUSTOMERS {
            get {
                return ResourceManager.GetString("DEFAULT_CUSTOMERS", resourceCulture);
            }
        }

        internal static string DEFAULT_DISCOUNT_COUPONS {
            get {
                return ResourceManager.GetString("DEFAULT_DISCOUNT_COUPONS", resourceCulture);
            }
        }

        internal static string DEFAULT_EMAIL_CAMPAIGNS {
            get {
                return ResourceManager.GetString("DEFAULT_EMAIL_CAMPAIGNS", resourceCulture);
            }
        }

        internal static string DEFAULT_GLOBAL_SETTINGS {
            get {
                return ResourceManager.GetString("DEFAULT_GLOBAL_SETTINGS", resourceCulture);
            }
        }

        internal static string DEFAULT_MANAGE_CUSTOMER_ROLES {
            get {
                return ResourceManager.GetString("DEFAULT_MANAGE_CUSTOMER_ROLES", resourceCulture);
            }
        }

        internal static string DEFAULT_NEWS {
            get {
                return ResourceManager.GetString("DEFAULT_NEWS", resourceCulture);
            }
        }

        internal static string DEFAULT_ORDERS {
            get {
                return ResourceManager.GetString("DEFAULT_ORDERS", resourceCulture);
            }
        }

        internal static string DEFAULT_PRODUCTS {
            get {
                return ResourceManager.GetString("DEFAULT_PRODUCTS", resourceCulture);
            }
        }

        internal static string DEFAULT_PROMOTIONS {
            get {
                return ResourceManager.GetString("DEFAULT_PROMOTIONS", resourceCulture);
            }
        }

        internal static string DEFAULT_REPORTS {
            get {
                return ResourceManager.GetString("DEFAULT_REPORTS", resourceCulture);
            }
        }

        internal static string DEFAULT_SKUS {
            get {
                return ResourceManager.GetString("DEFAULT_SKUS", resourceCulture);
            }
        }

        internal static string DEFAULT_SKUS_SALES_REPORT {
            get {
                return ResourceManager.GetString("DEFAULT_SKUS_SALES_REPORT", resourceCulture);
            }
        }

        internal static string DEFAULT_STORE_OPERATIONS {
            get {
                return ResourceManager.GetString("DEFAULT_STORE_OPERATIONS", resourceCulture);
            }
        }

        internal static string DEFAULT_TOOLS_DESCRIPTION {
            get {
                return ResourceManager.GetString("DEFAULT_TOOLS_DESCRIPTION", resourceCulture);
            }
        }

        internal static string DEFAULT_USE_LINKS {
            get {
                return ResourceManager.GetString("DEFAULT_USE_LINKS", resourceCulture);
            }
        }

        internal static string DEFAULT_VIEW_EXPORT_CUSTOMERS {
            get {
                return ResourceManager.GetString("DEFAULT_VIEW_EXPORT_CUSTOMERS", resourceCulture);
            }
        }

        internal static string DEFAULT_VIEW_EXPORT_ORDERS {
            get {
                return ResourceManager.GetString("DEFAULT_VIEW_EXPORT_ORDERS", resourceCulture);
            }
        }

        internal static string DEFAULT_VIEW_LOGS {
            get {
                return ResourceManager.GetString("DEFAULT_VIEW_LOGS", resourceCulture);
            }
        }

        internal static string DEFAULT_VIEW_ORDERS {
            get {
                return ResourceManager.GetString("DEFAULT_VIEW_ORDERS", resourceCulture);
            }
        }

        internal static string DEFAULT_VISITOR_DISTRIBUTION {
            get {
                return ResourceManager.GetString("DEFAULT_VISITOR_DISTRIBUTION", resourceCulture);
            }
        }

        internal static string DeleteRolesConfirmation {
            get {
                return ResourceManager.GetString("DeleteRolesConfirmation", resourceCulture);
            }
        }

        internal static string DeleteSelectedItemsConfirmation {
            get {
                return ResourceManager.GetString("DeleteSelectedItemsConfirmation", resourceCulture);
            }
        }

        internal static string DeleteSelectedWarehouseConfirmation {
            get {
                return ResourceManager.GetString("DeleteSelectedWarehouseConfirmation", resourceCulture);
            }
        }

        internal static string DELETE_BLOCK {
            get {
                return ResourceManager.GetString("DELETE_BLOCK", resourceCulture);
            }
        }

        internal static string DictionaryMultiValue {
            get {
                return ResourceManager.GetString("DictionaryMultiValue", resourceCulture);
            }
        }

        internal static string DictionarySingleValue {
            get {
                return ResourceManager.GetString("DictionarySingleValue", resourceCulture);
            }
        }

        internal static string DOWNLOADS_DOWNLOADID {
            get {
                return ResourceManager.GetString("DOWNLOADS_DOWNLOADID", resourceCulture);
            }
        }

        internal static string DOWNLOADS_NAME {
            get {
                return ResourceManager.GetString("DOWNLOADS_NAME", resourceCulture);
            }
        }

        internal static string DOWNLOADS_NEW {
            get {
                return ResourceManager.GetString("DOWNLOADS_NEW", resourceCulture);
            }
        }

        internal static string DUALLIST_AVAILABLE {
            get {
                return ResourceManager.GetString("DUALLIST_AVAILABLE", resourceCulture);
            }
        }

        internal static string DUALLIST_CHOSEN {
            get {
                return ResourceManager.GetString("DUALLIST_CHOSEN", resourceCulture);
            }
        }

        internal static string DUALLIST_MOVE_ALL_LEFT {
            get {
                return ResourceManager.GetString("DUALLIST_MOVE_ALL_LEFT", resourceCulture);
            }
        }

        internal static string DUALLIST_MOVE_ALL_RIGHT {
            get {
                return ResourceManager.GetString("DUALLIST_MOVE_ALL_RIGHT", resourceCulture);
            }
        }

        internal static string DUALLIST_MOVE_DOWN {
            get {
                return ResourceManager.GetString("DUALLIST_MOVE_DOWN", resourceCulture);
            }
        }

        internal static string DUALLIST_MOVE_LEFT {
            get {
                return ResourceManager.GetString("DUALLIST_MOVE_LEFT", resourceCulture);
            }
        }

        internal static string DUALLIST_MOVE_RIGHT {
            get {
                return ResourceManager.GetString("DUALLIST_MOVE_RIGHT", resourceCulture);
            }
        }

        internal static string DUALLIST_MOVE_UP {
            get {
                return ResourceManager.GetString("DUALLIST_MOVE_UP", resourceCulture);
            }
        }

        internal static string Email {
            get {
                return ResourceManager.GetString("Email", resourceCulture);
            }
        }

        internal static string EMAILCONTROL_ERROR_INVALID_EMAIL {
            get {
                return ResourceManager.GetString("EMAILCONTROL_ERROR_INVALID_EMAIL", resourceCulture);
            }
        }

        internal static string EnumMultiValue {
            get {
                return ResourceManager.GetString("EnumMultiValue", resourceCulture);
            }
        }

        internal static string EnumSingleValue {
            get {
                return ResourceManager.GetString("EnumSingleValue", resourceCulture);
            }
        }

        internal static string File {
            get {
                return ResourceManager.GetString("File", resourceCulture);
            }
        }

        internal static string FILECONTROL_DELETE_FILE {
            get {
                return ResourceManager.GetString("FILECONTROL_DELETE_FILE", resourceCulture);
            }
        }

        internal static string Float {
            get {
                return ResourceManager.GetString("Float", resourceCulture);
            }
        }

        internal static string GATEWAYS_ISACTIVE {
            get {
                return ResourceManager.GetString("GATEWAYS_ISACTIVE", resourceCulture);
            }
        }

        internal static string GATEWAYS_NAME {
            get {
                return ResourceManager.GetString("GATEWAYS_NAME", resourceCulture);
            }
        }

        internal static string GATEWAYS_NEW {
            get {
                return ResourceManager.GetString("GATEWAYS_NEW", resourceCulture);
            }
        }

        internal static string GATEWAY_ADDITIONAL_CONFIGURATION {
            get {
                return ResourceManager.GetString("GATEWAY_ADDITIONAL_CONFIGURATION", resourceCulture);
            }
        }

        internal static string GATEWAY_BASIC_CONFIGURATION {
            get {
                return ResourceManager.GetString("GATEWAY_BASIC_CONFIGURATION", resourceCulture);
            }
        }

        internal static string GATEWAY_CLASS_NAME {
            get {
                return ResourceManager.GetString("GATEWAY_CLASS_NAME", resourceCulture);
            }
        }

        internal static string GATEWAY_CREATE_PAYMENT_PLAN {
            get {
                return ResourceManager.GetString("GATEWAY_CREATE_PAYMENT_PLAN", resourceCulture);
            }
        }

        internal static string GATEWAY_ERROR_EMPTY_NAME {
            get {
                return ResourceManager.GetString("GATEWAY_ERROR_EMPTY_NAME", resourceCulture);
            }
        }

        internal static string GATEWAY_ERROR_EMPTY_SYSTEM_NAME {
            get {
                return ResourceManager.GetString("GATEWAY_ERROR_EMPTY_SYSTEM_NAME", resourceCulture);
            }
        }

        internal static string GATEWAY_FRIENDLY_NAME {
            get {
                return ResourceManager.GetString("GATEWAY_FRIENDLY_NAME", resourceCulture);
            }
        }

        internal static string GATEWAY_ISACTIVE {
            get {
                return ResourceManager.GetString("GATEWAY_ISACTIVE", resourceCulture);
            }
        }

        internal static string GATEWAY_ORDERING {
            get {
                return ResourceManager.GetString("GATEWAY_ORDERING", resourceCulture);
            }
        }

        internal static string GATEWAY_RECURRING_BILLLING {
            get {
                return ResourceManager.GetString("GATEWAY_RECURRING_BILLLING", resourceCulture);
            }
        }

        internal static string GATEWAY_RECURRING_BILLLING_DESCRIPTION {
            get {
                return ResourceManager.GetString("GATEWAY_RECURRING_BILLLING_DESCRIPTION", resourceCulture);
            }
        }

        internal static string GATEWAY_RETURN_TO_LIST {
            get {
                return ResourceManager.GetString("GATEWAY_RETURN_TO_LIST", resourceCulture);
            }
        }

        internal static string GATEWAY_SYSTEM_NAME {
            get {
                return ResourceManager.GetString("GATEWAY_SYSTEM_NAME", resourceCulture);
            }
        }

        internal static string GENERAL_ANY {
            get {
                return ResourceManager.GetString("GENERAL_ANY", resourceCulture);
            }
        }

        internal static string GENERAL_ANY_LANGUAGE {
            get {
                return ResourceManager.GetString("GENERAL_ANY_LANGUAGE", resourceCulture);
            }
        }

        internal static string GENERAL_BATCH_MARK {
            get {
                return ResourceManager.GetString("GENERAL_BATCH_MARK", resourceCulture);
            }
        }

        internal static string GENERAL_BATCH_MARK_NOT_PROCESSED {
            get {
                return ResourceManager.GetString("GENERAL_BATCH_MARK_NOT_PROCESSED", resourceCulture);
            }
        }

        internal static string GENERAL_BATCH_MARK_PROCESSED {
            get {
                return ResourceManager.GetString("GENERAL_BATCH_MARK_PROCESSED", resourceCulture);
            }
        }

        internal static string GENERAL_BATCH_OVERALL_STATUS {
            get {
                return ResourceManager.GetString("GENERAL_BATCH_OVERALL_STATUS", resourceCulture);
            }
        }

        internal static string GENERAL_BATCH_PAYMENTS {
            get {
                return ResourceManager.GetString("GENERAL_BATCH_PAYMENTS", resourceCulture);
            }
        }

        internal static string GENERAL_BATCH_PICK_ACTION {
            get {
                return ResourceManager.GetString("GENERAL_BATCH_PICK_ACTION", resourceCulture);
            }
        }

        internal static string GENERAL_BATCH_SHIPMENTS {
            get {
                return ResourceManager.GetString("GENERAL_BATCH_SHIPMENTS", resourceCulture);
            }
        }

        internal static string GENERAL_CANCEL {
            get {
                return ResourceManager.GetString("GENERAL_CANCEL", resourceCulture);
            }
        }

        internal static string GENERAL_CANCELBUTTON {
            get {
                return ResourceManager.GetString("GENERAL_CANCELBUTTON", resourceCulture);
            }
        }

        internal static string GENERAL_CANNOT_UPDATE {
            get {
                return ResourceManager.GetString("GENERAL_CANNOT_UPDATE", resourceCulture);
            }
        }

        internal static string GENERAL_DELETE {
            get {
                return ResourceManager.GetString("GENERAL_DELETE", resourceCulture);
            }
        }

        internal static string GENERAL_DELETE_CONFIRM {
            get {
                return ResourceManager.GetString("GENERAL_DELETE_CONFIRM", resourceCulture);
            }
        }

        internal static string GENERAL_DUPLICATE {
            get {
                return ResourceManager.GetString("GENERAL_DUPLICATE", resourceCulture);
            }
        }

        internal static string GENERAL_EDIT {
            get {
                return ResourceManager.GetString("GENERAL_EDIT", resourceCulture);
            }
        }

        internal static string GENERAL_FALSE {
            get {
                return ResourceManager.GetString("GENERAL_FALSE", resourceCulture);
            }
        }

        internal static string GENERAL_FILTER {
            get {
                return ResourceManager.GetString("GENERAL_FILTER", resourceCulture);
            }
        }

        internal static string GENERAL_NO {
            get {
                return ResourceManager.GetString("GENERAL_NO", resourceCulture);
            }
        }

        internal static string GENERAL_NONE {
            get {
                return ResourceManager.GetString("GENERAL_NONE", resourceCulture);
            }
        }

        internal static string GENERAL_OPTIONS {
            get {
                return ResourceManager.GetString("GENERAL_OPTIONS", resourceCulture);
            }
        }

        internal static string GENERAL_PAGE {
            get {
                return ResourceManager.GetString("GENERAL_PAGE", resourceCulture);
            }
        }

        internal static string GENERAL_PAGESIZE {
            get {
                return ResourceManager.GetString("GENERAL_PAGESIZE", resourceCulture);
            }
        }

        internal static string GENERAL_PAGE_100i {
            get {
                return ResourceManager.GetString("GENERAL_PAGE_100i", resourceCulture);
            }
        }

        internal static string GENERAL_PAGE_10i {
            get {
                return ResourceManager.GetString("GENERAL_PAGE_10i", resourceCulture);
            }
        }

        internal static string GENERAL_PAGE_25i {
            get {
                return ResourceManager.GetString("GENERAL_PAGE_25i", resourceCulture);
            }
        }

        internal static string GENERAL_PAGE_50i {
            get {
                return ResourceManager.GetString("GENERAL_PAGE_50i", resourceCulture);
            }
        }

        internal static string GENERAL_RUN_BATCH {
            get {
                return ResourceManager.GetString("GENERAL_RUN_BATCH", resourceCulture);
            }
        }

        internal static string GENERAL_SAVEBUTTON {
            get {
                return ResourceManager.GetString("GENERAL_SAVEBUTTON", resourceCulture);
            }
        }

        internal static string GENERAL_SEARCH {
            get {
                return ResourceManager.GetString("GENERAL_SEARCH", resourceCulture);
            }
        }

        internal static string GENERAL_SITEROOT {
            get {
                return ResourceManager.GetString("GENERAL_SITEROOT", resourceCulture);
            }
        }

        internal static string GENERAL_TODAY {
            get {
                return ResourceManager.GetString("GENERAL_TODAY", resourceCulture);
            }
        }

        internal static string GENERAL_TRUE {
            get {
                return ResourceManager.GetString("GENERAL_TRUE", resourceCulture);
            }
        }

        internal static string GENERAL_UPDATE {
            get {
                return ResourceManager.GetString("GENERAL_UPDATE", resourceCulture);
            }
        }

        internal static string GENERAL_YES {
            get {
                return ResourceManager.GetString("GENERAL_YES", resourceCulture);
            }
        }

        internal static string GENERAL_YESTERDAY {
            get {
                return ResourceManager.GetString("GENERAL_YESTERDAY", resourceCulture);
            }
        }

        internal static string HELP {
            get {
                return ResourceManager.GetString("HELP", resourceCulture);
            }
        }

        internal static string HISTORY_HDR_ACTION {
            get {
                return ResourceManager.GetString("HISTORY_HDR_ACTION", resourceCulture);
            }
        }

        internal static string HISTORY_HDR_DATE {
            get {
                return ResourceManager.GetString("HISTORY_HDR_DATE", resourceCulture);
            }
        }

        internal static string HISTORY_HDR_USER {
            get {
                return ResourceManager.GetString("HISTORY_HDR_USER", resourceCulture);
            }
        }

        internal static string HISTORY_LOG_HISTORY {
            get {
                return ResourceManager.GetString("HISTORY_LOG_HISTORY", resourceCulture);
            }
        }

        internal static string Image {
            get {
                return ResourceManager.GetString("Image", resourceCulture);
            }
        }

        internal static string ImageFile {
            get {
                return ResourceManager.GetString("ImageFile", resourceCulture);
            }
        }

        internal static string IMAGEFILECONTROL_DELETE_PICTURE {
            get {
                return ResourceManager.GetString("IMAGEFILECONTROL_DELETE_PICTURE", resourceCulture);
            }
        }

        internal static string IMPORTPAGE_CLIENT_DONT_NAVIGATE {
            get {
                return ResourceManager.GetString("IMPORTPAGE_CLIENT_DONT_NAVIGATE", resourceCulture);
            }
        }

        internal static string IMPORTPAGE_CLIENT_START_BUTTON {
            get {
                return ResourceManager.GetString("IMPORTPAGE_CLIENT_START_BUTTON", resourceCulture);
            }
        }

        internal static string IMPORTPAGE_CURRENT_STEP {
            get {
                return ResourceManager.GetString("IMPORTPAGE_CURRENT_STEP", resourceCulture);
            }
        }

        internal static string IMPORTPAGE_IMPORT_END {
            get {
                return ResourceManager.GetString("IMPORTPAGE_IMPORT_END", resourceCulture);
            }
        }

        internal static string IMPORTPAGE_OF {
            get {
                return ResourceManager.GetString("IMPORTPAGE_OF", resourceCulture);
            }
        }

        internal static string IMPORTPAGE_RECORD {
            get {
                return ResourceManager.GetString("IMPORTPAGE_RECORD", resourceCulture);
            }
        }

        internal static string IMPORT_MAIN_HEADER_ACTION {
            get {
                return ResourceManager.GetString("IMPORT_MAIN_HEADER_ACTION", resourceCulture);
            }
        }

        internal static string IMPORT_MAIN_HEADER_DESCRIPTION {
            get {
                return ResourceManager.GetString("IMPORT_MAIN_HEADER_DESCRIPTION", resourceCulture);
            }
        }

        internal static string IMPORT_MAIN_HEADER_EDIT_MAPFILE {
            get {
                return ResourceManager.GetString("IMPORT_MAIN_HEADER_EDIT_MAPFILE", resourceCulture);
            }
        }

        internal static string IMPORT_MAIN_HEADER_OPERATIONS {
            get {
                return ResourceManager.GetString("IMPORT_MAIN_HEADER_OPERATIONS", resourceCulture);
            }
        }

        internal static string IMPORT_MAIN_HEADER_UPLOAD_DATA {
            get {
                return ResourceManager.GetString("IMPORT_MAIN_HEADER_UPLOAD_DATA", resourceCulture);
            }
        }

        internal static string IMPORT_MAIN_LOAD_MAPFILE {
            get {
                return ResourceManager.GetString("IMPORT_MAIN_LOAD_MAPFILE", resourceCulture);
            }
        }

        internal static string IMPORT_MAIN_NAME_IMPORTING_OPERATION {
            get {
                return ResourceManager.GetString("IMPORT_MAIN_NAME_IMPORTING_OPERATION", resourceCulture);
            }
        }

        internal static string IMPORT_MAIN_NAME_MAPPING_OPERATION {
            get {
                return ResourceManager.GetString("IMPORT_MAIN_NAME_MAPPING_OPERATION", resourceCulture);
            }
        }

        internal static string IMPORT_MAIN_OVERWRITE_FLAG {
            get {
                return ResourceManager.GetString("IMPORT_MAIN_OVERWRITE_FLAG", resourceCulture);
            }
        }

        internal static string IMPORT_MAIN_TEXT_EDITING {
            get {
                return ResourceManager.GetString("IMPORT_MAIN_TEXT_EDITING", resourceCulture);
            }
        }

        internal static string IMPORT_MAIN_TITLE_IMPORTING_OPERATION {
            get {
                return ResourceManager.GetString("IMPORT_MAIN_TITLE_IMPORTING_OPERATION", resourceCulture);
            }
        }

        internal static string IMPORT_MAIN_TITLE_MAPPING_OPERATION {
            get {
                return ResourceManager.GetString("IMPORT_MAIN_TITLE_MAPPING_OPERATION", resourceCulture);
            }
        }

        internal static string IMPORT_MAIN_UPLOAD_BUTTON {
            get {
                return ResourceManager.GetString("IMPORT_MAIN_UPLOAD_BUTTON", resourceCulture);
            }
        }

        internal static string IMPORT_MAPPING_ENTER_FILENAME {
            get {
                return ResourceManager.GetString("IMPORT_MAPPING_ENTER_FILENAME", resourceCulture);
            }
        }

        internal static string IMPORT_MAPPING_GENERATE_MAPING_FILE {
            get {
                return ResourceManager.GetString("IMPORT_MAPPING_GENERATE_MAPING_FILE", resourceCulture);
            }
        }

        internal static string IMPORT_MAPPING_HEADER {
            get {
                return ResourceManager.GetString("IMPORT_MAPPING_HEADER", resourceCulture);
            }
        }

        internal static string IMPORT_MAPPING_STEP1 {
            get {
                return ResourceManager.GetString("IMPORT_MAPPING_STEP1", resourceCulture);
            }
        }

        internal static string IMPORT_MAPPING_STEP2 {
            get {
                return ResourceManager.GetString("IMPORT_MAPPING_STEP2", resourceCulture);
            }
        }

        internal static string IMPORT_MAPPING_STEP2_TITLE_INSERT {
            get {
                return ResourceManager.GetString("IMPORT_MAPPING_STEP2_TITLE_INSERT", resourceCulture);
            }
        }

        internal static string IMPORT_MAPPING_STEP2_TITLE_UPDATE {
            get {
                return ResourceManager.GetString("IMPORT_MAPPING_STEP2_TITLE_UPDATE", resourceCulture);
            }
        }
    }
}
