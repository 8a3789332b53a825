namespace Resources {
    internal partial class CommerceManager {
        
        internal static string IMPORT_MAPPING_STEP2_TITLE_UPDATE_NOT_SUPPORT {
            get {
                return ResourceManager.GetString("IMPORT_MAPPING_STEP2_TITLE_UPDATE_NOT_SUPPORT", resourceCulture);
            }
        }
        
        internal static string IMPORT_MAPPING_STEP3 {
            get {
                return ResourceManager.GetString("IMPORT_MAPPING_STEP3", resourceCulture);
            }
        }
        
        internal static string IMPORT_MAPPING_TITLE_COLUMN_HEADERS {
            get {
                return ResourceManager.GetString("IMPORT_MAPPING_TITLE_COLUMN_HEADERS", resourceCulture);
            }
        }
        
        internal static string IMPORT_MAPPING_TITLE_CUSTOM_VALUES {
            get {
                return ResourceManager.GetString("IMPORT_MAPPING_TITLE_CUSTOM_VALUES", resourceCulture);
            }
        }
        
        internal static string IMPORT_MAPPING_TITLE_DATA_FILES {
            get {
                return ResourceManager.GetString("IMPORT_MAPPING_TITLE_DATA_FILES", resourceCulture);
            }
        }
        
        internal static string IMPORT_MAPPING_TITLE_DELIMETER {
            get {
                return ResourceManager.GetString("IMPORT_MAPPING_TITLE_DELIMETER", resourceCulture);
            }
        }
        
        internal static string IMPORT_MAPPING_TITLE_FIELDS {
            get {
                return ResourceManager.GetString("IMPORT_MAPPING_TITLE_FIELDS", resourceCulture);
            }
        }
        
        internal static string IMPORT_MAPPING_TITLE_IMPORT_TYPES {
            get {
                return ResourceManager.GetString("IMPORT_MAPPING_TITLE_IMPORT_TYPES", resourceCulture);
            }
        }
        
        internal static string IMPORT_MAPPING_TITLE_TEXT_ENCODING {
            get {
                return ResourceManager.GetString("IMPORT_MAPPING_TITLE_TEXT_ENCODING", resourceCulture);
            }
        }
        
        internal static string IMPORT_MAPPING_TITLE_TEXT_NONE {
            get {
                return ResourceManager.GetString("IMPORT_MAPPING_TITLE_TEXT_NONE", resourceCulture);
            }
        }
        
        internal static string IMPORT_MAPPING_TITLE_TEXT_QUALIFIER {
            get {
                return ResourceManager.GetString("IMPORT_MAPPING_TITLE_TEXT_QUALIFIER", resourceCulture);
            }
        }
        
        internal static string IMPORT_MSG_ERRORS {
            get {
                return ResourceManager.GetString("IMPORT_MSG_ERRORS", resourceCulture);
            }
        }
        
        internal static string IMPORT_MSG_ERROR_DATATYPE_NOT_DEFINED {
            get {
                return ResourceManager.GetString("IMPORT_MSG_ERROR_DATATYPE_NOT_DEFINED", resourceCulture);
            }
        }
        
        internal static string IMPORT_MSG_RESULT {
            get {
                return ResourceManager.GetString("IMPORT_MSG_RESULT", resourceCulture);
            }
        }
        
        internal static string IMPORT_MSG_SUCCESSFUL {
            get {
                return ResourceManager.GetString("IMPORT_MSG_SUCCESSFUL", resourceCulture);
            }
        }
        
        internal static string IMPORT_PROCESS_HEADER {
            get {
                return ResourceManager.GetString("IMPORT_PROCESS_HEADER", resourceCulture);
            }
        }
        
        internal static string IMPORT_PROCESS_IMPORT_BUTTON {
            get {
                return ResourceManager.GetString("IMPORT_PROCESS_IMPORT_BUTTON", resourceCulture);
            }
        }
        
        internal static string IMPORT_PROCESS_TITLE {
            get {
                return ResourceManager.GetString("IMPORT_PROCESS_TITLE", resourceCulture);
            }
        }
        
        internal static string IMPORT_PROCESS_TITLE_DATA_FILES {
            get {
                return ResourceManager.GetString("IMPORT_PROCESS_TITLE_DATA_FILES", resourceCulture);
            }
        }
        
        internal static string IMPORT_PROCESS_TITLE_MAPPING_FILES {
            get {
                return ResourceManager.GetString("IMPORT_PROCESS_TITLE_MAPPING_FILES", resourceCulture);
            }
        }
        
        internal static string IMPORT_TYPE_ADDRESSES {
            get {
                return ResourceManager.GetString("IMPORT_TYPE_ADDRESSES", resourceCulture);
            }
        }
        
        internal static string IMPORT_TYPE_CATEGORIES {
            get {
                return ResourceManager.GetString("IMPORT_TYPE_CATEGORIES", resourceCulture);
            }
        }
        
        internal static string IMPORT_TYPE_CUSTOMERS {
            get {
                return ResourceManager.GetString("IMPORT_TYPE_CUSTOMERS", resourceCulture);
            }
        }
        
        internal static string IMPORT_TYPE_PRODUCTS {
            get {
                return ResourceManager.GetString("IMPORT_TYPE_PRODUCTS", resourceCulture);
            }
        }
        
        internal static string IMPORT_TYPE_PRODUCT_CATEGORIES {
            get {
                return ResourceManager.GetString("IMPORT_TYPE_PRODUCT_CATEGORIES", resourceCulture);
            }
        }
        
        internal static string IMPORT_TYPE_SKUS {
            get {
                return ResourceManager.GetString("IMPORT_TYPE_SKUS", resourceCulture);
            }
        }
        
        internal static string IMPORT_TYPE_VALUES_CUSTOM_VALUE {
            get {
                return ResourceManager.GetString("IMPORT_TYPE_VALUES_CUSTOM_VALUE", resourceCulture);
            }
        }
        
        internal static string IMPORT_TYPE_VALUES_DICTIONARY_VALUE {
            get {
                return ResourceManager.GetString("IMPORT_TYPE_VALUES_DICTIONARY_VALUE", resourceCulture);
            }
        }
        
        internal static string IMPORT_TYPE_VALUES_NOT_SET {
            get {
                return ResourceManager.GetString("IMPORT_TYPE_VALUES_NOT_SET", resourceCulture);
            }
        }
        
        internal static string IMPORT_TYPE_VALUES_UNMODIFIED {
            get {
                return ResourceManager.GetString("IMPORT_TYPE_VALUES_UNMODIFIED", resourceCulture);
            }
        }
        
        internal static string Int {
            get {
                return ResourceManager.GetString("Int", resourceCulture);
            }
        }
        
        internal static string Integer {
            get {
                return ResourceManager.GetString("Integer", resourceCulture);
            }
        }
        
        internal static string ItemDeletedMsg {
            get {
                return ResourceManager.GetString("ItemDeletedMsg", resourceCulture);
            }
        }
        
        internal static string LANGUAGEEDIT_ENABLED {
            get {
                return ResourceManager.GetString("LANGUAGEEDIT_ENABLED", resourceCulture);
            }
        }
        
        internal static string LANGUAGEEDIT_ERROR_EMPTY_ISO_CODE {
            get {
                return ResourceManager.GetString("LANGUAGEEDIT_ERROR_EMPTY_ISO_CODE", resourceCulture);
            }
        }
        
        internal static string LANGUAGEEDIT_ERROR_EMPTY_NAME {
            get {
                return ResourceManager.GetString("LANGUAGEEDIT_ERROR_EMPTY_NAME", resourceCulture);
            }
        }
        
        internal static string LANGUAGEEDIT_ISO_CODE {
            get {
                return ResourceManager.GetString("LANGUAGEEDIT_ISO_CODE", resourceCulture);
            }
        }
        
        internal static string LANGUAGEEDIT_NAME {
            get {
                return ResourceManager.GetString("LANGUAGEEDIT_NAME", resourceCulture);
            }
        }
        
        internal static string LANGUAGEEDIT_RETURN_TO_LIST {
            get {
                return ResourceManager.GetString("LANGUAGEEDIT_RETURN_TO_LIST", resourceCulture);
            }
        }
        
        internal static string LANGUAGESWITCH_ANY {
            get {
                return ResourceManager.GetString("LANGUAGESWITCH_ANY", resourceCulture);
            }
        }
        
        internal static string LANGUAGESWITCH_CURRENT_LANGUAGE {
            get {
                return ResourceManager.GetString("LANGUAGESWITCH_CURRENT_LANGUAGE", resourceCulture);
            }
        }
        
        internal static string LANGUAGES_HDR_ENABLED {
            get {
                return ResourceManager.GetString("LANGUAGES_HDR_ENABLED", resourceCulture);
            }
        }
        
        internal static string LANGUAGES_HDR_ISO_CODE {
            get {
                return ResourceManager.GetString("LANGUAGES_HDR_ISO_CODE", resourceCulture);
            }
        }
        
        internal static string LANGUAGES_HDR_NAME {
            get {
                return ResourceManager.GetString("LANGUAGES_HDR_NAME", resourceCulture);
            }
        }
        
        internal static string LICENSEAGREEMENTS_ERROR_DELETE {
            get {
                return ResourceManager.GetString("LICENSEAGREEMENTS_ERROR_DELETE", resourceCulture);
            }
        }
        
        internal static string LICENSEAGREEMENTS_HDR_NAME {
            get {
                return ResourceManager.GetString("LICENSEAGREEMENTS_HDR_NAME", resourceCulture);
            }
        }
        
        internal static string LICENSEAGREEMENTS_NEW_LICENSE {
            get {
                return ResourceManager.GetString("LICENSEAGREEMENTS_NEW_LICENSE", resourceCulture);
            }
        }
        
        internal static string LICENSEAGREEMENT_CREATED {
            get {
                return ResourceManager.GetString("LICENSEAGREEMENT_CREATED", resourceCulture);
            }
        }
        
        internal static string LICENSEAGREEMENT_ERROR_EMPTY_NAME {
            get {
                return ResourceManager.GetString("LICENSEAGREEMENT_ERROR_EMPTY_NAME", resourceCulture);
            }
        }
        
        internal static string LICENSEAGREEMENT_LAST_UPDATED {
            get {
                return ResourceManager.GetString("LICENSEAGREEMENT_LAST_UPDATED", resourceCulture);
            }
        }
        
        internal static string LICENSEAGREEMENT_NAME {
            get {
                return ResourceManager.GetString("LICENSEAGREEMENT_NAME", resourceCulture);
            }
        }
        
        internal static string LICENSEAGREEMENT_RETURN_TO_LIST {
            get {
                return ResourceManager.GetString("LICENSEAGREEMENT_RETURN_TO_LIST", resourceCulture);
            }
        }
        
        internal static string LICENSE_DELETE_WARNING {
            get {
                return ResourceManager.GetString("LICENSE_DELETE_WARNING", resourceCulture);
            }
        }
        
        internal static string LOGINMODULE_DESCRIPTION {
            get {
                return ResourceManager.GetString("LOGINMODULE_DESCRIPTION", resourceCulture);
            }
        }
        
        internal static string LOGINMODULE_IE60_REQUIRED {
            get {
                return ResourceManager.GetString("LOGINMODULE_IE60_REQUIRED", resourceCulture);
            }
        }
        
        internal static string LOGINMODULE_LOGIN {
            get {
                return ResourceManager.GetString("LOGINMODULE_LOGIN", resourceCulture);
            }
        }
        
        internal static string LOGINMODULE_LOGIN_FAILED {
            get {
                return ResourceManager.GetString("LOGINMODULE_LOGIN_FAILED", resourceCulture);
            }
        }
        
        internal static string LOGINMODULE_PASSWORD {
            get {
                return ResourceManager.GetString("LOGINMODULE_PASSWORD", resourceCulture);
            }
        }
        
        internal static string LOGINMODULE_REMEMBER_LOGIN {
            get {
                return ResourceManager.GetString("LOGINMODULE_REMEMBER_LOGIN", resourceCulture);
            }
        }
        
        internal static string LOGINMODULE_USERNAME {
            get {
                return ResourceManager.GetString("LOGINMODULE_USERNAME", resourceCulture);
            }
        }
        
        internal static string LOG_CREATED {
            get {
                return ResourceManager.GetString("LOG_CREATED", resourceCulture);
            }
        }
        
        internal static string LOG_EMPTYLOG {
            get {
                return ResourceManager.GetString("LOG_EMPTYLOG", resourceCulture);
            }
        }
        
        internal static string LOG_EXCEPTION {
            get {
                return ResourceManager.GetString("LOG_EXCEPTION", resourceCulture);
            }
        }
        
        internal static string LOG_LEVEL {
            get {
                return ResourceManager.GetString("LOG_LEVEL", resourceCulture);
            }
        }
        
        internal static string LOG_MESSAGE {
            get {
                return ResourceManager.GetString("LOG_MESSAGE", resourceCulture);
            }
        }
        
        internal static string LOG_STORELOG {
            get {
                return ResourceManager.GetString("LOG_STORELOG", resourceCulture);
            }
        }
        
        internal static string LongHtmlString {
            get {
                return ResourceManager.GetString("LongHtmlString", resourceCulture);
            }
        }
        
        internal static string LongString {
            get {
                return ResourceManager.GetString("LongString", resourceCulture);
            }
        }
        
        internal static string MASTERTEMPLATES_EXPORT_CALRETEC {
            get {
                return ResourceManager.GetString("MASTERTEMPLATES_EXPORT_CALRETEC", resourceCulture);
            }
        }
        
        internal static string MASTERTEMPLATES_HDR_AUTHOR {
            get {
                return ResourceManager.GetString("MASTERTEMPLATES_HDR_AUTHOR", resourceCulture);
            }
        }
        
        internal static string MASTERTEMPLATES_HDR_FEATURES {
            get {
                return ResourceManager.GetString("MASTERTEMPLATES_HDR_FEATURES", resourceCulture);
            }
        }
        
        internal static string MASTERTEMPLATES_HDR_NAME {
            get {
                return ResourceManager.GetString("MASTERTEMPLATES_HDR_NAME", resourceCulture);
            }
        }
        
        internal static string MASTERTEMPLATES_HDR_STATUS {
            get {
                return ResourceManager.GetString("MASTERTEMPLATES_HDR_STATUS", resourceCulture);
            }
        }
        
        internal static string MASTERTEMPLATES_HDR_VERSION {
            get {
                return ResourceManager.GetString("MASTERTEMPLATES_HDR_VERSION", resourceCulture);
            }
        }
        
        internal static string MASTERTEMPLATE_AUTHOR {
            get {
                return ResourceManager.GetString("MASTERTEMPLATE_AUTHOR", resourceCulture);
            }
        }
        
        internal static string MASTERTEMPLATE_COMPANY {
            get {
                return ResourceManager.GetString("MASTERTEMPLATE_COMPANY", resourceCulture);
            }
        }
        
        internal static string MASTERTEMPLATE_COMPONENTS {
            get {
                return ResourceManager.GetString("MASTERTEMPLATE_COMPONENTS", resourceCulture);
            }
        }
        
        internal static string MASTERTEMPLATE_COMPONENTS_ATTRIBUTES {
            get {
                return ResourceManager.GetString("MASTERTEMPLATE_COMPONENTS_ATTRIBUTES", resourceCulture);
            }
        }
        
        internal static string MASTERTEMPLATE_COMPONENTS_ATTRIBUTES_DESCRIPTION {
            get {
                return ResourceManager.GetString("MASTERTEMPLATE_COMPONENTS_ATTRIBUTES_DESCRIPTION", resourceCulture);
            }
        }
        
        internal static string MASTERTEMPLATE_COMPONENTS_LEGEND {
            get {
                return ResourceManager.GetString("MASTERTEMPLATE_COMPONENTS_LEGEND", resourceCulture);
            }
        }
        
        internal static string MASTERTEMPLATE_COMPONENTS_LEGEND_TEMPLATES {
            get {
                return ResourceManager.GetString("MASTERTEMPLATE_COMPONENTS_LEGEND_TEMPLATES", resourceCulture);
            }
        }
        
        internal static string MASTERTEMPLATE_COMPONENTS_LEGEND_TEMPLATES_DESCRIPTION {
            get {
                return ResourceManager.GetString("MASTERTEMPLATE_COMPONENTS_LEGEND_TEMPLATES_DESCRIPTION", resourceCulture);
            }
        }
        
        internal static string MASTERTEMPLATE_DESCRIPTION {
            get {
                return ResourceManager.GetString("MASTERTEMPLATE_DESCRIPTION", resourceCulture);
            }
        }
        
        internal static string MASTERTEMPLATE_INFORMATION {
            get {
                return ResourceManager.GetString("MASTERTEMPLATE_INFORMATION", resourceCulture);
            }
        }
        
        internal static string MASTERTEMPLATE_INSTALL {
            get {
                return ResourceManager.GetString("MASTERTEMPLATE_INSTALL", resourceCulture);
            }
        }
        
        internal static string MASTERTEMPLATE_INSTALL_DESCRIPTION {
            get {
                return ResourceManager.GetString("MASTERTEMPLATE_INSTALL_DESCRIPTION", resourceCulture);
            }
        }
        
        internal static string MASTERTEMPLATE_NOTE {
            get {
                return ResourceManager.GetString("MASTERTEMPLATE_NOTE", resourceCulture);
            }
        }
        
        internal static string MASTERTEMPLATE_REINSTALL {
            get {
                return ResourceManager.GetString("MASTERTEMPLATE_REINSTALL", resourceCulture);
            }
        }
        
        internal static string MASTERTEMPLATE_REINSTALL_DESCRIPTION {
            get {
                return ResourceManager.GetString("MASTERTEMPLATE_REINSTALL_DESCRIPTION", resourceCulture);
            }
        }
        
        internal static string MASTERTEMPLATE_TEMPLATE_NAME {
            get {
                return ResourceManager.GetString("MASTERTEMPLATE_TEMPLATE_NAME", resourceCulture);
            }
        }
        
        internal static string MASTERTEMPLATE_UNINSTALL {
            get {
                return ResourceManager.GetString("MASTERTEMPLATE_UNINSTALL", resourceCulture);
            }
        }
        
        internal static string MASTERTEMPLATE_UNINSTALL_DESCRIPTION {
            get {
                return ResourceManager.GetString("MASTERTEMPLATE_UNINSTALL_DESCRIPTION", resourceCulture);
            }
        }
        
        internal static string MASTERTEMPLATE_VERSION {
            get {
                return ResourceManager.GetString("MASTERTEMPLATE_VERSION", resourceCulture);
            }
        }
        
        internal static string MENUACTIONMODULE_SUBMIT_FEEDBACK {
            get {
                return ResourceManager.GetString("MENUACTIONMODULE_SUBMIT_FEEDBACK", resourceCulture);
            }
        }
        
        internal static string MENUVIEWMODULE_SELECT_VIEW {
            get {
                return ResourceManager.GetString("MENUVIEWMODULE_SELECT_VIEW", resourceCulture);
            }
        }
        
        internal static string MESSAGEQUEUEEDIT_BCC {
            get {
                return ResourceManager.GetString("MESSAGEQUEUEEDIT_BCC", resourceCulture);
            }
        }
        
        internal static string MESSAGEQUEUEEDIT_BODY {
            get {
                return ResourceManager.GetString("MESSAGEQUEUEEDIT_BODY", resourceCulture);
            }
        }
        
        internal static string MESSAGEQUEUEEDIT_CC {
            get {
                return ResourceManager.GetString("MESSAGEQUEUEEDIT_CC", resourceCulture);
            }
        }
        
        internal static string MESSAGEQUEUEEDIT_CREATED {
            get {
                return ResourceManager.GetString("MESSAGEQUEUEEDIT_CREATED", resourceCulture);
            }
        }
        
        internal static string MESSAGEQUEUEEDIT_ERROR_INVALID_ID {
            get {
                return ResourceManager.GetString("MESSAGEQUEUEEDIT_ERROR_INVALID_ID", resourceCulture);
            }
        }
        
        internal static string MESSAGEQUEUEEDIT_FORMAT {
            get {
                return ResourceManager.GetString("MESSAGEQUEUEEDIT_FORMAT", resourceCulture);
            }
        }
        
        internal static string MESSAGEQUEUEEDIT_FROM {
            get {
                return ResourceManager.GetString("MESSAGEQUEUEEDIT_FROM", resourceCulture);
            }
        }
        
        internal static string MESSAGEQUEUEEDIT_MESSAGEID {
            get {
                return ResourceManager.GetString("MESSAGEQUEUEEDIT_MESSAGEID", resourceCulture);
            }
        }
        
        internal static string MESSAGEQUEUEEDIT_PRIORITY {
            get {
                return ResourceManager.GetString("MESSAGEQUEUEEDIT_PRIORITY", resourceCulture);
            }
        }
        
        internal static string MESSAGEQUEUEEDIT_RETURN_TO_LIST {
            get {
                return ResourceManager.GetString("MESSAGEQUEUEEDIT_RETURN_TO_LIST", resourceCulture);
            }
        }
        
        internal static string MESSAGEQUEUEEDIT_SUBJECT {
            get {
                return ResourceManager.GetString("MESSAGEQUEUEEDIT_SUBJECT", resourceCulture);
            }
        }
        
        internal static string MESSAGEQUEUEEDIT_TO {
            get {
                return ResourceManager.GetString("MESSAGEQUEUEEDIT_TO", resourceCulture);
            }
        }
        
        internal static string MESSAGEQUEUE_ERROR_DELETE {
            get {
                return ResourceManager.GetString("MESSAGEQUEUE_ERROR_DELETE", resourceCulture);
            }
        }
        
        internal static string MESSAGEQUEUE_HDR_CREATED {
            get {
                return ResourceManager.GetString("MESSAGEQUEUE_HDR_CREATED", resourceCulture);
            }
        }
        
        internal static string MESSAGEQUEUE_HDR_FROM {
            get {
                return ResourceManager.GetString("MESSAGEQUEUE_HDR_FROM", resourceCulture);
            }
        }
        
        internal static string MESSAGEQUEUE_HDR_NUMBER {
            get {
                return ResourceManager.GetString("MESSAGEQUEUE_HDR_NUMBER", resourceCulture);
            }
        }
        
        internal static string MESSAGEQUEUE_HDR_PRIORITY {
            get {
                return ResourceManager.GetString("MESSAGEQUEUE_HDR_PRIORITY", resourceCulture);
            }
        }
        
        internal static string MESSAGEQUEUE_HDR_SUBJECT {
            get {
                return ResourceManager.GetString("MESSAGEQUEUE_HDR_SUBJECT", resourceCulture);
            }
        }
        
        internal static string MESSAGEQUEUE_HDR_TO {
            get {
                return ResourceManager.GetString("MESSAGEQUEUE_HDR_TO", resourceCulture);
            }
        }
        
        internal static string MetaObject {
            get {
                return ResourceManager.GetString("MetaObject", resourceCulture);
            }
        }
        
        internal static string Money {
            get {
                return ResourceManager.GetString("Money", resourceCulture);
            }
        }
        
        internal static string MULTIVALUECONTROL_ADD_VALUE {
            get {
                return ResourceManager.GetString("MULTIVALUECONTROL_ADD_VALUE", resourceCulture);
            }
        }
        
        internal static string NChar {
            get {
                return ResourceManager.GetString("NChar", resourceCulture);
            }
        }
        
        internal static string NEWSCATEGORIES_ADD_NEWSCATEGORY {
            get {
                return ResourceManager.GetString("NEWSCATEGORIES_ADD_NEWSCATEGORY", resourceCulture);
            }
        }
        
        internal static string NEWSCATEGORIES_ERROR_DELETE {
            get {
                return ResourceManager.GetString("NEWSCATEGORIES_ERROR_DELETE", resourceCulture);
            }
        }
        
        internal static string NEWSCATEGORIES_ERROR_DELETE_LOG {
            get {
                return ResourceManager.GetString("NEWSCATEGORIES_ERROR_DELETE_LOG", resourceCulture);
            }
        }
        
        internal static string NEWSCATEGORIES_HDR_ID {
            get {
                return ResourceManager.GetString("NEWSCATEGORIES_HDR_ID", resourceCulture);
            }
        }
        
        internal static string NEWSCATEGORIES_HDR_LANGUAGE {
            get {
                return ResourceManager.GetString("NEWSCATEGORIES_HDR_LANGUAGE", resourceCulture);
            }
        }
        
        internal static string NEWSCATEGORIES_HDR_NAME {
            get {
                return ResourceManager.GetString("NEWSCATEGORIES_HDR_NAME", resourceCulture);
            }
        }
        
        internal static string NEWSCATEGORYEDIT_LANGUAGE {
            get {
                return ResourceManager.GetString("NEWSCATEGORYEDIT_LANGUAGE", resourceCulture);
            }
        }
        
        internal static string NEWSCATEGORYEDIT_NAME {
            get {
                return ResourceManager.GetString("NEWSCATEGORYEDIT_NAME", resourceCulture);
            }
        }
        
        internal static string NEWSCATEGORYEDIT_NEWSCATEGORYID {
            get {
                return ResourceManager.GetString("NEWSCATEGORYEDIT_NEWSCATEGORYID", resourceCulture);
            }
        }
        
        internal static string NEWSCATEGORYEDIT_RETURN_TO_LIST {
            get {
                return ResourceManager.GetString("NEWSCATEGORYEDIT_RETURN_TO_LIST", resourceCulture);
            }
        }
        
        internal static string NEWSEDIT_ALLOWCOMMENT {
            get {
                return ResourceManager.GetString("NEWSEDIT_ALLOWCOMMENT", resourceCulture);
            }
        }
        
        internal static string NEWSEDIT_DESCRIPTION {
            get {
                return ResourceManager.GetString("NEWSEDIT_DESCRIPTION", resourceCulture);
            }
        }
        
        internal static string NEWSEDIT_ERROR_INVALID_ID {
            get {
                return ResourceManager.GetString("NEWSEDIT_ERROR_INVALID_ID", resourceCulture);
            }
        }
        
        internal static string NEWSEDIT_ISPUBLISHED {
            get {
                return ResourceManager.GetString("NEWSEDIT_ISPUBLISHED", resourceCulture);
            }
        }
        
        internal static string NEWSEDIT_LANGUAGE {
            get {
                return ResourceManager.GetString("NEWSEDIT_LANGUAGE", resourceCulture);
            }
        }
        
        internal static string NEWSEDIT_NEWSCATEGORY {
            get {
                return ResourceManager.GetString("NEWSEDIT_NEWSCATEGORY", resourceCulture);
            }
        }
        
        internal static string NEWSEDIT_NEWSCATEGORY_NOCATEGORY {
            get {
                return ResourceManager.GetString("NEWSEDIT_NEWSCATEGORY_NOCATEGORY", resourceCulture);
            }
        }
        
        internal static string NEWSEDIT_NEWSID {
            get {
                return ResourceManager.GetString("NEWSEDIT_NEWSID", resourceCulture);
            }
        }
        
        internal static string NEWSEDIT_PUBLISHED_DATE {
            get {
                return ResourceManager.GetString("NEWSEDIT_PUBLISHED_DATE", resourceCulture);
            }
        }
        
        internal static string NEWSEDIT_RETURN_TO_LIST {
            get {
                return ResourceManager.GetString("NEWSEDIT_RETURN_TO_LIST", resourceCulture);
            }
        }
        
        internal static string NEWSEDIT_TEXT {
            get {
                return ResourceManager.GetString("NEWSEDIT_TEXT", resourceCulture);
            }
        }
        
        internal static string NEWSEDIT_TITLE {
            get {
                return ResourceManager.GetString("NEWSEDIT_TITLE", resourceCulture);
            }
        }
        
        internal static string NEWS_ADD_NEWS {
            get {
                return ResourceManager.GetString("NEWS_ADD_NEWS", resourceCulture);
            }
        }
        
        internal static string NEWS_DELETE {
            get {
                return ResourceManager.GetString("NEWS_DELETE", resourceCulture);
            }
        }
        
        internal static string NEWS_ERROR_DELETE {
            get {
                return ResourceManager.GetString("NEWS_ERROR_DELETE", resourceCulture);
            }
        }
        
        internal static string NEWS_ERROR_DELETE_LOG {
            get {
                return ResourceManager.GetString("NEWS_ERROR_DELETE_LOG", resourceCulture);
            }
        }
        
        internal static string NEWS_HDR_ALLOWCOMMENT {
            get {
                return ResourceManager.GetString("NEWS_HDR_ALLOWCOMMENT", resourceCulture);
            }
        }
        
        internal static string NEWS_HDR_CATEGORY {
            get {
                return ResourceManager.GetString("NEWS_HDR_CATEGORY", resourceCulture);
            }
        }
        
        internal static string NEWS_HDR_ID {
            get {
                return ResourceManager.GetString("NEWS_HDR_ID", resourceCulture);
            }
        }
        
        internal static string NEWS_HDR_LANGUAGE {
            get {
                return ResourceManager.GetString("NEWS_HDR_LANGUAGE", resourceCulture);
            }
        }
        
        internal static string NEWS_HDR_PUBDATE {
            get {
                return ResourceManager.GetString("NEWS_HDR_PUBDATE", resourceCulture);
            }
        }
        
        internal static string NEWS_HDR_PUBLISHED {
            get {
                return ResourceManager.GetString("NEWS_HDR_PUBLISHED", resourceCulture);
            }
        }
        
        internal static string NEWS_HDR_TITLE {
            get {
                return ResourceManager.GetString("NEWS_HDR_TITLE", resourceCulture);
            }
        }
        
        internal static string NText {
            get {
                return ResourceManager.GetString("NText", resourceCulture);
            }
        }
        
        internal static string Numeric {
            get {
                return ResourceManager.GetString("Numeric", resourceCulture);
            }
        }
        
        internal static string NVarChar {
            get {
                return ResourceManager.GetString("NVarChar", resourceCulture);
            }
        }
        
        internal static string OBJECTCATEGORYEDIT_ASSIGN_WARNING {
            get {
                return ResourceManager.GetString("OBJECTCATEGORYEDIT_ASSIGN_WARNING", resourceCulture);
            }
        }
        
        internal static string OBJECTCATEGORYEDIT_CATALOG {
            get {
                return ResourceManager.GetString("OBJECTCATEGORYEDIT_CATALOG", resourceCulture);
            }
        }
        
        internal static string OBJECTCATEGORYEDIT_SELECT_CATEGORIES {
            get {
                return ResourceManager.GetString("OBJECTCATEGORYEDIT_SELECT_CATEGORIES", resourceCulture);
            }
        }
        
        internal static string OBJECTDOWNLOADEDIT_ADD_VERSION {
            get {
                return ResourceManager.GetString("OBJECTDOWNLOADEDIT_ADD_VERSION", resourceCulture);
            }
        }
        
        internal static string OBJECTDOWNLOADEDIT_CATEGORY {
            get {
                return ResourceManager.GetString("OBJECTDOWNLOADEDIT_CATEGORY", resourceCulture);
            }
        }
        
        internal static string OBJECTDOWNLOADEDIT_CREATE_NEW {
            get {
                return ResourceManager.GetString("OBJECTDOWNLOADEDIT_CREATE_NEW", resourceCulture);
            }
        }
        
        internal static string OBJECTDOWNLOADEDIT_DELETE {
            get {
                return ResourceManager.GetString("OBJECTDOWNLOADEDIT_DELETE", resourceCulture);
            }
        }
        
        internal static string OBJECTDOWNLOADEDIT_DESCRIPTION {
            get {
                return ResourceManager.GetString("OBJECTDOWNLOADEDIT_DESCRIPTION", resourceCulture);
            }
        }
        
        internal static string OBJECTDOWNLOADEDIT_DOWNLOAD_SET {
            get {
                return ResourceManager.GetString("OBJECTDOWNLOADEDIT_DOWNLOAD_SET", resourceCulture);
            }
        }
        
        internal static string OBJECTDOWNLOADEDIT_DOWNLOAD_VERSION {
            get {
                return ResourceManager.GetString("OBJECTDOWNLOADEDIT_DOWNLOAD_VERSION", resourceCulture);
            }
        }
        
        internal static string OBJECTDOWNLOADEDIT_ERROR_SAVEFILE {
            get {
                return ResourceManager.GetString("OBJECTDOWNLOADEDIT_ERROR_SAVEFILE", resourceCulture);
            }
        }
        
        internal static string OBJECTDOWNLOADEDIT_FILE {
            get {
                return ResourceManager.GetString("OBJECTDOWNLOADEDIT_FILE", resourceCulture);
            }
        }
        
        internal static string OBJECTDOWNLOADEDIT_FILE_URL {
            get {
                return ResourceManager.GetString("OBJECTDOWNLOADEDIT_FILE_URL", resourceCulture);
            }
        }
    }
}
