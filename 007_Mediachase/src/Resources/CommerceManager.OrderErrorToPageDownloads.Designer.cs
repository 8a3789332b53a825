namespace Resources {
    using global::System;


    internal partial class CommerceManager {

        internal static string ORDER_ERROR_USE_PAYMENT_PLAN_NO2 {
            get {
                return ResourceManager.GetString("ORDER_ERROR_USE_PAYMENT_PLAN_NO2", resourceCulture);
            }
        }
        
        internal static string ORDER_FULFILLMENTSTATUS_FULFILLED {
            get {
                return ResourceManager.GetString("ORDER_FULFILLMENTSTATUS_FULFILLED", resourceCulture);
            }
        }
        
        internal static string ORDER_FULFILLMENTSTATUS_PARTLY_FULFILLED {
            get {
                return ResourceManager.GetString("ORDER_FULFILLMENTSTATUS_PARTLY_FULFILLED", resourceCulture);
            }
        }
        
        internal static string ORDER_FULFILLMENTSTATUS_UNFULFILLED {
            get {
                return ResourceManager.GetString("ORDER_FULFILLMENTSTATUS_UNFULFILLED", resourceCulture);
            }
        }
        

        internal static string ORDER_NOT_PROCESSED {
            get {
                return ResourceManager.GetString("ORDER_NOT_PROCESSED", resourceCulture);
            }
        }
        
        internal static string ORDER_NUMBER {
            get {
                return ResourceManager.GetString("ORDER_NUMBER", resourceCulture);
            }
        }
        
        internal static string ORDER_PAYMENT_INFORMATION {
            get {
                return ResourceManager.GetString("ORDER_PAYMENT_INFORMATION", resourceCulture);
            }
        }
        
        internal static string ORDER_PAYMENT_STATUS {
            get {
                return ResourceManager.GetString("ORDER_PAYMENT_STATUS", resourceCulture);
            }
        }
        
        internal static string ORDER_PAYMENT_TYPE {
            get {
                return ResourceManager.GetString("ORDER_PAYMENT_TYPE", resourceCulture);
            }
        }
        
        internal static string ORDER_PROCESSED {
            get {
                return ResourceManager.GetString("ORDER_PROCESSED", resourceCulture);
            }
        }
        
        internal static string ORDER_RESEND_NOTIFICATIONS {
            get {
                return ResourceManager.GetString("ORDER_RESEND_NOTIFICATIONS", resourceCulture);
            }
        }
        
        internal static string ORDER_RETURN_TO_LIST {
            get {
                return ResourceManager.GetString("ORDER_RETURN_TO_LIST", resourceCulture);
            }
        }
        
        internal static string ORDER_SAME_ADDRESS {
            get {
                return ResourceManager.GetString("ORDER_SAME_ADDRESS", resourceCulture);
            }
        }
        
        internal static string ORDER_SHIPMENTS {
            get {
                return ResourceManager.GetString("ORDER_SHIPMENTS", resourceCulture);
            }
        }
        

        internal static string ORDER_SHIPPING_INFORMATION {
            get {
                return ResourceManager.GetString("ORDER_SHIPPING_INFORMATION", resourceCulture);
            }
        }
        
        internal static string ORDER_SHIPPING_OPTIONS {
            get {
                return ResourceManager.GetString("ORDER_SHIPPING_OPTIONS", resourceCulture);
            }
        }
        
        internal static string ORDER_SHIPPING_RATE {
            get {
                return ResourceManager.GetString("ORDER_SHIPPING_RATE", resourceCulture);
            }
        }
        
        internal static string ORDER_SHIPPING_TYPE {
            get {
                return ResourceManager.GetString("ORDER_SHIPPING_TYPE", resourceCulture);
            }
        }
        
        internal static string ORDER_STATUS {
            get {
                return ResourceManager.GetString("ORDER_STATUS", resourceCulture);
            }
        }
        
        internal static string ORDER_STATUS_COMPLETED {
            get {
                return ResourceManager.GetString("ORDER_STATUS_COMPLETED", resourceCulture);
            }
        }
        
        internal static string ORDER_STATUS_NOT_COMPLETED {
            get {
                return ResourceManager.GetString("ORDER_STATUS_NOT_COMPLETED", resourceCulture);
            }
        }
        
        internal static string ORDER_TEXT_RESPONSE {
            get {
                return ResourceManager.GetString("ORDER_TEXT_RESPONSE", resourceCulture);
            }
        }
        
        internal static string OUTOFSTOCK_HDR_NAME {
            get {
                return ResourceManager.GetString("OUTOFSTOCK_HDR_NAME", resourceCulture);
            }
        }
        
        internal static string OUTOFSTOCK_HDR_OUT_OF_STOCK_VISIBLE {
            get {
                return ResourceManager.GetString("OUTOFSTOCK_HDR_OUT_OF_STOCK_VISIBLE", resourceCulture);
            }
        }
        
        internal static string OUTOFSTOCK_HDR_PRICE {
            get {
                return ResourceManager.GetString("OUTOFSTOCK_HDR_PRICE", resourceCulture);
            }
        }
        
        internal static string OUTOFSTOCK_HDR_RESERVEDQTY {
            get {
                return ResourceManager.GetString("OUTOFSTOCK_HDR_RESERVEDQTY", resourceCulture);
            }
        }
        
        internal static string OUTOFSTOCK_HDR_STOCKQTY {
            get {
                return ResourceManager.GetString("OUTOFSTOCK_HDR_STOCKQTY", resourceCulture);
            }
        }
        
        internal static string OUTOFSTOCK_HDR_VISIBLE {
            get {
                return ResourceManager.GetString("OUTOFSTOCK_HDR_VISIBLE", resourceCulture);
            }
        }
        
        internal static string OUTOFSTOCK_WARNING {
            get {
                return ResourceManager.GetString("OUTOFSTOCK_WARNING", resourceCulture);
            }
        }
        
        internal static string PACKAGEEDIT_DIMENSIONS {
            get {
                return ResourceManager.GetString("PACKAGEEDIT_DIMENSIONS", resourceCulture);
            }
        }
        
        internal static string PACKAGEEDIT_HEIGHT {
            get {
                return ResourceManager.GetString("PACKAGEEDIT_HEIGHT", resourceCulture);
            }
        }
        
        internal static string PACKAGEEDIT_LENGTH {
            get {
                return ResourceManager.GetString("PACKAGEEDIT_LENGTH", resourceCulture);
            }
        }
        
        internal static string PACKAGEEDIT_NAME {
            get {
                return ResourceManager.GetString("PACKAGEEDIT_NAME", resourceCulture);
            }
        }
        
        internal static string PACKAGEEDIT_WIDTH {
            get {
                return ResourceManager.GetString("PACKAGEEDIT_WIDTH", resourceCulture);
            }
        }
        
        internal static string PACKAGE_CHARGE {
            get {
                return ResourceManager.GetString("PACKAGE_CHARGE", resourceCulture);
            }
        }
        
        internal static string PACKAGE_HDR_NAME {
            get {
                return ResourceManager.GetString("PACKAGE_HDR_NAME", resourceCulture);
            }
        }
        
        internal static string PACKAGE_HDR_OPTIONS {
            get {
                return ResourceManager.GetString("PACKAGE_HDR_OPTIONS", resourceCulture);
            }
        }
        
        internal static string PACKAGE_HDR_PRICE {
            get {
                return ResourceManager.GetString("PACKAGE_HDR_PRICE", resourceCulture);
            }
        }
        
        internal static string PACKAGE_NEWCHARGE {
            get {
                return ResourceManager.GetString("PACKAGE_NEWCHARGE", resourceCulture);
            }
        }
        
        internal static string PACKAGE_NEWPACKAGE {
            get {
                return ResourceManager.GetString("PACKAGE_NEWPACKAGE", resourceCulture);
            }
        }
        
        internal static string PACKAGE_PACKAGE {
            get {
                return ResourceManager.GetString("PACKAGE_PACKAGE", resourceCulture);
            }
        }
        
        internal static string PAGEEDIT_ADD_EDIT_CLASS {
            get {
                return ResourceManager.GetString("PAGEEDIT_ADD_EDIT_CLASS", resourceCulture);
            }
        }
        
        internal static string PAGEEDIT_ATTRIBUTES {
            get {
                return ResourceManager.GetString("PAGEEDIT_ATTRIBUTES", resourceCulture);
            }
        }
        
        internal static string PAGEEDIT_ATTRIBUTES_CLASS {
            get {
                return ResourceManager.GetString("PAGEEDIT_ATTRIBUTES_CLASS", resourceCulture);
            }
        }
        
        internal static string PAGEEDIT_ATTRIBUTES_WARNING {
            get {
                return ResourceManager.GetString("PAGEEDIT_ATTRIBUTES_WARNING", resourceCulture);
            }
        }
        
        internal static string PAGEEDIT_ATTRIBUTE_ORDERING {
            get {
                return ResourceManager.GetString("PAGEEDIT_ATTRIBUTE_ORDERING", resourceCulture);
            }
        }
        
        internal static string PAGEEDIT_CATEGORY {
            get {
                return ResourceManager.GetString("PAGEEDIT_CATEGORY", resourceCulture);
            }
        }
        
        internal static string PAGEEDIT_CLASSES_DESCRIPTION {
            get {
                return ResourceManager.GetString("PAGEEDIT_CLASSES_DESCRIPTION", resourceCulture);
            }
        }
        
        internal static string PAGEEDIT_CREATED {
            get {
                return ResourceManager.GetString("PAGEEDIT_CREATED", resourceCulture);
            }
        }
        
        internal static string PAGEEDIT_ERROR_EMPTY_SUBJECT {
            get {
                return ResourceManager.GetString("PAGEEDIT_ERROR_EMPTY_SUBJECT", resourceCulture);
            }
        }
        
        internal static string PAGEEDIT_ERROR_EMPTY_TEMPLATE_NAME {
            get {
                return ResourceManager.GetString("PAGEEDIT_ERROR_EMPTY_TEMPLATE_NAME", resourceCulture);
            }
        }
        
        internal static string PAGEEDIT_ERROR_PATH_EXISTS {
            get {
                return ResourceManager.GetString("PAGEEDIT_ERROR_PATH_EXISTS", resourceCulture);
            }
        }
        
        internal static string PAGEEDIT_LANGUAGE {
            get {
                return ResourceManager.GetString("PAGEEDIT_LANGUAGE", resourceCulture);
            }
        }
        
        internal static string PAGEEDIT_LAST_UPDATED {
            get {
                return ResourceManager.GetString("PAGEEDIT_LAST_UPDATED", resourceCulture);
            }
        }
        
        internal static string PAGEEDIT_PAGE_ACTIVE {
            get {
                return ResourceManager.GetString("PAGEEDIT_PAGE_ACTIVE", resourceCulture);
            }
        }
        
        internal static string PAGEEDIT_PAGE_TEMPLATE {
            get {
                return ResourceManager.GetString("PAGEEDIT_PAGE_TEMPLATE", resourceCulture);
            }
        }
        
        internal static string PAGEEDIT_PATH {
            get {
                return ResourceManager.GetString("PAGEEDIT_PATH", resourceCulture);
            }
        }
        
        internal static string PAGEEDIT_RETURN_TO_LIST {
            get {
                return ResourceManager.GetString("PAGEEDIT_RETURN_TO_LIST", resourceCulture);
            }
        }
        
        internal static string PAGEEDIT_ROLES_ACCESS {
            get {
                return ResourceManager.GetString("PAGEEDIT_ROLES_ACCESS", resourceCulture);
            }
        }
        
        internal static string PAGEEDIT_ROLE_CUSTOMERS {
            get {
                return ResourceManager.GetString("PAGEEDIT_ROLE_CUSTOMERS", resourceCulture);
            }
        }
        
        internal static string PAGEEDIT_ROLE_USERS {
            get {
                return ResourceManager.GetString("PAGEEDIT_ROLE_USERS", resourceCulture);
            }
        }
        
        internal static string PAGEEDIT_SUBJECT {
            get {
                return ResourceManager.GetString("PAGEEDIT_SUBJECT", resourceCulture);
            }
        }
        
        internal static string PAGEEDIT_TEMPLATE_DESCRIPTION {
            get {
                return ResourceManager.GetString("PAGEEDIT_TEMPLATE_DESCRIPTION", resourceCulture);
            }
        }
        
        internal static string PAGEEDIT_TEMPLATE_NAME {
            get {
                return ResourceManager.GetString("PAGEEDIT_TEMPLATE_NAME", resourceCulture);
            }
        }
        
        internal static string PAGEORPRODUCT_COPYMOVE_ROOT_WARNING {
            get {
                return ResourceManager.GetString("PAGEORPRODUCT_COPYMOVE_ROOT_WARNING", resourceCulture);
            }
        }
        
        internal static string PAGES_DELETE {
            get {
                return ResourceManager.GetString("PAGES_DELETE", resourceCulture);
            }
        }
        
        internal static string PAGES_HDR_NAME {
            get {
                return ResourceManager.GetString("PAGES_HDR_NAME", resourceCulture);
            }
        }
        
        internal static string PAGES_HDR_ORDERING {
            get {
                return ResourceManager.GetString("PAGES_HDR_ORDERING", resourceCulture);
            }
        }
        
        internal static string PAGES_HDR_SUBJECT {
            get {
                return ResourceManager.GetString("PAGES_HDR_SUBJECT", resourceCulture);
            }
        }
        
        internal static string PAGES_NEW_PAGE {
            get {
                return ResourceManager.GetString("PAGES_NEW_PAGE", resourceCulture);
            }
        }
        
        internal static string PAGES_PAGES_IN_CATEGORY {
            get {
                return ResourceManager.GetString("PAGES_PAGES_IN_CATEGORY", resourceCulture);
            }
        }
        
        internal static string PageTitle_DashboardHome {
            get {
                return ResourceManager.GetString("PageTitle_DashboardHome", resourceCulture);
            }
        }
        
        internal static string PAGE_ADD_RELATED_PRODUCTS {
            get {
                return ResourceManager.GetString("PAGE_ADD_RELATED_PRODUCTS", resourceCulture);
            }
        }
        
        internal static string PAGE_ADMIN_LOGIN {
            get {
                return ResourceManager.GetString("PAGE_ADMIN_LOGIN", resourceCulture);
            }
        }
        
        internal static string PAGE_ADMIN_LOG_OFF {
            get {
                return ResourceManager.GetString("PAGE_ADMIN_LOG_OFF", resourceCulture);
            }
        }
        
        internal static string PAGE_AFFILIATEEDIT_HEADER {
            get {
                return ResourceManager.GetString("PAGE_AFFILIATEEDIT_HEADER", resourceCulture);
            }
        }
        
        internal static string PAGE_AFFILIATEEDIT_SUBHEADER {
            get {
                return ResourceManager.GetString("PAGE_AFFILIATEEDIT_SUBHEADER", resourceCulture);
            }
        }
        
        internal static string PAGE_AFFILIATES {
            get {
                return ResourceManager.GetString("PAGE_AFFILIATES", resourceCulture);
            }
        }
        
        internal static string PAGE_AFFILIATESALESREPORT_HEADER {
            get {
                return ResourceManager.GetString("PAGE_AFFILIATESALESREPORT_HEADER", resourceCulture);
            }
        }
        
        internal static string PAGE_AFFILIATESALESREPORT_SUBHEADER {
            get {
                return ResourceManager.GetString("PAGE_AFFILIATESALESREPORT_SUBHEADER", resourceCulture);
            }
        }
        
        internal static string PAGE_AFFILIATESHOME_HEADER {
            get {
                return ResourceManager.GetString("PAGE_AFFILIATESHOME_HEADER", resourceCulture);
            }
        }
        
        internal static string PAGE_AFFILIATESHOME_SUBHEADER {
            get {
                return ResourceManager.GetString("PAGE_AFFILIATESHOME_SUBHEADER", resourceCulture);
            }
        }
        
        internal static string PAGE_AFFILIATESSETTINGS_HEADER {
            get {
                return ResourceManager.GetString("PAGE_AFFILIATESSETTINGS_HEADER", resourceCulture);
            }
        }
        
        internal static string PAGE_AFFILIATESSETTINGS_SUBHEADER {
            get {
                return ResourceManager.GetString("PAGE_AFFILIATESSETTINGS_SUBHEADER", resourceCulture);
            }
        }
        
        internal static string PAGE_AFFILIATES_SETTINGS {
            get {
                return ResourceManager.GetString("PAGE_AFFILIATES_SETTINGS", resourceCulture);
            }
        }
        
        internal static string PAGE_AFFILIATE_EDIT {
            get {
                return ResourceManager.GetString("PAGE_AFFILIATE_EDIT", resourceCulture);
            }
        }
        
        internal static string PAGE_AFFILIATE_SALES_REPORT {
            get {
                return ResourceManager.GetString("PAGE_AFFILIATE_SALES_REPORT", resourceCulture);
            }
        }
        
        internal static string PAGE_ATTRIBUTECLASSEDIT_HEADER {
            get {
                return ResourceManager.GetString("PAGE_ATTRIBUTECLASSEDIT_HEADER", resourceCulture);
            }
        }
        
        internal static string PAGE_ATTRIBUTECLASSEDIT_SUBHEADER {
            get {
                return ResourceManager.GetString("PAGE_ATTRIBUTECLASSEDIT_SUBHEADER", resourceCulture);
            }
        }
        
        internal static string PAGE_ATTRIBUTECLASSESHOME_HEADER {
            get {
                return ResourceManager.GetString("PAGE_ATTRIBUTECLASSESHOME_HEADER", resourceCulture);
            }
        }
        
        internal static string PAGE_ATTRIBUTECLASSESHOME_SUBHEADER {
            get {
                return ResourceManager.GetString("PAGE_ATTRIBUTECLASSESHOME_SUBHEADER", resourceCulture);
            }
        }
        
        internal static string PAGE_ATTRIBUTEEDIT_HEADER {
            get {
                return ResourceManager.GetString("PAGE_ATTRIBUTEEDIT_HEADER", resourceCulture);
            }
        }
        
        internal static string PAGE_ATTRIBUTEEDIT_SUBHEADER {
            get {
                return ResourceManager.GetString("PAGE_ATTRIBUTEEDIT_SUBHEADER", resourceCulture);
            }
        }
        
        internal static string PAGE_ATTRIBUTESHOME_HEADER {
            get {
                return ResourceManager.GetString("PAGE_ATTRIBUTESHOME_HEADER", resourceCulture);
            }
        }
        
        internal static string PAGE_ATTRIBUTESHOME_SUBHEADER {
            get {
                return ResourceManager.GetString("PAGE_ATTRIBUTESHOME_SUBHEADER", resourceCulture);
            }
        }
        
        internal static string PAGE_ATTRIBUTES_HOME {
            get {
                return ResourceManager.GetString("PAGE_ATTRIBUTES_HOME", resourceCulture);
            }
        }
        
        internal static string PAGE_ATTRIBUTE_CLASSES {
            get {
                return ResourceManager.GetString("PAGE_ATTRIBUTE_CLASSES", resourceCulture);
            }
        }
        
        internal static string PAGE_ATTRIBUTE_CLASS_EDIT {
            get {
                return ResourceManager.GetString("PAGE_ATTRIBUTE_CLASS_EDIT", resourceCulture);
            }
        }
        
        internal static string PAGE_ATTRIBUTE_EDIT {
            get {
                return ResourceManager.GetString("PAGE_ATTRIBUTE_EDIT", resourceCulture);
            }
        }
        
        internal static string PAGE_BATCHUPDATE_HEADER {
            get {
                return ResourceManager.GetString("PAGE_BATCHUPDATE_HEADER", resourceCulture);
            }
        }
        
        internal static string PAGE_BATCHUPDATE_INFO {
            get {
                return ResourceManager.GetString("PAGE_BATCHUPDATE_INFO", resourceCulture);
            }
        }
        
        internal static string PAGE_BATCHUPDATE_SUBHEADER {
            get {
                return ResourceManager.GetString("PAGE_BATCHUPDATE_SUBHEADER", resourceCulture);
            }
        }
        
        internal static string PAGE_CAMPAIGNEDIT_HEADER {
            get {
                return ResourceManager.GetString("PAGE_CAMPAIGNEDIT_HEADER", resourceCulture);
            }
        }
        
        internal static string PAGE_CAMPAIGNEDIT_SUBHEADER {
            get {
                return ResourceManager.GetString("PAGE_CAMPAIGNEDIT_SUBHEADER", resourceCulture);
            }
        }
        
        internal static string PAGE_CAMPAIGNS {
            get {
                return ResourceManager.GetString("PAGE_CAMPAIGNS", resourceCulture);
            }
        }
        
        internal static string PAGE_CAMPAIGNS_HEADER {
            get {
                return ResourceManager.GetString("PAGE_CAMPAIGNS_HEADER", resourceCulture);
            }
        }
        
        internal static string PAGE_CAMPAIGNS_SUBHEADER {
            get {
                return ResourceManager.GetString("PAGE_CAMPAIGNS_SUBHEADER", resourceCulture);
            }
        }
        
        internal static string PAGE_CAMPAIGN_INFO {
            get {
                return ResourceManager.GetString("PAGE_CAMPAIGN_INFO", resourceCulture);
            }
        }
        
        internal static string PAGE_CARTS_HEADER {
            get {
                return ResourceManager.GetString("PAGE_CARTS_HEADER", resourceCulture);
            }
        }
        
        internal static string PAGE_CARTS_SUBHEADER {
            get {
                return ResourceManager.GetString("PAGE_CARTS_SUBHEADER", resourceCulture);
            }
        }
        
        internal static string PAGE_CART_HEADER {
            get {
                return ResourceManager.GetString("PAGE_CART_HEADER", resourceCulture);
            }
        }
        
        internal static string PAGE_CART_SUBHEADER {
            get {
                return ResourceManager.GetString("PAGE_CART_SUBHEADER", resourceCulture);
            }
        }
        
        internal static string PAGE_CATALOGHOME_HEADER {
            get {
                return ResourceManager.GetString("PAGE_CATALOGHOME_HEADER", resourceCulture);
            }
        }
        
        internal static string PAGE_CATALOGHOME_SUBHEADER {
            get {
                return ResourceManager.GetString("PAGE_CATALOGHOME_SUBHEADER", resourceCulture);
            }
        }
        
        internal static string PAGE_CATALOGIMPORT_HEADER {
            get {
                return ResourceManager.GetString("PAGE_CATALOGIMPORT_HEADER", resourceCulture);
            }
        }
        
        internal static string PAGE_CATALOGIMPORT_SUBHEADER {
            get {
                return ResourceManager.GetString("PAGE_CATALOGIMPORT_SUBHEADER", resourceCulture);
            }
        }
        
        internal static string PAGE_CATALOG_HOME {
            get {
                return ResourceManager.GetString("PAGE_CATALOG_HOME", resourceCulture);
            }
        }
        
        internal static string PAGE_CATALOG_IMPORT {
            get {
                return ResourceManager.GetString("PAGE_CATALOG_IMPORT", resourceCulture);
            }
        }
        
        internal static string PAGE_CATEGORIES {
            get {
                return ResourceManager.GetString("PAGE_CATEGORIES", resourceCulture);
            }
        }
        
        internal static string PAGE_CATEGORIES_HEADER {
            get {
                return ResourceManager.GetString("PAGE_CATEGORIES_HEADER", resourceCulture);
            }
        }
        
        internal static string PAGE_CATEGORIES_SUBHEADER {
            get {
                return ResourceManager.GetString("PAGE_CATEGORIES_SUBHEADER", resourceCulture);
            }
        }
        
        internal static string PAGE_CATEGORYEDIT_HEADER {
            get {
                return ResourceManager.GetString("PAGE_CATEGORYEDIT_HEADER", resourceCulture);
            }
        }
        
        internal static string PAGE_CATEGORYEDIT_SUBHEADER {
            get {
                return ResourceManager.GetString("PAGE_CATEGORYEDIT_SUBHEADER", resourceCulture);
            }
        }
        
        internal static string PAGE_CATEGORYNEW_HEADER {
            get {
                return ResourceManager.GetString("PAGE_CATEGORYNEW_HEADER", resourceCulture);
            }
        }
        
        internal static string PAGE_CATEGORYNEW_SUBHEADER {
            get {
                return ResourceManager.GetString("PAGE_CATEGORYNEW_SUBHEADER", resourceCulture);
            }
        }
        
        internal static string PAGE_CATEGORY_INFO {
            get {
                return ResourceManager.GetString("PAGE_CATEGORY_INFO", resourceCulture);
            }
        }
        
        internal static string PAGE_CATEGORY_NEW {
            get {
                return ResourceManager.GetString("PAGE_CATEGORY_NEW", resourceCulture);
            }
        }
        
        internal static string PAGE_CHARGE_EDIT {
            get {
                return ResourceManager.GetString("PAGE_CHARGE_EDIT", resourceCulture);
            }
        }
        
        internal static string PAGE_CHARGE_EDIT_HEADER {
            get {
                return ResourceManager.GetString("PAGE_CHARGE_EDIT_HEADER", resourceCulture);
            }
        }
        
        internal static string PAGE_CHARGE_EDIT_SUBHEADER {
            get {
                return ResourceManager.GetString("PAGE_CHARGE_EDIT_SUBHEADER", resourceCulture);
            }
        }
        
        internal static string PAGE_CONTENTMANAGEMENT {
            get {
                return ResourceManager.GetString("PAGE_CONTENTMANAGEMENT", resourceCulture);
            }
        }
        
        internal static string PAGE_CONTENTMANAGEMENT_CONTENTMANAGEMENT {
            get {
                return ResourceManager.GetString("PAGE_CONTENTMANAGEMENT_CONTENTMANAGEMENT", resourceCulture);
            }
        }
        
        internal static string PAGE_CONTENTMANAGEMENT_CONTENTMANAGEMENT_DESCRIPTION {
            get {
                return ResourceManager.GetString("PAGE_CONTENTMANAGEMENT_CONTENTMANAGEMENT_DESCRIPTION", resourceCulture);
            }
        }
        
        internal static string PAGE_CONTENTMANAGEMENT_HEADER {
            get {
                return ResourceManager.GetString("PAGE_CONTENTMANAGEMENT_HEADER", resourceCulture);
            }
        }
        
        internal static string PAGE_CONTENTMANAGEMENT_NEWS {
            get {
                return ResourceManager.GetString("PAGE_CONTENTMANAGEMENT_NEWS", resourceCulture);
            }
        }
        
        internal static string PAGE_CONTENTMANAGEMENT_NEWS_CATEGORIES {
            get {
                return ResourceManager.GetString("PAGE_CONTENTMANAGEMENT_NEWS_CATEGORIES", resourceCulture);
            }
        }
        
        internal static string PAGE_CONTENTMANAGEMENT_POLLS {
            get {
                return ResourceManager.GetString("PAGE_CONTENTMANAGEMENT_POLLS", resourceCulture);
            }
        }
        
        internal static string PAGE_CONTENTMANAGEMENT_SUBHEADER {
            get {
                return ResourceManager.GetString("PAGE_CONTENTMANAGEMENT_SUBHEADER", resourceCulture);
            }
        }
        
        internal static string PAGE_COUNTRIES {
            get {
                return ResourceManager.GetString("PAGE_COUNTRIES", resourceCulture);
            }
        }
        
        internal static string PAGE_COUNTRIES_HEADER {
            get {
                return ResourceManager.GetString("PAGE_COUNTRIES_HEADER", resourceCulture);
            }
        }
        
        internal static string PAGE_COUNTRIES_SUBHEADER {
            get {
                return ResourceManager.GetString("PAGE_COUNTRIES_SUBHEADER", resourceCulture);
            }
        }
        
        internal static string PAGE_COUPONEDIT_HEADER {
            get {
                return ResourceManager.GetString("PAGE_COUPONEDIT_HEADER", resourceCulture);
            }
        }
        
        internal static string PAGE_COUPONEDIT_SUBHEADER {
            get {
                return ResourceManager.GetString("PAGE_COUPONEDIT_SUBHEADER", resourceCulture);
            }
        }
        
        internal static string PAGE_COUPONS {
            get {
                return ResourceManager.GetString("PAGE_COUPONS", resourceCulture);
            }
        }
        
        internal static string PAGE_COUPONS_HEADER {
            get {
                return ResourceManager.GetString("PAGE_COUPONS_HEADER", resourceCulture);
            }
        }
        
        internal static string PAGE_COUPONS_SUBHEADER {
            get {
                return ResourceManager.GetString("PAGE_COUPONS_SUBHEADER", resourceCulture);
            }
        }
        
        internal static string PAGE_COUPON_EDIT {
            get {
                return ResourceManager.GetString("PAGE_COUPON_EDIT", resourceCulture);
            }
        }
        
        internal static string PAGE_CROSSSELLINGADD {
            get {
                return ResourceManager.GetString("PAGE_CROSSSELLINGADD", resourceCulture);
            }
        }
        
        internal static string PAGE_CROSSSELLINGADD_HEADER {
            get {
                return ResourceManager.GetString("PAGE_CROSSSELLINGADD_HEADER", resourceCulture);
            }
        }
        
        internal static string PAGE_CROSSSELLINGADD_SUBHEADER {
            get {
                return ResourceManager.GetString("PAGE_CROSSSELLINGADD_SUBHEADER", resourceCulture);
            }
        }
        
        internal static string PAGE_CURRENCIES {
            get {
                return ResourceManager.GetString("PAGE_CURRENCIES", resourceCulture);
            }
        }
        
        internal static string PAGE_CURRENCIES_HEADER {
            get {
                return ResourceManager.GetString("PAGE_CURRENCIES_HEADER", resourceCulture);
            }
        }
        
        internal static string PAGE_CURRENCIES_SUBHEADER {
            get {
                return ResourceManager.GetString("PAGE_CURRENCIES_SUBHEADER", resourceCulture);
            }
        }
        
        internal static string PAGE_CUSTOMEREDIT_HEADER {
            get {
                return ResourceManager.GetString("PAGE_CUSTOMEREDIT_HEADER", resourceCulture);
            }
        }
        
        internal static string PAGE_CUSTOMEREDIT_SUBHEADER {
            get {
                return ResourceManager.GetString("PAGE_CUSTOMEREDIT_SUBHEADER", resourceCulture);
            }
        }
        
        internal static string PAGE_CUSTOMERHOME_HEADER {
            get {
                return ResourceManager.GetString("PAGE_CUSTOMERHOME_HEADER", resourceCulture);
            }
        }
        
        internal static string PAGE_CUSTOMERHOME_SUBHEADER {
            get {
                return ResourceManager.GetString("PAGE_CUSTOMERHOME_SUBHEADER", resourceCulture);
            }
        }
        
        internal static string PAGE_CUSTOMERROLEHOME_HEADER {
            get {
                return ResourceManager.GetString("PAGE_CUSTOMERROLEHOME_HEADER", resourceCulture);
            }
        }
        
        internal static string PAGE_CUSTOMERROLEHOME_SUBHEADER {
            get {
                return ResourceManager.GetString("PAGE_CUSTOMERROLEHOME_SUBHEADER", resourceCulture);
            }
        }
        
        internal static string PAGE_CUSTOMERS {
            get {
                return ResourceManager.GetString("PAGE_CUSTOMERS", resourceCulture);
            }
        }
        
        internal static string PAGE_CUSTOMERVIEW_HEADER {
            get {
                return ResourceManager.GetString("PAGE_CUSTOMERVIEW_HEADER", resourceCulture);
            }
        }
        
        internal static string PAGE_CUSTOMERVIEW_SUBHEADER {
            get {
                return ResourceManager.GetString("PAGE_CUSTOMERVIEW_SUBHEADER", resourceCulture);
            }
        }
        
        internal static string PAGE_CUSTOMER_DETAILS {
            get {
                return ResourceManager.GetString("PAGE_CUSTOMER_DETAILS", resourceCulture);
            }
        }
        
        internal static string PAGE_CUSTOMER_EDIT {
            get {
                return ResourceManager.GetString("PAGE_CUSTOMER_EDIT", resourceCulture);
            }
        }
        
        internal static string PAGE_CUSTOMER_ROLES {
            get {
                return ResourceManager.GetString("PAGE_CUSTOMER_ROLES", resourceCulture);
            }
        }
        
        internal static string PAGE_DOWNLOADEDIT_HEADER {
            get {
                return ResourceManager.GetString("PAGE_DOWNLOADEDIT_HEADER", resourceCulture);
            }
        }
        
        internal static string PAGE_DOWNLOADEDIT_SUBHEADER {
            get {
                return ResourceManager.GetString("PAGE_DOWNLOADEDIT_SUBHEADER", resourceCulture);
            }
        }
        
        internal static string PAGE_DOWNLOADS {
            get {
                return ResourceManager.GetString("PAGE_DOWNLOADS", resourceCulture);
            }
        }
        
        internal static string PAGE_DOWNLOADS_HEADER {
            get {
                return ResourceManager.GetString("PAGE_DOWNLOADS_HEADER", resourceCulture);
            }
        }
    }
}
