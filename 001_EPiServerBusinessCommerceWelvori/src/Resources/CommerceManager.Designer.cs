namespace Resources {
    internal partial class CommerceManager {
        
        internal static string WAREHOUSEEDIT_DISABLED {
            get {
                return ResourceManager.GetString("WAREHOUSEEDIT_DISABLED", resourceCulture);
            }
        }
        
        internal static string WAREHOUSEEDIT_EMAIL {
            get {
                return ResourceManager.GetString("WAREHOUSEEDIT_EMAIL", resourceCulture);
            }
        }
        
        internal static string WAREHOUSEEDIT_ERROR_EMPTY_EMAIL {
            get {
                return ResourceManager.GetString("WAREHOUSEEDIT_ERROR_EMPTY_EMAIL", resourceCulture);
            }
        }
        
        internal static string WAREHOUSEEDIT_ERROR_EMPTY_NAME {
            get {
                return ResourceManager.GetString("WAREHOUSEEDIT_ERROR_EMPTY_NAME", resourceCulture);
            }
        }
        
        internal static string WAREHOUSEEDIT_ERROR_INVALID_EMAIL {
            get {
                return ResourceManager.GetString("WAREHOUSEEDIT_ERROR_INVALID_EMAIL", resourceCulture);
            }
        }
        
        internal static string WAREHOUSEEDIT_LAST_UPDATED {
            get {
                return ResourceManager.GetString("WAREHOUSEEDIT_LAST_UPDATED", resourceCulture);
            }
        }
        
        internal static string WAREHOUSEEDIT_NAME {
            get {
                return ResourceManager.GetString("WAREHOUSEEDIT_NAME", resourceCulture);
            }
        }
        
        internal static string WAREHOUSEEDIT_RETURN_TO_LIST {
            get {
                return ResourceManager.GetString("WAREHOUSEEDIT_RETURN_TO_LIST", resourceCulture);
            }
        }
        
        internal static string WAREHOUSES_CREATED {
            get {
                return ResourceManager.GetString("WAREHOUSES_CREATED", resourceCulture);
            }
        }
        
        internal static string WAREHOUSES_EMAIL {
            get {
                return ResourceManager.GetString("WAREHOUSES_EMAIL", resourceCulture);
            }
        }
        
        internal static string WAREHOUSES_IS_ACTIVE {
            get {
                return ResourceManager.GetString("WAREHOUSES_IS_ACTIVE", resourceCulture);
            }
        }
        
        internal static string WAREHOUSES_NAME {
            get {
                return ResourceManager.GetString("WAREHOUSES_NAME", resourceCulture);
            }
        }
        
        internal static string WAREHOUSES_NEW_WAREHOUSE {
            get {
                return ResourceManager.GetString("WAREHOUSES_NEW_WAREHOUSE", resourceCulture);
            }
        }
        
        internal static string WIZARD_BACK {
            get {
                return ResourceManager.GetString("WIZARD_BACK", resourceCulture);
            }
        }
        
        internal static string WIZARD_CANCEL {
            get {
                return ResourceManager.GetString("WIZARD_CANCEL", resourceCulture);
            }
        }
        
        internal static string WIZARD_CLOSE {
            get {
                return ResourceManager.GetString("WIZARD_CLOSE", resourceCulture);
            }
        }
        
        internal static string WIZARD_FINISH {
            get {
                return ResourceManager.GetString("WIZARD_FINISH", resourceCulture);
            }
        }
        
        internal static string WIZARD_IMPORT_STEP1 {
            get {
                return ResourceManager.GetString("WIZARD_IMPORT_STEP1", resourceCulture);
            }
        }
        
        internal static string WIZARD_IMPORT_STEP2 {
            get {
                return ResourceManager.GetString("WIZARD_IMPORT_STEP2", resourceCulture);
            }
        }
        
        internal static string WIZARD_IMPORT_STEP3 {
            get {
                return ResourceManager.GetString("WIZARD_IMPORT_STEP3", resourceCulture);
            }
        }
        
        internal static string WIZARD_NEXT {
            get {
                return ResourceManager.GetString("WIZARD_NEXT", resourceCulture);
            }
        }
        
        internal static string WIZARD_OF {
            get {
                return ResourceManager.GetString("WIZARD_OF", resourceCulture);
            }
        }
        
        internal static string WIZARD_STEP {
            get {
                return ResourceManager.GetString("WIZARD_STEP", resourceCulture);
            }
        }
        
        internal static string WIZARD_WINDOWTITLE {
            get {
                return ResourceManager.GetString("WIZARD_WINDOWTITLE", resourceCulture);
            }
        }
    }
}
