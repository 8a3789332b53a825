namespace Resources {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Web.Application.StronglyTypedResourceProxyBuilder", "15.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class CatalogStrings {

        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal CatalogStrings() {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if ((resourceMan == null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Resources.CatalogStrings", global::System.Reflection.Assembly.Load("App_GlobalResources"));
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        internal static string Address_Required {
            get {
                return ResourceManager.GetString("Address_Required", resourceCulture);
            }
        }

        internal static string Add_Association {
            get {
                return ResourceManager.GetString("Add_Association", resourceCulture);
            }
        }

        internal static string Catalog_About_To_Export {
            get {
                return ResourceManager.GetString("Catalog_About_To_Export", resourceCulture);
            }
        }

        internal static string Catalog_Additional_Filters {
            get {
                return ResourceManager.GetString("Catalog_Additional_Filters", resourceCulture);
            }
        }

        internal static string Catalog_Add_New_File {
            get {
                return ResourceManager.GetString("Catalog_Add_New_File", resourceCulture);
            }
        }

        internal static string Catalog_All_Types {
            get {
                return ResourceManager.GetString("Catalog_All_Types", resourceCulture);
            }
        }

        internal static string Catalog_Apply_Filter {
            get {
                return ResourceManager.GetString("Catalog_Apply_Filter", resourceCulture);
            }
        }

        internal static string Catalog_Associations {
            get {
                return ResourceManager.GetString("Catalog_Associations", resourceCulture);
            }
        }

        internal static string Catalog_Association_Id {
            get {
                return ResourceManager.GetString("Catalog_Association_Id", resourceCulture);
            }
        }

        internal static string Catalog_Base_Length {
            get {
                return ResourceManager.GetString("Catalog_Base_Length", resourceCulture);
            }
        }

        internal static string Catalog_Base_Weight {
            get {
                return ResourceManager.GetString("Catalog_Base_Weight", resourceCulture);
            }
        }

        internal static string Catalog_Batch_Update {
            get {
                return ResourceManager.GetString("Catalog_Batch_Update", resourceCulture);
            }
        }

        internal static string Catalog_Bundle {
            get {
                return ResourceManager.GetString("Catalog_Bundle", resourceCulture);
            }
        }

        internal static string Catalog_Catalog_Batch_Update {
            get {
                return ResourceManager.GetString("Catalog_Catalog_Batch_Update", resourceCulture);
            }
        }

        internal static string Catalog_Catalog_Category {
            get {
                return ResourceManager.GetString("Catalog_Catalog_Category", resourceCulture);
            }
        }

        internal static string Catalog_Catalog_Edit {
            get {
                return ResourceManager.GetString("Catalog_Catalog_Edit", resourceCulture);
            }
        }

        internal static string Catalog_Catalog_Entry_Changes_Has_Been_Discarded {
            get {
                return ResourceManager.GetString("Catalog_Catalog_Entry_Changes_Has_Been_Discarded", resourceCulture);
            }
        }

        internal static string Catalog_Catalog_Entry_Search {
            get {
                return ResourceManager.GetString("Catalog_Catalog_Entry_Search", resourceCulture);
            }
        }

        internal static string Catalog_Catalog_Entry_Updated_Successfully {
            get {
                return ResourceManager.GetString("Catalog_Catalog_Entry_Updated_Successfully", resourceCulture);
            }
        }

        internal static string Catalog_Catalog_List {
            get {
                return ResourceManager.GetString("Catalog_Catalog_List", resourceCulture);
            }
        }

        internal static string Catalog_Catalog_Name {
            get {
                return ResourceManager.GetString("Catalog_Catalog_Name", resourceCulture);
            }
        }

        internal static string Catalog_Catalog_Name_Required {
            get {
                return ResourceManager.GetString("Catalog_Catalog_Name_Required", resourceCulture);
            }
        }

        internal static string Catalog_Catalog_Name_TooLong {
            get {
                return ResourceManager.GetString("Catalog_Catalog_Name_TooLong", resourceCulture);
            }
        }

        internal static string Catalog_Catalog_Node_Changes_Has_Been_Discarded {
            get {
                return ResourceManager.GetString("Catalog_Catalog_Node_Changes_Has_Been_Discarded", resourceCulture);
            }
        }

        internal static string Catalog_Choose_Catalog {
            get {
                return ResourceManager.GetString("Catalog_Choose_Catalog", resourceCulture);
            }
        }

        internal static string Catalog_Choose_Mapping_File {
            get {
                return ResourceManager.GetString("Catalog_Choose_Mapping_File", resourceCulture);
            }
        }

        internal static string Catalog_Click_Button_To_Start {
            get {
                return ResourceManager.GetString("Catalog_Click_Button_To_Start", resourceCulture);
            }
        }

        internal static string Catalog_CSV_Import {
            get {
                return ResourceManager.GetString("Catalog_CSV_Import", resourceCulture);
            }
        }

        internal static string Catalog_CSV_Import_Catalog {
            get {
                return ResourceManager.GetString("Catalog_CSV_Import_Catalog", resourceCulture);
            }
        }

        internal static string Catalog_Data_File {
            get {
                return ResourceManager.GetString("Catalog_Data_File", resourceCulture);
            }
        }

        internal static string Catalog_Data_File_CSV_Adjustment {
            get {
                return ResourceManager.GetString("Catalog_Data_File_CSV_Adjustment", resourceCulture);
            }
        }

        internal static string Catalog_Default_Currency {
            get {
                return ResourceManager.GetString("Catalog_Default_Currency", resourceCulture);
            }
        }

        internal static string Catalog_Default_Currency_Required {
            get {
                return ResourceManager.GetString("Catalog_Default_Currency_Required", resourceCulture);
            }
        }

        internal static string Catalog_Default_Language {
            get {
                return ResourceManager.GetString("Catalog_Default_Language", resourceCulture);
            }
        }

        internal static string Catalog_Default_Language_Required {
            get {
                return ResourceManager.GetString("Catalog_Default_Language_Required", resourceCulture);
            }
        }

        internal static string Catalog_Dynamic_Package {
            get {
                return ResourceManager.GetString("Catalog_Dynamic_Package", resourceCulture);
            }
        }

        internal static string Catalog_Edit_Command {
            get {
                return ResourceManager.GetString("Catalog_Edit_Command", resourceCulture);
            }
        }

        internal static string Catalog_Edit_Currency_Rate {
            get {
                return ResourceManager.GetString("Catalog_Edit_Currency_Rate", resourceCulture);
            }
        }

        internal static string Catalog_Edit_Details {
            get {
                return ResourceManager.GetString("Catalog_Edit_Details", resourceCulture);
            }
        }

        internal static string Catalog_Edit_Existing_Mapping_File {
            get {
                return ResourceManager.GetString("Catalog_Edit_Existing_Mapping_File", resourceCulture);
            }
        }

        internal static string Catalog_Enter_File_Name {
            get {
                return ResourceManager.GetString("Catalog_Enter_File_Name", resourceCulture);
            }
        }

        internal static string Catalog_Entry_Association_View {
            get {
                return ResourceManager.GetString("Catalog_Entry_Association_View", resourceCulture);
            }
        }

        internal static string Catalog_Entry_Sale_Price {
            get {
                return ResourceManager.GetString("Catalog_Entry_Sale_Price", resourceCulture);
            }
        }

        internal static string Catalog_Entry_Sale_Price_View {
            get {
                return ResourceManager.GetString("Catalog_Entry_Sale_Price_View", resourceCulture);
            }
        }

        internal static string Catalog_Entry_Search {
            get {
                return ResourceManager.GetString("Catalog_Entry_Search", resourceCulture);
            }
        }

        internal static string Catalog_Entry_Type {
            get {
                return ResourceManager.GetString("Catalog_Entry_Type", resourceCulture);
            }
        }

        internal static string Catalog_Exported_Files {
            get {
                return ResourceManager.GetString("Catalog_Exported_Files", resourceCulture);
            }
        }

        internal static string Catalog_Exporting_Catalog {
            get {
                return ResourceManager.GetString("Catalog_Exporting_Catalog", resourceCulture);
            }
        }

        internal static string Catalog_Export_Catalog {
            get {
                return ResourceManager.GetString("Catalog_Export_Catalog", resourceCulture);
            }
        }

        internal static string Catalog_Filter_By_Catalog {
            get {
                return ResourceManager.GetString("Catalog_Filter_By_Catalog", resourceCulture);
            }
        }

        internal static string Catalog_Filter_By_Language {
            get {
                return ResourceManager.GetString("Catalog_Filter_By_Language", resourceCulture);
            }
        }

        internal static string Catalog_Fix_The_Following_Problems {
            get {
                return ResourceManager.GetString("Catalog_Fix_The_Following_Problems", resourceCulture);
            }
        }

        internal static string Catalog_Found_Catalog_Entries {
            get {
                return ResourceManager.GetString("Catalog_Found_Catalog_Entries", resourceCulture);
            }
        }

        internal static string Catalog_Found_Entries {
            get {
                return ResourceManager.GetString("Catalog_Found_Entries", resourceCulture);
            }
        }

        internal static string Catalog_Import_Catalog {
            get {
                return ResourceManager.GetString("Catalog_Import_Catalog", resourceCulture);
            }
        }

        internal static string Catalog_Import_Files_Available {
            get {
                return ResourceManager.GetString("Catalog_Import_Files_Available", resourceCulture);
            }
        }

        internal static string Catalog_Import_Instructions {
            get {
                return ResourceManager.GetString("Catalog_Import_Instructions", resourceCulture);
            }
        }

        internal static string Catalog_Import_Warning {
            get {
                return ResourceManager.GetString("Catalog_Import_Warning", resourceCulture);
            }
        }

        internal static string Catalog_Invalid_SortOrder_Value {
            get {
                return ResourceManager.GetString("Catalog_Invalid_SortOrder_Value", resourceCulture);
            }
        }

        internal static string Catalog_In_Centimeters {
            get {
                return ResourceManager.GetString("Catalog_In_Centimeters", resourceCulture);
            }
        }

        internal static string Catalog_In_Inches {
            get {
                return ResourceManager.GetString("Catalog_In_Inches", resourceCulture);
            }
        }

        internal static string Catalog_In_Kilograms {
            get {
                return ResourceManager.GetString("Catalog_In_Kilograms", resourceCulture);
            }
        }

        internal static string Catalog_In_Pounds {
            get {
                return ResourceManager.GetString("Catalog_In_Pounds", resourceCulture);
            }
        }

        internal static string Catalog_Keyword {
            get {
                return ResourceManager.GetString("Catalog_Keyword", resourceCulture);
            }
        }

        internal static string Catalog_Language_Warning {
            get {
                return ResourceManager.GetString("Catalog_Language_Warning", resourceCulture);
            }
        }

        internal static string Catalog_List {
            get {
                return ResourceManager.GetString("Catalog_List", resourceCulture);
            }
        }

        internal static string Catalog_Load_Mapping_File {
            get {
                return ResourceManager.GetString("Catalog_Load_Mapping_File", resourceCulture);
            }
        }

        internal static string Catalog_Main_Adjustment {
            get {
                return ResourceManager.GetString("Catalog_Main_Adjustment", resourceCulture);
            }
        }

        internal static string Catalog_Management {
            get {
                return ResourceManager.GetString("Catalog_Management", resourceCulture);
            }
        }

        internal static string Catalog_Mapping_File {
            get {
                return ResourceManager.GetString("Catalog_Mapping_File", resourceCulture);
            }
        }

        internal static string Catalog_Mapping_Type {
            get {
                return ResourceManager.GetString("Catalog_Mapping_Type", resourceCulture);
            }
        }

        internal static string Catalog_MetaClass_Language {
            get {
                return ResourceManager.GetString("Catalog_MetaClass_Language", resourceCulture);
            }
        }

        internal static string Catalog_Move_Copy_To_Folder {
            get {
                return ResourceManager.GetString("Catalog_Move_Copy_To_Folder", resourceCulture);
            }
        }

        internal static string Catalog_Move_Link_To_Folder {
            get {
                return ResourceManager.GetString("Catalog_Move_Link_To_Folder", resourceCulture);
            }
        }

        internal static string Catalog_Name_Description {
            get {
                return ResourceManager.GetString("Catalog_Name_Description", resourceCulture);
            }
        }

        internal static string Catalog_Name_Required {
            get {
                return ResourceManager.GetString("Catalog_Name_Required", resourceCulture);
            }
        }

        internal static string Catalog_New_Bundle {
            get {
                return ResourceManager.GetString("Catalog_New_Bundle", resourceCulture);
            }
        }

        internal static string Catalog_New_Catalog {
            get {
                return ResourceManager.GetString("Catalog_New_Catalog", resourceCulture);
            }
        }

        internal static string Catalog_New_Category_Node {
            get {
                return ResourceManager.GetString("Catalog_New_Category_Node", resourceCulture);
            }
        }

        internal static string Catalog_New_Dynamic_Package {
            get {
                return ResourceManager.GetString("Catalog_New_Dynamic_Package", resourceCulture);
            }
        }

        internal static string Catalog_New_Package {
            get {
                return ResourceManager.GetString("Catalog_New_Package", resourceCulture);
            }
        }

        internal static string Catalog_New_Product {
            get {
                return ResourceManager.GetString("Catalog_New_Product", resourceCulture);
            }
        }

        internal static string Catalog_New_Variation_Sku {
            get {
                return ResourceManager.GetString("Catalog_New_Variation_Sku", resourceCulture);
            }
        }

        internal static string Catalog_Node_Edit {
            get {
                return ResourceManager.GetString("Catalog_Node_Edit", resourceCulture);
            }
        }

        internal static string Catalog_Node_List {
            get {
                return ResourceManager.GetString("Catalog_Node_List", resourceCulture);
            }
        }

        internal static string Catalog_Node_With_Code_Exists {
            get {
                return ResourceManager.GetString("Catalog_Node_With_Code_Exists", resourceCulture);
            }
        }

        internal static string Catalog_Other_Languages {
            get {
                return ResourceManager.GetString("Catalog_Other_Languages", resourceCulture);
            }
        }

        internal static string Catalog_Overwrite_File {
            get {
                return ResourceManager.GetString("Catalog_Overwrite_File", resourceCulture);
            }
        }

        internal static string Catalog_Package {
            get {
                return ResourceManager.GetString("Catalog_Package", resourceCulture);
            }
        }

        internal static string Catalog_Product {
            get {
                return ResourceManager.GetString("Catalog_Product", resourceCulture);
            }
        }

        internal static string Catalog_Product_Edit {
            get {
                return ResourceManager.GetString("Catalog_Product_Edit", resourceCulture);
            }
        }

        internal static string Catalog_Save_File {
            get {
                return ResourceManager.GetString("Catalog_Save_File", resourceCulture);
            }
        }

        internal static string Catalog_Save_Mapping_File {
            get {
                return ResourceManager.GetString("Catalog_Save_Mapping_File", resourceCulture);
            }
        }

        internal static string Catalog_Save_Selection {
            get {
                return ResourceManager.GetString("Catalog_Save_Selection", resourceCulture);
            }
        }

        internal static string Catalog_Search_By_Code_Id {
            get {
                return ResourceManager.GetString("Catalog_Search_By_Code_Id", resourceCulture);
            }
        }

        internal static string Catalog_Search_By_Keyword {
            get {
                return ResourceManager.GetString("Catalog_Search_By_Keyword", resourceCulture);
            }
        }

        internal static string Catalog_Selected_Catalog_Entries {
            get {
                return ResourceManager.GetString("Catalog_Selected_Catalog_Entries", resourceCulture);
            }
        }

        internal static string Catalog_Selected_Entries {
            get {
                return ResourceManager.GetString("Catalog_Selected_Entries", resourceCulture);
            }
        }

        internal static string Catalog_Select_Primary_Currency {
            get {
                return ResourceManager.GetString("Catalog_Select_Primary_Currency", resourceCulture);
            }
        }

        internal static string Catalog_Select_Primary_Language {
            get {
                return ResourceManager.GetString("Catalog_Select_Primary_Language", resourceCulture);
            }
        }

        internal static string Catalog_System {
            get {
                return ResourceManager.GetString("Catalog_System", resourceCulture);
            }
        }

        internal static string Catalog_Text_Qualifier {
            get {
                return ResourceManager.GetString("Catalog_Text_Qualifier", resourceCulture);
            }
        }

        internal static string Catalog_Uploaded_File {
            get {
                return ResourceManager.GetString("Catalog_Uploaded_File", resourceCulture);
            }
        }

        internal static string Catalog_Upload_File {
            get {
                return ResourceManager.GetString("Catalog_Upload_File", resourceCulture);
            }
        }

        internal static string Catalog_Upload_Info {
            get {
                return ResourceManager.GetString("Catalog_Upload_Info", resourceCulture);
            }
        }

        internal static string Catalog_Upload_Wait {
            get {
                return ResourceManager.GetString("Catalog_Upload_Wait", resourceCulture);
            }
        }

        internal static string Catalog_Variations_SKUs {
            get {
                return ResourceManager.GetString("Catalog_Variations_SKUs", resourceCulture);
            }
        }

        internal static string Catalog_Variation_Sku {
            get {
                return ResourceManager.GetString("Catalog_Variation_Sku", resourceCulture);
            }
        }

        internal static string Catalog_With_Name_AlreadyExists {
            get {
                return ResourceManager.GetString("Catalog_With_Name_AlreadyExists", resourceCulture);
            }
        }

        internal static string Currencies {
            get {
                return ResourceManager.GetString("Currencies", resourceCulture);
            }
        }

        internal static string Currency_Add_Rate {
            get {
                return ResourceManager.GetString("Currency_Add_Rate", resourceCulture);
            }
        }

        internal static string Currency_Average_Rate {
            get {
                return ResourceManager.GetString("Currency_Average_Rate", resourceCulture);
            }
        }

        internal static string Currency_Code_Only_Allow_Characters {
            get {
                return ResourceManager.GetString("Currency_Code_Only_Allow_Characters", resourceCulture);
            }
        }

        internal static string Currency_CurrencyRateId {
            get {
                return ResourceManager.GetString("Currency_CurrencyRateId", resourceCulture);
            }
        }

        internal static string Currency_Edit {
            get {
                return ResourceManager.GetString("Currency_Edit", resourceCulture);
            }
        }

        internal static string Currency_End_Of_Day_Rate {
            get {
                return ResourceManager.GetString("Currency_End_Of_Day_Rate", resourceCulture);
            }
        }

        internal static string Currency_From {
            get {
                return ResourceManager.GetString("Currency_From", resourceCulture);
            }
        }

        internal static string Currency_Name {
            get {
                return ResourceManager.GetString("Currency_Name", resourceCulture);
            }
        }

        internal static string Currency_Name_Required {
            get {
                return ResourceManager.GetString("Currency_Name_Required", resourceCulture);
            }
        }

        internal static string Currency_New_Currency {
            get {
                return ResourceManager.GetString("Currency_New_Currency", resourceCulture);
            }
        }

        internal static string Currency_Rates {
            get {
                return ResourceManager.GetString("Currency_Rates", resourceCulture);
            }
        }

        internal static string Currency_Rate_Date {
            get {
                return ResourceManager.GetString("Currency_Rate_Date", resourceCulture);
            }
        }

        internal static string Currency_To {
            get {
                return ResourceManager.GetString("Currency_To", resourceCulture);
            }
        }

        internal static string Currency_ToCurrencyId {
            get {
                return ResourceManager.GetString("Currency_ToCurrencyId", resourceCulture);
            }
        }

        internal static string Currency_With_Code_Exists {
            get {
                return ResourceManager.GetString("Currency_With_Code_Exists", resourceCulture);
            }
        }

        internal static string Delete_Versions_Warning {
            get {
                return ResourceManager.GetString("Delete_Versions_Warning", resourceCulture);
            }
        }

        internal static string Edit_Sale_Price_Information {
            get {
                return ResourceManager.GetString("Edit_Sale_Price_Information", resourceCulture);
            }
        }

        internal static string Entry_Add_Item {
            get {
                return ResourceManager.GetString("Entry_Add_Item", resourceCulture);
            }
        }

        internal static string Entry_Association_Name_Required {
            get {
                return ResourceManager.GetString("Entry_Association_Name_Required", resourceCulture);
            }
        }

        internal static string Entry_Association_Sort_Order_Required {
            get {
                return ResourceManager.GetString("Entry_Association_Sort_Order_Required", resourceCulture);
            }
        }

        internal static string Entry_AvailableFrom_Too_Late {
            get {
                return ResourceManager.GetString("Entry_AvailableFrom_Too_Late", resourceCulture);
            }
        }

        internal static string Entry_Backorder_Available {
            get {
                return ResourceManager.GetString("Entry_Backorder_Available", resourceCulture);
            }
        }

        internal static string Entry_Backorder_Qty {
            get {
                return ResourceManager.GetString("Entry_Backorder_Qty", resourceCulture);
            }
        }

        internal static string Entry_Backorder_Qty_Required {
            get {
                return ResourceManager.GetString("Entry_Backorder_Qty_Required", resourceCulture);
            }
        }

        internal static string Entry_Bundle_Items {
            get {
                return ResourceManager.GetString("Entry_Bundle_Items", resourceCulture);
            }
        }

        internal static string Entry_Cancel_Changes {
            get {
                return ResourceManager.GetString("Entry_Cancel_Changes", resourceCulture);
            }
        }

        internal static string Entry_Code_Exists {
            get {
                return ResourceManager.GetString("Entry_Code_Exists", resourceCulture);
            }
        }

        internal static string Entry_Display_Price {
            get {
                return ResourceManager.GetString("Entry_Display_Price", resourceCulture);
            }
        }

        internal static string Entry_Dynamic_Package_Edit {
            get {
                return ResourceManager.GetString("Entry_Dynamic_Package_Edit", resourceCulture);
            }
        }

        internal static string Entry_Dynamic_Package_Items {
            get {
                return ResourceManager.GetString("Entry_Dynamic_Package_Items", resourceCulture);
            }
        }

        internal static string Entry_Enter_Association_Description {
            get {
                return ResourceManager.GetString("Entry_Enter_Association_Description", resourceCulture);
            }
        }

        internal static string Entry_Enter_Association_Name {
            get {
                return ResourceManager.GetString("Entry_Enter_Association_Name", resourceCulture);
            }
        }

        internal static string Entry_Enter_Association_Sort_Order {
            get {
                return ResourceManager.GetString("Entry_Enter_Association_Sort_Order", resourceCulture);
            }
        }

        internal static string Entry_Enter_Valid_Display_Price {
            get {
                return ResourceManager.GetString("Entry_Enter_Valid_Display_Price", resourceCulture);
            }
        }

        internal static string Entry_Enter_Valid_Quantity {
            get {
                return ResourceManager.GetString("Entry_Enter_Valid_Quantity", resourceCulture);
            }
        }

        internal static string Entry_ExpiresOn_Too_Early {
            get {
                return ResourceManager.GetString("Entry_ExpiresOn_Too_Early", resourceCulture);
            }
        }

        internal static string Entry_Find_Item {
            get {
                return ResourceManager.GetString("Entry_Find_Item", resourceCulture);
            }
        }

        internal static string Entry_Height_Required {
            get {
                return ResourceManager.GetString("Entry_Height_Required", resourceCulture);
            }
        }

        internal static string Entry_Id {
            get {
                return ResourceManager.GetString("Entry_Id", resourceCulture);
            }
        }

        internal static string Entry_Inventory_ReservedQty_Invalid {
            get {
                return ResourceManager.GetString("Entry_Inventory_ReservedQty_Invalid", resourceCulture);
            }
        }

        internal static string Entry_Inventory_Status {
            get {
                return ResourceManager.GetString("Entry_Inventory_Status", resourceCulture);
            }
        }

        internal static string Entry_In_Stock {
            get {
                return ResourceManager.GetString("Entry_In_Stock", resourceCulture);
            }
        }

        internal static string Entry_In_Stock_Quantity_Required {
            get {
                return ResourceManager.GetString("Entry_In_Stock_Quantity_Required", resourceCulture);
            }
        }

        internal static string Entry_Item_Code {
            get {
                return ResourceManager.GetString("Entry_Item_Code", resourceCulture);
            }
        }

        internal static string Entry_Length_Required {
            get {
                return ResourceManager.GetString("Entry_Length_Required", resourceCulture);
            }
        }

        internal static string Entry_Market {
            get {
                return ResourceManager.GetString("Entry_Market", resourceCulture);
            }
        }

        internal static string Entry_Market_Available {
            get {
                return ResourceManager.GetString("Entry_Market_Available", resourceCulture);
            }
        }

        internal static string Entry_Market_Unavailable {
            get {
                return ResourceManager.GetString("Entry_Market_Unavailable", resourceCulture);
            }
        }

        internal static string Entry_Max_Quantity {
            get {
                return ResourceManager.GetString("Entry_Max_Quantity", resourceCulture);
            }
        }

        internal static string Entry_Max_Quantity_Required {
            get {
                return ResourceManager.GetString("Entry_Max_Quantity_Required", resourceCulture);
            }
        }

        internal static string Entry_Merchant {
            get {
                return ResourceManager.GetString("Entry_Merchant", resourceCulture);
            }
        }

        internal static string Entry_Min_Quantity {
            get {
                return ResourceManager.GetString("Entry_Min_Quantity", resourceCulture);
            }
        }

        internal static string Entry_Min_Quantity_Greather_That_Max {
            get {
                return ResourceManager.GetString("Entry_Min_Quantity_Greather_That_Max", resourceCulture);
            }
        }

        internal static string Entry_Min_Quantity_Required {
            get {
                return ResourceManager.GetString("Entry_Min_Quantity_Required", resourceCulture);
            }
        }

        internal static string Entry_Modify_Association {
            get {
                return ResourceManager.GetString("Entry_Modify_Association", resourceCulture);
            }
        }

        internal static string Entry_Modify_Existing_Association {
            get {
                return ResourceManager.GetString("Entry_Modify_Existing_Association", resourceCulture);
            }
        }

        internal static string Entry_Name {
            get {
                return ResourceManager.GetString("Entry_Name", resourceCulture);
            }
        }

        internal static string Entry_Package_Items {
            get {
                return ResourceManager.GetString("Entry_Package_Items", resourceCulture);
            }
        }

        internal static string Entry_Pick_Item {
            get {
                return ResourceManager.GetString("Entry_Pick_Item", resourceCulture);
            }
        }

        internal static string Entry_Preorder_Available {
            get {
                return ResourceManager.GetString("Entry_Preorder_Available", resourceCulture);
            }
        }

        internal static string Entry_Preorder_Qty {
            get {
                return ResourceManager.GetString("Entry_Preorder_Qty", resourceCulture);
            }
        }

        internal static string Entry_Preorder_Qty_Required {
            get {
                return ResourceManager.GetString("Entry_Preorder_Qty_Required", resourceCulture);
            }
        }

        internal static string Entry_Price_Required {
            get {
                return ResourceManager.GetString("Entry_Price_Required", resourceCulture);
            }
        }

        internal static string Entry_Pricing {
            get {
                return ResourceManager.GetString("Entry_Pricing", resourceCulture);
            }
        }

        internal static string Entry_Pricing_Inventory {
            get {
                return ResourceManager.GetString("Entry_Pricing_Inventory", resourceCulture);
            }
        }

        internal static string Entry_Product_Bundle_Edit {
            get {
                return ResourceManager.GetString("Entry_Product_Bundle_Edit", resourceCulture);
            }
        }

        internal static string Entry_Product_Package_Edit {
            get {
                return ResourceManager.GetString("Entry_Product_Package_Edit", resourceCulture);
            }
        }

        internal static string Entry_Quantity {
            get {
                return ResourceManager.GetString("Entry_Quantity", resourceCulture);
            }
        }

        internal static string Entry_Reorder_Min_Qty {
            get {
                return ResourceManager.GetString("Entry_Reorder_Min_Qty", resourceCulture);
            }
        }

        internal static string Entry_Reorder_Min_Qty_Required {
            get {
                return ResourceManager.GetString("Entry_Reorder_Min_Qty_Required", resourceCulture);
            }
        }

        internal static string Entry_Reserved_Quantity_Required {
            get {
                return ResourceManager.GetString("Entry_Reserved_Quantity_Required", resourceCulture);
            }
        }

        internal static string Entry_Sale_Price_Id {
            get {
                return ResourceManager.GetString("Entry_Sale_Price_Id", resourceCulture);
            }
        }

        internal static string Entry_Sale_Type {
            get {
                return ResourceManager.GetString("Entry_Sale_Type", resourceCulture);
            }
        }

        internal static string Entry_Save_Changes {
            get {
                return ResourceManager.GetString("Entry_Save_Changes", resourceCulture);
            }
        }

        internal static string Entry_Select_Merchant {
            get {
                return ResourceManager.GetString("Entry_Select_Merchant", resourceCulture);
            }
        }

        internal static string Entry_Select_Package {
            get {
                return ResourceManager.GetString("Entry_Select_Package", resourceCulture);
            }
        }

        internal static string Entry_Select_Tax_Category {
            get {
                return ResourceManager.GetString("Entry_Select_Tax_Category", resourceCulture);
            }
        }

        internal static string Entry_Select_Warehouse {
            get {
                return ResourceManager.GetString("Entry_Select_Warehouse", resourceCulture);
            }
        }

        internal static string Entry_Sort_Order {
            get {
                return ResourceManager.GetString("Entry_Sort_Order", resourceCulture);
            }
        }

        internal static string Entry_Tax_Category {
            get {
                return ResourceManager.GetString("Entry_Tax_Category", resourceCulture);
            }
        }

        internal static string Entry_Track_Inventory {
            get {
                return ResourceManager.GetString("Entry_Track_Inventory", resourceCulture);
            }
        }

        internal static string Entry_Variation_SKU_Edit {
            get {
                return ResourceManager.GetString("Entry_Variation_SKU_Edit", resourceCulture);
            }
        }

        internal static string Entry_Weight_Required {
            get {
                return ResourceManager.GetString("Entry_Weight_Required", resourceCulture);
            }
        }

        internal static string Entry_Width_Required {
            get {
                return ResourceManager.GetString("Entry_Width_Required", resourceCulture);
            }
        }

        internal static string Entry_Wrong_Value_Enter_Valid_Integer {
            get {
                return ResourceManager.GetString("Entry_Wrong_Value_Enter_Valid_Integer", resourceCulture);
            }
        }

        internal static string Filename_Exist {
            get {
                return ResourceManager.GetString("Filename_Exist", resourceCulture);
            }
        }

        internal static string Invalid_Url_Characters {
            get {
                return ResourceManager.GetString("Invalid_Url_Characters", resourceCulture);
            }
        }

        internal static string Item_Group_Name {
            get {
                return ResourceManager.GetString("Item_Group_Name", resourceCulture);
            }
        }

        internal static string List_Inactive_Markets {
            get {
                return ResourceManager.GetString("List_Inactive_Markets", resourceCulture);
            }
        }

        internal static string MetaClass_Export_MetaData {
            get {
                return ResourceManager.GetString("MetaClass_Export_MetaData", resourceCulture);
            }
        }

        internal static string MetaClass_Import_MetaData {
            get {
                return ResourceManager.GetString("MetaClass_Import_MetaData", resourceCulture);
            }
        }

        internal static string MetaClass_New_Meta_Class {
            get {
                return ResourceManager.GetString("MetaClass_New_Meta_Class", resourceCulture);
            }
        }

        internal static string MetaField_New_Meta_Field {
            get {
                return ResourceManager.GetString("MetaField_New_Meta_Field", resourceCulture);
            }
        }

        internal static string Meta_Class {
            get {
                return ResourceManager.GetString("Meta_Class", resourceCulture);
            }
        }

        internal static string Meta_Classes {
            get {
                return ResourceManager.GetString("Meta_Classes", resourceCulture);
            }
        }

        internal static string Meta_Class_Edit {
            get {
                return ResourceManager.GetString("Meta_Class_Edit", resourceCulture);
            }
        }

        internal static string Meta_Data {
            get {
                return ResourceManager.GetString("Meta_Data", resourceCulture);
            }
        }

        internal static string Meta_Fields {
            get {
                return ResourceManager.GetString("Meta_Fields", resourceCulture);
            }
        }

        internal static string New_Sale_Price_Information {
            get {
                return ResourceManager.GetString("New_Sale_Price_Information", resourceCulture);
            }
        }

        internal static string Node_Name_Description {
            get {
                return ResourceManager.GetString("Node_Name_Description", resourceCulture);
            }
        }

        internal static string Product_Associations {
            get {
                return ResourceManager.GetString("Product_Associations", resourceCulture);
            }
        }

        internal static string Sale_Type {
            get {
                return ResourceManager.GetString("Sale_Type", resourceCulture);
            }
        }

        internal static string Sale_Unit_Price {
            get {
                return ResourceManager.GetString("Sale_Unit_Price", resourceCulture);
            }
        }

        internal static string SecurityScope {
            get {
                return ResourceManager.GetString("SecurityScope", resourceCulture);
            }
        }

        internal static string Select_Catalog_Entries {
            get {
                return ResourceManager.GetString("Select_Catalog_Entries", resourceCulture);
            }
        }

        internal static string Select_Display_Template {
            get {
                return ResourceManager.GetString("Select_Display_Template", resourceCulture);
            }
        }

        internal static string Tax_Categories {
            get {
                return ResourceManager.GetString("Tax_Categories", resourceCulture);
            }
        }

        internal static string Tax_Categories_List {
            get {
                return ResourceManager.GetString("Tax_Categories_List", resourceCulture);
            }
        }

        internal static string Tax_Category_Edit {
            get {
                return ResourceManager.GetString("Tax_Category_Edit", resourceCulture);
            }
        }

        internal static string Tax_Category_Name {
            get {
                return ResourceManager.GetString("Tax_Category_Name", resourceCulture);
            }
        }

        internal static string Tax_Category_With_Name_Exists {
            get {
                return ResourceManager.GetString("Tax_Category_With_Name_Exists", resourceCulture);
            }
        }

        internal static string Upload_CSV_Files {
            get {
                return ResourceManager.GetString("Upload_CSV_Files", resourceCulture);
            }
        }

        internal static string Upload_File_Error {
            get {
                return ResourceManager.GetString("Upload_File_Error", resourceCulture);
            }
        }

        internal static string Upload_XML_Files {
            get {
                return ResourceManager.GetString("Upload_XML_Files", resourceCulture);
            }
        }

        internal static string Upload_Zip_Files {
            get {
                return ResourceManager.GetString("Upload_Zip_Files", resourceCulture);
            }
        }

        internal static string Warehouse_Code_AlreadyExists {
            get {
                return ResourceManager.GetString("Warehouse_Code_AlreadyExists", resourceCulture);
            }
        }

        internal static string Warehouse_Code_Invalid {
            get {
                return ResourceManager.GetString("Warehouse_Code_Invalid", resourceCulture);
            }
        }

        internal static string Warehouse_Delete_Error_ExistsProcessingShipment {
            get {
                return ResourceManager.GetString("Warehouse_Delete_Error_ExistsProcessingShipment", resourceCulture);
            }
        }

        internal static string Warehouse_Edit {
            get {
                return ResourceManager.GetString("Warehouse_Edit", resourceCulture);
            }
        }

        internal static string Warehouse_Inventory {
            get {
                return ResourceManager.GetString("Warehouse_Inventory", resourceCulture);
            }
        }

        internal static string Warehouse_IsDeliveryLocation {
            get {
                return ResourceManager.GetString("Warehouse_IsDeliveryLocation", resourceCulture);
            }
        }

        internal static string Warehouse_IsDeliveryLocation_Description {
            get {
                return ResourceManager.GetString("Warehouse_IsDeliveryLocation_Description", resourceCulture);
            }
        }

        internal static string Warehouse_IsFulfillmentCenter {
            get {
                return ResourceManager.GetString("Warehouse_IsFulfillmentCenter", resourceCulture);
            }
        }

        internal static string Warehouse_IsFulfillmentCenter_Description {
            get {
                return ResourceManager.GetString("Warehouse_IsFulfillmentCenter_Description", resourceCulture);
            }
        }

        internal static string Warehouse_IsPickupLocation {
            get {
                return ResourceManager.GetString("Warehouse_IsPickupLocation", resourceCulture);
            }
        }

        internal static string Warehouse_IsPickupLocation_Description {
            get {
                return ResourceManager.GetString("Warehouse_IsPickupLocation_Description", resourceCulture);
            }
        }

        internal static string Warehouse_List {
            get {
                return ResourceManager.GetString("Warehouse_List", resourceCulture);
            }
        }

        internal static string Warehouse_Name_AlreadyExists {
            get {
                return ResourceManager.GetString("Warehouse_Name_AlreadyExists", resourceCulture);
            }
        }

        internal static string Warehouse_Name_Invalid {
            get {
                return ResourceManager.GetString("Warehouse_Name_Invalid", resourceCulture);
            }
        }
    }
}
