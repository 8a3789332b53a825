namespace Resources {
    
    
    internal partial class CommerceManager {
        
        internal static string BATCHUPDATE_SKUFIELD_CODE {
            get {
                return ResourceManager.GetString("BATCHUPDATE_SKUFIELD_CODE", resourceCulture);
            }
        }
        
        internal static string BATCHUPDATE_SKUFIELD_CYCLE_LENGTH {
            get {
                return ResourceManager.GetString("BATCHUPDATE_SKUFIELD_CYCLE_LENGTH", resourceCulture);
            }
        }
        
        internal static string BATCHUPDATE_SKUFIELD_LICENSE_AGREEMENT {
            get {
                return ResourceManager.GetString("BATCHUPDATE_SKUFIELD_LICENSE_AGREEMENT", resourceCulture);
            }
        }
        
        internal static string BATCHUPDATE_SKUFIELD_LICENSE_TYPE {
            get {
                return ResourceManager.GetString("BATCHUPDATE_SKUFIELD_LICENSE_TYPE", resourceCulture);
            }
        }
        
        internal static string BATCHUPDATE_SKUFIELD_MAX_CYCLES_COUNT {
            get {
                return ResourceManager.GetString("BATCHUPDATE_SKUFIELD_MAX_CYCLES_COUNT", resourceCulture);
            }
        }
        
        internal static string BATCHUPDATE_SKUFIELD_NAME {
            get {
                return ResourceManager.GetString("BATCHUPDATE_SKUFIELD_NAME", resourceCulture);
            }
        }
        
        internal static string BATCHUPDATE_SKUFIELD_OUT_OF_STOCK_VISIBLE {
            get {
                return ResourceManager.GetString("BATCHUPDATE_SKUFIELD_OUT_OF_STOCK_VISIBLE", resourceCulture);
            }
        }
        
        internal static string BATCHUPDATE_SKUFIELD_PAYMENT_PLAN_CYCLE {
            get {
                return ResourceManager.GetString("BATCHUPDATE_SKUFIELD_PAYMENT_PLAN_CYCLE", resourceCulture);
            }
        }
        
        internal static string BATCHUPDATE_SKUFIELD_PRICE {
            get {
                return ResourceManager.GetString("BATCHUPDATE_SKUFIELD_PRICE", resourceCulture);
            }
        }
        
        internal static string BATCHUPDATE_SKUFIELD_REORDER_MIN_QUANTITY {
            get {
                return ResourceManager.GetString("BATCHUPDATE_SKUFIELD_REORDER_MIN_QUANTITY", resourceCulture);
            }
        }
        
        internal static string BATCHUPDATE_SKUFIELD_RESERVED_QUANTITY {
            get {
                return ResourceManager.GetString("BATCHUPDATE_SKUFIELD_RESERVED_QUANTITY", resourceCulture);
            }
        }
        
        internal static string BATCHUPDATE_SKUFIELD_SERIAL_NUMBER_SET {
            get {
                return ResourceManager.GetString("BATCHUPDATE_SKUFIELD_SERIAL_NUMBER_SET", resourceCulture);
            }
        }
        
        internal static string BATCHUPDATE_SKUFIELD_SHIPPING_PACKAGE {
            get {
                return ResourceManager.GetString("BATCHUPDATE_SKUFIELD_SHIPPING_PACKAGE", resourceCulture);
            }
        }
        
        internal static string BATCHUPDATE_SKUFIELD_SKU_TEMPLATE {
            get {
                return ResourceManager.GetString("BATCHUPDATE_SKUFIELD_SKU_TEMPLATE", resourceCulture);
            }
        }
        
        internal static string BATCHUPDATE_SKUFIELD_STOCK_QUANTITY {
            get {
                return ResourceManager.GetString("BATCHUPDATE_SKUFIELD_STOCK_QUANTITY", resourceCulture);
            }
        }
        
        internal static string BATCHUPDATE_SKUFIELD_TAX_CATEGORY {
            get {
                return ResourceManager.GetString("BATCHUPDATE_SKUFIELD_TAX_CATEGORY", resourceCulture);
            }
        }
        
        internal static string BATCHUPDATE_SKUFIELD_VISIBLE {
            get {
                return ResourceManager.GetString("BATCHUPDATE_SKUFIELD_VISIBLE", resourceCulture);
            }
        }
        
        internal static string BATCHUPDATE_SKUFIELD_WAREHOUSE {
            get {
                return ResourceManager.GetString("BATCHUPDATE_SKUFIELD_WAREHOUSE", resourceCulture);
            }
        }
        
        internal static string BATCHUPDATE_SKUFIELD_WEIGHT {
            get {
                return ResourceManager.GetString("BATCHUPDATE_SKUFIELD_WEIGHT", resourceCulture);
            }
        }
        
        internal static string BigInt {
            get {
                return ResourceManager.GetString("BigInt", resourceCulture);
            }
        }
        
        internal static string Binary {
            get {
                return ResourceManager.GetString("Binary", resourceCulture);
            }
        }
        
        internal static string Bit {
            get {
                return ResourceManager.GetString("Bit", resourceCulture);
            }
        }
        
        internal static string Boolean {
            get {
                return ResourceManager.GetString("Boolean", resourceCulture);
            }
        }
        
        internal static string CAMPAIGNS_CREATED {
            get {
                return ResourceManager.GetString("CAMPAIGNS_CREATED", resourceCulture);
            }
        }
        
        internal static string CAMPAIGNS_NAME {
            get {
                return ResourceManager.GetString("CAMPAIGNS_NAME", resourceCulture);
            }
        }
        
        internal static string CAMPAIGNS_NEW_CAMPAIGN {
            get {
                return ResourceManager.GetString("CAMPAIGNS_NEW_CAMPAIGN", resourceCulture);
            }
        }
        
        internal static string CAMPAIGNS_SUBJECT {
            get {
                return ResourceManager.GetString("CAMPAIGNS_SUBJECT", resourceCulture);
            }
        }
        
        internal static string CAMPAIGN_CREATED {
            get {
                return ResourceManager.GetString("CAMPAIGN_CREATED", resourceCulture);
            }
        }
        
        internal static string CAMPAIGN_EMAIL_CAMPAIGN {
            get {
                return ResourceManager.GetString("CAMPAIGN_EMAIL_CAMPAIGN", resourceCulture);
            }
        }
        
        internal static string CAMPAIGN_ERROR_EMPTY_NAME {
            get {
                return ResourceManager.GetString("CAMPAIGN_ERROR_EMPTY_NAME", resourceCulture);
            }
        }
        
        internal static string CAMPAIGN_NAME {
            get {
                return ResourceManager.GetString("CAMPAIGN_NAME", resourceCulture);
            }
        }
        
        internal static string CAMPAIGN_RETURN_TO_LIST {
            get {
                return ResourceManager.GetString("CAMPAIGN_RETURN_TO_LIST", resourceCulture);
            }
        }
        
        internal static string CAMPAIGN_ROLES {
            get {
                return ResourceManager.GetString("CAMPAIGN_ROLES", resourceCulture);
            }
        }
        
        internal static string CAMPAIGN_SELECT_ROLES {
            get {
                return ResourceManager.GetString("CAMPAIGN_SELECT_ROLES", resourceCulture);
            }
        }
        
        internal static string CAMPAIGN_SEND_CONFIRM {
            get {
                return ResourceManager.GetString("CAMPAIGN_SEND_CONFIRM", resourceCulture);
            }
        }
        
        internal static string CAMPAIGN_SEND_EMAIL {
            get {
                return ResourceManager.GetString("CAMPAIGN_SEND_EMAIL", resourceCulture);
            }
        }
        
        internal static string CAMPAIGN_SEND_TEST_EMAIL {
            get {
                return ResourceManager.GetString("CAMPAIGN_SEND_TEST_EMAIL", resourceCulture);
            }
        }
        
        internal static string CAMPAIGN_SUBJECT {
            get {
                return ResourceManager.GetString("CAMPAIGN_SUBJECT", resourceCulture);
            }
        }
        
        internal static string CAMPAIGN_TEST_EMAIL {
            get {
                return ResourceManager.GetString("CAMPAIGN_TEST_EMAIL", resourceCulture);
            }
        }
        
        internal static string CAMPAIGN_TEST_WARNING {
            get {
                return ResourceManager.GetString("CAMPAIGN_TEST_WARNING", resourceCulture);
            }
        }
        
        internal static string CAMPAIGN_VARIABLES {
            get {
                return ResourceManager.GetString("CAMPAIGN_VARIABLES", resourceCulture);
            }
        }
        
        internal static string CAMPAIGN_VARIABLES_DESCRIPTION {
            get {
                return ResourceManager.GetString("CAMPAIGN_VARIABLES_DESCRIPTION", resourceCulture);
            }
        }
        
        internal static string CAMPAIGN_VARIABLES_EMAIL {
            get {
                return ResourceManager.GetString("CAMPAIGN_VARIABLES_EMAIL", resourceCulture);
            }
        }
        
        internal static string CAMPAIGN_VARIABLES_EMAIL_DESCRIPTION {
            get {
                return ResourceManager.GetString("CAMPAIGN_VARIABLES_EMAIL_DESCRIPTION", resourceCulture);
            }
        }
        
        internal static string CAMPAIGN_VARIABLES_FULLNAME {
            get {
                return ResourceManager.GetString("CAMPAIGN_VARIABLES_FULLNAME", resourceCulture);
            }
        }
        
        internal static string CAMPAIGN_VARIABLES_FULLNAME_DESCRIPTION {
            get {
                return ResourceManager.GetString("CAMPAIGN_VARIABLES_FULLNAME_DESCRIPTION", resourceCulture);
            }
        }
        
        internal static string CAMPAIGN_VARIABLES_USERNAME {
            get {
                return ResourceManager.GetString("CAMPAIGN_VARIABLES_USERNAME", resourceCulture);
            }
        }
        
        internal static string CAMPAIGN_VARIABLES_USERNAME_DESCRIPTION {
            get {
                return ResourceManager.GetString("CAMPAIGN_VARIABLES_USERNAME_DESCRIPTION", resourceCulture);
            }
        }
        
        internal static string CARTS_CUSTOMER {
            get {
                return ResourceManager.GetString("CARTS_CUSTOMER", resourceCulture);
            }
        }
        
        internal static string CARTS_DATE {
            get {
                return ResourceManager.GetString("CARTS_DATE", resourceCulture);
            }
        }
        
        internal static string CARTS_TOTAL {
            get {
                return ResourceManager.GetString("CARTS_TOTAL", resourceCulture);
            }
        }
        
        internal static string CART_PRICE {
            get {
                return ResourceManager.GetString("CART_PRICE", resourceCulture);
            }
        }
        
        internal static string CART_PRODUCT {
            get {
                return ResourceManager.GetString("CART_PRODUCT", resourceCulture);
            }
        }
        
        internal static string CART_QUANTITY {
            get {
                return ResourceManager.GetString("CART_QUANTITY", resourceCulture);
            }
        }
        
        internal static string CART_TOTAL {
            get {
                return ResourceManager.GetString("CART_TOTAL", resourceCulture);
            }
        }
        
        internal static string CATALOGIMPORT_BUTTON_FIRST {
            get {
                return ResourceManager.GetString("CATALOGIMPORT_BUTTON_FIRST", resourceCulture);
            }
        }
        
        internal static string CATALOGIMPORT_BUTTON_IMPORT {
            get {
                return ResourceManager.GetString("CATALOGIMPORT_BUTTON_IMPORT", resourceCulture);
            }
        }
        
        internal static string CATALOGIMPORT_BUTTON_LAST {
            get {
                return ResourceManager.GetString("CATALOGIMPORT_BUTTON_LAST", resourceCulture);
            }
        }
        
        internal static string CATALOGIMPORT_BUTTON_NEXT {
            get {
                return ResourceManager.GetString("CATALOGIMPORT_BUTTON_NEXT", resourceCulture);
            }
        }
        
        internal static string CATALOGIMPORT_BUTTON_PREV {
            get {
                return ResourceManager.GetString("CATALOGIMPORT_BUTTON_PREV", resourceCulture);
            }
        }
        
        internal static string CATALOGIMPORT_CANNOT_DELETE_FILE {
            get {
                return ResourceManager.GetString("CATALOGIMPORT_CANNOT_DELETE_FILE", resourceCulture);
            }
        }
        
        internal static string CATALOGIMPORT_CANNOT_OVERWRITE_FILE {
            get {
                return ResourceManager.GetString("CATALOGIMPORT_CANNOT_OVERWRITE_FILE", resourceCulture);
            }
        }
        
        internal static string CATALOGIMPORT_CAUTION {
            get {
                return ResourceManager.GetString("CATALOGIMPORT_CAUTION", resourceCulture);
            }
        }
        
        internal static string CATALOGIMPORT_CREATE_NEW_ATTRIBUTE {
            get {
                return ResourceManager.GetString("CATALOGIMPORT_CREATE_NEW_ATTRIBUTE", resourceCulture);
            }
        }
        
        internal static string CATALOGIMPORT_CREATE_NEW_CLASS {
            get {
                return ResourceManager.GetString("CATALOGIMPORT_CREATE_NEW_CLASS", resourceCulture);
            }
        }
        
        internal static string CATALOGIMPORT_DELETE_FILE {
            get {
                return ResourceManager.GetString("CATALOGIMPORT_DELETE_FILE", resourceCulture);
            }
        }
        
        internal static string CATALOGIMPORT_ERROR_INVALID_FILE {
            get {
                return ResourceManager.GetString("CATALOGIMPORT_ERROR_INVALID_FILE", resourceCulture);
            }
        }
        
        internal static string CATALOGIMPORT_HDR_CREATED {
            get {
                return ResourceManager.GetString("CATALOGIMPORT_HDR_CREATED", resourceCulture);
            }
        }
        
        internal static string CATALOGIMPORT_HDR_NAME {
            get {
                return ResourceManager.GetString("CATALOGIMPORT_HDR_NAME", resourceCulture);
            }
        }
        
        internal static string CATALOGIMPORT_HDR_OPTIONS {
            get {
                return ResourceManager.GetString("CATALOGIMPORT_HDR_OPTIONS", resourceCulture);
            }
        }
        
        internal static string CATALOGIMPORT_HDR_SIZE {
            get {
                return ResourceManager.GetString("CATALOGIMPORT_HDR_SIZE", resourceCulture);
            }
        }
        
        internal static string CATALOGIMPORT_IMPORTINPROGRESS {
            get {
                return ResourceManager.GetString("CATALOGIMPORT_IMPORTINPROGRESS", resourceCulture);
            }
        }
        
        internal static string CATALOGIMPORT_IMPORTRESULT_FAILURE {
            get {
                return ResourceManager.GetString("CATALOGIMPORT_IMPORTRESULT_FAILURE", resourceCulture);
            }
        }
        
        internal static string CATALOGIMPORT_IMPORTRESULT_SUCCESS {
            get {
                return ResourceManager.GetString("CATALOGIMPORT_IMPORTRESULT_SUCCESS", resourceCulture);
            }
        }
        
        internal static string CATALOGIMPORT_IMPORT_COMPLETED_DESCRIPTION {
            get {
                return ResourceManager.GetString("CATALOGIMPORT_IMPORT_COMPLETED_DESCRIPTION", resourceCulture);
            }
        }
        
        internal static string CATALOGIMPORT_IMPORT_FILE {
            get {
                return ResourceManager.GetString("CATALOGIMPORT_IMPORT_FILE", resourceCulture);
            }
        }
        
        internal static string CATALOGIMPORT_META_CLASSES_HDR_EXISTING_CLASS {
            get {
                return ResourceManager.GetString("CATALOGIMPORT_META_CLASSES_HDR_EXISTING_CLASS", resourceCulture);
            }
        }
        
        internal static string CATALOGIMPORT_META_CLASSES_HDR_XML_CLASS {
            get {
                return ResourceManager.GetString("CATALOGIMPORT_META_CLASSES_HDR_XML_CLASS", resourceCulture);
            }
        }
        
        internal static string CATALOGIMPORT_META_FIELDS_HDR_EXISTING_FIELD {
            get {
                return ResourceManager.GetString("CATALOGIMPORT_META_FIELDS_HDR_EXISTING_FIELD", resourceCulture);
            }
        }
        
        internal static string CATALOGIMPORT_META_FIELDS_HDR_XML_FIELD {
            get {
                return ResourceManager.GetString("CATALOGIMPORT_META_FIELDS_HDR_XML_FIELD", resourceCulture);
            }
        }
        
        internal static string CATALOGIMPORT_NOTICEAFTERWORKERCOMPLETE {
            get {
                return ResourceManager.GetString("CATALOGIMPORT_NOTICEAFTERWORKERCOMPLETE", resourceCulture);
            }
        }
        
        internal static string CATALOGIMPORT_NOTICEBEFOREWORKERSTART {
            get {
                return ResourceManager.GetString("CATALOGIMPORT_NOTICEBEFOREWORKERSTART", resourceCulture);
            }
        }
        
        internal static string CATALOGIMPORT_SAVE {
            get {
                return ResourceManager.GetString("CATALOGIMPORT_SAVE", resourceCulture);
            }
        }
        
        internal static string CATALOGIMPORT_SETTINGS {
            get {
                return ResourceManager.GetString("CATALOGIMPORT_SETTINGS", resourceCulture);
            }
        }
        
        internal static string CATALOGIMPORT_STARTBUTTONTEXT {
            get {
                return ResourceManager.GetString("CATALOGIMPORT_STARTBUTTONTEXT", resourceCulture);
            }
        }
        
        internal static string CATALOGIMPORT_XML_FILE {
            get {
                return ResourceManager.GetString("CATALOGIMPORT_XML_FILE", resourceCulture);
            }
        }
        
        internal static string CATEGORIESLIST_CATEGORY_NAME {
            get {
                return ResourceManager.GetString("CATEGORIESLIST_CATEGORY_NAME", resourceCulture);
            }
        }
        
        internal static string CATEGORIESLIST_SUBCATEGORIES {
            get {
                return ResourceManager.GetString("CATEGORIESLIST_SUBCATEGORIES", resourceCulture);
            }
        }
        
        internal static string CATEGORIESLIST_TEMPLATE {
            get {
                return ResourceManager.GetString("CATEGORIESLIST_TEMPLATE", resourceCulture);
            }
        }
        
        internal static string CATEGORIESPICK_SAVE_SELECTED {
            get {
                return ResourceManager.GetString("CATEGORIESPICK_SAVE_SELECTED", resourceCulture);
            }
        }
        
        internal static string CATEGORIESPICK_SELECT_CATEGORIES {
            get {
                return ResourceManager.GetString("CATEGORIESPICK_SELECT_CATEGORIES", resourceCulture);
            }
        }
        
        internal static string CATEGORIESPICK_TOOLTIP_CATALOG {
            get {
                return ResourceManager.GetString("CATEGORIESPICK_TOOLTIP_CATALOG", resourceCulture);
            }
        }
        
        internal static string CATEGORIES_DELETE {
            get {
                return ResourceManager.GetString("CATEGORIES_DELETE", resourceCulture);
            }
        }
        
        internal static string CATEGORIES_DOWN {
            get {
                return ResourceManager.GetString("CATEGORIES_DOWN", resourceCulture);
            }
        }
        
        internal static string CATEGORIES_ERROR_DELETE {
            get {
                return ResourceManager.GetString("CATEGORIES_ERROR_DELETE", resourceCulture);
            }
        }
        
        internal static string CATEGORIES_PRODUCTS_CATALOG {
            get {
                return ResourceManager.GetString("CATEGORIES_PRODUCTS_CATALOG", resourceCulture);
            }
        }
        
        internal static string CATEGORIES_UP {
            get {
                return ResourceManager.GetString("CATEGORIES_UP", resourceCulture);
            }
        }
        
        internal static string CATEGORYHOME_CATEGORY_LIST {
            get {
                return ResourceManager.GetString("CATEGORYHOME_CATEGORY_LIST", resourceCulture);
            }
        }
        
        internal static string CATEGORYHOME_EDIT_CATEGORY {
            get {
                return ResourceManager.GetString("CATEGORYHOME_EDIT_CATEGORY", resourceCulture);
            }
        }
        
        internal static string CATEGORYHOME_EXPORT_EXCEL {
            get {
                return ResourceManager.GetString("CATEGORYHOME_EXPORT_EXCEL", resourceCulture);
            }
        }
        
        internal static string CATEGORYHOME_EXPORT_XML {
            get {
                return ResourceManager.GetString("CATEGORYHOME_EXPORT_XML", resourceCulture);
            }
        }
        
        internal static string CATEGORYHOME_FORM_DESCRIPTION {
            get {
                return ResourceManager.GetString("CATEGORYHOME_FORM_DESCRIPTION", resourceCulture);
            }
        }
        
        internal static string CATEGORYHOME_IMPORT_XML {
            get {
                return ResourceManager.GetString("CATEGORYHOME_IMPORT_XML", resourceCulture);
            }
        }
        
        internal static string CATEGORYHOME_ITEM_ADD_CATEGORY {
            get {
                return ResourceManager.GetString("CATEGORYHOME_ITEM_ADD_CATEGORY", resourceCulture);
            }
        }
        
        internal static string CATEGORYHOME_ITEM_ADD_CATEGORY_DESCRIPTION {
            get {
                return ResourceManager.GetString("CATEGORYHOME_ITEM_ADD_CATEGORY_DESCRIPTION", resourceCulture);
            }
        }
        
        internal static string CATEGORYHOME_ITEM_ADD_PRODUCT {
            get {
                return ResourceManager.GetString("CATEGORYHOME_ITEM_ADD_PRODUCT", resourceCulture);
            }
        }
        
        internal static string CATEGORYHOME_ITEM_ADD_PRODUCT_DESCRIPTION {
            get {
                return ResourceManager.GetString("CATEGORYHOME_ITEM_ADD_PRODUCT_DESCRIPTION", resourceCulture);
            }
        }
        
        internal static string CATEGORYHOME_ITEM_ADD_VIRTUAL_PAGE {
            get {
                return ResourceManager.GetString("CATEGORYHOME_ITEM_ADD_VIRTUAL_PAGE", resourceCulture);
            }
        }
        
        internal static string CATEGORYHOME_ITEM_ADD_VIRTUAL_PAGE_DESCRIPTION {
            get {
                return ResourceManager.GetString("CATEGORYHOME_ITEM_ADD_VIRTUAL_PAGE_DESCRIPTION", resourceCulture);
            }
        }
        
        internal static string CATEGORYHOME_ITEM_DELETE_CATEGORY {
            get {
                return ResourceManager.GetString("CATEGORYHOME_ITEM_DELETE_CATEGORY", resourceCulture);
            }
        }
        
        internal static string CATEGORYHOME_ITEM_DELETE_CATEGORY_DESCRIPTION {
            get {
                return ResourceManager.GetString("CATEGORYHOME_ITEM_DELETE_CATEGORY_DESCRIPTION", resourceCulture);
            }
        }
        
        internal static string CATEGORYHOME_ITEM_EDIT_CATEGORY {
            get {
                return ResourceManager.GetString("CATEGORYHOME_ITEM_EDIT_CATEGORY", resourceCulture);
            }
        }
        
        internal static string CATEGORYHOME_ITEM_EDIT_CATEGORY_DESCRIPTION {
            get {
                return ResourceManager.GetString("CATEGORYHOME_ITEM_EDIT_CATEGORY_DESCRIPTION", resourceCulture);
            }
        }
        
        internal static string CATEGORYHOME_MOVE_DOWN {
            get {
                return ResourceManager.GetString("CATEGORYHOME_MOVE_DOWN", resourceCulture);
            }
        }
        
        internal static string CATEGORYHOME_MOVE_UP {
            get {
                return ResourceManager.GetString("CATEGORYHOME_MOVE_UP", resourceCulture);
            }
        }
        
        internal static string CATEGORYHOME_NEW_CATEGORY {
            get {
                return ResourceManager.GetString("CATEGORYHOME_NEW_CATEGORY", resourceCulture);
            }
        }
        
        internal static string CATEGORYHOME_NEW_PAGE {
            get {
                return ResourceManager.GetString("CATEGORYHOME_NEW_PAGE", resourceCulture);
            }
        }
        
        internal static string CATEGORYHOME_NEW_PRODUCT {
            get {
                return ResourceManager.GetString("CATEGORYHOME_NEW_PRODUCT", resourceCulture);
            }
        }
        
        internal static string CATEGORYMAIN_RETURN_TO_CATALOG {
            get {
                return ResourceManager.GetString("CATEGORYMAIN_RETURN_TO_CATALOG", resourceCulture);
            }
        }
        
        internal static string CATEGORYMAIN_TAB_DETAILS {
            get {
                return ResourceManager.GetString("CATEGORYMAIN_TAB_DETAILS", resourceCulture);
            }
        }
        
        internal static string CATEGORYMAIN_TAB_OVERVIEW {
            get {
                return ResourceManager.GetString("CATEGORYMAIN_TAB_OVERVIEW", resourceCulture);
            }
        }
        
        internal static string CATEGORYMAIN_TAB_PICTURES {
            get {
                return ResourceManager.GetString("CATEGORYMAIN_TAB_PICTURES", resourceCulture);
            }
        }
        
        internal static string CATEGORYMAIN_VALIDATION_SUMMARY {
            get {
                return ResourceManager.GetString("CATEGORYMAIN_VALIDATION_SUMMARY", resourceCulture);
            }
        }
        
        internal static string CATEGORYOVERVIEW_CATALOG_SUMMARY {
            get {
                return ResourceManager.GetString("CATEGORYOVERVIEW_CATALOG_SUMMARY", resourceCulture);
            }
        }
        
        internal static string CATEGORYOVERVIEW_CATEGORIES {
            get {
                return ResourceManager.GetString("CATEGORYOVERVIEW_CATEGORIES", resourceCulture);
            }
        }
        
        internal static string CATEGORYOVERVIEW_CATEGORY_NAME {
            get {
                return ResourceManager.GetString("CATEGORYOVERVIEW_CATEGORY_NAME", resourceCulture);
            }
        }
        
        internal static string CATEGORYOVERVIEW_DISABLED_PRODUCTS {
            get {
                return ResourceManager.GetString("CATEGORYOVERVIEW_DISABLED_PRODUCTS", resourceCulture);
            }
        }
        
        internal static string CATEGORYOVERVIEW_DISPLAY_MODE {
            get {
                return ResourceManager.GetString("CATEGORYOVERVIEW_DISPLAY_MODE", resourceCulture);
            }
        }
        
        internal static string CATEGORYOVERVIEW_DISPLAY_TYPE {
            get {
                return ResourceManager.GetString("CATEGORYOVERVIEW_DISPLAY_TYPE", resourceCulture);
            }
        }
        
        internal static string CATEGORYOVERVIEW_LINK_BASED {
            get {
                return ResourceManager.GetString("CATEGORYOVERVIEW_LINK_BASED", resourceCulture);
            }
        }
        
        internal static string CATEGORYOVERVIEW_TEMPLATE_BASED {
            get {
                return ResourceManager.GetString("CATEGORYOVERVIEW_TEMPLATE_BASED", resourceCulture);
            }
        }
        
        internal static string CATEGORYOVERVIEW_VISIBLE_PRODUCTS {
            get {
                return ResourceManager.GetString("CATEGORYOVERVIEW_VISIBLE_PRODUCTS", resourceCulture);
            }
        }
        
        internal static string CATEGORYPICKERCONTROL_PICK_CATEGORIES {
            get {
                return ResourceManager.GetString("CATEGORYPICKERCONTROL_PICK_CATEGORIES", resourceCulture);
            }
        }
        
        internal static string CATEGORY_ADD_EDIT_ATTRIBUTE_CLASS {
            get {
                return ResourceManager.GetString("CATEGORY_ADD_EDIT_ATTRIBUTE_CLASS", resourceCulture);
            }
        }
        
        internal static string CATEGORY_ATTRIBUTES_CLASS {
            get {
                return ResourceManager.GetString("CATEGORY_ATTRIBUTES_CLASS", resourceCulture);
            }
        }
        
        internal static string CATEGORY_ATTRIBUTE_CLASSES_DESCRIPTION {
            get {
                return ResourceManager.GetString("CATEGORY_ATTRIBUTE_CLASSES_DESCRIPTION", resourceCulture);
            }
        }
        
        internal static string CATEGORY_ATTRIBUTE_ORDERING {
            get {
                return ResourceManager.GetString("CATEGORY_ATTRIBUTE_ORDERING", resourceCulture);
            }
        }
        
        internal static string CATEGORY_ATTRIBUTE_WARNING {
            get {
                return ResourceManager.GetString("CATEGORY_ATTRIBUTE_WARNING", resourceCulture);
            }
        }
        
        internal static string CATEGORY_CODE {
            get {
                return ResourceManager.GetString("CATEGORY_CODE", resourceCulture);
            }
        }
        
        internal static string CATEGORY_COPYMOVE_SELF_WARNING {
            get {
                return ResourceManager.GetString("CATEGORY_COPYMOVE_SELF_WARNING", resourceCulture);
            }
        }
        
        internal static string CATEGORY_DESCRIPTION {
            get {
                return ResourceManager.GetString("CATEGORY_DESCRIPTION", resourceCulture);
            }
        }
        
        internal static string CATEGORY_DISCOUNT {
            get {
                return ResourceManager.GetString("CATEGORY_DISCOUNT", resourceCulture);
            }
        }
        
        internal static string CATEGORY_DISCOUNT_DESCRIPTION {
            get {
                return ResourceManager.GetString("CATEGORY_DISCOUNT_DESCRIPTION", resourceCulture);
            }
        }
        
        internal static string CATEGORY_EMPTY_WARNING {
            get {
                return ResourceManager.GetString("CATEGORY_EMPTY_WARNING", resourceCulture);
            }
        }
        
        internal static string CATEGORY_ERROR_EMPTY_NAME {
            get {
                return ResourceManager.GetString("CATEGORY_ERROR_EMPTY_NAME", resourceCulture);
            }
        }
        
        internal static string CATEGORY_ISVISIBLE {
            get {
                return ResourceManager.GetString("CATEGORY_ISVISIBLE", resourceCulture);
            }
        }
        
        internal static string CATEGORY_LANGUAGE {
            get {
                return ResourceManager.GetString("CATEGORY_LANGUAGE", resourceCulture);
            }
        }
        
        internal static string CATEGORY_LINK_DESCRIPTION {
            get {
                return ResourceManager.GetString("CATEGORY_LINK_DESCRIPTION", resourceCulture);
            }
        }
        
        internal static string CATEGORY_LINK_TYPE {
            get {
                return ResourceManager.GetString("CATEGORY_LINK_TYPE", resourceCulture);
            }
        }
        
        internal static string CATEGORY_NAME {
            get {
                return ResourceManager.GetString("CATEGORY_NAME", resourceCulture);
            }
        }
        
        internal static string CATEGORY_NO_DISCOUNT {
            get {
                return ResourceManager.GetString("CATEGORY_NO_DISCOUNT", resourceCulture);
            }
        }
        
        internal static string CATEGORY_TEMPLATE_DESCRIPTION {
            get {
                return ResourceManager.GetString("CATEGORY_TEMPLATE_DESCRIPTION", resourceCulture);
            }
        }
        
        internal static string CATEGORY_TEMPLATE_TYPE {
            get {
                return ResourceManager.GetString("CATEGORY_TEMPLATE_TYPE", resourceCulture);
            }
        }
        
        internal static string ChangesDiscardedMsg {
            get {
                return ResourceManager.GetString("ChangesDiscardedMsg", resourceCulture);
            }
        }
        
        internal static string ChangesSavedMsg {
            get {
                return ResourceManager.GetString("ChangesSavedMsg", resourceCulture);
            }
        }
        
        internal static string Char {
            get {
                return ResourceManager.GetString("Char", resourceCulture);
            }
        }
        
        internal static string CHARGEEDIT_ISTAXABLE {
            get {
                return ResourceManager.GetString("CHARGEEDIT_ISTAXABLE", resourceCulture);
            }
        }
        
        internal static string CHARGEEDIT_NAME {
            get {
                return ResourceManager.GetString("CHARGEEDIT_NAME", resourceCulture);
            }
        }
        
        internal static string CHARGEEDIT_PRICE {
            get {
                return ResourceManager.GetString("CHARGEEDIT_PRICE", resourceCulture);
            }
        }
        
        internal static string COMBINED_LEFT_MENU_ACTIONS {
            get {
                return ResourceManager.GetString("COMBINED_LEFT_MENU_ACTIONS", resourceCulture);
            }
        }
        
        internal static string COUNTRIES_ADD_COUNTRY {
            get {
                return ResourceManager.GetString("COUNTRIES_ADD_COUNTRY", resourceCulture);
            }
        }
    }
}
