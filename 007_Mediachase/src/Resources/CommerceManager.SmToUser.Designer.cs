namespace Resources {
    internal partial class CommerceManager {
        
        internal static string SM_TRAFFIC_REPORTS {
            get {
                return ResourceManager.GetString("SM_TRAFFIC_REPORTS", resourceCulture);
            }
        }
        
        internal static string SM_TRANSACTIONS_LOG {
            get {
                return ResourceManager.GetString("SM_TRANSACTIONS_LOG", resourceCulture);
            }
        }
        
        internal static string SM_USERS {
            get {
                return ResourceManager.GetString("SM_USERS", resourceCulture);
            }
        }
        
        internal static string SM_USER_INTERFACE {
            get {
                return ResourceManager.GetString("SM_USER_INTERFACE", resourceCulture);
            }
        }
        
        internal static string SM_USER_ROLES {
            get {
                return ResourceManager.GetString("SM_USER_ROLES", resourceCulture);
            }
        }
        
        internal static string SM_VIEW_ORDER {
            get {
                return ResourceManager.GetString("SM_VIEW_ORDER", resourceCulture);
            }
        }
        
        internal static string SM_WAREHOUSES {
            get {
                return ResourceManager.GetString("SM_WAREHOUSES", resourceCulture);
            }
        }
        
        internal static string STATSCATEGORIES_HDR_CATEGORY {
            get {
                return ResourceManager.GetString("STATSCATEGORIES_HDR_CATEGORY", resourceCulture);
            }
        }
        
        internal static string STATSCATEGORIES_HDR_HITS {
            get {
                return ResourceManager.GetString("STATSCATEGORIES_HDR_HITS", resourceCulture);
            }
        }
        
        internal static string STATSCATEGORIES_SUBTOTAL_TOTAL {
            get {
                return ResourceManager.GetString("STATSCATEGORIES_SUBTOTAL_TOTAL", resourceCulture);
            }
        }
        
        internal static string STATSCOUNTRIES_HDR_PAGE {
            get {
                return ResourceManager.GetString("STATSCOUNTRIES_HDR_PAGE", resourceCulture);
            }
        }
        
        internal static string STATSCOUNTRIES_HDR_VISITS {
            get {
                return ResourceManager.GetString("STATSCOUNTRIES_HDR_VISITS", resourceCulture);
            }
        }
        
        internal static string STATSCOUNTRIES_SUBTOTAL_TOTAL {
            get {
                return ResourceManager.GetString("STATSCOUNTRIES_SUBTOTAL_TOTAL", resourceCulture);
            }
        }
        
        internal static string STATSDOMAINREFERRALS_HDR_PAGE {
            get {
                return ResourceManager.GetString("STATSDOMAINREFERRALS_HDR_PAGE", resourceCulture);
            }
        }
        
        internal static string STATSDOMAINREFERRALS_HDR_VISITS {
            get {
                return ResourceManager.GetString("STATSDOMAINREFERRALS_HDR_VISITS", resourceCulture);
            }
        }
        
        internal static string STATSDOMAINREFERRALS_SUBTOTAL_TOTAL {
            get {
                return ResourceManager.GetString("STATSDOMAINREFERRALS_SUBTOTAL_TOTAL", resourceCulture);
            }
        }
        
        internal static string STATSEVENTCATEGORIES_HDR_DESCRIPTION {
            get {
                return ResourceManager.GetString("STATSEVENTCATEGORIES_HDR_DESCRIPTION", resourceCulture);
            }
        }
        
        internal static string STATSEVENTCATEGORIES_HDR_NAME {
            get {
                return ResourceManager.GetString("STATSEVENTCATEGORIES_HDR_NAME", resourceCulture);
            }
        }
        
        internal static string STATSEVENTCATEGORIES_HDR_OPTIONS {
            get {
                return ResourceManager.GetString("STATSEVENTCATEGORIES_HDR_OPTIONS", resourceCulture);
            }
        }
        
        internal static string STATSEVENTCATEGORIES_HDR_ORDERING {
            get {
                return ResourceManager.GetString("STATSEVENTCATEGORIES_HDR_ORDERING", resourceCulture);
            }
        }
        
        internal static string STATSEVENTCATEGORYNEW_DESCRIPTION {
            get {
                return ResourceManager.GetString("STATSEVENTCATEGORYNEW_DESCRIPTION", resourceCulture);
            }
        }
        
        internal static string STATSEVENTCATEGORYNEW_NAME {
            get {
                return ResourceManager.GetString("STATSEVENTCATEGORYNEW_NAME", resourceCulture);
            }
        }
        
        internal static string STATSEVENTCATEGORYNEW_ORDERING {
            get {
                return ResourceManager.GetString("STATSEVENTCATEGORYNEW_ORDERING", resourceCulture);
            }
        }
        
        internal static string STATSEVENTNEW_ACTIVE {
            get {
                return ResourceManager.GetString("STATSEVENTNEW_ACTIVE", resourceCulture);
            }
        }
        
        internal static string STATSEVENTNEW_CATEGORY {
            get {
                return ResourceManager.GetString("STATSEVENTNEW_CATEGORY", resourceCulture);
            }
        }
        
        internal static string STATSEVENTNEW_DESCRIPTION {
            get {
                return ResourceManager.GetString("STATSEVENTNEW_DESCRIPTION", resourceCulture);
            }
        }
        
        internal static string STATSEVENTNEW_NAME {
            get {
                return ResourceManager.GetString("STATSEVENTNEW_NAME", resourceCulture);
            }
        }
        
        internal static string STATSEVENTSHOME_NEWEVENTCATEGORY {
            get {
                return ResourceManager.GetString("STATSEVENTSHOME_NEWEVENTCATEGORY", resourceCulture);
            }
        }
        
        internal static string STATSEVENTSHOME_NEWEVENTIDENTIFIER {
            get {
                return ResourceManager.GetString("STATSEVENTSHOME_NEWEVENTIDENTIFIER", resourceCulture);
            }
        }
        
        internal static string STATSEVENTS_ACTIVE {
            get {
                return ResourceManager.GetString("STATSEVENTS_ACTIVE", resourceCulture);
            }
        }
        
        internal static string STATSEVENTS_CATEGORY {
            get {
                return ResourceManager.GetString("STATSEVENTS_CATEGORY", resourceCulture);
            }
        }
        
        internal static string STATSEVENTS_DESCRIPTION {
            get {
                return ResourceManager.GetString("STATSEVENTS_DESCRIPTION", resourceCulture);
            }
        }
        
        internal static string STATSEVENTS_NAME {
            get {
                return ResourceManager.GetString("STATSEVENTS_NAME", resourceCulture);
            }
        }
        
        internal static string STATSEVENTS_OPTIONS {
            get {
                return ResourceManager.GetString("STATSEVENTS_OPTIONS", resourceCulture);
            }
        }
        
        internal static string STATSGRAPH_GRAPH {
            get {
                return ResourceManager.GetString("STATSGRAPH_GRAPH", resourceCulture);
            }
        }
        
        internal static string STATSOBJECTPOPULARITY_HDR_HITS {
            get {
                return ResourceManager.GetString("STATSOBJECTPOPULARITY_HDR_HITS", resourceCulture);
            }
        }
        
        internal static string STATSOBJECTPOPULARITY_HDR_PAGE {
            get {
                return ResourceManager.GetString("STATSOBJECTPOPULARITY_HDR_PAGE", resourceCulture);
            }
        }
        
        internal static string STATSOBJECTPOPULARITY_SUBTOTAL_TOTAL {
            get {
                return ResourceManager.GetString("STATSOBJECTPOPULARITY_SUBTOTAL_TOTAL", resourceCulture);
            }
        }
        
        internal static string STATSOVERVIEW_BEFOREYESTERDAY {
            get {
                return ResourceManager.GetString("STATSOVERVIEW_BEFOREYESTERDAY", resourceCulture);
            }
        }
        
        internal static string STATSOVERVIEW_DISTRIBUTION_OF_VISITORS_BY_DAY {
            get {
                return ResourceManager.GetString("STATSOVERVIEW_DISTRIBUTION_OF_VISITORS_BY_DAY", resourceCulture);
            }
        }
        
        internal static string STATSOVERVIEW_DISTRIBUTION_OF_VISITORS_BY_TIME {
            get {
                return ResourceManager.GetString("STATSOVERVIEW_DISTRIBUTION_OF_VISITORS_BY_TIME", resourceCulture);
            }
        }
        
        internal static string STATSOVERVIEW_HITS {
            get {
                return ResourceManager.GetString("STATSOVERVIEW_HITS", resourceCulture);
            }
        }
        
        internal static string STATSOVERVIEW_HOSTS {
            get {
                return ResourceManager.GetString("STATSOVERVIEW_HOSTS", resourceCulture);
            }
        }
        
        internal static string STATSOVERVIEW_LOADS {
            get {
                return ResourceManager.GetString("STATSOVERVIEW_LOADS", resourceCulture);
            }
        }
        
        internal static string STATSOVERVIEW_POPULARITY {
            get {
                return ResourceManager.GetString("STATSOVERVIEW_POPULARITY", resourceCulture);
            }
        }
        
        internal static string STATSOVERVIEW_SESSIONS {
            get {
                return ResourceManager.GetString("STATSOVERVIEW_SESSIONS", resourceCulture);
            }
        }
        
        internal static string STATSOVERVIEW_TODAY {
            get {
                return ResourceManager.GetString("STATSOVERVIEW_TODAY", resourceCulture);
            }
        }
        
        internal static string STATSOVERVIEW_TOTAL {
            get {
                return ResourceManager.GetString("STATSOVERVIEW_TOTAL", resourceCulture);
            }
        }
        
        internal static string STATSOVERVIEW_VISITORS {
            get {
                return ResourceManager.GetString("STATSOVERVIEW_VISITORS", resourceCulture);
            }
        }
        
        internal static string STATSOVERVIEW_YESTERDAY {
            get {
                return ResourceManager.GetString("STATSOVERVIEW_YESTERDAY", resourceCulture);
            }
        }
        
        internal static string STATSPAGEPOPULARITY_HDR_PAGE {
            get {
                return ResourceManager.GetString("STATSPAGEPOPULARITY_HDR_PAGE", resourceCulture);
            }
        }
        
        internal static string STATSPAGEPOPULARITY_HDR_VISITORS {
            get {
                return ResourceManager.GetString("STATSPAGEPOPULARITY_HDR_VISITORS", resourceCulture);
            }
        }
        
        internal static string STATSPAGEPOPULARITY_SUBTOTAL_TOTAL {
            get {
                return ResourceManager.GetString("STATSPAGEPOPULARITY_SUBTOTAL_TOTAL", resourceCulture);
            }
        }
        
        internal static string STATSPPRODUCTS_HDR_PAGE {
            get {
                return ResourceManager.GetString("STATSPPRODUCTS_HDR_PAGE", resourceCulture);
            }
        }
        
        internal static string STATSPRODUCTS_HDR_HITS {
            get {
                return ResourceManager.GetString("STATSPRODUCTS_HDR_HITS", resourceCulture);
            }
        }
        
        internal static string STATSPRODUCTS_SUBTOTAL_TOTAL {
            get {
                return ResourceManager.GetString("STATSPRODUCTS_SUBTOTAL_TOTAL", resourceCulture);
            }
        }
        
        internal static string STAT_EVENTCATEGORIES_ERROR_ADD {
            get {
                return ResourceManager.GetString("STAT_EVENTCATEGORIES_ERROR_ADD", resourceCulture);
            }
        }
        
        internal static string STAT_EVENTCATEGORIES_ERROR_DELETE {
            get {
                return ResourceManager.GetString("STAT_EVENTCATEGORIES_ERROR_DELETE", resourceCulture);
            }
        }
        
        internal static string STAT_EVENTS_ERROR_ADD {
            get {
                return ResourceManager.GetString("STAT_EVENTS_ERROR_ADD", resourceCulture);
            }
        }
        
        internal static string STAT_EVENTS_ERROR_DELETE {
            get {
                return ResourceManager.GetString("STAT_EVENTS_ERROR_DELETE", resourceCulture);
            }
        }
        
        internal static string StringDictionary {
            get {
                return ResourceManager.GetString("StringDictionary", resourceCulture);
            }
        }
        
        internal static string STRINGDICTIONARYCONTROL_ADD_ITEM {
            get {
                return ResourceManager.GetString("STRINGDICTIONARYCONTROL_ADD_ITEM", resourceCulture);
            }
        }
        
        internal static string STRINGDICTIONARYCONTROL_HDR_KEY {
            get {
                return ResourceManager.GetString("STRINGDICTIONARYCONTROL_HDR_KEY", resourceCulture);
            }
        }
        
        internal static string STRINGDICTIONARYCONTROL_HDR_VALUE {
            get {
                return ResourceManager.GetString("STRINGDICTIONARYCONTROL_HDR_VALUE", resourceCulture);
            }
        }
        
        internal static string STRINGDICTIONARYCONTROL_KEY {
            get {
                return ResourceManager.GetString("STRINGDICTIONARYCONTROL_KEY", resourceCulture);
            }
        }
        
        internal static string STRINGDICTIONARYCONTROL_VALUE {
            get {
                return ResourceManager.GetString("STRINGDICTIONARYCONTROL_VALUE", resourceCulture);
            }
        }
        
        internal static string SUMMARY {
            get {
                return ResourceManager.GetString("SUMMARY", resourceCulture);
            }
        }
        
        internal static string Sysname {
            get {
                return ResourceManager.GetString("Sysname", resourceCulture);
            }
        }
        
        internal static string TAXCATEGORIES_ADD_CATEGORY {
            get {
                return ResourceManager.GetString("TAXCATEGORIES_ADD_CATEGORY", resourceCulture);
            }
        }
        
        internal static string TAXCATEGORIES_HDR_DELETE {
            get {
                return ResourceManager.GetString("TAXCATEGORIES_HDR_DELETE", resourceCulture);
            }
        }
        
        internal static string TAXCATEGORIES_HDR_NAME {
            get {
                return ResourceManager.GetString("TAXCATEGORIES_HDR_NAME", resourceCulture);
            }
        }
        
        internal static string TAXCATEGORIES_NAME {
            get {
                return ResourceManager.GetString("TAXCATEGORIES_NAME", resourceCulture);
            }
        }
        
        internal static string TAXCATEGORYEDIT_ASSOCIATE_TAXES_TO_CATEGORY {
            get {
                return ResourceManager.GetString("TAXCATEGORYEDIT_ASSOCIATE_TAXES_TO_CATEGORY", resourceCulture);
            }
        }
        
        internal static string TAXCATEGORYEDIT_CATEGORY_NAME {
            get {
                return ResourceManager.GetString("TAXCATEGORYEDIT_CATEGORY_NAME", resourceCulture);
            }
        }
        
        internal static string TAXCATEGORYEDIT_HDR_CANCEL {
            get {
                return ResourceManager.GetString("TAXCATEGORYEDIT_HDR_CANCEL", resourceCulture);
            }
        }
        
        internal static string TAXCATEGORYEDIT_HDR_EDIT {
            get {
                return ResourceManager.GetString("TAXCATEGORYEDIT_HDR_EDIT", resourceCulture);
            }
        }
        
        internal static string TAXCATEGORYEDIT_HDR_MODIFY {
            get {
                return ResourceManager.GetString("TAXCATEGORYEDIT_HDR_MODIFY", resourceCulture);
            }
        }
        
        internal static string TAXCATEGORYEDIT_HDR_TAX {
            get {
                return ResourceManager.GetString("TAXCATEGORYEDIT_HDR_TAX", resourceCulture);
            }
        }
        
        internal static string TAXCATEGORYEDIT_HDR_UPDATE {
            get {
                return ResourceManager.GetString("TAXCATEGORYEDIT_HDR_UPDATE", resourceCulture);
            }
        }
        
        internal static string TAXESCONFIGURE_CREATE_CATEGORIES {
            get {
                return ResourceManager.GetString("TAXESCONFIGURE_CREATE_CATEGORIES", resourceCulture);
            }
        }
        
        internal static string TAXESCONFIGURE_CREATE_TAXES {
            get {
                return ResourceManager.GetString("TAXESCONFIGURE_CREATE_TAXES", resourceCulture);
            }
        }
        
        internal static string TAXESCONFIGURE_STEP1 {
            get {
                return ResourceManager.GetString("TAXESCONFIGURE_STEP1", resourceCulture);
            }
        }
        
        internal static string TAXESCONFIGURE_STEP2 {
            get {
                return ResourceManager.GetString("TAXESCONFIGURE_STEP2", resourceCulture);
            }
        }
        
        internal static string TAXESEDIT_CONFIGURE_LINK {
            get {
                return ResourceManager.GetString("TAXESEDIT_CONFIGURE_LINK", resourceCulture);
            }
        }
        
        internal static string TAXESEDIT_DESCRIPTION1 {
            get {
                return ResourceManager.GetString("TAXESEDIT_DESCRIPTION1", resourceCulture);
            }
        }
        
        internal static string TAXESEDIT_DESCRIPTION2 {
            get {
                return ResourceManager.GetString("TAXESEDIT_DESCRIPTION2", resourceCulture);
            }
        }
        
        internal static string TAXES_ADD_TAX {
            get {
                return ResourceManager.GetString("TAXES_ADD_TAX", resourceCulture);
            }
        }
        
        internal static string TAXES_HDR_CANCEL {
            get {
                return ResourceManager.GetString("TAXES_HDR_CANCEL", resourceCulture);
            }
        }
        
        internal static string TAXES_HDR_DELETE {
            get {
                return ResourceManager.GetString("TAXES_HDR_DELETE", resourceCulture);
            }
        }
        
        internal static string TAXES_HDR_EDIT {
            get {
                return ResourceManager.GetString("TAXES_HDR_EDIT", resourceCulture);
            }
        }
        
        internal static string TAXES_HDR_MODIFY {
            get {
                return ResourceManager.GetString("TAXES_HDR_MODIFY", resourceCulture);
            }
        }
        
        internal static string TAXES_HDR_NAME {
            get {
                return ResourceManager.GetString("TAXES_HDR_NAME", resourceCulture);
            }
        }
        
        internal static string TAXES_HDR_TAX {
            get {
                return ResourceManager.GetString("TAXES_HDR_TAX", resourceCulture);
            }
        }
        
        internal static string TAXES_HDR_UPDATE {
            get {
                return ResourceManager.GetString("TAXES_HDR_UPDATE", resourceCulture);
            }
        }
        
        internal static string TAXES_NAME {
            get {
                return ResourceManager.GetString("TAXES_NAME", resourceCulture);
            }
        }
        
        internal static string TAXJURISDICTIONS_ALL_POSTAL_CODES {
            get {
                return ResourceManager.GetString("TAXJURISDICTIONS_ALL_POSTAL_CODES", resourceCulture);
            }
        }
        
        internal static string TAXJURISDICTIONS_ALL_REGIONS {
            get {
                return ResourceManager.GetString("TAXJURISDICTIONS_ALL_REGIONS", resourceCulture);
            }
        }
        
        internal static string TAXJURISDICTIONS_DELETE {
            get {
                return ResourceManager.GetString("TAXJURISDICTIONS_DELETE", resourceCulture);
            }
        }
        
        internal static string TAXJURISDICTIONS_EDIT_JURISDICTION {
            get {
                return ResourceManager.GetString("TAXJURISDICTIONS_EDIT_JURISDICTION", resourceCulture);
            }
        }
        
        internal static string TAXJURISDICTIONS_EDIT_TAX_VALUES {
            get {
                return ResourceManager.GetString("TAXJURISDICTIONS_EDIT_TAX_VALUES", resourceCulture);
            }
        }
        
        internal static string TAXJURISDICTIONS_FILTER {
            get {
                return ResourceManager.GetString("TAXJURISDICTIONS_FILTER", resourceCulture);
            }
        }
        
        internal static string TAXJURISDICTIONS_HDR_COUNTRY {
            get {
                return ResourceManager.GetString("TAXJURISDICTIONS_HDR_COUNTRY", resourceCulture);
            }
        }
        
        internal static string TAXJURISDICTIONS_HDR_POSTAL_CODE {
            get {
                return ResourceManager.GetString("TAXJURISDICTIONS_HDR_POSTAL_CODE", resourceCulture);
            }
        }
        
        internal static string TAXJURISDICTIONS_HDR_REGION {
            get {
                return ResourceManager.GetString("TAXJURISDICTIONS_HDR_REGION", resourceCulture);
            }
        }
        
        internal static string TAXJURISDICTIONS_NEW_JURISDICTION {
            get {
                return ResourceManager.GetString("TAXJURISDICTIONS_NEW_JURISDICTION", resourceCulture);
            }
        }
        
        internal static string TAXREGIONCATEGORIES_CATEGORY_NAME {
            get {
                return ResourceManager.GetString("TAXREGIONCATEGORIES_CATEGORY_NAME", resourceCulture);
            }
        }
        
        internal static string TAXREGIONCATEGORIES_EDIT {
            get {
                return ResourceManager.GetString("TAXREGIONCATEGORIES_EDIT", resourceCulture);
            }
        }
        
        internal static string TAXREGIONCATEGORIES_TAX_VALUES_FOR {
            get {
                return ResourceManager.GetString("TAXREGIONCATEGORIES_TAX_VALUES_FOR", resourceCulture);
            }
        }
        
        internal static string TAXREGIONCATEGORYEDIT_ERROR_INVALID_TAX_VALUE {
            get {
                return ResourceManager.GetString("TAXREGIONCATEGORYEDIT_ERROR_INVALID_TAX_VALUE", resourceCulture);
            }
        }
        
        internal static string TAXREGIONCATEGORYEDIT_IN {
            get {
                return ResourceManager.GetString("TAXREGIONCATEGORYEDIT_IN", resourceCulture);
            }
        }
        
        internal static string TAXREGIONCATEGORYEDIT_NAME {
            get {
                return ResourceManager.GetString("TAXREGIONCATEGORYEDIT_NAME", resourceCulture);
            }
        }
        
        internal static string TAXREGIONCATEGORYEDIT_TAX_VALUES_FOR {
            get {
                return ResourceManager.GetString("TAXREGIONCATEGORYEDIT_TAX_VALUES_FOR", resourceCulture);
            }
        }
        
        internal static string TAXREGIONS_ALL_STATES {
            get {
                return ResourceManager.GetString("TAXREGIONS_ALL_STATES", resourceCulture);
            }
        }
        
        internal static string TAXREGIONS_COUNTRY {
            get {
                return ResourceManager.GetString("TAXREGIONS_COUNTRY", resourceCulture);
            }
        }
        
        internal static string TAXREGIONS_STATE_PROVINCE {
            get {
                return ResourceManager.GetString("TAXREGIONS_STATE_PROVINCE", resourceCulture);
            }
        }
        
        internal static string TAXREGIONS_ZIP {
            get {
                return ResourceManager.GetString("TAXREGIONS_ZIP", resourceCulture);
            }
        }
        
        internal static string TAXREGIONS_ZIP_DESCRIPTION {
            get {
                return ResourceManager.GetString("TAXREGIONS_ZIP_DESCRIPTION", resourceCulture);
            }
        }
        
        internal static string TEMPLATES_NAME {
            get {
                return ResourceManager.GetString("TEMPLATES_NAME", resourceCulture);
            }
        }
        
        internal static string TEMPLATES_SUBJECT {
            get {
                return ResourceManager.GetString("TEMPLATES_SUBJECT", resourceCulture);
            }
        }
        
        internal static string TEMPLATE_AVAILABLE_VARIABLES {
            get {
                return ResourceManager.GetString("TEMPLATE_AVAILABLE_VARIABLES", resourceCulture);
            }
        }
        
        internal static string TEMPLATE_CREATED {
            get {
                return ResourceManager.GetString("TEMPLATE_CREATED", resourceCulture);
            }
        }
        
        internal static string TEMPLATE_ERROR_EMPTY_NAME {
            get {
                return ResourceManager.GetString("TEMPLATE_ERROR_EMPTY_NAME", resourceCulture);
            }
        }
        
        internal static string TEMPLATE_LANGUAGE {
            get {
                return ResourceManager.GetString("TEMPLATE_LANGUAGE", resourceCulture);
            }
        }
        
        internal static string TEMPLATE_LAST_UPDATED {
            get {
                return ResourceManager.GetString("TEMPLATE_LAST_UPDATED", resourceCulture);
            }
        }
        
        internal static string TEMPLATE_RETURN_TO_LIST {
            get {
                return ResourceManager.GetString("TEMPLATE_RETURN_TO_LIST", resourceCulture);
            }
        }
        
        internal static string TEMPLATE_SUBJECT {
            get {
                return ResourceManager.GetString("TEMPLATE_SUBJECT", resourceCulture);
            }
        }
        
        internal static string TEMPLATE_TEMPLATE_NAME {
            get {
                return ResourceManager.GetString("TEMPLATE_TEMPLATE_NAME", resourceCulture);
            }
        }
        
        internal static string TEMPLATE_USE_VARIABLES {
            get {
                return ResourceManager.GetString("TEMPLATE_USE_VARIABLES", resourceCulture);
            }
        }
        
        internal static string Text {
            get {
                return ResourceManager.GetString("Text", resourceCulture);
            }
        }
        
        internal static string Timestamp {
            get {
                return ResourceManager.GetString("Timestamp", resourceCulture);
            }
        }
        
        internal static string TinyInt {
            get {
                return ResourceManager.GetString("TinyInt", resourceCulture);
            }
        }
        
        internal static string TRANSACTIONSLOG_AMOUNT {
            get {
                return ResourceManager.GetString("TRANSACTIONSLOG_AMOUNT", resourceCulture);
            }
        }
        
        internal static string TRANSACTIONSLOG_CREATED {
            get {
                return ResourceManager.GetString("TRANSACTIONSLOG_CREATED", resourceCulture);
            }
        }
        
        internal static string TRANSACTIONSLOG_EMPTYLOG {
            get {
                return ResourceManager.GetString("TRANSACTIONSLOG_EMPTYLOG", resourceCulture);
            }
        }
        
        internal static string TRANSACTIONSLOG_EVENT {
            get {
                return ResourceManager.GetString("TRANSACTIONSLOG_EVENT", resourceCulture);
            }
        }
        
        internal static string TRANSACTIONSLOG_INFO {
            get {
                return ResourceManager.GetString("TRANSACTIONSLOG_INFO", resourceCulture);
            }
        }
        
        internal static string TRANSACTIONSLOG_LOG {
            get {
                return ResourceManager.GetString("TRANSACTIONSLOG_LOG", resourceCulture);
            }
        }
        
        internal static string UniqueIdentifier {
            get {
                return ResourceManager.GetString("UniqueIdentifier", resourceCulture);
            }
        }
        
        internal static string UnlockSelectedAccountsConfirmation {
            get {
                return ResourceManager.GetString("UnlockSelectedAccountsConfirmation", resourceCulture);
            }
        }
        
        internal static string UPLOAD_CLOSE {
            get {
                return ResourceManager.GetString("UPLOAD_CLOSE", resourceCulture);
            }
        }
        
        internal static string UPLOAD_CLOSE_WHEN_COMPLETES {
            get {
                return ResourceManager.GetString("UPLOAD_CLOSE_WHEN_COMPLETES", resourceCulture);
            }
        }
        
        internal static string UPLOAD_FAILED {
            get {
                return ResourceManager.GetString("UPLOAD_FAILED", resourceCulture);
            }
        }
        
        internal static string UPLOAD_KB {
            get {
                return ResourceManager.GetString("UPLOAD_KB", resourceCulture);
            }
        }
        
        internal static string UPLOAD_PERCENT_COMPLETED {
            get {
                return ResourceManager.GetString("UPLOAD_PERCENT_COMPLETED", resourceCulture);
            }
        }
        
        internal static string UPLOAD_SUCCEEDED {
            get {
                return ResourceManager.GetString("UPLOAD_SUCCEEDED", resourceCulture);
            }
        }
        
        internal static string UPLOAD_UPLOADED {
            get {
                return ResourceManager.GetString("UPLOAD_UPLOADED", resourceCulture);
            }
        }
        
        internal static string UPLOAD_UPLOADING {
            get {
                return ResourceManager.GetString("UPLOAD_UPLOADING", resourceCulture);
            }
        }
        
        internal static string UPLOAD_UPLOAD_OF {
            get {
                return ResourceManager.GetString("UPLOAD_UPLOAD_OF", resourceCulture);
            }
        }
        
        internal static string UPLOAD_WAIT_TO_START {
            get {
                return ResourceManager.GetString("UPLOAD_WAIT_TO_START", resourceCulture);
            }
        }
        
        internal static string UPTEMPLATE_LICENSE {
            get {
                return ResourceManager.GetString("UPTEMPLATE_LICENSE", resourceCulture);
            }
        }
        
        internal static string UPTEMPLATE_VERSION {
            get {
                return ResourceManager.GetString("UPTEMPLATE_VERSION", resourceCulture);
            }
        }
        
        internal static string UPTEMPLATE_WELCOME {
            get {
                return ResourceManager.GetString("UPTEMPLATE_WELCOME", resourceCulture);
            }
        }
        
        internal static string URL {
            get {
                return ResourceManager.GetString("URL", resourceCulture);
            }
        }
        
        internal static string USERROLEEDIT_HDR_NAME {
            get {
                return ResourceManager.GetString("USERROLEEDIT_HDR_NAME", resourceCulture);
            }
        }
        
        internal static string USERROLEEDIT_HDR_OPTION {
            get {
                return ResourceManager.GetString("USERROLEEDIT_HDR_OPTION", resourceCulture);
            }
        }
        
        internal static string USERROLEEDIT_ROLE {
            get {
                return ResourceManager.GetString("USERROLEEDIT_ROLE", resourceCulture);
            }
        }
        
        internal static string USERROLEHOME_ADD_ROLE {
            get {
                return ResourceManager.GetString("USERROLEHOME_ADD_ROLE", resourceCulture);
            }
        }
        
        internal static string USERROLEHOME_HDR_NAME {
            get {
                return ResourceManager.GetString("USERROLEHOME_HDR_NAME", resourceCulture);
            }
        }
        
        internal static string USERS_HDR_DISABLED {
            get {
                return ResourceManager.GetString("USERS_HDR_DISABLED", resourceCulture);
            }
        }
        
        internal static string USERS_HDR_EMAIL {
            get {
                return ResourceManager.GetString("USERS_HDR_EMAIL", resourceCulture);
            }
        }
        
        internal static string USERS_HDR_IS_APPROVED {
            get {
                return ResourceManager.GetString("USERS_HDR_IS_APPROVED", resourceCulture);
            }
        }
        
        internal static string USERS_HDR_NAME {
            get {
                return ResourceManager.GetString("USERS_HDR_NAME", resourceCulture);
            }
        }
        
        internal static string USERS_NEW_ACCOUNT {
            get {
                return ResourceManager.GetString("USERS_NEW_ACCOUNT", resourceCulture);
            }
        }
        
        internal static string USER_ACCOUNT_APROVED {
            get {
                return ResourceManager.GetString("USER_ACCOUNT_APROVED", resourceCulture);
            }
        }
        
        internal static string USER_ACCOUNT_DISABLED {
            get {
                return ResourceManager.GetString("USER_ACCOUNT_DISABLED", resourceCulture);
            }
        }
        
        internal static string USER_EMAIL {
            get {
                return ResourceManager.GetString("USER_EMAIL", resourceCulture);
            }
        }
        
        internal static string USER_ERROR_DELETE_SELF {
            get {
                return ResourceManager.GetString("USER_ERROR_DELETE_SELF", resourceCulture);
            }
        }
        
        internal static string USER_ERROR_EMPTY_EMAIL {
            get {
                return ResourceManager.GetString("USER_ERROR_EMPTY_EMAIL", resourceCulture);
            }
        }
        
        internal static string USER_ERROR_EMPTY_PASSWORD {
            get {
                return ResourceManager.GetString("USER_ERROR_EMPTY_PASSWORD", resourceCulture);
            }
        }
        
        internal static string USER_ERROR_INVALID_EMAIL {
            get {
                return ResourceManager.GetString("USER_ERROR_INVALID_EMAIL", resourceCulture);
            }
        }
        
        internal static string USER_ERROR_INVALID_NAME {
            get {
                return ResourceManager.GetString("USER_ERROR_INVALID_NAME", resourceCulture);
            }
        }
        
        internal static string USER_NAME {
            get {
                return ResourceManager.GetString("USER_NAME", resourceCulture);
            }
        }
        
        internal static string USER_OLD_PASSWORD {
            get {
                return ResourceManager.GetString("USER_OLD_PASSWORD", resourceCulture);
            }
        }
        
        internal static string USER_PASSWORD {
            get {
                return ResourceManager.GetString("USER_PASSWORD", resourceCulture);
            }
        }
        
        internal static string USER_PASSWORD_CONFIRM {
            get {
                return ResourceManager.GetString("USER_PASSWORD_CONFIRM", resourceCulture);
            }
        }
    }
}
