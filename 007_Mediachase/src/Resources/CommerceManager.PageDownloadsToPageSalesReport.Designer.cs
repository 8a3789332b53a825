namespace Resources {
    internal partial class CommerceManager {
        
        internal static string PAGE_DOWNLOADS_SUBHEADER {
            get {
                return ResourceManager.GetString("PAGE_DOWNLOADS_SUBHEADER", resourceCulture);
            }
        }
        
        internal static string PAGE_ECFSERVICEEDIT_HEADER {
            get {
                return ResourceManager.GetString("PAGE_ECFSERVICEEDIT_HEADER", resourceCulture);
            }
        }
        
        internal static string PAGE_ECFSERVICEHISTORY_HEADER {
            get {
                return ResourceManager.GetString("PAGE_ECFSERVICEHISTORY_HEADER", resourceCulture);
            }
        }
        
        internal static string PAGE_ECFSERVICE_HISTORY {
            get {
                return ResourceManager.GetString("PAGE_ECFSERVICE_HISTORY", resourceCulture);
            }
        }
        
        internal static string PAGE_EDIT_ECFSERVICE {
            get {
                return ResourceManager.GetString("PAGE_EDIT_ECFSERVICE", resourceCulture);
            }
        }
        
        internal static string PAGE_EMPTYHOME_HEADER {
            get {
                return ResourceManager.GetString("PAGE_EMPTYHOME_HEADER", resourceCulture);
            }
        }
        
        internal static string PAGE_EMPTYHOME_NOT_IMPLEMENTED {
            get {
                return ResourceManager.GetString("PAGE_EMPTYHOME_NOT_IMPLEMENTED", resourceCulture);
            }
        }
        
        internal static string PAGE_EMPTYHOME_SUBHEADER {
            get {
                return ResourceManager.GetString("PAGE_EMPTYHOME_SUBHEADER", resourceCulture);
            }
        }
        
        internal static string PAGE_EMPTY_HOME {
            get {
                return ResourceManager.GetString("PAGE_EMPTY_HOME", resourceCulture);
            }
        }
        
        internal static string PAGE_GATEWAYEDIT_HEADER {
            get {
                return ResourceManager.GetString("PAGE_GATEWAYEDIT_HEADER", resourceCulture);
            }
        }
        
        internal static string PAGE_GATEWAYS {
            get {
                return ResourceManager.GetString("PAGE_GATEWAYS", resourceCulture);
            }
        }
        
        internal static string PAGE_GATEWAYS_HEADER {
            get {
                return ResourceManager.GetString("PAGE_GATEWAYS_HEADER", resourceCulture);
            }
        }
        
        internal static string PAGE_GATEWAYS_SUBHEADER {
            get {
                return ResourceManager.GetString("PAGE_GATEWAYS_SUBHEADER", resourceCulture);
            }
        }
        
        internal static string PAGE_GATEWAY_EDIT {
            get {
                return ResourceManager.GetString("PAGE_GATEWAY_EDIT", resourceCulture);
            }
        }
        
        internal static string PAGE_GLOBAL_SETTINGS {
            get {
                return ResourceManager.GetString("PAGE_GLOBAL_SETTINGS", resourceCulture);
            }
        }
        
        internal static string PAGE_IMPORTMANAGER {
            get {
                return ResourceManager.GetString("PAGE_IMPORTMANAGER", resourceCulture);
            }
        }
        
        internal static string PAGE_IMPORTMANAGER_HEADER {
            get {
                return ResourceManager.GetString("PAGE_IMPORTMANAGER_HEADER", resourceCulture);
            }
        }
        
        internal static string PAGE_IMPORTMANAGER_SUBHEADER {
            get {
                return ResourceManager.GetString("PAGE_IMPORTMANAGER_SUBHEADER", resourceCulture);
            }
        }
        
        internal static string PAGE_LANGUAGEEDIT_HEADER {
            get {
                return ResourceManager.GetString("PAGE_LANGUAGEEDIT_HEADER", resourceCulture);
            }
        }
        
        internal static string PAGE_LANGUAGEEDIT_SUBHEADER {
            get {
                return ResourceManager.GetString("PAGE_LANGUAGEEDIT_SUBHEADER", resourceCulture);
            }
        }
        
        internal static string PAGE_LANGUAGES {
            get {
                return ResourceManager.GetString("PAGE_LANGUAGES", resourceCulture);
            }
        }
        
        internal static string PAGE_LANGUAGES_HEADER {
            get {
                return ResourceManager.GetString("PAGE_LANGUAGES_HEADER", resourceCulture);
            }
        }
        
        internal static string PAGE_LANGUAGES_SUBHEADER {
            get {
                return ResourceManager.GetString("PAGE_LANGUAGES_SUBHEADER", resourceCulture);
            }
        }
        
        internal static string PAGE_LANGUAGE_EDIT {
            get {
                return ResourceManager.GetString("PAGE_LANGUAGE_EDIT", resourceCulture);
            }
        }
        
        internal static string PAGE_LICENSEAGREEMENTS_HEADER {
            get {
                return ResourceManager.GetString("PAGE_LICENSEAGREEMENTS_HEADER", resourceCulture);
            }
        }
        
        internal static string PAGE_LICENSEAGREEMENTS_SUBHEADER {
            get {
                return ResourceManager.GetString("PAGE_LICENSEAGREEMENTS_SUBHEADER", resourceCulture);
            }
        }
        
        internal static string PAGE_LICENSEAGREEMENT_HEADER {
            get {
                return ResourceManager.GetString("PAGE_LICENSEAGREEMENT_HEADER", resourceCulture);
            }
        }
        
        internal static string PAGE_LICENSEAGREEMENT_SUBHEADER {
            get {
                return ResourceManager.GetString("PAGE_LICENSEAGREEMENT_SUBHEADER", resourceCulture);
            }
        }
        
        internal static string PAGE_LICENSE_AGREEMENT {
            get {
                return ResourceManager.GetString("PAGE_LICENSE_AGREEMENT", resourceCulture);
            }
        }
        
        internal static string PAGE_LICENSE_AGREEMENTS {
            get {
                return ResourceManager.GetString("PAGE_LICENSE_AGREEMENTS", resourceCulture);
            }
        }
        
        internal static string PAGE_LOGIN_HEADER {
            get {
                return ResourceManager.GetString("PAGE_LOGIN_HEADER", resourceCulture);
            }
        }
        
        internal static string PAGE_LOGIN_SUBHEADER {
            get {
                return ResourceManager.GetString("PAGE_LOGIN_SUBHEADER", resourceCulture);
            }
        }
        
        internal static string PAGE_LOGOFF_HEADER {
            get {
                return ResourceManager.GetString("PAGE_LOGOFF_HEADER", resourceCulture);
            }
        }
        
        internal static string PAGE_LOGOFF_SUBHEADER {
            get {
                return ResourceManager.GetString("PAGE_LOGOFF_SUBHEADER", resourceCulture);
            }
        }
        
        internal static string PAGE_MANAGE_DOWNLOADS {
            get {
                return ResourceManager.GetString("PAGE_MANAGE_DOWNLOADS", resourceCulture);
            }
        }
        
        internal static string PAGE_MASTERTEMPLATE {
            get {
                return ResourceManager.GetString("PAGE_MASTERTEMPLATE", resourceCulture);
            }
        }
        
        internal static string PAGE_MASTERTEMPLATES {
            get {
                return ResourceManager.GetString("PAGE_MASTERTEMPLATES", resourceCulture);
            }
        }
        
        internal static string PAGE_MASTERTEMPLATES_HEADER {
            get {
                return ResourceManager.GetString("PAGE_MASTERTEMPLATES_HEADER", resourceCulture);
            }
        }
        
        internal static string PAGE_MASTERTEMPLATES_SUBHEADER {
            get {
                return ResourceManager.GetString("PAGE_MASTERTEMPLATES_SUBHEADER", resourceCulture);
            }
        }
        
        internal static string PAGE_MASTERTEMPLATE_HEADER {
            get {
                return ResourceManager.GetString("PAGE_MASTERTEMPLATE_HEADER", resourceCulture);
            }
        }
        
        internal static string PAGE_MASTERTEMPLATE_SUBHEADER {
            get {
                return ResourceManager.GetString("PAGE_MASTERTEMPLATE_SUBHEADER", resourceCulture);
            }
        }
        
        internal static string PAGE_MESSAGEQUEUE {
            get {
                return ResourceManager.GetString("PAGE_MESSAGEQUEUE", resourceCulture);
            }
        }
        
        internal static string PAGE_MESSAGEQUEUEEDIT {
            get {
                return ResourceManager.GetString("PAGE_MESSAGEQUEUEEDIT", resourceCulture);
            }
        }
        
        internal static string PAGE_MESSAGEQUEUEEDIT_HEADER {
            get {
                return ResourceManager.GetString("PAGE_MESSAGEQUEUEEDIT_HEADER", resourceCulture);
            }
        }
        
        internal static string PAGE_MESSAGEQUEUEEDIT_SUBHEADER {
            get {
                return ResourceManager.GetString("PAGE_MESSAGEQUEUEEDIT_SUBHEADER", resourceCulture);
            }
        }
        
        internal static string PAGE_MESSAGEQUEUE_HEADER {
            get {
                return ResourceManager.GetString("PAGE_MESSAGEQUEUE_HEADER", resourceCulture);
            }
        }
        
        internal static string PAGE_MESSAGEQUEUE_SUBHEADER {
            get {
                return ResourceManager.GetString("PAGE_MESSAGEQUEUE_SUBHEADER", resourceCulture);
            }
        }
        
        internal static string PAGE_NEWS {
            get {
                return ResourceManager.GetString("PAGE_NEWS", resourceCulture);
            }
        }
        
        internal static string PAGE_NEWSCATEGORIES {
            get {
                return ResourceManager.GetString("PAGE_NEWSCATEGORIES", resourceCulture);
            }
        }
        
        internal static string PAGE_NEWSCATEGORIES_HEADER {
            get {
                return ResourceManager.GetString("PAGE_NEWSCATEGORIES_HEADER", resourceCulture);
            }
        }
        
        internal static string PAGE_NEWSCATEGORIES_SUBHEADER {
            get {
                return ResourceManager.GetString("PAGE_NEWSCATEGORIES_SUBHEADER", resourceCulture);
            }
        }
        
        internal static string PAGE_NEWSCATEGORYEDIT {
            get {
                return ResourceManager.GetString("PAGE_NEWSCATEGORYEDIT", resourceCulture);
            }
        }
        
        internal static string PAGE_NEWSCATEGORYEDIT_HEADER {
            get {
                return ResourceManager.GetString("PAGE_NEWSCATEGORYEDIT_HEADER", resourceCulture);
            }
        }
        
        internal static string PAGE_NEWSCATEGORYEDIT_SUBHEADER {
            get {
                return ResourceManager.GetString("PAGE_NEWSCATEGORYEDIT_SUBHEADER", resourceCulture);
            }
        }
        
        internal static string PAGE_NEWSEDIT {
            get {
                return ResourceManager.GetString("PAGE_NEWSEDIT", resourceCulture);
            }
        }
        
        internal static string PAGE_NEWSEDIT_HEADER {
            get {
                return ResourceManager.GetString("PAGE_NEWSEDIT_HEADER", resourceCulture);
            }
        }
        
        internal static string PAGE_NEWSEDIT_SUBHEADER {
            get {
                return ResourceManager.GetString("PAGE_NEWSEDIT_SUBHEADER", resourceCulture);
            }
        }
        
        internal static string PAGE_NEWS_HEADER {
            get {
                return ResourceManager.GetString("PAGE_NEWS_HEADER", resourceCulture);
            }
        }
        
        internal static string PAGE_NEWS_SUBHEADER {
            get {
                return ResourceManager.GetString("PAGE_NEWS_SUBHEADER", resourceCulture);
            }
        }
        
        internal static string PAGE_ORDERS {
            get {
                return ResourceManager.GetString("PAGE_ORDERS", resourceCulture);
            }
        }
        
        internal static string PAGE_ORDERSALESREPORT_HEADER {
            get {
                return ResourceManager.GetString("PAGE_ORDERSALESREPORT_HEADER", resourceCulture);
            }
        }
        
        internal static string PAGE_ORDERSALESREPORT_SUBHEADER {
            get {
                return ResourceManager.GetString("PAGE_ORDERSALESREPORT_SUBHEADER", resourceCulture);
            }
        }
        
        internal static string PAGE_ORDERSHIPMENTS_HEADER {
            get {
                return ResourceManager.GetString("PAGE_ORDERSHIPMENTS_HEADER", resourceCulture);
            }
        }
        
        internal static string PAGE_ORDERSHIPMENTS_SUBHEADER {
            get {
                return ResourceManager.GetString("PAGE_ORDERSHIPMENTS_SUBHEADER", resourceCulture);
            }
        }
        
        internal static string PAGE_ORDERSHOME_HEADER {
            get {
                return ResourceManager.GetString("PAGE_ORDERSHOME_HEADER", resourceCulture);
            }
        }
        
        internal static string PAGE_ORDERSHOME_SUBHEADER {
            get {
                return ResourceManager.GetString("PAGE_ORDERSHOME_SUBHEADER", resourceCulture);
            }
        }
        
        internal static string PAGE_ORDERSTATUSEDIT_HEADER {
            get {
                return ResourceManager.GetString("PAGE_ORDERSTATUSEDIT_HEADER", resourceCulture);
            }
        }
        
        internal static string PAGE_ORDERSTATUSEDIT_SUBHEADER {
            get {
                return ResourceManager.GetString("PAGE_ORDERSTATUSEDIT_SUBHEADER", resourceCulture);
            }
        }
        
        internal static string PAGE_ORDERSTATUSES_HEADER {
            get {
                return ResourceManager.GetString("PAGE_ORDERSTATUSES_HEADER", resourceCulture);
            }
        }
        
        internal static string PAGE_ORDERSTATUSES_SUBHEADER {
            get {
                return ResourceManager.GetString("PAGE_ORDERSTATUSES_SUBHEADER", resourceCulture);
            }
        }
        
        internal static string PAGE_ORDERS_HEADER {
            get {
                return ResourceManager.GetString("PAGE_ORDERS_HEADER", resourceCulture);
            }
        }
        
        internal static string PAGE_ORDERS_HOME {
            get {
                return ResourceManager.GetString("PAGE_ORDERS_HOME", resourceCulture);
            }
        }
        
        internal static string PAGE_ORDERS_SUBHEADER {
            get {
                return ResourceManager.GetString("PAGE_ORDERS_SUBHEADER", resourceCulture);
            }
        }
        
        internal static string PAGE_ORDERVIEW_HEADER {
            get {
                return ResourceManager.GetString("PAGE_ORDERVIEW_HEADER", resourceCulture);
            }
        }
        
        internal static string PAGE_ORDERVIEW_SUBHEADER {
            get {
                return ResourceManager.GetString("PAGE_ORDERVIEW_SUBHEADER", resourceCulture);
            }
        }
        
        internal static string PAGE_ORDER_INFO {
            get {
                return ResourceManager.GetString("PAGE_ORDER_INFO", resourceCulture);
            }
        }
        
        internal static string PAGE_ORDER_SHIPMENTS {
            get {
                return ResourceManager.GetString("PAGE_ORDER_SHIPMENTS", resourceCulture);
            }
        }
        
        internal static string PAGE_ORDER_STATUSES {
            get {
                return ResourceManager.GetString("PAGE_ORDER_STATUSES", resourceCulture);
            }
        }
        
        internal static string PAGE_ORDER_STATUS_EDIT {
            get {
                return ResourceManager.GetString("PAGE_ORDER_STATUS_EDIT", resourceCulture);
            }
        }
        
        internal static string PAGE_OUTOFSTOCK_HEADER {
            get {
                return ResourceManager.GetString("PAGE_OUTOFSTOCK_HEADER", resourceCulture);
            }
        }
        
        internal static string PAGE_OUTOFSTOCK_SUBHEADER {
            get {
                return ResourceManager.GetString("PAGE_OUTOFSTOCK_SUBHEADER", resourceCulture);
            }
        }
        
        internal static string PAGE_OUT_OF_STOCK_SKUS {
            get {
                return ResourceManager.GetString("PAGE_OUT_OF_STOCK_SKUS", resourceCulture);
            }
        }
        
        internal static string PAGE_PACKAGE_EDIT {
            get {
                return ResourceManager.GetString("PAGE_PACKAGE_EDIT", resourceCulture);
            }
        }
        
        internal static string PAGE_PACKAGE_EDIT_HEADER {
            get {
                return ResourceManager.GetString("PAGE_PACKAGE_EDIT_HEADER", resourceCulture);
            }
        }
        
        internal static string PAGE_PACKAGE_EDIT_SUBHEADER {
            get {
                return ResourceManager.GetString("PAGE_PACKAGE_EDIT_SUBHEADER", resourceCulture);
            }
        }
        
        internal static string PAGE_PACKAGE_HOME_HEADER {
            get {
                return ResourceManager.GetString("PAGE_PACKAGE_HOME_HEADER", resourceCulture);
            }
        }
        
        internal static string PAGE_PACKAGE_HOME_INFO {
            get {
                return ResourceManager.GetString("PAGE_PACKAGE_HOME_INFO", resourceCulture);
            }
        }
        
        internal static string PAGE_PACKAGE_HOME_SUBHEADER {
            get {
                return ResourceManager.GetString("PAGE_PACKAGE_HOME_SUBHEADER", resourceCulture);
            }
        }
        
        internal static string PAGE_PAGEEDIT_HEADER {
            get {
                return ResourceManager.GetString("PAGE_PAGEEDIT_HEADER", resourceCulture);
            }
        }
        
        internal static string PAGE_PAGEEDIT_SUBHEADER {
            get {
                return ResourceManager.GetString("PAGE_PAGEEDIT_SUBHEADER", resourceCulture);
            }
        }
        
        internal static string PAGE_PAGES {
            get {
                return ResourceManager.GetString("PAGE_PAGES", resourceCulture);
            }
        }
        
        internal static string PAGE_PAGES_HEADER {
            get {
                return ResourceManager.GetString("PAGE_PAGES_HEADER", resourceCulture);
            }
        }
        
        internal static string PAGE_PAGES_SUBHEADER {
            get {
                return ResourceManager.GetString("PAGE_PAGES_SUBHEADER", resourceCulture);
            }
        }
        
        internal static string PAGE_PAYMENTPLANS_HEADER {
            get {
                return ResourceManager.GetString("PAGE_PAYMENTPLANS_HEADER", resourceCulture);
            }
        }
        
        internal static string PAGE_PAYMENTPLANS_HOME {
            get {
                return ResourceManager.GetString("PAGE_PAYMENTPLANS_HOME", resourceCulture);
            }
        }
        
        internal static string PAGE_PAYMENTPLANS_SUBHEADER {
            get {
                return ResourceManager.GetString("PAGE_PAYMENTPLANS_SUBHEADER", resourceCulture);
            }
        }
        
        internal static string PAGE_PICK_CATEGORIES {
            get {
                return ResourceManager.GetString("PAGE_PICK_CATEGORIES", resourceCulture);
            }
        }
        
        internal static string PAGE_POLL {
            get {
                return ResourceManager.GetString("PAGE_POLL", resourceCulture);
            }
        }
        
        internal static string PAGE_POLLEDIT {
            get {
                return ResourceManager.GetString("PAGE_POLLEDIT", resourceCulture);
            }
        }
        
        internal static string PAGE_POLLEDIT_HEADER {
            get {
                return ResourceManager.GetString("PAGE_POLLEDIT_HEADER", resourceCulture);
            }
        }
        
        internal static string PAGE_POLLEDIT_SUBHEADER {
            get {
                return ResourceManager.GetString("PAGE_POLLEDIT_SUBHEADER", resourceCulture);
            }
        }
        
        internal static string PAGE_POLL_HEADER {
            get {
                return ResourceManager.GetString("PAGE_POLL_HEADER", resourceCulture);
            }
        }
        
        internal static string PAGE_POLL_SUBHEADER {
            get {
                return ResourceManager.GetString("PAGE_POLL_SUBHEADER", resourceCulture);
            }
        }
        
        internal static string PAGE_PRODUCTACCESSORYSELECT {
            get {
                return ResourceManager.GetString("PAGE_PRODUCTACCESSORYSELECT", resourceCulture);
            }
        }
        
        internal static string PAGE_PRODUCTACCESSORYSELECT_HEADER {
            get {
                return ResourceManager.GetString("PAGE_PRODUCTACCESSORYSELECT_HEADER", resourceCulture);
            }
        }
        
        internal static string PAGE_PRODUCTACCESSORYSELECT_SUBHEADER {
            get {
                return ResourceManager.GetString("PAGE_PRODUCTACCESSORYSELECT_SUBHEADER", resourceCulture);
            }
        }
        
        internal static string PAGE_PRODUCTEDITORIALREVIEWEDIT {
            get {
                return ResourceManager.GetString("PAGE_PRODUCTEDITORIALREVIEWEDIT", resourceCulture);
            }
        }
        
        internal static string PAGE_PRODUCTEDITORIALREVIEWEDIT_HEADER {
            get {
                return ResourceManager.GetString("PAGE_PRODUCTEDITORIALREVIEWEDIT_HEADER", resourceCulture);
            }
        }
        
        internal static string PAGE_PRODUCTEDITORIALREVIEWEDIT_SUBHEADER {
            get {
                return ResourceManager.GetString("PAGE_PRODUCTEDITORIALREVIEWEDIT_SUBHEADER", resourceCulture);
            }
        }
        
        internal static string PAGE_PRODUCTEDITORIALREVIEWS {
            get {
                return ResourceManager.GetString("PAGE_PRODUCTEDITORIALREVIEWS", resourceCulture);
            }
        }
        
        internal static string PAGE_PRODUCTEDITORIALREVIEWS_HEADER {
            get {
                return ResourceManager.GetString("PAGE_PRODUCTEDITORIALREVIEWS_HEADER", resourceCulture);
            }
        }
        
        internal static string PAGE_PRODUCTEDITORIALREVIEWS_SUBHEADER {
            get {
                return ResourceManager.GetString("PAGE_PRODUCTEDITORIALREVIEWS_SUBHEADER", resourceCulture);
            }
        }
        
        internal static string PAGE_PRODUCTEDIT_HEADER {
            get {
                return ResourceManager.GetString("PAGE_PRODUCTEDIT_HEADER", resourceCulture);
            }
        }
        
        internal static string PAGE_PRODUCTEDIT_SUBHEADER {
            get {
                return ResourceManager.GetString("PAGE_PRODUCTEDIT_SUBHEADER", resourceCulture);
            }
        }
        
        internal static string PAGE_PRODUCTHOME_HEADER {
            get {
                return ResourceManager.GetString("PAGE_PRODUCTHOME_HEADER", resourceCulture);
            }
        }
        
        internal static string PAGE_PRODUCTHOME_PRODUCTS_LIST {
            get {
                return ResourceManager.GetString("PAGE_PRODUCTHOME_PRODUCTS_LIST", resourceCulture);
            }
        }
        
        internal static string PAGE_PRODUCTHOME_PRODUCTS_MANAGEMENT {
            get {
                return ResourceManager.GetString("PAGE_PRODUCTHOME_PRODUCTS_MANAGEMENT", resourceCulture);
            }
        }
        
        internal static string PAGE_PRODUCTHOME_PRODUCT_MANAGEMENT {
            get {
                return ResourceManager.GetString("PAGE_PRODUCTHOME_PRODUCT_MANAGEMENT", resourceCulture);
            }
        }
        
        internal static string PAGE_PRODUCTHOME_SKUS_LIST {
            get {
                return ResourceManager.GetString("PAGE_PRODUCTHOME_SKUS_LIST", resourceCulture);
            }
        }
        
        internal static string PAGE_PRODUCTHOME_SUBHEADER {
            get {
                return ResourceManager.GetString("PAGE_PRODUCTHOME_SUBHEADER", resourceCulture);
            }
        }
        
        internal static string PAGE_PRODUCTHOME_USE_LINKS_TO_MANAGE_CATALOG {
            get {
                return ResourceManager.GetString("PAGE_PRODUCTHOME_USE_LINKS_TO_MANAGE_CATALOG", resourceCulture);
            }
        }
        
        internal static string PAGE_PRODUCTNEW_HEADER {
            get {
                return ResourceManager.GetString("PAGE_PRODUCTNEW_HEADER", resourceCulture);
            }
        }
        
        internal static string PAGE_PRODUCTNEW_SUBHEADER {
            get {
                return ResourceManager.GetString("PAGE_PRODUCTNEW_SUBHEADER", resourceCulture);
            }
        }
        
        internal static string PAGE_PRODUCTREVIEWEDIT {
            get {
                return ResourceManager.GetString("PAGE_PRODUCTREVIEWEDIT", resourceCulture);
            }
        }
        
        internal static string PAGE_PRODUCTREVIEWEDIT_HEADER {
            get {
                return ResourceManager.GetString("PAGE_PRODUCTREVIEWEDIT_HEADER", resourceCulture);
            }
        }
        
        internal static string PAGE_PRODUCTREVIEWEDIT_SUBHEADER {
            get {
                return ResourceManager.GetString("PAGE_PRODUCTREVIEWEDIT_SUBHEADER", resourceCulture);
            }
        }
        
        internal static string PAGE_PRODUCTS {
            get {
                return ResourceManager.GetString("PAGE_PRODUCTS", resourceCulture);
            }
        }
        
        internal static string PAGE_PRODUCTS_HEADER {
            get {
                return ResourceManager.GetString("PAGE_PRODUCTS_HEADER", resourceCulture);
            }
        }
        
        internal static string PAGE_PRODUCTS_SUBHEADER {
            get {
                return ResourceManager.GetString("PAGE_PRODUCTS_SUBHEADER", resourceCulture);
            }
        }
        
        internal static string PAGE_PRODUCT_HOME {
            get {
                return ResourceManager.GetString("PAGE_PRODUCT_HOME", resourceCulture);
            }
        }
        
        internal static string PAGE_PRODUCT_INFO {
            get {
                return ResourceManager.GetString("PAGE_PRODUCT_INFO", resourceCulture);
            }
        }
        
        internal static string PAGE_PRODUCT_NEW {
            get {
                return ResourceManager.GetString("PAGE_PRODUCT_NEW", resourceCulture);
            }
        }
        
        internal static string PAGE_REFERENCESHOME_CATEGORIES {
            get {
                return ResourceManager.GetString("PAGE_REFERENCESHOME_CATEGORIES", resourceCulture);
            }
        }
        
        internal static string PAGE_REFERENCESHOME_DICTIONARIES {
            get {
                return ResourceManager.GetString("PAGE_REFERENCESHOME_DICTIONARIES", resourceCulture);
            }
        }
        
        internal static string PAGE_REFERENCESHOME_DOWNLOADS {
            get {
                return ResourceManager.GetString("PAGE_REFERENCESHOME_DOWNLOADS", resourceCulture);
            }
        }
        
        internal static string PAGE_REFERENCESHOME_HEADER {
            get {
                return ResourceManager.GetString("PAGE_REFERENCESHOME_HEADER", resourceCulture);
            }
        }
        
        internal static string PAGE_REFERENCESHOME_LICENSE_AGREEMENTS {
            get {
                return ResourceManager.GetString("PAGE_REFERENCESHOME_LICENSE_AGREEMENTS", resourceCulture);
            }
        }
        
        internal static string PAGE_REFERENCESHOME_REFERENCES {
            get {
                return ResourceManager.GetString("PAGE_REFERENCESHOME_REFERENCES", resourceCulture);
            }
        }
        
        internal static string PAGE_REFERENCESHOME_SUBHEADER {
            get {
                return ResourceManager.GetString("PAGE_REFERENCESHOME_SUBHEADER", resourceCulture);
            }
        }
        
        internal static string PAGE_REFERENCESHOME_USE_LINKS_TO_MANAGE_DICTIONARIES {
            get {
                return ResourceManager.GetString("PAGE_REFERENCESHOME_USE_LINKS_TO_MANAGE_DICTIONARIES", resourceCulture);
            }
        }
        
        internal static string PAGE_REFERENCES_HOME {
            get {
                return ResourceManager.GetString("PAGE_REFERENCES_HOME", resourceCulture);
            }
        }
        
        internal static string PAGE_REGIONS {
            get {
                return ResourceManager.GetString("PAGE_REGIONS", resourceCulture);
            }
        }
        
        internal static string PAGE_REGIONS_HEADER {
            get {
                return ResourceManager.GetString("PAGE_REGIONS_HEADER", resourceCulture);
            }
        }
        
        internal static string PAGE_REGIONS_SUBHEADER {
            get {
                return ResourceManager.GetString("PAGE_REGIONS_SUBHEADER", resourceCulture);
            }
        }
        
        internal static string PAGE_REPORTSHOME_AFFILIATE_SALES_REPORT {
            get {
                return ResourceManager.GetString("PAGE_REPORTSHOME_AFFILIATE_SALES_REPORT", resourceCulture);
            }
        }
        
        internal static string PAGE_REPORTSHOME_ANALYZE {
            get {
                return ResourceManager.GetString("PAGE_REPORTSHOME_ANALYZE", resourceCulture);
            }
        }
        
        internal static string PAGE_REPORTSHOME_HEADER {
            get {
                return ResourceManager.GetString("PAGE_REPORTSHOME_HEADER", resourceCulture);
            }
        }
        
        internal static string PAGE_REPORTSHOME_ORDER_SALES_REPORT {
            get {
                return ResourceManager.GetString("PAGE_REPORTSHOME_ORDER_SALES_REPORT", resourceCulture);
            }
        }
        
        internal static string PAGE_REPORTSHOME_PROVIDE_CAPABILITIES {
            get {
                return ResourceManager.GetString("PAGE_REPORTSHOME_PROVIDE_CAPABILITIES", resourceCulture);
            }
        }
        
        internal static string PAGE_REPORTSHOME_REFERRALS {
            get {
                return ResourceManager.GetString("PAGE_REPORTSHOME_REFERRALS", resourceCulture);
            }
        }
        
        internal static string PAGE_REPORTSHOME_REPORTS {
            get {
                return ResourceManager.GetString("PAGE_REPORTSHOME_REPORTS", resourceCulture);
            }
        }
        
        internal static string PAGE_REPORTSHOME_SKU_SALES_REPORT {
            get {
                return ResourceManager.GetString("PAGE_REPORTSHOME_SKU_SALES_REPORT", resourceCulture);
            }
        }
        
        internal static string PAGE_REPORTSHOME_STATS_OVERVIEW {
            get {
                return ResourceManager.GetString("PAGE_REPORTSHOME_STATS_OVERVIEW", resourceCulture);
            }
        }
        
        internal static string PAGE_REPORTSHOME_SUBHEADER {
            get {
                return ResourceManager.GetString("PAGE_REPORTSHOME_SUBHEADER", resourceCulture);
            }
        }
        
        internal static string PAGE_REPORTSHOME_TRAFFIC_STATS {
            get {
                return ResourceManager.GetString("PAGE_REPORTSHOME_TRAFFIC_STATS", resourceCulture);
            }
        }
        
        internal static string PAGE_REPORTS_HOME {
            get {
                return ResourceManager.GetString("PAGE_REPORTS_HOME", resourceCulture);
            }
        }
        
        internal static string PAGE_SALEHOME_CAMPAIGNS_LIST {
            get {
                return ResourceManager.GetString("PAGE_SALEHOME_CAMPAIGNS_LIST", resourceCulture);
            }
        }
        
        internal static string PAGE_SALEHOME_HEADER {
            get {
                return ResourceManager.GetString("PAGE_SALEHOME_HEADER", resourceCulture);
            }
        }
        
        internal static string PAGE_SALEHOME_MANAGE_COUPONS {
            get {
                return ResourceManager.GetString("PAGE_SALEHOME_MANAGE_COUPONS", resourceCulture);
            }
        }
        
        internal static string PAGE_SALEHOME_SALES_TOOLS {
            get {
                return ResourceManager.GetString("PAGE_SALEHOME_SALES_TOOLS", resourceCulture);
            }
        }
        
        internal static string PAGE_SALEHOME_SUBHEADER {
            get {
                return ResourceManager.GetString("PAGE_SALEHOME_SUBHEADER", resourceCulture);
            }
        }
        
        internal static string PAGE_SALEHOME_USE_LINKS_TO_MANAGE_CAMPAIGNS {
            get {
                return ResourceManager.GetString("PAGE_SALEHOME_USE_LINKS_TO_MANAGE_CAMPAIGNS", resourceCulture);
            }
        }
        
        internal static string PAGE_SALESREPORT_HEADER {
            get {
                return ResourceManager.GetString("PAGE_SALESREPORT_HEADER", resourceCulture);
            }
        }
        
        internal static string PAGE_SALESREPORT_SUBHEADER {
            get {
                return ResourceManager.GetString("PAGE_SALESREPORT_SUBHEADER", resourceCulture);
            }
        }
    }
}
