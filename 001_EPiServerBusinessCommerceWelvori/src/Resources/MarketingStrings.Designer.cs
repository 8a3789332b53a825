namespace Resources {
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Web.Application.StronglyTypedResourceProxyBuilder"
        , "10.0.0.0")]
    internal class MarketingStrings {

        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal MarketingStrings() {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Resources.MarketingStrings",
                            global::System.Reflection.Assembly.Load("App_GlobalResources"));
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

        internal static string Campaign_Edit {
            get {
                return ResourceManager.GetString("Campaign_Edit", resourceCulture);
            }
        }

        internal static string Campaign_List {
            get {
                return ResourceManager.GetString("Campaign_List", resourceCulture);
            }
        }

        internal static string Campaign_Name {
            get {
                return ResourceManager.GetString("Campaign_Name", resourceCulture);
            }
        }

        internal static string Campaign_Name_Enter {
            get {
                return ResourceManager.GetString("Campaign_Name_Enter", resourceCulture);
            }
        }

        internal static string Campaign_Name_Required {
            get {
                return ResourceManager.GetString("Campaign_Name_Required", resourceCulture);
            }
        }

        internal static string Campaign_Required {
            get {
                return ResourceManager.GetString("Campaign_Required", resourceCulture);
            }
        }

        internal static string Campaign_Target_Segments {
            get {
                return ResourceManager.GetString("Campaign_Target_Segments", resourceCulture);
            }
        }

        internal static string Campaign_With_Name_Exists {
            get {
                return ResourceManager.GetString("Campaign_With_Name_Exists", resourceCulture);
            }
        }

        internal static string Catalog_Entry {
            get {
                return ResourceManager.GetString("Catalog_Entry", resourceCulture);
            }
        }

        internal static string Condition_Dialog {
            get {
                return ResourceManager.GetString("Condition_Dialog", resourceCulture);
            }
        }

        internal static string Condition_List {
            get {
                return ResourceManager.GetString("Condition_List", resourceCulture);
            }
        }

        internal static string Customer_Segment_List {
            get {
                return ResourceManager.GetString("Customer_Segment_List", resourceCulture);
            }
        }

        internal static string Expression_Category_Select {
            get {
                return ResourceManager.GetString("Expression_Category_Select", resourceCulture);
            }
        }

        internal static string Expression_Description_Enter {
            get {
                return ResourceManager.GetString("Expression_Description_Enter", resourceCulture);
            }
        }

        internal static string Expression_Edit {
            get {
                return ResourceManager.GetString("Expression_Edit", resourceCulture);
            }
        }

        internal static string Expression_List {
            get {
                return ResourceManager.GetString("Expression_List", resourceCulture);
            }
        }

        internal static string Expression_Name {
            get {
                return ResourceManager.GetString("Expression_Name", resourceCulture);
            }
        }

        internal static string Expression_Name_Enter {
            get {
                return ResourceManager.GetString("Expression_Name_Enter", resourceCulture);
            }
        }

        internal static string Expression_Name_Required {
            get {
                return ResourceManager.GetString("Expression_Name_Required", resourceCulture);
            }
        }

        internal static string Expression_Xml {
            get {
                return ResourceManager.GetString("Expression_Xml", resourceCulture);
            }
        }

        internal static string Expression_Xml_Enter {
            get {
                return ResourceManager.GetString("Expression_Xml_Enter", resourceCulture);
            }
        }

        internal static string New_Condition {
            get {
                return ResourceManager.GetString("New_Condition", resourceCulture);
            }
        }

        internal static string Number_of_records_to_display {
            get {
                return ResourceManager.GetString("Number_of_records_to_display", resourceCulture);
            }
        }

        internal static string Order {
            get {
                return ResourceManager.GetString("Order", resourceCulture);
            }
        }

        internal static string Policy_Edit {
            get {
                return ResourceManager.GetString("Policy_Edit", resourceCulture);
            }
        }

        internal static string Policy_Expression {
            get {
                return ResourceManager.GetString("Policy_Expression", resourceCulture);
            }
        }

        internal static string Policy_Expression_Required {
            get {
                return ResourceManager.GetString("Policy_Expression_Required", resourceCulture);
            }
        }

        internal static string Policy_Expression_Select {
            get {
                return ResourceManager.GetString("Policy_Expression_Select", resourceCulture);
            }
        }

        internal static string Policy_Groups {
            get {
                return ResourceManager.GetString("Policy_Groups", resourceCulture);
            }
        }

        internal static string Policy_Group_Select {
            get {
                return ResourceManager.GetString("Policy_Group_Select", resourceCulture);
            }
        }

        internal static string Policy_Is_Local {
            get {
                return ResourceManager.GetString("Policy_Is_Local", resourceCulture);
            }
        }

        internal static string Policy_List {
            get {
                return ResourceManager.GetString("Policy_List", resourceCulture);
            }
        }

        internal static string Policy_Name {
            get {
                return ResourceManager.GetString("Policy_Name", resourceCulture);
            }
        }

        internal static string Policy_Name_Enter {
            get {
                return ResourceManager.GetString("Policy_Name_Enter", resourceCulture);
            }
        }

        internal static string Policy_Name_Required {
            get {
                return ResourceManager.GetString("Policy_Name_Required", resourceCulture);
            }
        }

        internal static string Policy_Status {
            get {
                return ResourceManager.GetString("Policy_Status", resourceCulture);
            }
        }

        internal static string Policy_Status_Enter {
            get {
                return ResourceManager.GetString("Policy_Status_Enter", resourceCulture);
            }
        }

        internal static string Policy_Status_Required {
            get {
                return ResourceManager.GetString("Policy_Status_Required", resourceCulture);
            }
        }

        internal static string Promotion_Add_Variation {
            get {
                return ResourceManager.GetString("Promotion_Add_Variation", resourceCulture);
            }
        }

        internal static string Promotion_Assign_Rewards {
            get {
                return ResourceManager.GetString("Promotion_Assign_Rewards", resourceCulture);
            }
        }

        internal static string Promotion_BuySKUFromCategoryXGetDiscountedShipping {
            get {
                return ResourceManager.GetString("Promotion_BuySKUFromCategoryXGetDiscountedShipping", resourceCulture);
            }
        }

        internal static string Promotion_BuySKUFromCategoryXGetDiscountedShipping_Description {
            get {
                return ResourceManager.GetString("Promotion_BuySKUFromCategoryXGetDiscountedShipping_Description", resourceCulture);
            }
        }

        internal static string Promotion_BuyXGetOffShipmentDiscount {
            get {
                return ResourceManager.GetString("Promotion_BuyXGetOffShipmentDiscount", resourceCulture);
            }
        }

        internal static string Promotion_BuyXGetOffShipmentDiscount_Description {
            get {
                return ResourceManager.GetString("Promotion_BuyXGetOffShipmentDiscount_Description", resourceCulture);
            }
        }

        internal static string Promotion_Buy_X_Get_Dollar_Off {
            get {
                return ResourceManager.GetString("Promotion_Buy_X_Get_Dollar_Off", resourceCulture);
            }
        }

        internal static string Promotion_Buy_X_Get_Dollar_Off_Description {
            get {
                return ResourceManager.GetString("Promotion_Buy_X_Get_Dollar_Off_Description", resourceCulture);
            }
        }

        internal static string Promotion_Buy_X_Get_N_At_Y_Discount {
            get {
                return ResourceManager.GetString("Promotion_Buy_X_Get_N_At_Y_Discount", resourceCulture);
            }
        }

        internal static string Promotion_Buy_X_Get_N_At_Y_Discount_Description {
            get {
                return ResourceManager.GetString("Promotion_Buy_X_Get_N_At_Y_Discount_Description", resourceCulture);
            }
        }

        internal static string Promotion_Buy_X_Get_Y_At_Discount {
            get {
                return ResourceManager.GetString("Promotion_Buy_X_Get_Y_At_Discount", resourceCulture);
            }
        }

        internal static string Promotion_Buy_X_Get_Y_At_Discount_Description {
            get {
                return ResourceManager.GetString("Promotion_Buy_X_Get_Y_At_Discount_Description", resourceCulture);
            }
        }

        internal static string Promotion_Combination_With_Other {
            get {
                return ResourceManager.GetString("Promotion_Combination_With_Other", resourceCulture);
            }
        }

        internal static string Promotion_Combine_With_Other {
            get {
                return ResourceManager.GetString("Promotion_Combine_With_Other", resourceCulture);
            }
        }

        internal static string Promotion_Custom_Condition {
            get {
                return ResourceManager.GetString("Promotion_Custom_Condition", resourceCulture);
            }
        }

        internal static string Promotion_Custom_Description {
            get {
                return ResourceManager.GetString("Promotion_Custom_Description", resourceCulture);
            }
        }

        internal static string Promotion_DateTime_Order {
            get {
                return ResourceManager.GetString("Promotion_DateTime_Order", resourceCulture);
            }
        }

        internal static string Promotion_Edit {
            get {
                return ResourceManager.GetString("Promotion_Edit", resourceCulture);
            }
        }

        internal static string Promotion_Edit_Variation {
            get {
                return ResourceManager.GetString("Promotion_Edit_Variation", resourceCulture);
            }
        }

        internal static string Promotion_Empty_CatalogEntiriesList {
            get {
                return ResourceManager.GetString("Promotion_Empty_CatalogEntiriesList", resourceCulture);
            }
        }

        internal static string Promotion_Enter_Name {
            get {
                return ResourceManager.GetString("Promotion_Enter_Name", resourceCulture);
            }
        }

        internal static string Promotion_Entry_Custom_Name {
            get {
                return ResourceManager.GetString("Promotion_Entry_Custom_Name", resourceCulture);
            }
        }

        internal static string Promotion_Entry_X_Variation {
            get {
                return ResourceManager.GetString("Promotion_Entry_X_Variation", resourceCulture);
            }
        }

        internal static string Promotion_Exclusive_Groups_All {
            get {
                return ResourceManager.GetString("Promotion_Exclusive_Groups_All", resourceCulture);
            }
        }

        internal static string Promotion_Exclusive_Groups_Selected {
            get {
                return ResourceManager.GetString("Promotion_Exclusive_Groups_Selected", resourceCulture);
            }
        }

        internal static string Promotion_FixedShippingChargeForOrderVolume {
            get {
                return ResourceManager.GetString("Promotion_FixedShippingChargeForOrderVolume", resourceCulture);
            }
        }

        internal static string Promotion_FixedShippingChargeForOrderVolume_Description {
            get {
                return ResourceManager.GetString("Promotion_FixedShippingChargeForOrderVolume_Description", resourceCulture);
            }
        }

        internal static string Promotion_Fixed_Amount_Off_Total_Of_All_Catalog_Entries {
            get {
                return ResourceManager.GetString("Promotion_Fixed_Amount_Off_Total_Of_All_Catalog_Entries", resourceCulture);
            }
        }

        internal static string Promotion_Group {
            get {
                return ResourceManager.GetString("Promotion_Group", resourceCulture);
            }
        }

        internal static string Promotion_Group_Entry {
            get {
                return ResourceManager.GetString("Promotion_Group_Entry", resourceCulture);
            }
        }

        internal static string Promotion_Group_Order {
            get {
                return ResourceManager.GetString("Promotion_Group_Order", resourceCulture);
            }
        }

        internal static string Promotion_Group_Shipping {
            get {
                return ResourceManager.GetString("Promotion_Group_Shipping", resourceCulture);
            }
        }

        internal static string Promotion_List {
            get {
                return ResourceManager.GetString("Promotion_List", resourceCulture);
            }
        }

        internal static string Promotion_Max_Quantity_Y {
            get {
                return ResourceManager.GetString("Promotion_Max_Quantity_Y", resourceCulture);
            }
        }

        internal static string Promotion_Max_Redemptions_Per_Customer {
            get {
                return ResourceManager.GetString("Promotion_Max_Redemptions_Per_Customer", resourceCulture);
            }
        }

        internal static string Promotion_Max_Redemptions_Per_Order {
            get {
                return ResourceManager.GetString("Promotion_Max_Redemptions_Per_Order", resourceCulture);
            }
        }

        internal static string Promotion_Max_Redemptions_Total {
            get {
                return ResourceManager.GetString("Promotion_Max_Redemptions_Total", resourceCulture);
            }
        }

        internal static string Promotion_Minimum_Order_Amount {
            get {
                return ResourceManager.GetString("Promotion_Minimum_Order_Amount", resourceCulture);
            }
        }

        internal static string Promotion_Minimum_Purchase {
            get {
                return ResourceManager.GetString("Promotion_Minimum_Purchase", resourceCulture);
            }
        }

        internal static string Promotion_More_CatalogEntriesListPattern {
            get {
                return ResourceManager.GetString("Promotion_More_CatalogEntriesListPattern", resourceCulture);
            }
        }

        internal static string Promotion_Name {
            get {
                return ResourceManager.GetString("Promotion_Name", resourceCulture);
            }
        }

        internal static string Promotion_Name_Invalid {
            get {
                return ResourceManager.GetString("Promotion_Name_Invalid", resourceCulture);
            }
        }

        internal static string Promotion_Name_Required {
            get {
                return ResourceManager.GetString("Promotion_Name_Required", resourceCulture);
            }
        }

        internal static string Promotion_Order_Sub_Total_Description {
            get {
                return ResourceManager.GetString("Promotion_Order_Sub_Total_Description", resourceCulture);
            }
        }

        internal static string Promotion_Order_Sub_Total_Volume_Discount {
            get {
                return ResourceManager.GetString("Promotion_Order_Sub_Total_Volume_Discount", resourceCulture);
            }
        }

        internal static string Promotion_Percentage_Based {
            get {
                return ResourceManager.GetString("Promotion_Percentage_Based", resourceCulture);
            }
        }

        internal static string Promotion_Policy_Add {
            get {
                return ResourceManager.GetString("Promotion_Policy_Add", resourceCulture);
            }
        }

        internal static string Promotion_Policy_Name {
            get {
                return ResourceManager.GetString("Promotion_Policy_Name", resourceCulture);
            }
        }

        internal static string Promotion_Priority_Evaluation {
            get {
                return ResourceManager.GetString("Promotion_Priority_Evaluation", resourceCulture);
            }
        }

        internal static string Promotion_Properties {
            get {
                return ResourceManager.GetString("Promotion_Properties", resourceCulture);
            }
        }

        internal static string Promotion_Purchase_Condition_Reward {
            get {
                return ResourceManager.GetString("Promotion_Purchase_Condition_Reward", resourceCulture);
            }
        }

        internal static string Promotion_Quantity_X_needed_to_qualify {
            get {
                return ResourceManager.GetString("Promotion_Quantity_X_needed_to_qualify", resourceCulture);
            }
        }

        internal static string Promotion_Quantity_Y_needed_to_qualify {
            get {
                return ResourceManager.GetString("Promotion_Quantity_Y_needed_to_qualify", resourceCulture);
            }
        }

        internal static string Promotion_Range_GT_One {
            get {
                return ResourceManager.GetString("Promotion_Range_GT_One", resourceCulture);
            }
        }

        internal static string Promotion_Redemption_Limits {
            get {
                return ResourceManager.GetString("Promotion_Redemption_Limits", resourceCulture);
            }
        }

        internal static string Promotion_Select_Catalog_Entry_X {
            get {
                return ResourceManager.GetString("Promotion_Select_Catalog_Entry_X", resourceCulture);
            }
        }

        internal static string Promotion_Select_Catalog_Entry_Y {
            get {
                return ResourceManager.GetString("Promotion_Select_Catalog_Entry_Y", resourceCulture);
            }
        }

        internal static string Promotion_Select_Combine_Degree {
            get {
                return ResourceManager.GetString("Promotion_Select_Combine_Degree", resourceCulture);
            }
        }

        internal static string Promotion_Select_Target_Catalog_Entry_X {
            get {
                return ResourceManager.GetString("Promotion_Select_Target_Catalog_Entry_X", resourceCulture);
            }
        }

        internal static string Promotion_ShippingDiscountForOrderVolumeAnyType {
            get {
                return ResourceManager.GetString("Promotion_ShippingDiscountForOrderVolumeAnyType", resourceCulture);
            }
        }

        internal static string Promotion_ShippingDiscountForOrderVolumeAnyType_Description {
            get {
                return ResourceManager.GetString("Promotion_ShippingDiscountForOrderVolumeAnyType_Description", resourceCulture);
            }
        }

        internal static string Promotion_ShippingDiscountForOrderVolumeByType {
            get {
                return ResourceManager.GetString("Promotion_ShippingDiscountForOrderVolumeByType", resourceCulture);
            }
        }

        internal static string Promotion_ShippingDiscountForOrderVolumeByType_Description {
            get {
                return ResourceManager.GetString("Promotion_ShippingDiscountForOrderVolumeByType_Description", resourceCulture);
            }
        }

        internal static string Promotion_Status {
            get {
                return ResourceManager.GetString("Promotion_Status", resourceCulture);
            }
        }

        internal static string Promotion_Type {
            get {
                return ResourceManager.GetString("Promotion_Type", resourceCulture);
            }
        }

        internal static string Promotion_Used_Count {
            get {
                return ResourceManager.GetString("Promotion_Used_Count", resourceCulture);
            }
        }

        internal static string Promotion_Use_All_Customers_0_Unlimited {
            get {
                return ResourceManager.GetString("Promotion_Use_All_Customers_0_Unlimited", resourceCulture);
            }
        }

        internal static string Promotion_Use_Single_Customer_0_Unlimited {
            get {
                return ResourceManager.GetString("Promotion_Use_Single_Customer_0_Unlimited", resourceCulture);
            }
        }

        internal static string Promotion_Use_Single_Order_0_Unlimited {
            get {
                return ResourceManager.GetString("Promotion_Use_Single_Order_0_Unlimited", resourceCulture);
            }
        }

        internal static string Promotion_Value_Based {
            get {
                return ResourceManager.GetString("Promotion_Value_Based", resourceCulture);
            }
        }

        internal static string Promotion_Will_Require_Code {
            get {
                return ResourceManager.GetString("Promotion_Will_Require_Code", resourceCulture);
            }
        }

        internal static string Promotion_With_Name_Exists {
            get {
                return ResourceManager.GetString("Promotion_With_Name_Exists", resourceCulture);
            }
        }

        internal static string Purchase_Condition {
            get {
                return ResourceManager.GetString("Purchase_Condition", resourceCulture);
            }
        }

        internal static string Rewards {
            get {
                return ResourceManager.GetString("Rewards", resourceCulture);
            }
        }

        internal static string Segment_Add_Expression {
            get {
                return ResourceManager.GetString("Segment_Add_Expression", resourceCulture);
            }
        }

        internal static string Segment_Add_Member {
            get {
                return ResourceManager.GetString("Segment_Add_Member", resourceCulture);
            }
        }

        internal static string Segment_Conditions {
            get {
                return ResourceManager.GetString("Segment_Conditions", resourceCulture);
            }
        }

        internal static string Segment_Conditions_Description {
            get {
                return ResourceManager.GetString("Segment_Conditions_Description", resourceCulture);
            }
        }

        internal static string Segment_Description {
            get {
                return ResourceManager.GetString("Segment_Description", resourceCulture);
            }
        }

        internal static string Segment_Display_Name {
            get {
                return ResourceManager.GetString("Segment_Display_Name", resourceCulture);
            }
        }

        internal static string Segment_Edit {
            get {
                return ResourceManager.GetString("Segment_Edit", resourceCulture);
            }
        }

        internal static string Segment_Enter_Name {
            get {
                return ResourceManager.GetString("Segment_Enter_Name", resourceCulture);
            }
        }

        internal static string Segment_Exclude_Member {
            get {
                return ResourceManager.GetString("Segment_Exclude_Member", resourceCulture);
            }
        }

        internal static string Segment_Members {
            get {
                return ResourceManager.GetString("Segment_Members", resourceCulture);
            }
        }

        internal static string Segment_Name {
            get {
                return ResourceManager.GetString("Segment_Name", resourceCulture);
            }
        }

        internal static string Segment_Name_Required {
            get {
                return ResourceManager.GetString("Segment_Name_Required", resourceCulture);
            }
        }

        internal static string Segment_With_Name_Exists {
            get {
                return ResourceManager.GetString("Segment_With_Name_Exists", resourceCulture);
            }
        }

        internal static string Shipping {
            get {
                return ResourceManager.GetString("Shipping", resourceCulture);
            }
        }

        internal static string Total_Catalog_Entries_Found {
            get {
                return ResourceManager.GetString("Total_Catalog_Entries_Found", resourceCulture);
            }
        }
    }
}
