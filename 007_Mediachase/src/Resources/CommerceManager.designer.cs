namespace Resources
{
    [System.CodeDom.Compiler.GeneratedCode("Microsoft.VisualStudio.Web.Application.StronglyTypedResourceProxyBuilder", "15.0.0.0")]
    [System.Diagnostics.DebuggerNonUserCode]
    internal partial class CommerceManager
    {
        private static System.Resources.ResourceManager resourceMan;
        private static System.Globalization.CultureInfo resourceCulture;

        internal CommerceManager()
        {
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new System.Resources.ResourceManager("Resources.CommerceManager", System.Reflection.Assembly.Load("App_GlobalResources"));
                }
                return resourceMan;
            }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static System.Globalization.CultureInfo Culture
        {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        private static string Get(string key)
        {
            return ResourceManager.GetString(key, resourceCulture);
        }

        internal static string ACTIVITYSTATS_NEW_CUSTOMERS_TODAY { get { return Get("ACTIVITYSTATS_NEW_CUSTOMERS_TODAY"); } }
        internal static string ACTIVITYSTATS_ORDERS { get { return Get("ACTIVITYSTATS_ORDERS"); } }
        internal static string ACTIVITYSTATS_ORDERS_NEED_ATTENTION { get { return Get("ACTIVITYSTATS_ORDERS_NEED_ATTENTION"); } }
        internal static string ACTIVITYSTATS_ORDERS_NEW_TODAY { get { return Get("ACTIVITYSTATS_ORDERS_NEW_TODAY"); } }
        internal static string ACTIVITYSTATS_OVERVIEW { get { return Get("ACTIVITYSTATS_OVERVIEW"); } }
        internal static string ACTIVITYSTATS_SALES { get { return Get("ACTIVITYSTATS_SALES"); } }
        internal static string ACTIVITYSTATS_SALES_THIS_MONTH { get { return Get("ACTIVITYSTATS_SALES_THIS_MONTH"); } }
        internal static string ACTIVITYSTATS_SALES_THIS_YEAR { get { return Get("ACTIVITYSTATS_SALES_THIS_YEAR"); } }
        internal static string ACTIVITYSTATS_SALES_TODAY { get { return Get("ACTIVITYSTATS_SALES_TODAY"); } }
        internal static string ACTIVITYSTATS_SALES_TOTAL { get { return Get("ACTIVITYSTATS_SALES_TOTAL"); } }
        internal static string ACTIVITYSTATS_SIMPLE_DATA { get { return Get("ACTIVITYSTATS_SIMPLE_DATA"); } }
        internal static string ACTIVITYSTATS_TOTAL_CUSTOMERS { get { return Get("ACTIVITYSTATS_TOTAL_CUSTOMERS"); } }
        internal static string ACTIVITYSTATS_VISITORS { get { return Get("ACTIVITYSTATS_VISITORS"); } }
        internal static string ACTIVITYSTATS_VISITORS_TODAY { get { return Get("ACTIVITYSTATS_VISITORS_TODAY"); } }
        internal static string ACTIVITYSTATS_VISITORS_TOTAL { get { return Get("ACTIVITYSTATS_VISITORS_TOTAL"); } }
        internal static string ADDRESSEDIT_CITY { get { return Get("ADDRESSEDIT_CITY"); } }
        internal static string ADDRESSEDIT_COMPANY { get { return Get("ADDRESSEDIT_COMPANY"); } }
        internal static string ADDRESSEDIT_COUNTRY { get { return Get("ADDRESSEDIT_COUNTRY"); } }
        internal static string ADDRESSEDIT_FAX { get { return Get("ADDRESSEDIT_FAX"); } }
        internal static string ADDRESSEDIT_FIRST_NAME { get { return Get("ADDRESSEDIT_FIRST_NAME"); } }
        internal static string ADDRESSEDIT_LAST_NAME { get { return Get("ADDRESSEDIT_LAST_NAME"); } }
        internal static string ADDRESSEDIT_MIDDLE_NAME { get { return Get("ADDRESSEDIT_MIDDLE_NAME"); } }
        internal static string ADDRESSEDIT_PHONE { get { return Get("ADDRESSEDIT_PHONE"); } }
        internal static string ADDRESSEDIT_STATE { get { return Get("ADDRESSEDIT_STATE"); } }
        internal static string ADDRESSEDIT_STREET { get { return Get("ADDRESSEDIT_STREET"); } }
        internal static string ADDRESSEDIT_ZIP { get { return Get("ADDRESSEDIT_ZIP"); } }
        internal static string ADDRESSVIEW_ADDRESS { get { return Get("ADDRESSVIEW_ADDRESS"); } }
        internal static string ADDRESSVIEW_CITY { get { return Get("ADDRESSVIEW_CITY"); } }
        internal static string ADDRESSVIEW_COMPANY { get { return Get("ADDRESSVIEW_COMPANY"); } }
        internal static string ADDRESSVIEW_COUNTRY { get { return Get("ADDRESSVIEW_COUNTRY"); } }
        internal static string ADDRESSVIEW_FAX { get { return Get("ADDRESSVIEW_FAX"); } }
        internal static string ADDRESSVIEW_FAX2 { get { return Get("ADDRESSVIEW_FAX2"); } }
        internal static string ADDRESSVIEW_FIRST_NAME { get { return Get("ADDRESSVIEW_FIRST_NAME"); } }
        internal static string ADDRESSVIEW_LAST_NAME { get { return Get("ADDRESSVIEW_LAST_NAME"); } }
        internal static string ADDRESSVIEW_MODIFY { get { return Get("ADDRESSVIEW_MODIFY"); } }
        internal static string ADDRESSVIEW_PHONE { get { return Get("ADDRESSVIEW_PHONE"); } }
        internal static string ADDRESSVIEW_STATE { get { return Get("ADDRESSVIEW_STATE"); } }
        internal static string ADDRESSVIEW_STREET { get { return Get("ADDRESSVIEW_STREET"); } }
        internal static string ADDRESSVIEW_ZIP { get { return Get("ADDRESSVIEW_ZIP"); } }
        internal static string AFFILIATEEDIT_ADDRESS { get { return Get("AFFILIATEEDIT_ADDRESS"); } }
        internal static string AFFILIATEEDIT_AFFILIATE_IDENTIFIER { get { return Get("AFFILIATEEDIT_AFFILIATE_IDENTIFIER"); } }
        internal static string AFFILIATEEDIT_AFFILIATE_NAME { get { return Get("AFFILIATEEDIT_AFFILIATE_NAME"); } }
        internal static string AFFILIATEEDIT_DISABLED { get { return Get("AFFILIATEEDIT_DISABLED"); } }
        internal static string AFFILIATEEDIT_PERCENTAGE { get { return Get("AFFILIATEEDIT_PERCENTAGE"); } }
        internal static string AFFILIATEEDIT_RETURN_TO_LIST { get { return Get("AFFILIATEEDIT_RETURN_TO_LIST"); } }
        internal static string AFFILIATEEDIT_URL { get { return Get("AFFILIATEEDIT_URL"); } }
        internal static string AFFILIATESALES_AFFILIATE_NAME { get { return Get("AFFILIATESALES_AFFILIATE_NAME"); } }
        internal static string AFFILIATESALES_DISABLED { get { return Get("AFFILIATESALES_DISABLED"); } }
        internal static string AFFILIATESALES_PERCENTAGE { get { return Get("AFFILIATESALES_PERCENTAGE"); } }
        internal static string AFFILIATESALES_RUN_REPORT { get { return Get("AFFILIATESALES_RUN_REPORT"); } }
        internal static string AFFILIATESALES_SOLD { get { return Get("AFFILIATESALES_SOLD"); } }
        internal static string AFFILIATESALES_TOTALS { get { return Get("AFFILIATESALES_TOTALS"); } }
        internal static string AFFILIATESALES_UNIQUE_ID { get { return Get("AFFILIATESALES_UNIQUE_ID"); } }
        internal static string AFFILIATESALES_URL { get { return Get("AFFILIATESALES_URL"); } }
        internal static string AFFILIATESETTINGS_ENABLE_SIGN_UP_FORM { get { return Get("AFFILIATESETTINGS_ENABLE_SIGN_UP_FORM"); } }
        internal static string AFFILIATESETTINGS_INTRODUCTION { get { return Get("AFFILIATESETTINGS_INTRODUCTION"); } }
        internal static string AFFILIATESETTINGS_PERCENT { get { return Get("AFFILIATESETTINGS_PERCENT"); } }
        internal static string AFFILIATESETTINGS_TERMS { get { return Get("AFFILIATESETTINGS_TERMS"); } }
        internal static string AFFILIATESHOME_HDR_IDENTIFIER { get { return Get("AFFILIATESHOME_HDR_IDENTIFIER"); } }
        internal static string AFFILIATESHOME_HDR_NAME { get { return Get("AFFILIATESHOME_HDR_NAME"); } }
        internal static string AFFILIATESHOME_NEW_AFFILIATE { get { return Get("AFFILIATESHOME_NEW_AFFILIATE"); } }
        internal static string ALERTS { get { return Get("ALERTS"); } }
        internal static string ATTRIBUTECLASSEDIT_ADD_NEW { get { return Get("ATTRIBUTECLASSEDIT_ADD_NEW"); } }
        internal static string ATTRIBUTECLASSEDIT_CATEGORY { get { return Get("ATTRIBUTECLASSEDIT_CATEGORY"); } }
        internal static string ATTRIBUTECLASSEDIT_DESCRIPTION { get { return Get("ATTRIBUTECLASSEDIT_DESCRIPTION"); } }
        internal static string ATTRIBUTECLASSEDIT_ERROR_EMPTY_FRIENDLYNAME { get { return Get("ATTRIBUTECLASSEDIT_ERROR_EMPTY_FRIENDLYNAME"); } }
        internal static string ATTRIBUTECLASSEDIT_ERROR_EMPTY_NAME { get { return Get("ATTRIBUTECLASSEDIT_ERROR_EMPTY_NAME"); } }
        internal static string ATTRIBUTECLASSEDIT_FRIENDLYNAME { get { return Get("ATTRIBUTECLASSEDIT_FRIENDLYNAME"); } }
        internal static string ATTRIBUTECLASSEDIT_HDR_NAME { get { return Get("ATTRIBUTECLASSEDIT_HDR_NAME"); } }
        internal static string ATTRIBUTECLASSEDIT_NAME { get { return Get("ATTRIBUTECLASSEDIT_NAME"); } }
        internal static string ATTRIBUTECLASSEDIT_OBJECT_TYPE { get { return Get("ATTRIBUTECLASSEDIT_OBJECT_TYPE"); } }
        internal static string ATTRIBUTECLASSEDIT_PRODUCT { get { return Get("ATTRIBUTECLASSEDIT_PRODUCT"); } }
        internal static string ATTRIBUTECLASSEDIT_SELECT { get { return Get("ATTRIBUTECLASSEDIT_SELECT"); } }
        internal static string ATTRIBUTECLASSEDIT_SKU { get { return Get("ATTRIBUTECLASSEDIT_SKU"); } }
        internal static string ATTRIBUTECLASSEDIT_SORT { get { return Get("ATTRIBUTECLASSEDIT_SORT"); } }
        internal static string ATTRIBUTECLASSES_CATEGORY { get { return Get("ATTRIBUTECLASSES_CATEGORY"); } }
        internal static string ATTRIBUTECLASSES_DELETE_CLASS { get { return Get("ATTRIBUTECLASSES_DELETE_CLASS"); } }
        internal static string ATTRIBUTECLASSES_DELETE_ERROR_CATEGORIES1 { get { return Get("ATTRIBUTECLASSES_DELETE_ERROR_CATEGORIES1"); } }
        internal static string ATTRIBUTECLASSES_DELETE_ERROR_CATEGORIES2 { get { return Get("ATTRIBUTECLASSES_DELETE_ERROR_CATEGORIES2"); } }
        internal static string ATTRIBUTECLASSES_DELETE_ERROR_PRODUCTS { get { return Get("ATTRIBUTECLASSES_DELETE_ERROR_PRODUCTS"); } }
        internal static string ATTRIBUTECLASSES_DELETE_ERROR_SKUS { get { return Get("ATTRIBUTECLASSES_DELETE_ERROR_SKUS"); } }
        internal static string ATTRIBUTECLASSES_ELEMENT { get { return Get("ATTRIBUTECLASSES_ELEMENT"); } }
        internal static string ATTRIBUTECLASSES_HDR_NAME { get { return Get("ATTRIBUTECLASSES_HDR_NAME"); } }
        internal static string ATTRIBUTECLASSES_MULTILANGUAGEORDERFIELD_CONFIRMATION { get { return Get("ATTRIBUTECLASSES_MULTILANGUAGEORDERFIELD_CONFIRMATION"); } }
        internal static string ATTRIBUTECLASSES_MULTILANGUAGEORDERFIELD_WARNING { get { return Get("ATTRIBUTECLASSES_MULTILANGUAGEORDERFIELD_WARNING"); } }
        internal static string ATTRIBUTECLASSES_NAME { get { return Get("ATTRIBUTECLASSES_NAME"); } }
        internal static string ATTRIBUTECLASSES_PRODUCT { get { return Get("ATTRIBUTECLASSES_PRODUCT"); } }
        internal static string ATTRIBUTECLASSES_REMOVE_CONFIRMATION { get { return Get("ATTRIBUTECLASSES_REMOVE_CONFIRMATION"); } }
        internal static string ATTRIBUTECLASSES_SELECT { get { return Get("ATTRIBUTECLASSES_SELECT"); } }
        internal static string ATTRIBUTECLASSES_SKU { get { return Get("ATTRIBUTECLASSES_SKU"); } }
        internal static string ATTRIBUTECLASSES_SORT { get { return Get("ATTRIBUTECLASSES_SORT"); } }
        internal static string ATTRIBUTECLASSES_TOOLBAR_ALL_ATTRIBUTES { get { return Get("ATTRIBUTECLASSES_TOOLBAR_ALL_ATTRIBUTES"); } }
        internal static string ATTRIBUTECLASSES_TOOLBAR_NEW_ATTRIBUTE { get { return Get("ATTRIBUTECLASSES_TOOLBAR_NEW_ATTRIBUTE"); } }
        internal static string ATTRIBUTECLASSES_TOOLBAR_NEW_CLASS { get { return Get("ATTRIBUTECLASSES_TOOLBAR_NEW_CLASS"); } }
        internal static string ATTRIBUTECLASSES_TYPE { get { return Get("ATTRIBUTECLASSES_TYPE"); } }
        internal static string ATTRIBUTEEDIT_ADD_VALUE { get { return Get("ATTRIBUTEEDIT_ADD_VALUE"); } }
        internal static string ATTRIBUTEEDIT_ALL_VALUES { get { return Get("ATTRIBUTEEDIT_ALL_VALUES"); } }
        internal static string ATTRIBUTEEDIT_AUTO_CREATE_THUMBNAIL_IMAGE { get { return Get("ATTRIBUTEEDIT_AUTO_CREATE_THUMBNAIL_IMAGE"); } }
        internal static string ATTRIBUTEEDIT_AUTO_RESIZE_IMAGE { get { return Get("ATTRIBUTEEDIT_AUTO_RESIZE_IMAGE"); } }
        internal static string ATTRIBUTEEDIT_CLIENTOPTION { get { return Get("ATTRIBUTEEDIT_CLIENTOPTION"); } }
        internal static string ATTRIBUTEEDIT_DECIMAL_PROPERTIES { get { return Get("ATTRIBUTEEDIT_DECIMAL_PROPERTIES"); } }
        internal static string ATTRIBUTEEDIT_DELETE_ATTRIBUTE { get { return Get("ATTRIBUTEEDIT_DELETE_ATTRIBUTE"); } }
        internal static string ATTRIBUTEEDIT_DESCRIPTION { get { return Get("ATTRIBUTEEDIT_DESCRIPTION"); } }
        internal static string ATTRIBUTEEDIT_DICTIONARY { get { return Get("ATTRIBUTEEDIT_DICTIONARY"); } }
        internal static string ATTRIBUTEEDIT_DICTIONARY_VALUES { get { return Get("ATTRIBUTEEDIT_DICTIONARY_VALUES"); } }
        internal static string ATTRIBUTEEDIT_EDITABLE { get { return Get("ATTRIBUTEEDIT_EDITABLE"); } }
        internal static string ATTRIBUTEEDIT_ERROR_EMPTY_NAME { get { return Get("ATTRIBUTEEDIT_ERROR_EMPTY_NAME"); } }
        internal static string ATTRIBUTEEDIT_ERROR_FIELDNAMEDUPLICTAION { get { return Get("ATTRIBUTEEDIT_ERROR_FIELDNAMEDUPLICTAION"); } }
        internal static string ATTRIBUTEEDIT_ERROR_PRECISION_SCALE { get { return Get("ATTRIBUTEEDIT_ERROR_PRECISION_SCALE"); } }
        internal static string ATTRIBUTEEDIT_FIELDALLOWNULLS { get { return Get("ATTRIBUTEEDIT_FIELDALLOWNULLS"); } }
        internal static string ATTRIBUTEEDIT_FIELDALLOWSEARCH { get { return Get("ATTRIBUTEEDIT_FIELDALLOWSEARCH"); } }
        internal static string ATTRIBUTEEDIT_FIELDINDEXDEFAULT { get { return Get("ATTRIBUTEEDIT_FIELDINDEXDEFAULT"); } }
        internal static string ATTRIBUTEEDIT_FIELDINDEXSORTABLE { get { return Get("ATTRIBUTEEDIT_FIELDINDEXSORTABLE"); } }
        internal static string ATTRIBUTEEDIT_FIELDINDEXSTORED { get { return Get("ATTRIBUTEEDIT_FIELDINDEXSTORED"); } }
        internal static string ATTRIBUTEEDIT_FIELDINDEXTOKENIZED { get { return Get("ATTRIBUTEEDIT_FIELDINDEXTOKENIZED"); } }
        internal static string ATTRIBUTEEDIT_FIELDISENCRYPTED { get { return Get("ATTRIBUTEEDIT_FIELDISENCRYPTED"); } }
        internal static string ATTRIBUTEEDIT_FIELDSAVEHISTORY { get { return Get("ATTRIBUTEEDIT_FIELDSAVEHISTORY"); } }
        internal static string ATTRIBUTEEDIT_FRIENDLY_NAME { get { return Get("ATTRIBUTEEDIT_FRIENDLY_NAME"); } }
        internal static string ATTRIBUTEEDIT_IMAGE_PROPERTIES { get { return Get("ATTRIBUTEEDIT_IMAGE_PROPERTIES"); } }
        internal static string ATTRIBUTEEDIT_MULTILINE { get { return Get("ATTRIBUTEEDIT_MULTILINE"); } }
        internal static string ATTRIBUTEEDIT_MULTI_LANGUAGE { get { return Get("ATTRIBUTEEDIT_MULTI_LANGUAGE"); } }
        internal static string ATTRIBUTEEDIT_NAME { get { return Get("ATTRIBUTEEDIT_NAME"); } }
        internal static string ATTRIBUTEEDIT_NEW_SIZE { get { return Get("ATTRIBUTEEDIT_NEW_SIZE"); } }
        internal static string ATTRIBUTEEDIT_NEW_VALUE { get { return Get("ATTRIBUTEEDIT_NEW_VALUE"); } }
        internal static string ATTRIBUTEEDIT_PRECISION { get { return Get("ATTRIBUTEEDIT_PRECISION"); } }
        internal static string ATTRIBUTEEDIT_REMOVE { get { return Get("ATTRIBUTEEDIT_REMOVE"); } }
        internal static string ATTRIBUTEEDIT_REMOVE_CONFIRMATION { get { return Get("ATTRIBUTEEDIT_REMOVE_CONFIRMATION"); } }
        internal static string ATTRIBUTEEDIT_REMOVE_VALUE { get { return Get("ATTRIBUTEEDIT_REMOVE_VALUE"); } }
        internal static string ATTRIBUTEEDIT_SCALE { get { return Get("ATTRIBUTEEDIT_SCALE"); } }
        internal static string ATTRIBUTEEDIT_STRETCH_IMAGE { get { return Get("ATTRIBUTEEDIT_STRETCH_IMAGE"); } }
        internal static string ATTRIBUTEEDIT_STRETCH_THUMBNAIL { get { return Get("ATTRIBUTEEDIT_STRETCH_THUMBNAIL"); } }
        internal static string ATTRIBUTEEDIT_TOOLBAR_NEW_ATTRIBUTE { get { return Get("ATTRIBUTEEDIT_TOOLBAR_NEW_ATTRIBUTE"); } }
        internal static string ATTRIBUTEEDIT_TOOLBAR_VIEW_ATTRIBUTES { get { return Get("ATTRIBUTEEDIT_TOOLBAR_VIEW_ATTRIBUTES"); } }
        internal static string ATTRIBUTEEDIT_TOOLBAR_VIEW_CLASSES { get { return Get("ATTRIBUTEEDIT_TOOLBAR_VIEW_CLASSES"); } }
        internal static string ATTRIBUTEEDIT_TYPE { get { return Get("ATTRIBUTEEDIT_TYPE"); } }
        internal static string ATTRIBUTEEDIT_USE_IN_COMPARING { get { return Get("ATTRIBUTEEDIT_USE_IN_COMPARING"); } }
        internal static string ATTRIBUTEEDIT_WIDTH_HEIGHT { get { return Get("ATTRIBUTEEDIT_WIDTH_HEIGHT"); } }
        internal static string ATTRIBUTES_HDR_NAME { get { return Get("ATTRIBUTES_HDR_NAME"); } }
        internal static string ATTRIBUTES_TOOLBAR_NEW_ATTRIBUTE { get { return Get("ATTRIBUTES_TOOLBAR_NEW_ATTRIBUTE"); } }
        internal static string ATTRIBUTES_TOOLBAR_VIEW_CLASSES { get { return Get("ATTRIBUTES_TOOLBAR_VIEW_CLASSES"); } }
        internal static string ATTRIBUTES_VIEW { get { return Get("ATTRIBUTES_VIEW"); } }
        internal static string BATCHUPDATE_COLUMN_NAME { get { return Get("BATCHUPDATE_COLUMN_NAME"); } }
        internal static string BATCHUPDATE_FIELD { get { return Get("BATCHUPDATE_FIELD"); } }
        internal static string BATCHUPDATE_METACLASS { get { return Get("BATCHUPDATE_METACLASS"); } }
        internal static string BATCHUPDATE_METACLASS_ANY { get { return Get("BATCHUPDATE_METACLASS_ANY"); } }
        internal static string BATCHUPDATE_OBJECT { get { return Get("BATCHUPDATE_OBJECT"); } }
        internal static string BATCHUPDATE_PRODUCT { get { return Get("BATCHUPDATE_PRODUCT"); } }
        internal static string BATCHUPDATE_PRODUCTFIELD_CODE { get { return Get("BATCHUPDATE_PRODUCTFIELD_CODE"); } }
        internal static string BATCHUPDATE_PRODUCTFIELD_NAME { get { return Get("BATCHUPDATE_PRODUCTFIELD_NAME"); } }
        internal static string BATCHUPDATE_PRODUCTFIELD_PRODUCT_TEMPLATE { get { return Get("BATCHUPDATE_PRODUCTFIELD_PRODUCT_TEMPLATE"); } }
        internal static string BATCHUPDATE_PRODUCTFIELD_VISIBLE { get { return Get("BATCHUPDATE_PRODUCTFIELD_VISIBLE"); } }
        internal static string BATCHUPDATE_SKU { get { return Get("BATCHUPDATE_SKU"); } }
        internal static string BATCHUPDATE_SKUFIELD_CAN_BE_SHIPPED { get { return Get("BATCHUPDATE_SKUFIELD_CAN_BE_SHIPPED"); } }
    }
}
