namespace Resources {
    using System;
    
    
    internal partial class CommerceManager {
        
        internal static string PAGE_SALES_HOME {
            get {
                return ResourceManager.GetString("PAGE_SALES_HOME", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sales Report.
        /// </summary>
        internal static string PAGE_SALES_REPORT {
            get {
                return ResourceManager.GetString("PAGE_SALES_REPORT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Security.
        /// </summary>
        internal static string PAGE_SECURITY {
            get {
                return ResourceManager.GetString("PAGE_SECURITY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0} Security.
        /// </summary>
        internal static string PAGE_SECURITY_HEADER {
            get {
                return ResourceManager.GetString("PAGE_SECURITY_HEADER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Configure {0} Security through the following pages: Users, User Roles and Activity report. .
        /// </summary>
        internal static string PAGE_SECURITY_SUBHEADER {
            get {
                return ResourceManager.GetString("PAGE_SECURITY_SUBHEADER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select related product.
        /// </summary>
        internal static string PAGE_SELECT_RELATED_PRODUCT {
            get {
                return ResourceManager.GetString("PAGE_SELECT_RELATED_PRODUCT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Serial Number.
        /// </summary>
        internal static string PAGE_SERIALNUMBERSETEDIT_HEADER {
            get {
                return ResourceManager.GetString("PAGE_SERIALNUMBERSETEDIT_HEADER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Edit serial number set for product {0}.
        /// </summary>
        internal static string PAGE_SERIALNUMBERSETEDIT_SUBHEADER {
            get {
                return ResourceManager.GetString("PAGE_SERIALNUMBERSETEDIT_SUBHEADER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Serial Number Sets.
        /// </summary>
        internal static string PAGE_SERIALNUMBERSETS_HEADER {
            get {
                return ResourceManager.GetString("PAGE_SERIALNUMBERSETS_HEADER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Manage serial number sets through the following pages: Serial Number Sets, Shipping Gateways and SKUs..
        /// </summary>
        internal static string PAGE_SERIALNUMBERSETS_SUBHEADER {
            get {
                return ResourceManager.GetString("PAGE_SERIALNUMBERSETS_SUBHEADER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Serial Number.
        /// </summary>
        internal static string PAGE_SERIAL_NUMBER {
            get {
                return ResourceManager.GetString("PAGE_SERIAL_NUMBER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Serial Number Sets.
        /// </summary>
        internal static string PAGE_SERIAL_NUMBER_SETS {
            get {
                return ResourceManager.GetString("PAGE_SERIAL_NUMBER_SETS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Services.
        /// </summary>
        internal static string PAGE_SERVICES {
            get {
                return ResourceManager.GetString("PAGE_SERVICES", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0} Services.
        /// </summary>
        internal static string PAGE_SERVICES_HEADER {
            get {
                return ResourceManager.GetString("PAGE_SERVICES_HEADER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Configure the {0} system&apos;s services available to all users through the Services page..
        /// </summary>
        internal static string PAGE_SERVICES_SUBHEADER {
            get {
                return ResourceManager.GetString("PAGE_SERVICES_SUBHEADER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Accounts List.
        /// </summary>
        internal static string PAGE_SETTINGHOME_ACCOUNTS_LIST {
            get {
                return ResourceManager.GetString("PAGE_SETTINGHOME_ACCOUNTS_LIST", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to List of Affiliates.
        /// </summary>
        internal static string PAGE_SETTINGHOME_AFFILIATES {
            get {
                return ResourceManager.GetString("PAGE_SETTINGHOME_AFFILIATES", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Affiliate Settings.
        /// </summary>
        internal static string PAGE_SETTINGHOME_AFFILIATE_SETTINGS {
            get {
                return ResourceManager.GetString("PAGE_SETTINGHOME_AFFILIATE_SETTINGS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Built-In Templates.
        /// </summary>
        internal static string PAGE_SETTINGHOME_BUILTIN_TEMPLATES {
            get {
                return ResourceManager.GetString("PAGE_SETTINGHOME_BUILTIN_TEMPLATES", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Configure Dictionaries.
        /// </summary>
        internal static string PAGE_SETTINGHOME_CONFIGURE_DICTIONARIES {
            get {
                return ResourceManager.GetString("PAGE_SETTINGHOME_CONFIGURE_DICTIONARIES", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Configure Payment Gateways.
        /// </summary>
        internal static string PAGE_SETTINGHOME_CONFIGURE_PAYMENT_GATEWAYS {
            get {
                return ResourceManager.GetString("PAGE_SETTINGHOME_CONFIGURE_PAYMENT_GATEWAYS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Configure Services.
        /// </summary>
        internal static string PAGE_SETTINGHOME_CONFIGURE_SERVICES {
            get {
                return ResourceManager.GetString("PAGE_SETTINGHOME_CONFIGURE_SERVICES", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Configure Services Settings.
        /// </summary>
        internal static string PAGE_SETTINGHOME_CONFIGURE_SERVICES_SETTINGS {
            get {
                return ResourceManager.GetString("PAGE_SETTINGHOME_CONFIGURE_SERVICES_SETTINGS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Configure Fulfillment.
        /// </summary>
        internal static string PAGE_SETTINGHOME_CONFIGURE_SHIPPING_AND_PAYMENT {
            get {
                return ResourceManager.GetString("PAGE_SETTINGHOME_CONFIGURE_SHIPPING_AND_PAYMENT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Configure Shipping Gateways.
        /// </summary>
        internal static string PAGE_SETTINGHOME_CONFIGURE_SHIPPING_GATEWAYS {
            get {
                return ResourceManager.GetString("PAGE_SETTINGHOME_CONFIGURE_SHIPPING_GATEWAYS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Configure Site Settings.
        /// </summary>
        internal static string PAGE_SETTINGHOME_CONFIGURE_SITE_SETTINGS {
            get {
                return ResourceManager.GetString("PAGE_SETTINGHOME_CONFIGURE_SITE_SETTINGS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Configure Affiliates.
        /// </summary>
        internal static string PAGE_SETTINGHOME_CONIFGURE_AFFILIATES {
            get {
                return ResourceManager.GetString("PAGE_SETTINGHOME_CONIFGURE_AFFILIATES", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Countries.
        /// </summary>
        internal static string PAGE_SETTINGHOME_COUNTRIES {
            get {
                return ResourceManager.GetString("PAGE_SETTINGHOME_COUNTRIES", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Create Virtual Pages.
        /// </summary>
        internal static string PAGE_SETTINGHOME_CREATE_VIRTUAL_PAGES {
            get {
                return ResourceManager.GetString("PAGE_SETTINGHOME_CREATE_VIRTUAL_PAGES", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Currencies.
        /// </summary>
        internal static string PAGE_SETTINGHOME_DEFINE_CURRENCIES {
            get {
                return ResourceManager.GetString("PAGE_SETTINGHOME_DEFINE_CURRENCIES", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Taxes.
        /// </summary>
        internal static string PAGE_SETTINGHOME_DEFINE_TAXES {
            get {
                return ResourceManager.GetString("PAGE_SETTINGHOME_DEFINE_TAXES", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Dictionaries.
        /// </summary>
        internal static string PAGE_SETTINGHOME_DICTIONARIES {
            get {
                return ResourceManager.GetString("PAGE_SETTINGHOME_DICTIONARIES", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Global Settings.
        /// </summary>
        internal static string PAGE_SETTINGHOME_GLOBAL_SETTINGS {
            get {
                return ResourceManager.GetString("PAGE_SETTINGHOME_GLOBAL_SETTINGS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Configuration Management.
        /// </summary>
        internal static string PAGE_SETTINGHOME_HEADER {
            get {
                return ResourceManager.GetString("PAGE_SETTINGHOME_HEADER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to License Agreements.
        /// </summary>
        internal static string PAGE_SETTINGHOME_LICENSE_AGREEMENTS {
            get {
                return ResourceManager.GetString("PAGE_SETTINGHOME_LICENSE_AGREEMENTS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Manage Affiliates.
        /// </summary>
        internal static string PAGE_SETTINGHOME_MANAGE_AFFILIATES {
            get {
                return ResourceManager.GetString("PAGE_SETTINGHOME_MANAGE_AFFILIATES", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Manage Downloads.
        /// </summary>
        internal static string PAGE_SETTINGHOME_MANAGE_DOWNLOADS {
            get {
                return ResourceManager.GetString("PAGE_SETTINGHOME_MANAGE_DOWNLOADS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Serial Number Sets.
        /// </summary>
        internal static string PAGE_SETTINGHOME_SERIAL_NUMBER_SETS {
            get {
                return ResourceManager.GetString("PAGE_SETTINGHOME_SERIAL_NUMBER_SETS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Services.
        /// </summary>
        internal static string PAGE_SETTINGHOME_SERVICES {
            get {
                return ResourceManager.GetString("PAGE_SETTINGHOME_SERVICES", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Fulfillment.
        /// </summary>
        internal static string PAGE_SETTINGHOME_SHIPPING_AND_PAYMENT {
            get {
                return ResourceManager.GetString("PAGE_SETTINGHOME_SHIPPING_AND_PAYMENT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Site Page.
        /// </summary>
        internal static string PAGE_SETTINGHOME_SITE_PAGE {
            get {
                return ResourceManager.GetString("PAGE_SETTINGHOME_SITE_PAGE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Site Settings.
        /// </summary>
        internal static string PAGE_SETTINGHOME_SITE_SETTINGS {
            get {
                return ResourceManager.GetString("PAGE_SETTINGHOME_SITE_SETTINGS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to From here you can control virtual pages, service options for your {0} installation..
        /// </summary>
        internal static string PAGE_SETTINGHOME_SUBHEADER {
            get {
                return ResourceManager.GetString("PAGE_SETTINGHOME_SUBHEADER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Use links underneath this panel to edit the external site templates..
        /// </summary>
        internal static string PAGE_SETTINGHOME_USE_LINKS_TO_EDIT_TEMPLATES {
            get {
                return ResourceManager.GetString("PAGE_SETTINGHOME_USE_LINKS_TO_EDIT_TEMPLATES", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Settings.
        /// </summary>
        internal static string PAGE_SETTINGS_HEADER {
            get {
                return ResourceManager.GetString("PAGE_SETTINGS_HEADER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Configure the {0} system&apos;s settings for your applications.
        /// </summary>
        internal static string PAGE_SETTINGS_SUBHEADER {
            get {
                return ResourceManager.GetString("PAGE_SETTINGS_SUBHEADER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Settings.
        /// </summary>
        internal static string PAGE_SETTING_HOME {
            get {
                return ResourceManager.GetString("PAGE_SETTING_HOME", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Edit Shipping Options.
        /// </summary>
        internal static string PAGE_SHIPPINGEDIT_HEADER {
            get {
                return ResourceManager.GetString("PAGE_SHIPPINGEDIT_HEADER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Edit and configure shipping options..
        /// </summary>
        internal static string PAGE_SHIPPINGEDIT_SUBHEADER {
            get {
                return ResourceManager.GetString("PAGE_SHIPPINGEDIT_SUBHEADER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Shipping Methods.
        /// </summary>
        internal static string PAGE_SHIPPINGMETHOD_HEADER {
            get {
                return ResourceManager.GetString("PAGE_SHIPPINGMETHOD_HEADER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Work with shipping methods and packages available to your customers through the Shipping Methods, Add Shipping Option and Set Shipping Package.
        /// </summary>
        internal static string PAGE_SHIPPINGMETHOD_SUBHEADER {
            get {
                return ResourceManager.GetString("PAGE_SHIPPINGMETHOD_SUBHEADER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Add a new shipping package..
        /// </summary>
        internal static string PAGE_SHIPPINGPACKAGENEW {
            get {
                return ResourceManager.GetString("PAGE_SHIPPINGPACKAGENEW", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Add New Shipping Package.
        /// </summary>
        internal static string PAGE_SHIPPINGPACKAGENEW_HEADER {
            get {
                return ResourceManager.GetString("PAGE_SHIPPINGPACKAGENEW_HEADER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Use the following form to setup a new shipping package and its corresponding weight unit and dimension.
        /// </summary>
        internal static string PAGE_SHIPPINGPACKAGENEW_SUBHEADER {
            get {
                return ResourceManager.GetString("PAGE_SHIPPINGPACKAGENEW_SUBHEADER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Set Shipping Package.
        /// </summary>
        internal static string PAGE_SHIPPINGPACKAGES {
            get {
                return ResourceManager.GetString("PAGE_SHIPPINGPACKAGES", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Set Shipping Package.
        /// </summary>
        internal static string PAGE_SHIPPINGPACKAGES_HEADER {
            get {
                return ResourceManager.GetString("PAGE_SHIPPINGPACKAGES_HEADER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Edit / Add package used by shipping methods on your site..
        /// </summary>
        internal static string PAGE_SHIPPINGPACKAGES_SUBHEADER {
            get {
                return ResourceManager.GetString("PAGE_SHIPPINGPACKAGES_SUBHEADER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Shipping Methods.
        /// </summary>
        internal static string PAGE_SHIPPINGS_HEADER {
            get {
                return ResourceManager.GetString("PAGE_SHIPPINGS_HEADER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Use the following page to setup new shipping methods and assign methods to your store..
        /// </summary>
        internal static string PAGE_SHIPPINGS_SUBHEADER {
            get {
                return ResourceManager.GetString("PAGE_SHIPPINGS_SUBHEADER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Shipping Methods.
        /// </summary>
        internal static string PAGE_SHIPPING_EDIT {
            get {
                return ResourceManager.GetString("PAGE_SHIPPING_EDIT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Manage Fulfillment.
        /// </summary>
        internal static string PAGE_SHIPPING_HOME {
            get {
                return ResourceManager.GetString("PAGE_SHIPPING_HOME", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Shipping Method.
        /// </summary>
        internal static string PAGE_SHIPPING_METHOD {
            get {
                return ResourceManager.GetString("PAGE_SHIPPING_METHOD", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to SKU.
        /// </summary>
        internal static string PAGE_SKUEDIT_HEADER {
            get {
                return ResourceManager.GetString("PAGE_SKUEDIT_HEADER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Edit Stock Keeping Unit or Variant..
        /// </summary>
        internal static string PAGE_SKUEDIT_SUBHEADER {
            get {
                return ResourceManager.GetString("PAGE_SKUEDIT_SUBHEADER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to SKU Lookup.
        /// </summary>
        internal static string PAGE_SKULOOKUPWINDOW {
            get {
                return ResourceManager.GetString("PAGE_SKULOOKUPWINDOW", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to SKU Lookup.
        /// </summary>
        internal static string PAGE_SKULOOKUPWINDOW_HEADER {
            get {
                return ResourceManager.GetString("PAGE_SKULOOKUPWINDOW_HEADER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Look up a SKU..
        /// </summary>
        internal static string PAGE_SKULOOKUPWINDOW_SUBHEADER {
            get {
                return ResourceManager.GetString("PAGE_SKULOOKUPWINDOW_SUBHEADER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Stock Keeping Units.
        /// </summary>
        internal static string PAGE_SKUS {
            get {
                return ResourceManager.GetString("PAGE_SKUS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to SKUs.
        /// </summary>
        internal static string PAGE_SKUS_HEADER {
            get {
                return ResourceManager.GetString("PAGE_SKUS_HEADER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sales Report.
        /// </summary>
        internal static string PAGE_SKUS_SALES_REPORT {
            get {
                return ResourceManager.GetString("PAGE_SKUS_SALES_REPORT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Manage stock keeping units through the following pages: Stock Keeping Units, SKU, Add / Edit SKU General Info, Details, Additional SKUs, Related SKUs and Images..
        /// </summary>
        internal static string PAGE_SKUS_SUBHEADER {
            get {
                return ResourceManager.GetString("PAGE_SKUS_SUBHEADER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to SKU.
        /// </summary>
        internal static string PAGE_SKU_INFO {
            get {
                return ResourceManager.GetString("PAGE_SKU_INFO", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Overview Statistics.
        /// </summary>
        internal static string PAGE_STATSOVERVIEW {
            get {
                return ResourceManager.GetString("PAGE_STATSOVERVIEW", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Overview Statistics.
        /// </summary>
        internal static string PAGE_STATSOVERVIEW_HEADER {
            get {
                return ResourceManager.GetString("PAGE_STATSOVERVIEW_HEADER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Review the aggregated statistic for your {0} site..
        /// </summary>
        internal static string PAGE_STATSOVERVIEW_SUBHEADER {
            get {
                return ResourceManager.GetString("PAGE_STATSOVERVIEW_SUBHEADER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Campaigns.
        /// </summary>
        internal static string PAGE_STATSREFERRALS {
            get {
                return ResourceManager.GetString("PAGE_STATSREFERRALS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Campaigns Report.
        /// </summary>
        internal static string PAGE_STATSREFERRALS_HEADER {
            get {
                return ResourceManager.GetString("PAGE_STATSREFERRALS_HEADER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to View campaign reports for your {0} site..
        /// </summary>
        internal static string PAGE_STATSREFERRALS_SUBHEADER {
            get {
                return ResourceManager.GetString("PAGE_STATSREFERRALS_SUBHEADER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Category Popularity.
        /// </summary>
        internal static string PAGE_STATS_CATEGORIES {
            get {
                return ResourceManager.GetString("PAGE_STATS_CATEGORIES", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Category Popularity.
        /// </summary>
        internal static string PAGE_STATS_CATEGORIES_HEADER {
            get {
                return ResourceManager.GetString("PAGE_STATS_CATEGORIES_HEADER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Review what the most popular categories on your {0} site are..
        /// </summary>
        internal static string PAGE_STATS_CATEGORIES_SUBHEADER {
            get {
                return ResourceManager.GetString("PAGE_STATS_CATEGORIES_SUBHEADER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Geography.
        /// </summary>
        internal static string PAGE_STATS_COUNTRIES {
            get {
                return ResourceManager.GetString("PAGE_STATS_COUNTRIES", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Geography.
        /// </summary>
        internal static string PAGE_STATS_COUNTRIES_HEADER {
            get {
                return ResourceManager.GetString("PAGE_STATS_COUNTRIES_HEADER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Review the statistics for your {0} site grouped by geography..
        /// </summary>
        internal static string PAGE_STATS_COUNTRIES_SUBHEADER {
            get {
                return ResourceManager.GetString("PAGE_STATS_COUNTRIES_SUBHEADER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Content Item Popularity.
        /// </summary>
        internal static string PAGE_STATS_OBJECTPOPULARITY {
            get {
                return ResourceManager.GetString("PAGE_STATS_OBJECTPOPULARITY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Content Item Popularity.
        /// </summary>
        internal static string PAGE_STATS_OBJECTPOPULARITY_HEADER {
            get {
                return ResourceManager.GetString("PAGE_STATS_OBJECTPOPULARITY_HEADER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to View the most popular content objects on your {0} site..
        /// </summary>
        internal static string PAGE_STATS_OBJECTPOPULARITY_SUBHEADER {
            get {
                return ResourceManager.GetString("PAGE_STATS_OBJECTPOPULARITY_SUBHEADER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Page Popularity.
        /// </summary>
        internal static string PAGE_STATS_PAGEPOPULARITY {
            get {
                return ResourceManager.GetString("PAGE_STATS_PAGEPOPULARITY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Page Popularity.
        /// </summary>
        internal static string PAGE_STATS_PAGEPOPULARITY_HEADER {
            get {
                return ResourceManager.GetString("PAGE_STATS_PAGEPOPULARITY_HEADER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Review the most popular pages on your {0} site by day, week, or month..
        /// </summary>
        internal static string PAGE_STATS_PAGEPOPULARITY_SUBHEADER {
            get {
                return ResourceManager.GetString("PAGE_STATS_PAGEPOPULARITY_SUBHEADER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Product Popularity.
        /// </summary>
        internal static string PAGE_STATS_PRODUCTS {
            get {
                return ResourceManager.GetString("PAGE_STATS_PRODUCTS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Product/Variant Popularity.
        /// </summary>
        internal static string PAGE_STATS_PRODUCTS_HEADER {
            get {
                return ResourceManager.GetString("PAGE_STATS_PRODUCTS_HEADER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Review the statistics for your {0} site by the most popular product/variants..
        /// </summary>
        internal static string PAGE_STATS_PRODUCTS_SUBHEADER {
            get {
                return ResourceManager.GetString("PAGE_STATS_PRODUCTS_SUBHEADER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Event Categories.
        /// </summary>
        internal static string PAGE_STATS_SETTINGS_EVENTCATEGORIES_NEW {
            get {
                return ResourceManager.GetString("PAGE_STATS_SETTINGS_EVENTCATEGORIES_NEW", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Configure E-Commerce Event Manager.
        /// </summary>
        internal static string PAGE_STATS_SETTINGS_EVENTS {
            get {
                return ResourceManager.GetString("PAGE_STATS_SETTINGS_EVENTS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to E-Commerce Event Manager for {0}.
        /// </summary>
        internal static string PAGE_STATS_SETTINGS_EVENTS_HEADER {
            get {
                return ResourceManager.GetString("PAGE_STATS_SETTINGS_EVENTS_HEADER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Events.
        /// </summary>
        internal static string PAGE_STATS_SETTINGS_EVENTS_NEW {
            get {
                return ResourceManager.GetString("PAGE_STATS_SETTINGS_EVENTS_NEW", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Create/edit custom events and change the settings of the campaign tracking parameters..
        /// </summary>
        internal static string PAGE_STATS_SETTINGS_EVENTS_SUBHEADER {
            get {
                return ResourceManager.GetString("PAGE_STATS_SETTINGS_EVENTS_SUBHEADER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Commerce Manager Log.
        /// </summary>
        internal static string PAGE_STORELOG_HEADER {
            get {
                return ResourceManager.GetString("PAGE_STORELOG_HEADER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to You can review the latest {0} Commerce Manager Log and see what errors occurred..
        /// </summary>
        internal static string PAGE_STORELOG_SUBHEADER {
            get {
                return ResourceManager.GetString("PAGE_STORELOG_SUBHEADER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Store Log.
        /// </summary>
        internal static string PAGE_STORE_LOG {
            get {
                return ResourceManager.GetString("PAGE_STORE_LOG", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Edit Payment Gateways.
        /// </summary>
        internal static string PAGE_SYSTEM_ACCOUNT_EDIT {
            get {
                return ResourceManager.GetString("PAGE_SYSTEM_ACCOUNT_EDIT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Tax Class.
        /// </summary>
        internal static string PAGE_TAXCATEGORYEDIT_HEADER {
            get {
                return ResourceManager.GetString("PAGE_TAXCATEGORYEDIT_HEADER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Edit Tax Class.
        /// </summary>
        internal static string PAGE_TAXCATEGORYEDIT_SUBHEADER {
            get {
                return ResourceManager.GetString("PAGE_TAXCATEGORYEDIT_SUBHEADER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Tax Classes.
        /// </summary>
        internal static string PAGE_TAXES {
            get {
                return ResourceManager.GetString("PAGE_TAXES", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Tax Classes.
        /// </summary>
        internal static string PAGE_TAXES_HEADER {
            get {
                return ResourceManager.GetString("PAGE_TAXES_HEADER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Set up more flexible, accurate and advanced taxation schemes to use on your site.
        /// </summary>
        internal static string PAGE_TAXES_SUBHEADER {
            get {
                return ResourceManager.GetString("PAGE_TAXES_SUBHEADER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Tax Regions and Tax Rates.
        /// </summary>
        internal static string PAGE_TAXREGIONSEDIT_HEADER {
            get {
                return ResourceManager.GetString("PAGE_TAXREGIONSEDIT_HEADER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Edit Tax Regions and Tax Rates.
        /// </summary>
        internal static string PAGE_TAXREGIONSEDIT_SUBHEADER {
            get {
                return ResourceManager.GetString("PAGE_TAXREGIONSEDIT_SUBHEADER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Tax Classes.
        /// </summary>
        internal static string PAGE_TAX_CATEGORY {
            get {
                return ResourceManager.GetString("PAGE_TAX_CATEGORY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Tax Regions and Tax Rates.
        /// </summary>
        internal static string PAGE_TAX_REGIONS {
            get {
                return ResourceManager.GetString("PAGE_TAX_REGIONS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Template Settings for {0}.
        /// </summary>
        internal static string PAGE_TEMPLATEEDIT_HEADER {
            get {
                return ResourceManager.GetString("PAGE_TEMPLATEEDIT_HEADER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Edit template settings for {0} template..
        /// </summary>
        internal static string PAGE_TEMPLATEEDIT_SUBHEADER {
            get {
                return ResourceManager.GetString("PAGE_TEMPLATEEDIT_SUBHEADER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Templates.
        /// </summary>
        internal static string PAGE_TEMPLATES {
            get {
                return ResourceManager.GetString("PAGE_TEMPLATES", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Templates.
        /// </summary>
        internal static string PAGE_TEMPLATES_HEADER {
            get {
                return ResourceManager.GetString("PAGE_TEMPLATES_HEADER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Administer templates for your site using the following pages: Templates and Template Info..
        /// </summary>
        internal static string PAGE_TEMPLATES_SUBHEADER {
            get {
                return ResourceManager.GetString("PAGE_TEMPLATES_SUBHEADER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Template Info.
        /// </summary>
        internal static string PAGE_TEMPLATE_INFO {
            get {
                return ResourceManager.GetString("PAGE_TEMPLATE_INFO", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Transactions Log.
        /// </summary>
        internal static string PAGE_TRANSACTIONSLOG {
            get {
                return ResourceManager.GetString("PAGE_TRANSACTIONSLOG", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Transactions Log for {0}.
        /// </summary>
        internal static string PAGE_TRANSACTIONSLOG_HEADER {
            get {
                return ResourceManager.GetString("PAGE_TRANSACTIONSLOG_HEADER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Here you can review all transactions logs for your {0} site..
        /// </summary>
        internal static string PAGE_TRANSACTIONSLOG_SUBHEADER {
            get {
                return ResourceManager.GetString("PAGE_TRANSACTIONSLOG_SUBHEADER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to User Edit.
        /// </summary>
        internal static string PAGE_USEREDIT_HEADER {
            get {
                return ResourceManager.GetString("PAGE_USEREDIT_HEADER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Edit User Roles.
        /// </summary>
        internal static string PAGE_USERROLEEDIT_HEADER {
            get {
                return ResourceManager.GetString("PAGE_USERROLEEDIT_HEADER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Configure user roles for {0}..
        /// </summary>
        internal static string PAGE_USERROLEEDIT_SUBHEADER {
            get {
                return ResourceManager.GetString("PAGE_USERROLEEDIT_SUBHEADER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to User Roles.
        /// </summary>
        internal static string PAGE_USERROLEHOME_HEADER {
            get {
                return ResourceManager.GetString("PAGE_USERROLEHOME_HEADER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to List of user roles on your {0} site..
        /// </summary>
        internal static string PAGE_USERROLEHOME_SUBHEADER {
            get {
                return ResourceManager.GetString("PAGE_USERROLEHOME_SUBHEADER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Edit User Roles.
        /// </summary>
        internal static string PAGE_USERROLE_EDIT {
            get {
                return ResourceManager.GetString("PAGE_USERROLE_EDIT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Users.
        /// </summary>
        internal static string PAGE_USERS {
            get {
                return ResourceManager.GetString("PAGE_USERS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Users.
        /// </summary>
        internal static string PAGE_USERS_HEADER {
            get {
                return ResourceManager.GetString("PAGE_USERS_HEADER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to List of users on your {0} site..
        /// </summary>
        internal static string PAGE_USERS_SUBHEADER {
            get {
                return ResourceManager.GetString("PAGE_USERS_SUBHEADER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to User Roles.
        /// </summary>
        internal static string PAGE_USER_ROLES {
            get {
                return ResourceManager.GetString("PAGE_USER_ROLES", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Create new virtual pages.
        /// </summary>
        internal static string PAGE_VIRTUAL_PAGE_EDIT {
            get {
                return ResourceManager.GetString("PAGE_VIRTUAL_PAGE_EDIT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Warehouse.
        /// </summary>
        internal static string PAGE_WAREHOUSEEDIT {
            get {
                return ResourceManager.GetString("PAGE_WAREHOUSEEDIT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Warehouse.
        /// </summary>
        internal static string PAGE_WAREHOUSEEDIT_HEADER {
            get {
                return ResourceManager.GetString("PAGE_WAREHOUSEEDIT_HEADER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Edit warehouse information..
        /// </summary>
        internal static string PAGE_WAREHOUSEEDIT_SUBHEADER {
            get {
                return ResourceManager.GetString("PAGE_WAREHOUSEEDIT_SUBHEADER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Warehouses.
        /// </summary>
        internal static string PAGE_WAREHOUSES {
            get {
                return ResourceManager.GetString("PAGE_WAREHOUSES", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Warehouses.
        /// </summary>
        internal static string PAGE_WAREHOUSES_HEADER {
            get {
                return ResourceManager.GetString("PAGE_WAREHOUSES_HEADER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to You can assign the warehouse name, the warehouse code and select the shipping gateway for product delivery..
        /// </summary>
        internal static string PAGE_WAREHOUSES_SUBHEADER {
            get {
                return ResourceManager.GetString("PAGE_WAREHOUSES_SUBHEADER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Active.
        /// </summary>
        internal static string PAYMENTPLANS_HDR_ACTIVE {
            get {
                return ResourceManager.GetString("PAYMENTPLANS_HDR_ACTIVE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Customer.
        /// </summary>
        internal static string PAYMENTPLANS_HDR_CUSTOMER {
            get {
                return ResourceManager.GetString("PAYMENTPLANS_HDR_CUSTOMER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Next Charge.
        /// </summary>
        internal static string PAYMENTPLANS_HDR_NEXT_CHARGE {
            get {
                return ResourceManager.GetString("PAYMENTPLANS_HDR_NEXT_CHARGE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Plan Type.
        /// </summary>
        internal static string PAYMENTPLANS_HDR_PLAN_TYPE {
            get {
                return ResourceManager.GetString("PAYMENTPLANS_HDR_PLAN_TYPE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Total Gross.
        /// </summary>
        internal static string PAYMENTPLANS_HDR_TOTAL_GROSS {
            get {
                return ResourceManager.GetString("PAYMENTPLANS_HDR_TOTAL_GROSS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Active.
        /// </summary>
        internal static string PAYMENTPLAN_ACTIVE {
            get {
                return ResourceManager.GetString("PAYMENTPLAN_ACTIVE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Amount Description.
        /// </summary>
        internal static string PAYMENTPLAN_AMOUNT_DESCRIPTION {
            get {
                return ResourceManager.GetString("PAYMENTPLAN_AMOUNT_DESCRIPTION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Authorization Code.
        /// </summary>
        internal static string PAYMENTPLAN_AUTHORIZATION_CODE {
            get {
                return ResourceManager.GetString("PAYMENTPLAN_AUTHORIZATION_CODE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Billing Cycle Length.
        /// </summary>
        internal static string PAYMENTPLAN_BILLING_CYCLE_LENGTH {
            get {
                return ResourceManager.GetString("PAYMENTPLAN_BILLING_CYCLE_LENGTH", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Billing Info.
        /// </summary>
        internal static string PAYMENTPLAN_BILLING_INFO {
            get {
                return ResourceManager.GetString("PAYMENTPLAN_BILLING_INFO", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cardholder&apos;s Name.
        /// </summary>
        internal static string PAYMENTPLAN_CARDHOLDERS_NAME {
            get {
                return ResourceManager.GetString("PAYMENTPLAN_CARDHOLDERS_NAME", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cardholder&apos;s Name as on Card.
        /// </summary>
        internal static string PAYMENTPLAN_CARDHOLDERS_NAME_AS_ON_CARD {
            get {
                return ResourceManager.GetString("PAYMENTPLAN_CARDHOLDERS_NAME_AS_ON_CARD", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Card Code.
        /// </summary>
        internal static string PAYMENTPLAN_CARD_CODE {
            get {
                return ResourceManager.GetString("PAYMENTPLAN_CARD_CODE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Card Expiration Date.
        /// </summary>
        internal static string PAYMENTPLAN_CARD_EXPIRATION_DATE {
            get {
                return ResourceManager.GetString("PAYMENTPLAN_CARD_EXPIRATION_DATE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Card Number.
        /// </summary>
        internal static string PAYMENTPLAN_CARD_NUMBER {
            get {
                return ResourceManager.GetString("PAYMENTPLAN_CARD_NUMBER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Completed Cycles.
        /// </summary>
        internal static string PAYMENTPLAN_COMPLETED_CYCLES {
            get {
                return ResourceManager.GetString("PAYMENTPLAN_COMPLETED_CYCLES", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Confirmation Code.
        /// </summary>
        internal static string PAYMENTPLAN_CONFIRMATION_CODE {
            get {
                return ResourceManager.GetString("PAYMENTPLAN_CONFIRMATION_CODE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Created.
        /// </summary>
        internal static string PAYMENTPLAN_CREATED {
            get {
                return ResourceManager.GetString("PAYMENTPLAN_CREATED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Customer E-Mail.
        /// </summary>
        internal static string PAYMENTPLAN_CUSTOMER_EMAIL {
            get {
                return ResourceManager.GetString("PAYMENTPLAN_CUSTOMER_EMAIL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Description.
        /// </summary>
        internal static string PAYMENTPLAN_DESCRIPTION {
            get {
                return ResourceManager.GetString("PAYMENTPLAN_DESCRIPTION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to E-Mail address is invalid.
        /// </summary>
        internal static string PAYMENTPLAN_EMAIL_INVALID {
            get {
                return ResourceManager.GetString("PAYMENTPLAN_EMAIL_INVALID", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to End Date.
        /// </summary>
        internal static string PAYMENTPLAN_END_DATE {
            get {
                return ResourceManager.GetString("PAYMENTPLAN_END_DATE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to You must provide a numeric amount..
        /// </summary>
        internal static string PAYMENTPLAN_ERROR_BLANK_AMOUNT {
            get {
                return ResourceManager.GetString("PAYMENTPLAN_ERROR_BLANK_AMOUNT", resourceCulture);
            }
        }
    }
}
