namespace Resources {
    using System;
    
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Web.Application.StronglyTypedResourceProxyBuilder", "10.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class OrderStrings {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal OrderStrings() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Resources.OrderStrings", global::System.Reflection.Assembly.Load("App_GlobalResources"));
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
        
        internal static string Acknowledge_Receipt_Items {
            get {
                return ResourceManager.GetString("Acknowledge_Receipt_Items", resourceCulture);
            }
        }
        
        internal static string AddItem {
            get {
                return ResourceManager.GetString("AddItem", resourceCulture);
            }
        }
        
        internal static string Add_New_Address {
            get {
                return ResourceManager.GetString("Add_New_Address", resourceCulture);
            }
        }
        
        internal static string Add_Note {
            get {
                return ResourceManager.GetString("Add_Note", resourceCulture);
            }
        }
        
        internal static string Add_Order_Address {
            get {
                return ResourceManager.GetString("Add_Order_Address", resourceCulture);
            }
        }
        
        internal static string Add_Shipments_To_Pick_List {
            get {
                return ResourceManager.GetString("Add_Shipments_To_Pick_List", resourceCulture);
            }
        }
        
        internal static string Add_Shipment_To_Picklist {
            get {
                return ResourceManager.GetString("Add_Shipment_To_Picklist", resourceCulture);
            }
        }
        
        internal static string Add_To_Customer_Address_Book {
            get {
                return ResourceManager.GetString("Add_To_Customer_Address_Book", resourceCulture);
            }
        }
        
        internal static string Add_To_Pick_List {
            get {
                return ResourceManager.GetString("Add_To_Pick_List", resourceCulture);
            }
        }
        
        internal static string Amount {
            get {
                return ResourceManager.GetString("Amount", resourceCulture);
            }
        }
        
        internal static string AsItAppearsOnTheCard {
            get {
                return ResourceManager.GetString("AsItAppearsOnTheCard", resourceCulture);
            }
        }
        
        internal static string Balance_Due {
            get {
                return ResourceManager.GetString("Balance_Due", resourceCulture);
            }
        }
        
        internal static string CancelOrderConfirmation {
            get {
                return ResourceManager.GetString("CancelOrderConfirmation", resourceCulture);
            }
        }
        
        internal static string CancelReturnConfirmation {
            get {
                return ResourceManager.GetString("CancelReturnConfirmation", resourceCulture);
            }
        }
        
        internal static string CancelShipmentConfirmation {
            get {
                return ResourceManager.GetString("CancelShipmentConfirmation", resourceCulture);
            }
        }
        
        internal static string Cancel_Order {
            get {
                return ResourceManager.GetString("Cancel_Order", resourceCulture);
            }
        }
        
        internal static string Cancel_Return {
            get {
                return ResourceManager.GetString("Cancel_Return", resourceCulture);
            }
        }
        
        internal static string Cancel_Shipment {
            get {
                return ResourceManager.GetString("Cancel_Shipment", resourceCulture);
            }
        }
        
        internal static string Cardholders_Name {
            get {
                return ResourceManager.GetString("Cardholders_Name", resourceCulture);
            }
        }
        
        internal static string Cart_List {
            get {
                return ResourceManager.GetString("Cart_List", resourceCulture);
            }
        }
        
        internal static string Cart_No_Sign {
            get {
                return ResourceManager.GetString("Cart_No_Sign", resourceCulture);
            }
        }
        
        internal static string Cart_Total {
            get {
                return ResourceManager.GetString("Cart_Total", resourceCulture);
            }
        }
        
        internal static string Catalog_Entry_Search_Dialog {
            get {
                return ResourceManager.GetString("Catalog_Entry_Search_Dialog", resourceCulture);
            }
        }
        
        internal static string Category {
            get {
                return ResourceManager.GetString("Category", resourceCulture);
            }
        }
        
        internal static string Code {
            get {
                return ResourceManager.GetString("Code", resourceCulture);
            }
        }
        
        internal static string Comment {
            get {
                return ResourceManager.GetString("Comment", resourceCulture);
            }
        }
        
        internal static string CompleteReturnConfirmation {
            get {
                return ResourceManager.GetString("CompleteReturnConfirmation", resourceCulture);
            }
        }
        
        internal static string Complete_Return {
            get {
                return ResourceManager.GetString("Complete_Return", resourceCulture);
            }
        }
        
        internal static string Complete_Shipment {
            get {
                return ResourceManager.GetString("Complete_Shipment", resourceCulture);
            }
        }
        
        internal static string ConfigureSelectedEntry {
            get {
                return ResourceManager.GetString("ConfigureSelectedEntry", resourceCulture);
            }
        }
        
        internal static string Confirm_Return_Shipments_To_Released {
            get {
                return ResourceManager.GetString("Confirm_Return_Shipments_To_Released", resourceCulture);
            }
        }
        
        internal static string CountryRegions {
            get {
                return ResourceManager.GetString("CountryRegions", resourceCulture);
            }
        }
        
        internal static string Country_Edit {
            get {
                return ResourceManager.GetString("Country_Edit", resourceCulture);
            }
        }
        
        internal static string Country_With_Code_Exists {
            get {
                return ResourceManager.GetString("Country_With_Code_Exists", resourceCulture);
            }
        }
        
        internal static string CouponCode_Apply_Fail {
            get {
                return ResourceManager.GetString("CouponCode_Apply_Fail", resourceCulture);
            }
        }
        
        internal static string CouponCode_Apply_Success {
            get {
                return ResourceManager.GetString("CouponCode_Apply_Success", resourceCulture);
            }
        }
        
        internal static string Created {
            get {
                return ResourceManager.GetString("Created", resourceCulture);
            }
        }
        
        internal static string Created_Date {
            get {
                return ResourceManager.GetString("Created_Date", resourceCulture);
            }
        }
        
        internal static string Create_Edit_Return {
            get {
                return ResourceManager.GetString("Create_Edit_Return", resourceCulture);
            }
        }
        
        internal static string Create_Exchange {
            get {
                return ResourceManager.GetString("Create_Exchange", resourceCulture);
            }
        }
        
        internal static string Create_Exchange_Order {
            get {
                return ResourceManager.GetString("Create_Exchange_Order", resourceCulture);
            }
        }
        
        internal static string Create_New_Pick_List {
            get {
                return ResourceManager.GetString("Create_New_Pick_List", resourceCulture);
            }
        }
        
        internal static string Create_Payment {
            get {
                return ResourceManager.GetString("Create_Payment", resourceCulture);
            }
        }
        
        internal static string Create_Payment_Plan {
            get {
                return ResourceManager.GetString("Create_Payment_Plan", resourceCulture);
            }
        }
        
        internal static string Create_Refund {
            get {
                return ResourceManager.GetString("Create_Refund", resourceCulture);
            }
        }
        
        internal static string Create_Return {
            get {
                return ResourceManager.GetString("Create_Return", resourceCulture);
            }
        }
        
        internal static string Credit_Card_Code {
            get {
                return ResourceManager.GetString("Credit_Card_Code", resourceCulture);
            }
        }
        
        internal static string Credit_Card_Expiration_Date {
            get {
                return ResourceManager.GetString("Credit_Card_Expiration_Date", resourceCulture);
            }
        }
        
        internal static string Credit_Card_Number {
            get {
                return ResourceManager.GetString("Credit_Card_Number", resourceCulture);
            }
        }
        
        internal static string Customer {
            get {
                return ResourceManager.GetString("Customer", resourceCulture);
            }
        }
        
        internal static string Date_Time_Initiated {
            get {
                return ResourceManager.GetString("Date_Time_Initiated", resourceCulture);
            }
        }
        
        internal static string Description {
            get {
                return ResourceManager.GetString("Description", resourceCulture);
            }
        }
        
        internal static string Discounts_Total {
            get {
                return ResourceManager.GetString("Discounts_Total", resourceCulture);
            }
        }
        
        internal static string DisplayPrice {
            get {
                return ResourceManager.GetString("DisplayPrice", resourceCulture);
            }
        }
        
        internal static string Edit_Command {
            get {
                return ResourceManager.GetString("Edit_Command", resourceCulture);
            }
        }
        
        internal static string Edit_Currency {
            get {
                return ResourceManager.GetString("Edit_Currency", resourceCulture);
            }
        }
        
        internal static string Edit_Information {
            get {
                return ResourceManager.GetString("Edit_Information", resourceCulture);
            }
        }
        
        internal static string Edit_Line_Item {
            get {
                return ResourceManager.GetString("Edit_Line_Item", resourceCulture);
            }
        }
        
        internal static string Edit_Note {
            get {
                return ResourceManager.GetString("Edit_Note", resourceCulture);
            }
        }
        
        internal static string Edit_Payment {
            get {
                return ResourceManager.GetString("Edit_Payment", resourceCulture);
            }
        }
        
        internal static string Edit_Return {
            get {
                return ResourceManager.GetString("Edit_Return", resourceCulture);
            }
        }
        
        internal static string Entry_Dynamic_Package_Cannot_Configure {
            get {
                return ResourceManager.GetString("Entry_Dynamic_Package_Cannot_Configure", resourceCulture);
            }
        }
        
        internal static string Error_No_Customer {
            get {
                return ResourceManager.GetString("Error_No_Customer", resourceCulture);
            }
        }
        
        internal static string Error_No_Payment_Methods {
            get {
                return ResourceManager.GetString("Error_No_Payment_Methods", resourceCulture);
            }
        }
        
        internal static string Exchange_Actions {
            get {
                return ResourceManager.GetString("Exchange_Actions", resourceCulture);
            }
        }
        
        internal static string Existing_Payments {
            get {
                return ResourceManager.GetString("Existing_Payments", resourceCulture);
            }
        }
        
        internal static string File_Name {
            get {
                return ResourceManager.GetString("File_Name", resourceCulture);
            }
        }
        
        internal static string Friendly_Name {
            get {
                return ResourceManager.GetString("Friendly_Name", resourceCulture);
            }
        }
        
        internal static string Gateway_3DSI_EC_Linx {
            get {
                return ResourceManager.GetString("Gateway_3DSI_EC_Linx", resourceCulture);
            }
        }
        
        internal static string Gateway_ACH_Payments {
            get {
                return ResourceManager.GetString("Gateway_ACH_Payments", resourceCulture);
            }
        }
        
        internal static string Gateway_Authorize_Net {
            get {
                return ResourceManager.GetString("Gateway_Authorize_Net", resourceCulture);
            }
        }
        
        internal static string Gateway_Bank_of_America {
            get {
                return ResourceManager.GetString("Gateway_Bank_of_America", resourceCulture);
            }
        }
        
        internal static string Gateway_Chase {
            get {
                return ResourceManager.GetString("Gateway_Chase", resourceCulture);
            }
        }
        
        internal static string Gateway_Concord_EFSNet {
            get {
                return ResourceManager.GetString("Gateway_Concord_EFSNet", resourceCulture);
            }
        }
        
        internal static string Gateway_CyberCash {
            get {
                return ResourceManager.GetString("Gateway_CyberCash", resourceCulture);
            }
        }
        
        internal static string Gateway_Cyber_Source {
            get {
                return ResourceManager.GetString("Gateway_Cyber_Source", resourceCulture);
            }
        }
        
        internal static string Gateway_DPI_Link {
            get {
                return ResourceManager.GetString("Gateway_DPI_Link", resourceCulture);
            }
        }
        
        internal static string Gateway_ECHOnline {
            get {
                return ResourceManager.GetString("Gateway_ECHOnline", resourceCulture);
            }
        }
        
        internal static string Gateway_ECX {
            get {
                return ResourceManager.GetString("Gateway_ECX", resourceCulture);
            }
        }
        
        internal static string Gateway_eProcessing {
            get {
                return ResourceManager.GetString("Gateway_eProcessing", resourceCulture);
            }
        }
        
        internal static string Gateway_Eway {
            get {
                return ResourceManager.GetString("Gateway_Eway", resourceCulture);
            }
        }
        
        internal static string Gateway_Fast_Transact {
            get {
                return ResourceManager.GetString("Gateway_Fast_Transact", resourceCulture);
            }
        }
        
        internal static string Gateway_FirstData_CardService_International {
            get {
                return ResourceManager.GetString("Gateway_FirstData_CardService_International", resourceCulture);
            }
        }
        
        internal static string Gateway_GoRealTime {
            get {
                return ResourceManager.GetString("Gateway_GoRealTime", resourceCulture);
            }
        }
        
        internal static string Gateway_Go_EMerchant {
            get {
                return ResourceManager.GetString("Gateway_Go_EMerchant", resourceCulture);
            }
        }
        
        internal static string Gateway_IBill_Processing_Plus {
            get {
                return ResourceManager.GetString("Gateway_IBill_Processing_Plus", resourceCulture);
            }
        }
        
        internal static string Gateway_Innovative_Gateway {
            get {
                return ResourceManager.GetString("Gateway_Innovative_Gateway", resourceCulture);
            }
        }
        
        internal static string Gateway_Intellipay_ExpertLink {
            get {
                return ResourceManager.GetString("Gateway_Intellipay_ExpertLink", resourceCulture);
            }
        }
        
        internal static string Gateway_Iongate {
            get {
                return ResourceManager.GetString("Gateway_Iongate", resourceCulture);
            }
        }
        
        internal static string Gateway_iTransact_RediCharge_HTML {
            get {
                return ResourceManager.GetString("Gateway_iTransact_RediCharge_HTML", resourceCulture);
            }
        }
        
        internal static string Gateway_LinkPoint {
            get {
                return ResourceManager.GetString("Gateway_LinkPoint", resourceCulture);
            }
        }
        
        internal static string Gateway_Merchant_Anywhere_Transaction_Central {
            get {
                return ResourceManager.GetString("Gateway_Merchant_Anywhere_Transaction_Central", resourceCulture);
            }
        }
        
        internal static string Gateway_Merchant_Partners {
            get {
                return ResourceManager.GetString("Gateway_Merchant_Partners", resourceCulture);
            }
        }
        
        internal static string Gateway_Moneris_eSelect_Plus {
            get {
                return ResourceManager.GetString("Gateway_Moneris_eSelect_Plus", resourceCulture);
            }
        }
        
        internal static string Gateway_MPCS {
            get {
                return ResourceManager.GetString("Gateway_MPCS", resourceCulture);
            }
        }
        
        internal static string Gateway_NetBilling {
            get {
                return ResourceManager.GetString("Gateway_NetBilling", resourceCulture);
            }
        }
        
        internal static string Gateway_NetworkMerchants {
            get {
                return ResourceManager.GetString("Gateway_NetworkMerchants", resourceCulture);
            }
        }
        
        internal static string Gateway_NOVAs_Viaklix {
            get {
                return ResourceManager.GetString("Gateway_NOVAs_Viaklix", resourceCulture);
            }
        }
        
        internal static string Gateway_Ogone_DirectLink {
            get {
                return ResourceManager.GetString("Gateway_Ogone_DirectLink", resourceCulture);
            }
        }
        
        internal static string Gateway_Optimal_Payments_FirePay {
            get {
                return ResourceManager.GetString("Gateway_Optimal_Payments_FirePay", resourceCulture);
            }
        }
        
        internal static string Gateway_PayFlowLink {
            get {
                return ResourceManager.GetString("Gateway_PayFlowLink", resourceCulture);
            }
        }
        
        internal static string Gateway_PayFuse_XML {
            get {
                return ResourceManager.GetString("Gateway_PayFuse_XML", resourceCulture);
            }
        }
        
        internal static string Gateway_Paymentech_Orbital_Gateway {
            get {
                return ResourceManager.GetString("Gateway_Paymentech_Orbital_Gateway", resourceCulture);
            }
        }
        
        internal static string Gateway_Payments_Gateway {
            get {
                return ResourceManager.GetString("Gateway_Payments_Gateway", resourceCulture);
            }
        }
        
        internal static string Gateway_Payment_Resources_International_PRIGate {
            get {
                return ResourceManager.GetString("Gateway_Payment_Resources_International_PRIGate", resourceCulture);
            }
        }
        
        internal static string Gateway_Payready_Link {
            get {
                return ResourceManager.GetString("Gateway_Payready_Link", resourceCulture);
            }
        }
        
        internal static string Gateway_Pay_Stream {
            get {
                return ResourceManager.GetString("Gateway_Pay_Stream", resourceCulture);
            }
        }
        
        internal static string Gateway_Planet_Payment {
            get {
                return ResourceManager.GetString("Gateway_Planet_Payment", resourceCulture);
            }
        }
        
        internal static string Gateway_Plug_n_Pay {
            get {
                return ResourceManager.GetString("Gateway_Plug_n_Pay", resourceCulture);
            }
        }
        
        internal static string Gateway_Protx {
            get {
                return ResourceManager.GetString("Gateway_Protx", resourceCulture);
            }
        }
        
        internal static string Gateway_PSIGate {
            get {
                return ResourceManager.GetString("Gateway_PSIGate", resourceCulture);
            }
        }
        
        internal static string Gateway_RTWare {
            get {
                return ResourceManager.GetString("Gateway_RTWare", resourceCulture);
            }
        }
        
        internal static string Gateway_SkipJack {
            get {
                return ResourceManager.GetString("Gateway_SkipJack", resourceCulture);
            }
        }
        
        internal static string Gateway_Trans_First {
            get {
                return ResourceManager.GetString("Gateway_Trans_First", resourceCulture);
            }
        }
        
        internal static string Gateway_TrustCommerce {
            get {
                return ResourceManager.GetString("Gateway_TrustCommerce", resourceCulture);
            }
        }
        
        internal static string Gateway_USA_ePay {
            get {
                return ResourceManager.GetString("Gateway_USA_ePay", resourceCulture);
            }
        }
        
        internal static string Gateway_uSight_Gateway {
            get {
                return ResourceManager.GetString("Gateway_uSight_Gateway", resourceCulture);
            }
        }
        
        internal static string Gateway_Verisign_PayFlow_Pro {
            get {
                return ResourceManager.GetString("Gateway_Verisign_PayFlow_Pro", resourceCulture);
            }
        }
        
        internal static string Gateway_YourPay {
            get {
                return ResourceManager.GetString("Gateway_YourPay", resourceCulture);
            }
        }
        
        internal static string ID {
            get {
                return ResourceManager.GetString("ID", resourceCulture);
            }
        }
        
        internal static string Invalid_Return_Reason_Name {
            get {
                return ResourceManager.GetString("Invalid_Return_Reason_Name", resourceCulture);
            }
        }
        
        internal static string Invalid_Zip_Code_Format {
            get {
                return ResourceManager.GetString("Invalid_Zip_Code_Format", resourceCulture);
            }
        }
        
        internal static string IsActive {
            get {
                return ResourceManager.GetString("IsActive", resourceCulture);
            }
        }
        
        internal static string IsDefault {
            get {
                return ResourceManager.GetString("IsDefault", resourceCulture);
            }
        }
        
        internal static string Items {
            get {
                return ResourceManager.GetString("Items", resourceCulture);
            }
        }
        
        internal static string Item_Subtotal {
            get {
                return ResourceManager.GetString("Item_Subtotal", resourceCulture);
            }
        }
        
        internal static string Item_Taxes {
            get {
                return ResourceManager.GetString("Item_Taxes", resourceCulture);
            }
        }
        
        internal static string JurisdictionGroup_With_Code_Exists {
            get {
                return ResourceManager.GetString("JurisdictionGroup_With_Code_Exists", resourceCulture);
            }
        }
        
        internal static string Jurisdictions {
            get {
                return ResourceManager.GetString("Jurisdictions", resourceCulture);
            }
        }
        
        internal static string Jurisdictions_In_The_Group {
            get {
                return ResourceManager.GetString("Jurisdictions_In_The_Group", resourceCulture);
            }
        }
        
        internal static string Jurisdiction_Edit {
            get {
                return ResourceManager.GetString("Jurisdiction_Edit", resourceCulture);
            }
        }
        
        internal static string Jurisdiction_Group {
            get {
                return ResourceManager.GetString("Jurisdiction_Group", resourceCulture);
            }
        }
        
        internal static string Jurisdiction_Groups {
            get {
                return ResourceManager.GetString("Jurisdiction_Groups", resourceCulture);
            }
        }
        
        internal static string Jurisdiction_Groups_Edit {
            get {
                return ResourceManager.GetString("Jurisdiction_Groups_Edit", resourceCulture);
            }
        }
        
        internal static string Jurisdiction_Group_Configure_Price_Per_Weight {
            get {
                return ResourceManager.GetString("Jurisdiction_Group_Configure_Price_Per_Weight", resourceCulture);
            }
        }
        
        internal static string Jurisdiction_With_Code_Exists {
            get {
                return ResourceManager.GetString("Jurisdiction_With_Code_Exists", resourceCulture);
            }
        }
        
        internal static string Last_Modified {
            get {
                return ResourceManager.GetString("Last_Modified", resourceCulture);
            }
        }
        
        internal static string Last_Updated {
            get {
                return ResourceManager.GetString("Last_Updated", resourceCulture);
            }
        }
        
        internal static string Less_Shipment_Discount {
            get {
                return ResourceManager.GetString("Less_Shipment_Discount", resourceCulture);
            }
        }
        
        internal static string LineItemApproving {
            get {
                return ResourceManager.GetString("LineItemApproving", resourceCulture);
            }
        }
        
        internal static string LineItemId {
            get {
                return ResourceManager.GetString("LineItemId", resourceCulture);
            }
        }
        
        internal static string LineItemNew {
            get {
                return ResourceManager.GetString("LineItemNew", resourceCulture);
            }
        }
        
        internal static string LineItemNotAvailable {
            get {
                return ResourceManager.GetString("LineItemNotAvailable", resourceCulture);
            }
        }
        
        internal static string LineItemOrdered {
            get {
                return ResourceManager.GetString("LineItemOrdered", resourceCulture);
            }
        }
        
        internal static string LineItemProcessed {
            get {
                return ResourceManager.GetString("LineItemProcessed", resourceCulture);
            }
        }
        
        internal static string LineItemReadyToSend {
            get {
                return ResourceManager.GetString("LineItemReadyToSend", resourceCulture);
            }
        }
        
        internal static string LineItemReturnToSeller {
            get {
                return ResourceManager.GetString("LineItemReturnToSeller", resourceCulture);
            }
        }
        
        internal static string LineItemSent {
            get {
                return ResourceManager.GetString("LineItemSent", resourceCulture);
            }
        }
        
        internal static string Line_Item {
            get {
                return ResourceManager.GetString("Line_Item", resourceCulture);
            }
        }
        
        internal static string Line_Item_Discounts {
            get {
                return ResourceManager.GetString("Line_Item_Discounts", resourceCulture);
            }
        }
        
        internal static string List_Name {
            get {
                return ResourceManager.GetString("List_Name", resourceCulture);
            }
        }
        
        internal static string List_Price {
            get {
                return ResourceManager.GetString("List_Price", resourceCulture);
            }
        }
        
        internal static string Move_Line_Item {
            get {
                return ResourceManager.GetString("Move_Line_Item", resourceCulture);
            }
        }
        
        internal static string Name {
            get {
                return ResourceManager.GetString("Name", resourceCulture);
            }
        }
        
        internal static string New_LineItem_Discount_Amount {
            get {
                return ResourceManager.GetString("New_LineItem_Discount_Amount", resourceCulture);
            }
        }
        
        internal static string New_LineItem_Discount_Description {
            get {
                return ResourceManager.GetString("New_LineItem_Discount_Description", resourceCulture);
            }
        }
        
        internal static string New_Line_Item {
            get {
                return ResourceManager.GetString("New_Line_Item", resourceCulture);
            }
        }
        
        internal static string New_Note {
            get {
                return ResourceManager.GetString("New_Note", resourceCulture);
            }
        }
        
        internal static string New_Payment {
            get {
                return ResourceManager.GetString("New_Payment", resourceCulture);
            }
        }
        
        internal static string OrderGroupAddressId {
            get {
                return ResourceManager.GetString("OrderGroupAddressId", resourceCulture);
            }
        }
        
        internal static string Ordering {
            get {
                return ResourceManager.GetString("Ordering", resourceCulture);
            }
        }
        
        internal static string OrderNoteTypes_Info {
            get {
                return ResourceManager.GetString("OrderNoteTypes_Info", resourceCulture);
            }
        }
        
        internal static string OrderNoteTypes_Payments {
            get {
                return ResourceManager.GetString("OrderNoteTypes_Payments", resourceCulture);
            }
        }
        
        internal static string OrderNoteTypes_ReturnsExchange {
            get {
                return ResourceManager.GetString("OrderNoteTypes_ReturnsExchange", resourceCulture);
            }
        }
        
        internal static string OrderNoteTypes_Shipment {
            get {
                return ResourceManager.GetString("OrderNoteTypes_Shipment", resourceCulture);
            }
        }
        
        internal static string OrderNote_AddNewLineItemPattern {
            get {
                return ResourceManager.GetString("OrderNote_AddNewLineItemPattern", resourceCulture);
            }
        }
        
        internal static string OrderNote_AddNewPaymentPattern {
            get {
                return ResourceManager.GetString("OrderNote_AddNewPaymentPattern", resourceCulture);
            }
        }
        
        internal static string OrderNote_ChangeLineItemPattern {
            get {
                return ResourceManager.GetString("OrderNote_ChangeLineItemPattern", resourceCulture);
            }
        }
        
        internal static string OrderNote_ChangeOrderStatusPattern {
            get {
                return ResourceManager.GetString("OrderNote_ChangeOrderStatusPattern", resourceCulture);
            }
        }
        
        internal static string OrderNote_ChangeReturnStatusPattern {
            get {
                return ResourceManager.GetString("OrderNote_ChangeReturnStatusPattern", resourceCulture);
            }
        }
        
        internal static string OrderNote_ChangeShipmentStatusPattern {
            get {
                return ResourceManager.GetString("OrderNote_ChangeShipmentStatusPattern", resourceCulture);
            }
        }
        
        internal static string OrderNote_DeleteLineItemPattern {
            get {
                return ResourceManager.GetString("OrderNote_DeleteLineItemPattern", resourceCulture);
            }
        }
        
        internal static string OrderNote_MoveLineItemPattern {
            get {
                return ResourceManager.GetString("OrderNote_MoveLineItemPattern", resourceCulture);
            }
        }
        
        internal static string OrderNote_NewOrderPattern {
            get {
                return ResourceManager.GetString("OrderNote_NewOrderPattern", resourceCulture);
            }
        }
        
        internal static string OrderNote_NewPOPattern_ViaPP {
            get {
                return ResourceManager.GetString("OrderNote_NewPOPattern_ViaPP", resourceCulture);
            }
        }
        
        internal static string OrderNote_ReturnLineItemPattern {
            get {
                return ResourceManager.GetString("OrderNote_ReturnLineItemPattern", resourceCulture);
            }
        }
        
        internal static string OrderNote_SendNotificationPattern {
            get {
                return ResourceManager.GetString("OrderNote_SendNotificationPattern", resourceCulture);
            }
        }
        
        internal static string OrderShipmentStatus_AwaitingInventory {
            get {
                return ResourceManager.GetString("OrderShipmentStatus_AwaitingInventory", resourceCulture);
            }
        }
        
        internal static string OrderShipmentStatus_Cancelled {
            get {
                return ResourceManager.GetString("OrderShipmentStatus_Cancelled", resourceCulture);
            }
        }
        
        internal static string OrderShipmentStatus_InventoryAssigned {
            get {
                return ResourceManager.GetString("OrderShipmentStatus_InventoryAssigned", resourceCulture);
            }
        }
        
        internal static string OrderShipmentStatus_OnHold {
            get {
                return ResourceManager.GetString("OrderShipmentStatus_OnHold", resourceCulture);
            }
        }
        
        internal static string OrderShipmentStatus_Packing {
            get {
                return ResourceManager.GetString("OrderShipmentStatus_Packing", resourceCulture);
            }
        }
        
        internal static string OrderShipmentStatus_Released {
            get {
                return ResourceManager.GetString("OrderShipmentStatus_Released", resourceCulture);
            }
        }
        
        internal static string OrderShipmentStatus_Shipped {
            get {
                return ResourceManager.GetString("OrderShipmentStatus_Shipped", resourceCulture);
            }
        }
        
        internal static string OrderStatus_AwaitingExchange {
            get {
                return ResourceManager.GetString("OrderStatus_AwaitingExchange", resourceCulture);
            }
        }
        
        internal static string OrderStatus_Cancelled {
            get {
                return ResourceManager.GetString("OrderStatus_Cancelled", resourceCulture);
            }
        }
        
        internal static string OrderStatus_Completed {
            get {
                return ResourceManager.GetString("OrderStatus_Completed", resourceCulture);
            }
        }
        
        internal static string OrderStatus_HaveAwaitingReturnCompletable {
            get {
                return ResourceManager.GetString("OrderStatus_HaveAwaitingReturnCompletable", resourceCulture);
            }
        }
        
        internal static string OrderStatus_HaveAwaitingStockReturns {
            get {
                return ResourceManager.GetString("OrderStatus_HaveAwaitingStockReturns", resourceCulture);
            }
        }
        
        internal static string OrderStatus_InProgress {
            get {
                return ResourceManager.GetString("OrderStatus_InProgress", resourceCulture);
            }
        }
        
        internal static string OrderStatus_OnHold {
            get {
                return ResourceManager.GetString("OrderStatus_OnHold", resourceCulture);
            }
        }
        
        internal static string OrderStatus_PartiallyShipped {
            get {
                return ResourceManager.GetString("OrderStatus_PartiallyShipped", resourceCulture);
            }
        }
        
        internal static string Order_By_Status {
            get {
                return ResourceManager.GetString("Order_By_Status", resourceCulture);
            }
        }
        
        internal static string Order_Configure_IBiz_E_Payment_Integrator_Component {
            get {
                return ResourceManager.GetString("Order_Configure_IBiz_E_Payment_Integrator_Component", resourceCulture);
            }
        }
        
        internal static string Order_Country_Name_Required {
            get {
                return ResourceManager.GetString("Order_Country_Name_Required", resourceCulture);
            }
        }
        
        internal static string Order_Created {
            get {
                return ResourceManager.GetString("Order_Created", resourceCulture);
            }
        }
        
        internal static string Order_Edit_By_Another {
            get {
                return ResourceManager.GetString("Order_Edit_By_Another", resourceCulture);
            }
        }
        
        internal static string Order_Get_IBiz_E_Payment_Integrator {
            get {
                return ResourceManager.GetString("Order_Get_IBiz_E_Payment_Integrator", resourceCulture);
            }
        }
        
        internal static string Order_Is_In_Edit_Mode {
            get {
                return ResourceManager.GetString("Order_Is_In_Edit_Mode", resourceCulture);
            }
        }
        
        internal static string Order_Is_Locked {
            get {
                return ResourceManager.GetString("Order_Is_Locked", resourceCulture);
            }
        }
        
        internal static string Order_Level_Discounts {
            get {
                return ResourceManager.GetString("Order_Level_Discounts", resourceCulture);
            }
        }
        
        internal static string Order_List {
            get {
                return ResourceManager.GetString("Order_List", resourceCulture);
            }
        }
        
        internal static string Order_Management {
            get {
                return ResourceManager.GetString("Order_Management", resourceCulture);
            }
        }
        
        internal static string Order_New {
            get {
                return ResourceManager.GetString("Order_New", resourceCulture);
            }
        }
        
        internal static string Order_New_Shipment {
            get {
                return ResourceManager.GetString("Order_New_Shipment", resourceCulture);
            }
        }
        
        internal static string Order_No {
            get {
                return ResourceManager.GetString("Order_No", resourceCulture);
            }
        }
        
        internal static string Order_No_Sign {
            get {
                return ResourceManager.GetString("Order_No_Sign", resourceCulture);
            }
        }
        
        internal static string Order_Payment_Options {
            get {
                return ResourceManager.GetString("Order_Payment_Options", resourceCulture);
            }
        }
        
        internal static string Order_Payment_Plan {
            get {
                return ResourceManager.GetString("Order_Payment_Plan", resourceCulture);
            }
        }
        
        internal static string Order_Pick_a_Gateway {
            get {
                return ResourceManager.GetString("Order_Pick_a_Gateway", resourceCulture);
            }
        }
        
        internal static string Order_Purchase_Order {
            get {
                return ResourceManager.GetString("Order_Purchase_Order", resourceCulture);
            }
        }
        
        internal static string Order_Recalculate {
            get {
                return ResourceManager.GetString("Order_Recalculate", resourceCulture);
            }
        }
        
        internal static string Order_Search {
            get {
                return ResourceManager.GetString("Order_Search", resourceCulture);
            }
        }
        
        internal static string Order_Search_Fail {
            get {
                return ResourceManager.GetString("Order_Search_Fail", resourceCulture);
            }
        }
        
        internal static string Order_Search_FailAndRetry {
            get {
                return ResourceManager.GetString("Order_Search_FailAndRetry", resourceCulture);
            }
        }
        
        internal static string Order_SendNotificationConfirmation {
            get {
                return ResourceManager.GetString("Order_SendNotificationConfirmation", resourceCulture);
            }
        }
        
        internal static string Order_Shopping_Cart {
            get {
                return ResourceManager.GetString("Order_Shopping_Cart", resourceCulture);
            }
        }
        
        internal static string Order_Total {
            get {
                return ResourceManager.GetString("Order_Total", resourceCulture);
            }
        }
        
        internal static string Order_View {
            get {
                return ResourceManager.GetString("Order_View", resourceCulture);
            }
        }
        
        internal static string Order_View_Address {
            get {
                return ResourceManager.GetString("Order_View_Address", resourceCulture);
            }
        }
        
        internal static string Order_View_LineItem {
            get {
                return ResourceManager.GetString("Order_View_LineItem", resourceCulture);
            }
        }
        
        internal static string Order_View_Payment {
            get {
                return ResourceManager.GetString("Order_View_Payment", resourceCulture);
            }
        }
        
        internal static string Order_View_Shipment {
            get {
                return ResourceManager.GetString("Order_View_Shipment", resourceCulture);
            }
        }
        
        internal static string Original_Order {
            get {
                return ResourceManager.GetString("Original_Order", resourceCulture);
            }
        }
        
        internal static string Package_Name_Exists {
            get {
                return ResourceManager.GetString("Package_Name_Exists", resourceCulture);
            }
        }
        
        internal static string Packing_Shipments {
            get {
                return ResourceManager.GetString("Packing_Shipments", resourceCulture);
            }
        }
        
        internal static string Path {
            get {
                return ResourceManager.GetString("Path", resourceCulture);
            }
        }
        
        internal static string PaymentId {
            get {
                return ResourceManager.GetString("PaymentId", resourceCulture);
            }
        }
        
        internal static string PaymentPlan_List {
            get {
                return ResourceManager.GetString("PaymentPlan_List", resourceCulture);
            }
        }
        
        internal static string PaymentPlan_New {
            get {
                return ResourceManager.GetString("PaymentPlan_New", resourceCulture);
            }
        }
        
        internal static string Payment_Account {
            get {
                return ResourceManager.GetString("Payment_Account", resourceCulture);
            }
        }
        
        internal static string Payment_ACH_Payments {
            get {
                return ResourceManager.GetString("Payment_ACH_Payments", resourceCulture);
            }
        }
        
        internal static string Payment_API_User {
            get {
                return ResourceManager.GetString("Payment_API_User", resourceCulture);
            }
        }
        
        internal static string Payment_Attributes_Description {
            get {
                return ResourceManager.GetString("Payment_Attributes_Description", resourceCulture);
            }
        }
        
        internal static string Payment_Authorization_Only {
            get {
                return ResourceManager.GetString("Payment_Authorization_Only", resourceCulture);
            }
        }
        
        internal static string Payment_Authorize_Net_Configure_Account {
            get {
                return ResourceManager.GetString("Payment_Authorize_Net_Configure_Account", resourceCulture);
            }
        }
        
        internal static string Payment_Authorize_Net_Get_Account {
            get {
                return ResourceManager.GetString("Payment_Authorize_Net_Get_Account", resourceCulture);
            }
        }
        
        internal static string Payment_Customer_ID {
            get {
                return ResourceManager.GetString("Payment_Customer_ID", resourceCulture);
            }
        }
        
        internal static string Payment_ECX {
            get {
                return ResourceManager.GetString("Payment_ECX", resourceCulture);
            }
        }
        
        internal static string Payment_Fast_Transact {
            get {
                return ResourceManager.GetString("Payment_Fast_Transact", resourceCulture);
            }
        }
        
        internal static string Payment_For_Description {
            get {
                return ResourceManager.GetString("Payment_For_Description", resourceCulture);
            }
        }
        
        internal static string Payment_Gateway_URL {
            get {
                return ResourceManager.GetString("Payment_Gateway_URL", resourceCulture);
            }
        }
        
        internal static string Payment_IBiz_E_Payment_Integrator_Configure {
            get {
                return ResourceManager.GetString("Payment_IBiz_E_Payment_Integrator_Configure", resourceCulture);
            }
        }
        
        internal static string Payment_IBiz_E_Payment_Integrator_Get {
            get {
                return ResourceManager.GetString("Payment_IBiz_E_Payment_Integrator_Get", resourceCulture);
            }
        }
        
        internal static string Payment_Implementation_Class_Name {
            get {
                return ResourceManager.GetString("Payment_Implementation_Class_Name", resourceCulture);
            }
        }
        
        internal static string Payment_iTransact_RediCharge_HTML {
            get {
                return ResourceManager.GetString("Payment_iTransact_RediCharge_HTML", resourceCulture);
            }
        }
        
        internal static string Payment_Merchant_Alias {
            get {
                return ResourceManager.GetString("Payment_Merchant_Alias", resourceCulture);
            }
        }
        
        internal static string Payment_Merchant_Anywhere {
            get {
                return ResourceManager.GetString("Payment_Merchant_Anywhere", resourceCulture);
            }
        }
        
        internal static string Payment_Merchant_ID {
            get {
                return ResourceManager.GetString("Payment_Merchant_ID", resourceCulture);
            }
        }
        
        internal static string Payment_Merchant_Login {
            get {
                return ResourceManager.GetString("Payment_Merchant_Login", resourceCulture);
            }
        }
        
        internal static string Payment_Merchant_Partners {
            get {
                return ResourceManager.GetString("Payment_Merchant_Partners", resourceCulture);
            }
        }
        
        internal static string Payment_Merchant_Password {
            get {
                return ResourceManager.GetString("Payment_Merchant_Password", resourceCulture);
            }
        }
        
        internal static string Payment_Method {
            get {
                return ResourceManager.GetString("Payment_Method", resourceCulture);
            }
        }
        
        internal static string Payment_Method_Edit {
            get {
                return ResourceManager.GetString("Payment_Method_Edit", resourceCulture);
            }
        }
        
        internal static string Payment_MPCS {
            get {
                return ResourceManager.GetString("Payment_MPCS", resourceCulture);
            }
        }
        
        internal static string Payment_Name_Description {
            get {
                return ResourceManager.GetString("Payment_Name_Description", resourceCulture);
            }
        }
        
        internal static string Payment_NetBilling {
            get {
                return ResourceManager.GetString("Payment_NetBilling", resourceCulture);
            }
        }
        
        internal static string Payment_Options {
            get {
                return ResourceManager.GetString("Payment_Options", resourceCulture);
            }
        }
        
        internal static string Payment_Options_Required {
            get {
                return ResourceManager.GetString("Payment_Options_Required", resourceCulture);
            }
        }
        
        internal static string Payment_Payments_Gateway {
            get {
                return ResourceManager.GetString("Payment_Payments_Gateway", resourceCulture);
            }
        }
        
        internal static string Payment_Pick_A_Gateway {
            get {
                return ResourceManager.GetString("Payment_Pick_A_Gateway", resourceCulture);
            }
        }
        
        internal static string Payment_Planet_Payment {
            get {
                return ResourceManager.GetString("Payment_Planet_Payment", resourceCulture);
            }
        }
        
        internal static string Payment_Processing_Url_Required {
            get {
                return ResourceManager.GetString("Payment_Processing_Url_Required", resourceCulture);
            }
        }
        
        internal static string Payment_Referer {
            get {
                return ResourceManager.GetString("Payment_Referer", resourceCulture);
            }
        }
        
        internal static string Payment_Related_Security_Key {
            get {
                return ResourceManager.GetString("Payment_Related_Security_Key", resourceCulture);
            }
        }
        
        internal static string Payment_Related_TX_Auth_No {
            get {
                return ResourceManager.GetString("Payment_Related_TX_Auth_No", resourceCulture);
            }
        }
        
        internal static string Payment_Related_Vendor_TX_Code {
            get {
                return ResourceManager.GetString("Payment_Related_Vendor_TX_Code", resourceCulture);
            }
        }
        
        internal static string Payment_RTWare {
            get {
                return ResourceManager.GetString("Payment_RTWare", resourceCulture);
            }
        }
        
        internal static string Payment_Sale {
            get {
                return ResourceManager.GetString("Payment_Sale", resourceCulture);
            }
        }
        
        internal static string Payment_Secret_Hash {
            get {
                return ResourceManager.GetString("Payment_Secret_Hash", resourceCulture);
            }
        }
        
        internal static string Payment_SSLCert_Encoded {
            get {
                return ResourceManager.GetString("Payment_SSLCert_Encoded", resourceCulture);
            }
        }
        
        internal static string Payment_SSLCert_Store {
            get {
                return ResourceManager.GetString("Payment_SSLCert_Store", resourceCulture);
            }
        }
        
        internal static string Payment_SSLCert_Subject {
            get {
                return ResourceManager.GetString("Payment_SSLCert_Subject", resourceCulture);
            }
        }
        
        internal static string Payment_SSL_User_Id {
            get {
                return ResourceManager.GetString("Payment_SSL_User_Id", resourceCulture);
            }
        }
        
        internal static string Payment_Status_Description {
            get {
                return ResourceManager.GetString("Payment_Status_Description", resourceCulture);
            }
        }
        
        internal static string Payment_Test_Mode {
            get {
                return ResourceManager.GetString("Payment_Test_Mode", resourceCulture);
            }
        }
        
        internal static string Payment_Transaction_Key {
            get {
                return ResourceManager.GetString("Payment_Transaction_Key", resourceCulture);
            }
        }
        
        internal static string Payment_TrustCommerce {
            get {
                return ResourceManager.GetString("Payment_TrustCommerce", resourceCulture);
            }
        }
        
        internal static string Payment_Type {
            get {
                return ResourceManager.GetString("Payment_Type", resourceCulture);
            }
        }
        
        internal static string Payment_USA_ePay {
            get {
                return ResourceManager.GetString("Payment_USA_ePay", resourceCulture);
            }
        }
        
        internal static string Payment_Username {
            get {
                return ResourceManager.GetString("Payment_Username", resourceCulture);
            }
        }
        
        internal static string Payment_User_Required {
            get {
                return ResourceManager.GetString("Payment_User_Required", resourceCulture);
            }
        }
        
        internal static string Payment_Zone_ID {
            get {
                return ResourceManager.GetString("Payment_Zone_ID", resourceCulture);
            }
        }
        
        internal static string PickSite {
            get {
                return ResourceManager.GetString("PickSite", resourceCulture);
            }
        }
        
        internal static string PickVariation {
            get {
                return ResourceManager.GetString("PickVariation", resourceCulture);
            }
        }
        
        internal static string Pick_List {
            get {
                return ResourceManager.GetString("Pick_List", resourceCulture);
            }
        }
        
        internal static string Pick_Lists {
            get {
                return ResourceManager.GetString("Pick_Lists", resourceCulture);
            }
        }
        
        internal static string Place_On_Hold {
            get {
                return ResourceManager.GetString("Place_On_Hold", resourceCulture);
            }
        }
        
        internal static string Plan_No_Sign {
            get {
                return ResourceManager.GetString("Plan_No_Sign", resourceCulture);
            }
        }
        
        internal static string Plan_Total {
            get {
                return ResourceManager.GetString("Plan_Total", resourceCulture);
            }
        }
        
        internal static string PriceTier {
            get {
                return ResourceManager.GetString("PriceTier", resourceCulture);
            }
        }
        
        internal static string Print_Packing_Slip {
            get {
                return ResourceManager.GetString("Print_Packing_Slip", resourceCulture);
            }
        }
        
        internal static string Print_Picklist {
            get {
                return ResourceManager.GetString("Print_Picklist", resourceCulture);
            }
        }
        
        internal static string PromotionGroup_Entry {
            get {
                return ResourceManager.GetString("PromotionGroup_Entry", resourceCulture);
            }
        }
        
        internal static string PromotionGroup_Item {
            get {
                return ResourceManager.GetString("PromotionGroup_Item", resourceCulture);
            }
        }
        
        internal static string PromotionGroup_Order {
            get {
                return ResourceManager.GetString("PromotionGroup_Order", resourceCulture);
            }
        }
        
        internal static string PromotionGroup_Shipping {
            get {
                return ResourceManager.GetString("PromotionGroup_Shipping", resourceCulture);
            }
        }
        
        internal static string Quantity {
            get {
                return ResourceManager.GetString("Quantity", resourceCulture);
            }
        }
        
        internal static string Rate {
            get {
                return ResourceManager.GetString("Rate", resourceCulture);
            }
        }
        
        internal static string RecurringMethod_Authorize {
            get {
                return ResourceManager.GetString("RecurringMethod_Authorize", resourceCulture);
            }
        }
        
        internal static string RecurringMethod_Internal {
            get {
                return ResourceManager.GetString("RecurringMethod_Internal", resourceCulture);
            }
        }
        
        internal static string RecurringPayment_CancelStatus {
            get {
                return ResourceManager.GetString("RecurringPayment_CancelStatus", resourceCulture);
            }
        }
        
        internal static string RecurringPayment_CancelStatus_Required {
            get {
                return ResourceManager.GetString("RecurringPayment_CancelStatus_Required", resourceCulture);
            }
        }
        
        internal static string RecurringPayment_Select_CancelStatus {
            get {
                return ResourceManager.GetString("RecurringPayment_Select_CancelStatus", resourceCulture);
            }
        }
        
        internal static string Recurring_Method {
            get {
                return ResourceManager.GetString("Recurring_Method", resourceCulture);
            }
        }
        
        internal static string Recurring_Payments {
            get {
                return ResourceManager.GetString("Recurring_Payments", resourceCulture);
            }
        }
        
        internal static string Regular_Authorize_Payments {
            get {
                return ResourceManager.GetString("Regular_Authorize_Payments", resourceCulture);
            }
        }
        
        internal static string Released_Shipments {
            get {
                return ResourceManager.GetString("Released_Shipments", resourceCulture);
            }
        }
        
        internal static string Release_Order_Hold {
            get {
                return ResourceManager.GetString("Release_Order_Hold", resourceCulture);
            }
        }
        
        internal static string Release_Shipment {
            get {
                return ResourceManager.GetString("Release_Shipment", resourceCulture);
            }
        }
        
        internal static string Remove_From_Picklist {
            get {
                return ResourceManager.GetString("Remove_From_Picklist", resourceCulture);
            }
        }
        
        internal static string ReturnFormStatus_AwaitingCompletion {
            get {
                return ResourceManager.GetString("ReturnFormStatus_AwaitingCompletion", resourceCulture);
            }
        }
        
        internal static string ReturnFormStatus_AwaitingStockReturn {
            get {
                return ResourceManager.GetString("ReturnFormStatus_AwaitingStockReturn", resourceCulture);
            }
        }
        
        internal static string ReturnFormStatus_Canceled {
            get {
                return ResourceManager.GetString("ReturnFormStatus_Canceled", resourceCulture);
            }
        }
        
        internal static string ReturnFormStatus_Complete {
            get {
                return ResourceManager.GetString("ReturnFormStatus_Complete", resourceCulture);
            }
        }
        
        internal static string ReturnForm_RefundAmount {
            get {
                return ResourceManager.GetString("ReturnForm_RefundAmount", resourceCulture);
            }
        }
        
        internal static string Returns_Actions {
            get {
                return ResourceManager.GetString("Returns_Actions", resourceCulture);
            }
        }
        
        internal static string Returns_Exchanges {
            get {
                return ResourceManager.GetString("Returns_Exchanges", resourceCulture);
            }
        }
        
        internal static string ReturnType {
            get {
                return ResourceManager.GetString("ReturnType", resourceCulture);
            }
        }
        
        internal static string Return_Max_Quantity_Error {
            get {
                return ResourceManager.GetString("Return_Max_Quantity_Error", resourceCulture);
            }
        }
        
        internal static string Return_Number {
            get {
                return ResourceManager.GetString("Return_Number", resourceCulture);
            }
        }
        
        internal static string Return_Quantity {
            get {
                return ResourceManager.GetString("Return_Quantity", resourceCulture);
            }
        }
        
        internal static string Return_Reason {
            get {
                return ResourceManager.GetString("Return_Reason", resourceCulture);
            }
        }
        
        internal static string Return_Reason_Edit {
            get {
                return ResourceManager.GetString("Return_Reason_Edit", resourceCulture);
            }
        }
        
        internal static string Return_Reason_Exists {
            get {
                return ResourceManager.GetString("Return_Reason_Exists", resourceCulture);
            }
        }
        
        internal static string Return_Reason_Name_Required {
            get {
                return ResourceManager.GetString("Return_Reason_Name_Required", resourceCulture);
            }
        }
        
        internal static string Return_Total {
            get {
                return ResourceManager.GetString("Return_Total", resourceCulture);
            }
        }
        
        internal static string Return_Type {
            get {
                return ResourceManager.GetString("Return_Type", resourceCulture);
            }
        }
        
        internal static string RMA_Date {
            get {
                return ResourceManager.GetString("RMA_Date", resourceCulture);
            }
        }
        
        internal static string Select {
            get {
                return ResourceManager.GetString("Select", resourceCulture);
            }
        }
        
        internal static string SelectCatalog {
            get {
                return ResourceManager.GetString("SelectCatalog", resourceCulture);
            }
        }
        
        internal static string SelectedEntry {
            get {
                return ResourceManager.GetString("SelectedEntry", resourceCulture);
            }
        }
        
        internal static string SelectEntryType {
            get {
                return ResourceManager.GetString("SelectEntryType", resourceCulture);
            }
        }
        
        internal static string SelectLanguage {
            get {
                return ResourceManager.GetString("SelectLanguage", resourceCulture);
            }
        }
        
        internal static string select_jurisdiction_group {
            get {
                return ResourceManager.GetString("select_jurisdiction_group", resourceCulture);
            }
        }
        
        internal static string Shipment_Details {
            get {
                return ResourceManager.GetString("Shipment_Details", resourceCulture);
            }
        }
        
        internal static string Shipment_Is_Not_Found {
            get {
                return ResourceManager.GetString("Shipment_Is_Not_Found", resourceCulture);
            }
        }
        
        internal static string Shipment_No_Sign {
            get {
                return ResourceManager.GetString("Shipment_No_Sign", resourceCulture);
            }
        }
        
        internal static string Shipment_No_Sign_To_Validate {
            get {
                return ResourceManager.GetString("Shipment_No_Sign_To_Validate", resourceCulture);
            }
        }
        
        internal static string Shipment_Status {
            get {
                return ResourceManager.GetString("Shipment_Status", resourceCulture);
            }
        }
        
        internal static string Shipment_Summary {
            get {
                return ResourceManager.GetString("Shipment_Summary", resourceCulture);
            }
        }
        
        internal static string Shipment_Total {
            get {
                return ResourceManager.GetString("Shipment_Total", resourceCulture);
            }
        }
        
        internal static string Shipping_Address {
            get {
                return ResourceManager.GetString("Shipping_Address", resourceCulture);
            }
        }
        
        internal static string Shipping_Cost {
            get {
                return ResourceManager.GetString("Shipping_Cost", resourceCulture);
            }
        }
        
        internal static string Shipping_Discount {
            get {
                return ResourceManager.GetString("Shipping_Discount", resourceCulture);
            }
        }
        
        internal static string Shipping_Discounts {
            get {
                return ResourceManager.GetString("Shipping_Discounts", resourceCulture);
            }
        }
        
        internal static string Shipping_Discount_Total {
            get {
                return ResourceManager.GetString("Shipping_Discount_Total", resourceCulture);
            }
        }
        
        internal static string Shipping_Information {
            get {
                return ResourceManager.GetString("Shipping_Information", resourceCulture);
            }
        }
        
        internal static string Shipping_Method {
            get {
                return ResourceManager.GetString("Shipping_Method", resourceCulture);
            }
        }
        
        internal static string Shipping_Method_Edit {
            get {
                return ResourceManager.GetString("Shipping_Method_Edit", resourceCulture);
            }
        }
        
        internal static string Shipping_Number {
            get {
                return ResourceManager.GetString("Shipping_Number", resourceCulture);
            }
        }
        
        internal static string Shipping_Package_Edit {
            get {
                return ResourceManager.GetString("Shipping_Package_Edit", resourceCulture);
            }
        }
        
        internal static string Shipping_Provider_Edit {
            get {
                return ResourceManager.GetString("Shipping_Provider_Edit", resourceCulture);
            }
        }
        
        internal static string Shipping_Total {
            get {
                return ResourceManager.GetString("Shipping_Total", resourceCulture);
            }
        }
        
        internal static string ShoppingCart_New {
            get {
                return ResourceManager.GetString("ShoppingCart_New", resourceCulture);
            }
        }
        
        internal static string Size {
            get {
                return ResourceManager.GetString("Size", resourceCulture);
            }
        }
        
        internal static string SortOrder {
            get {
                return ResourceManager.GetString("SortOrder", resourceCulture);
            }
        }
        
        internal static string Status {
            get {
                return ResourceManager.GetString("Status", resourceCulture);
            }
        }
        
        internal static string Sub_Total {
            get {
                return ResourceManager.GetString("Sub_Total", resourceCulture);
            }
        }
        
        internal static string System_Name {
            get {
                return ResourceManager.GetString("System_Name", resourceCulture);
            }
        }
        
        internal static string Taxes_Total {
            get {
                return ResourceManager.GetString("Taxes_Total", resourceCulture);
            }
        }
        
        internal static string Tax_Add_Value {
            get {
                return ResourceManager.GetString("Tax_Add_Value", resourceCulture);
            }
        }
        
        internal static string Tax_Edit {
            get {
                return ResourceManager.GetString("Tax_Edit", resourceCulture);
            }
        }
        
        internal static string Tax_With_Name_Exists {
            get {
                return ResourceManager.GetString("Tax_With_Name_Exists", resourceCulture);
            }
        }
        
        internal static string Total {
            get {
                return ResourceManager.GetString("Total", resourceCulture);
            }
        }
        
        internal static string Total_Before_Tax {
            get {
                return ResourceManager.GetString("Total_Before_Tax", resourceCulture);
            }
        }
        
        internal static string Total_Before_Tax_And_Shipping {
            get {
                return ResourceManager.GetString("Total_Before_Tax_And_Shipping", resourceCulture);
            }
        }
        
        internal static string Tracking_Number {
            get {
                return ResourceManager.GetString("Tracking_Number", resourceCulture);
            }
        }
        
        internal static string Type {
            get {
                return ResourceManager.GetString("Type", resourceCulture);
            }
        }
        
        internal static string View_Exchange {
            get {
                return ResourceManager.GetString("View_Exchange", resourceCulture);
            }
        }
        
        internal static string Visible {
            get {
                return ResourceManager.GetString("Visible", resourceCulture);
            }
        }
        
        internal static string Warehouse {
            get {
                return ResourceManager.GetString("Warehouse", resourceCulture);
            }
        }
        
        internal static string Warehouse_Colon {
            get {
                return ResourceManager.GetString("Warehouse_Colon", resourceCulture);
            }
        }
        
        internal static string Warning_No_Addesses {
            get {
                return ResourceManager.GetString("Warning_No_Addesses", resourceCulture);
            }
        }
    }
}
