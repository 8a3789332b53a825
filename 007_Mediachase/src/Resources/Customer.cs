namespace Resources {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Customer {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Customer() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Resources.Customer", global::System.Reflection.Assembly.Load("App_GlobalResources"));
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string Account {
            get {
                return ResourceManager.GetString("Account", resourceCulture);
            }
        }
        
        internal static string Account_Comment {
            get {
                return ResourceManager.GetString("Account_Comment", resourceCulture);
            }
        }
        
        internal static string Account_Edit {
            get {
                return ResourceManager.GetString("Account_Edit", resourceCulture);
            }
        }
        
        internal static string Account_Email {
            get {
                return ResourceManager.GetString("Account_Email", resourceCulture);
            }
        }
        
        internal static string Account_UserName {
            get {
                return ResourceManager.GetString("Account_UserName", resourceCulture);
            }
        }
        
        internal static string Accounts {
            get {
                return ResourceManager.GetString("Accounts", resourceCulture);
            }
        }
        
        internal static string Add_New_Address {
            get {
                return ResourceManager.GetString("Add_New_Address", resourceCulture);
            }
        }
        
        internal static string AddNewContactNote {
            get {
                return ResourceManager.GetString("AddNewContactNote", resourceCulture);
            }
        }
        
        internal static string Address {
            get {
                return ResourceManager.GetString("Address", resourceCulture);
            }
        }
        
        internal static string Address_mc {
            get {
                return ResourceManager.GetString("Address_mc", resourceCulture);
            }
        }
        
        internal static string Address_mf_AddressType {
            get {
                return ResourceManager.GetString("Address_mf_AddressType", resourceCulture);
            }
        }
        
        internal static string Address_mf_AddressType_Description {
            get {
                return ResourceManager.GetString("Address_mf_AddressType_Description", resourceCulture);
            }
        }
        
        internal static string Address_mf_ApplicationId {
            get {
                return ResourceManager.GetString("Address_mf_ApplicationId", resourceCulture);
            }
        }
        
        internal static string Address_mf_City {
            get {
                return ResourceManager.GetString("Address_mf_City", resourceCulture);
            }
        }
        
        internal static string Address_mf_City_Description {
            get {
                return ResourceManager.GetString("Address_mf_City_Description", resourceCulture);
            }
        }
        
        internal static string Address_mf_Contact {
            get {
                return ResourceManager.GetString("Address_mf_Contact", resourceCulture);
            }
        }
        
        internal static string Address_mf_CountryCode {
            get {
                return ResourceManager.GetString("Address_mf_CountryCode", resourceCulture);
            }
        }
        
        internal static string Address_mf_CountryCode_Description {
            get {
                return ResourceManager.GetString("Address_mf_CountryCode_Description", resourceCulture);
            }
        }
        
        internal static string Address_mf_CountryName {
            get {
                return ResourceManager.GetString("Address_mf_CountryName", resourceCulture);
            }
        }
        
        internal static string Address_mf_CountryName_Description {
            get {
                return ResourceManager.GetString("Address_mf_CountryName_Description", resourceCulture);
            }
        }
        
        internal static string Address_mf_DaytimePhoneNumber {
            get {
                return ResourceManager.GetString("Address_mf_DaytimePhoneNumber", resourceCulture);
            }
        }
        
        internal static string Address_mf_DaytimePhoneNumber_Description {
            get {
                return ResourceManager.GetString("Address_mf_DaytimePhoneNumber_Description", resourceCulture);
            }
        }
        
        internal static string Address_mf_Email {
            get {
                return ResourceManager.GetString("Address_mf_Email", resourceCulture);
            }
        }
        
        internal static string Address_mf_Email_Description {
            get {
                return ResourceManager.GetString("Address_mf_Email_Description", resourceCulture);
            }
        }
        
        internal static string Address_mf_EveningPhoneNumber {
            get {
                return ResourceManager.GetString("Address_mf_EveningPhoneNumber", resourceCulture);
            }
        }
        
        internal static string Address_mf_EveningPhoneNumber_Description {
            get {
                return ResourceManager.GetString("Address_mf_EveningPhoneNumber_Description", resourceCulture);
            }
        }
        
        internal static string Address_mf_FirstName {
            get {
                return ResourceManager.GetString("Address_mf_FirstName", resourceCulture);
            }
        }
        
        internal static string Address_mf_FirstName_Description {
            get {
                return ResourceManager.GetString("Address_mf_FirstName_Description", resourceCulture);
            }
        }
        
        internal static string Address_mf_IsDefault {
            get {
                return ResourceManager.GetString("Address_mf_IsDefault", resourceCulture);
            }
        }
        
        internal static string Address_mf_LastName {
            get {
                return ResourceManager.GetString("Address_mf_LastName", resourceCulture);
            }
        }
        
        internal static string Address_mf_LastName_Description {
            get {
                return ResourceManager.GetString("Address_mf_LastName_Description", resourceCulture);
            }
        }
        
        internal static string Address_mf_Line1 {
            get {
                return ResourceManager.GetString("Address_mf_Line1", resourceCulture);
            }
        }
        
        internal static string Address_mf_Line1_Description {
            get {
                return ResourceManager.GetString("Address_mf_Line1_Description", resourceCulture);
            }
        }
        
        internal static string Address_mf_Line2 {
            get {
                return ResourceManager.GetString("Address_mf_Line2", resourceCulture);
            }
        }
        
        internal static string Address_mf_Line2_Description {
            get {
                return ResourceManager.GetString("Address_mf_Line2_Description", resourceCulture);
            }
        }
        
        internal static string Address_mf_Name {
            get {
                return ResourceManager.GetString("Address_mf_Name", resourceCulture);
            }
        }
        
        internal static string Address_mf_Name_Description {
            get {
                return ResourceManager.GetString("Address_mf_Name_Description", resourceCulture);
            }
        }
        
        internal static string Address_mf_Organization {
            get {
                return ResourceManager.GetString("Address_mf_Organization", resourceCulture);
            }
        }
        
        internal static string Address_mf_OrganizationName {
            get {
                return ResourceManager.GetString("Address_mf_OrganizationName", resourceCulture);
            }
        }
        
        internal static string Address_mf_PostalCode {
            get {
                return ResourceManager.GetString("Address_mf_PostalCode", resourceCulture);
            }
        }
        
        internal static string Address_mf_PostalCode_Description {
            get {
                return ResourceManager.GetString("Address_mf_PostalCode_Description", resourceCulture);
            }
        }
        
        internal static string Address_mf_RegionCode {
            get {
                return ResourceManager.GetString("Address_mf_RegionCode", resourceCulture);
            }
        }
        
        internal static string Address_mf_RegionCode_Description {
            get {
                return ResourceManager.GetString("Address_mf_RegionCode_Description", resourceCulture);
            }
        }
        
        internal static string Address_mf_RegionName {
            get {
                return ResourceManager.GetString("Address_mf_RegionName", resourceCulture);
            }
        }
        
        internal static string Address_mf_RegionName_Description {
            get {
                return ResourceManager.GetString("Address_mf_RegionName_Description", resourceCulture);
            }
        }
        
        internal static string Address_mf_State {
            get {
                return ResourceManager.GetString("Address_mf_State", resourceCulture);
            }
        }
        
        internal static string Address_mf_State_Description {
            get {
                return ResourceManager.GetString("Address_mf_State_Description", resourceCulture);
            }
        }
        
        internal static string Address_msg_Deleted {
            get {
                return ResourceManager.GetString("Address_msg_Deleted", resourceCulture);
            }
        }
        
        internal static string AddressEdit {
            get {
                return ResourceManager.GetString("AddressEdit", resourceCulture);
            }
        }
        
        internal static string Addresses {
            get {
                return ResourceManager.GetString("Addresses", resourceCulture);
            }
        }
        
        internal static string AddressInfo {
            get {
                return ResourceManager.GetString("AddressInfo", resourceCulture);
            }
        }
        
        internal static string AddressNew {
            get {
                return ResourceManager.GetString("AddressNew", resourceCulture);
            }
        }
        
        internal static string AddressType {
            get {
                return ResourceManager.GetString("AddressType", resourceCulture);
            }
        }
        
        internal static string AllContacts {
            get {
                return ResourceManager.GetString("AllContacts", resourceCulture);
            }
        }
        
        internal static string AllCreditCard {
            get {
                return ResourceManager.GetString("AllCreditCard", resourceCulture);
            }
        }
        
        internal static string AllOrganizations {
            get {
                return ResourceManager.GetString("AllOrganizations", resourceCulture);
            }
        }
        
        internal static string AssignRole {
            get {
                return ResourceManager.GetString("AssignRole", resourceCulture);
            }
        }
        
        internal static string Billing {
            get {
                return ResourceManager.GetString("Billing", resourceCulture);
            }
        }
        
        internal static string BirthDate {
            get {
                return ResourceManager.GetString("BirthDate", resourceCulture);
            }
        }
        
        internal static string ChangePassword {
            get {
                return ResourceManager.GetString("ChangePassword", resourceCulture);
            }
        }
        
        internal static string ChangeUserPassword {
            get {
                return ResourceManager.GetString("ChangeUserPassword", resourceCulture);
            }
        }
        
        internal static string ChangeYourPassword {
            get {
                return ResourceManager.GetString("ChangeYourPassword", resourceCulture);
            }
        }
        
        internal static string ChildOrganizations {
            get {
                return ResourceManager.GetString("ChildOrganizations", resourceCulture);
            }
        }
        
        internal static string City {
            get {
                return ResourceManager.GetString("City", resourceCulture);
            }
        }
        
        internal static string Contact {
            get {
                return ResourceManager.GetString("Contact", resourceCulture);
            }
        }
        
        internal static string Contact_mc {
            get {
                return ResourceManager.GetString("Contact_mc", resourceCulture);
            }
        }
        
        internal static string Contact_mf_AcceptMarketingEmail {
            get {
                return ResourceManager.GetString("Contact_mf_AcceptMarketingEmail", resourceCulture);
            }
        }
        
        internal static string Contact_mf_BirthDate {
            get {
                return ResourceManager.GetString("Contact_mf_BirthDate", resourceCulture);
            }
        }
        
        internal static string Contact_mf_BirthDate_Description {
            get {
                return ResourceManager.GetString("Contact_mf_BirthDate_Description", resourceCulture);
            }
        }
        
        internal static string Contact_mf_Code {
            get {
                return ResourceManager.GetString("Contact_mf_Code", resourceCulture);
            }
        }
        
        internal static string Contact_mf_Code_Description {
            get {
                return ResourceManager.GetString("Contact_mf_Code_Description", resourceCulture);
            }
        }
        
        internal static string Contact_mf_ConsentUpdated {
            get {
                return ResourceManager.GetString("Contact_mf_ConsentUpdated", resourceCulture);
            }
        }
        
        internal static string Contact_mf_CustomerGroup {
            get {
                return ResourceManager.GetString("Contact_mf_CustomerGroup", resourceCulture);
            }
        }
        
        internal static string Contact_mf_CustomerGroup_Description {
            get {
                return ResourceManager.GetString("Contact_mf_CustomerGroup_Description", resourceCulture);
            }
        }
        
        internal static string Contact_mf_Email {
            get {
                return ResourceManager.GetString("Contact_mf_Email", resourceCulture);
            }
        }
        
        internal static string Contact_mf_Email_Description {
            get {
                return ResourceManager.GetString("Contact_mf_Email_Description", resourceCulture);
            }
        }
        
        internal static string Contact_mf_FirstName {
            get {
                return ResourceManager.GetString("Contact_mf_FirstName", resourceCulture);
            }
        }
        
        internal static string Contact_mf_FirstName_Description {
            get {
                return ResourceManager.GetString("Contact_mf_FirstName_Description", resourceCulture);
            }
        }
        
        internal static string Contact_mf_FullName {
            get {
                return ResourceManager.GetString("Contact_mf_FullName", resourceCulture);
            }
        }
        
        internal static string Contact_mf_FullName_Description {
            get {
                return ResourceManager.GetString("Contact_mf_FullName_Description", resourceCulture);
            }
        }
        
        internal static string Contact_mf_LastName {
            get {
                return ResourceManager.GetString("Contact_mf_LastName", resourceCulture);
            }
        }
        
        internal static string Contact_mf_LastName_Description {
            get {
                return ResourceManager.GetString("Contact_mf_LastName_Description", resourceCulture);
            }
        }
        
        internal static string Contact_mf_LastOrder {
            get {
                return ResourceManager.GetString("Contact_mf_LastOrder", resourceCulture);
            }
        }
        
        internal static string Contact_mf_LastOrder_Description {
            get {
                return ResourceManager.GetString("Contact_mf_LastOrder_Description", resourceCulture);
            }
        }
        
        internal static string Contact_mf_MiddleName {
            get {
                return ResourceManager.GetString("Contact_mf_MiddleName", resourceCulture);
            }
        }
        
        internal static string Contact_mf_MiddleName_Description {
            get {
                return ResourceManager.GetString("Contact_mf_MiddleName_Description", resourceCulture);
            }
        }
        
        internal static string Contact_mf_Owner {
            get {
                return ResourceManager.GetString("Contact_mf_Owner", resourceCulture);
            }
        }
        
        internal static string Contact_mf_Owner_Description {
            get {
                return ResourceManager.GetString("Contact_mf_Owner_Description", resourceCulture);
            }
        }
        
        internal static string Contact_mf_OwnerId_Description {
            get {
                return ResourceManager.GetString("Contact_mf_OwnerId_Description", resourceCulture);
            }
        }
        
        internal static string Contact_mf_PreferredBillingAddress {
            get {
                return ResourceManager.GetString("Contact_mf_PreferredBillingAddress", resourceCulture);
            }
        }
        
        internal static string Contact_mf_PreferredBillingAddressId_Description {
            get {
                return ResourceManager.GetString("Contact_mf_PreferredBillingAddressId_Description", resourceCulture);
            }
        }
        
        internal static string Contact_mf_PreferredCurrency {
            get {
                return ResourceManager.GetString("Contact_mf_PreferredCurrency", resourceCulture);
            }
        }
        
        internal static string Contact_mf_PreferredCurrency_Description {
            get {
                return ResourceManager.GetString("Contact_mf_PreferredCurrency_Description", resourceCulture);
            }
        }
        
        internal static string Contact_mf_PreferredLanguage {
            get {
                return ResourceManager.GetString("Contact_mf_PreferredLanguage", resourceCulture);
            }
        }
        
        internal static string Contact_mf_PreferredLanguage_Description {
            get {
                return ResourceManager.GetString("Contact_mf_PreferredLanguage_Description", resourceCulture);
            }
        }
        
        internal static string Contact_mf_PreferredShippingAddress {
            get {
                return ResourceManager.GetString("Contact_mf_PreferredShippingAddress", resourceCulture);
            }
        }
        
        internal static string Contact_mf_PreferredShippingAddressId_Description {
            get {
                return ResourceManager.GetString("Contact_mf_PreferredShippingAddressId_Description", resourceCulture);
            }
        }
        
        internal static string Contact_mf_RegistrationSource {
            get {
                return ResourceManager.GetString("Contact_mf_RegistrationSource", resourceCulture);
            }
        }
        
        internal static string Contact_mf_RegistrationSource_Description {
            get {
                return ResourceManager.GetString("Contact_mf_RegistrationSource_Description", resourceCulture);
            }
        }
        
        internal static string ContactEdit {
            get {
                return ResourceManager.GetString("ContactEdit", resourceCulture);
            }
        }
        
        internal static string ContactInfo {
            get {
                return ResourceManager.GetString("ContactInfo", resourceCulture);
            }
        }
        
        internal static string ContactList {
            get {
                return ResourceManager.GetString("ContactList", resourceCulture);
            }
        }
        
        internal static string ContactNote_mc {
            get {
                return ResourceManager.GetString("ContactNote_mc", resourceCulture);
            }
        }
        
        internal static string ContactNote_mf_ContactId_Description {
            get {
                return ResourceManager.GetString("ContactNote_mf_ContactId_Description", resourceCulture);
            }
        }
        
        internal static string ContactNote_mf_NoteContent_Description {
            get {
                return ResourceManager.GetString("ContactNote_mf_NoteContent_Description", resourceCulture);
            }
        }
        
        internal static string ContactNote_mf_NoteTitle_Description {
            get {
                return ResourceManager.GetString("ContactNote_mf_NoteTitle_Description", resourceCulture);
            }
        }
        
        internal static string ContactNoteNew {
            get {
                return ResourceManager.GetString("ContactNoteNew", resourceCulture);
            }
        }
        
        internal static string ContactNotes {
            get {
                return ResourceManager.GetString("ContactNotes", resourceCulture);
            }
        }
        
        internal static string Contacts {
            get {
                return ResourceManager.GetString("Contacts", resourceCulture);
            }
        }
        
        internal static string Content {
            get {
                return ResourceManager.GetString("Content", resourceCulture);
            }
        }
        
        internal static string Country {
            get {
                return ResourceManager.GetString("Country", resourceCulture);
            }
        }
        
        internal static string CreditCard_mc {
            get {
                return ResourceManager.GetString("CreditCard_mc", resourceCulture);
            }
        }
        
        internal static string CreditCard_mf_Address {
            get {
                return ResourceManager.GetString("CreditCard_mf_Address", resourceCulture);
            }
        }
        
        internal static string CreditCard_mf_Address_Description {
            get {
                return ResourceManager.GetString("CreditCard_mf_Address_Description", resourceCulture);
            }
        }
        
        internal static string CreditCard_mf_CardType {
            get {
                return ResourceManager.GetString("CreditCard_mf_CardType", resourceCulture);
            }
        }
        
        internal static string CreditCard_mf_CardType_Description {
            get {
                return ResourceManager.GetString("CreditCard_mf_CardType_Description", resourceCulture);
            }
        }
        
        internal static string CreditCard_mf_Contact {
            get {
                return ResourceManager.GetString("CreditCard_mf_Contact", resourceCulture);
            }
        }
        
        internal static string CreditCard_mf_CreditCardNumber {
            get {
                return ResourceManager.GetString("CreditCard_mf_CreditCardNumber", resourceCulture);
            }
        }
        
        internal static string CreditCard_mf_CreditCardNumber_Description {
            get {
                return ResourceManager.GetString("CreditCard_mf_CreditCardNumber_Description", resourceCulture);
            }
        }
        
        internal static string CreditCard_mf_ExpirationMonth {
            get {
                return ResourceManager.GetString("CreditCard_mf_ExpirationMonth", resourceCulture);
            }
        }
        
        internal static string CreditCard_mf_ExpirationMonth_Description {
            get {
                return ResourceManager.GetString("CreditCard_mf_ExpirationMonth_Description", resourceCulture);
            }
        }
        
        internal static string CreditCard_mf_ExpirationYear {
            get {
                return ResourceManager.GetString("CreditCard_mf_ExpirationYear", resourceCulture);
            }
        }
        
        internal static string CreditCard_mf_ExpirationYear_Description {
            get {
                return ResourceManager.GetString("CreditCard_mf_ExpirationYear_Description", resourceCulture);
            }
        }
        
        internal static string CreditCard_mf_LastFourDigits {
            get {
                return ResourceManager.GetString("CreditCard_mf_LastFourDigits", resourceCulture);
            }
        }
        
        internal static string CreditCard_mf_LastFourDigits_Description {
            get {
                return ResourceManager.GetString("CreditCard_mf_LastFourDigits_Description", resourceCulture);
            }
        }
        
        internal static string CreditCard_mf_Organization {
            get {
                return ResourceManager.GetString("CreditCard_mf_Organization", resourceCulture);
            }
        }
        
        internal static string CreditCard_mf_SecurityCode {
            get {
                return ResourceManager.GetString("CreditCard_mf_SecurityCode", resourceCulture);
            }
        }
        
        internal static string CreditCard_mf_SecurityCode_Description {
            get {
                return ResourceManager.GetString("CreditCard_mf_SecurityCode_Description", resourceCulture);
            }
        }
        
        internal static string CreditCards {
            get {
                return ResourceManager.GetString("CreditCards", resourceCulture);
            }
        }
        
        internal static string CreditCards_mc {
            get {
                return ResourceManager.GetString("CreditCards_mc", resourceCulture);
            }
        }
        
        internal static string CustomerManagement {
            get {
                return ResourceManager.GetString("CustomerManagement", resourceCulture);
            }
        }
        
        internal static string DeleteAccount {
            get {
                return ResourceManager.GetString("DeleteAccount", resourceCulture);
            }
        }
        
        internal static string DeleteContact {
            get {
                return ResourceManager.GetString("DeleteContact", resourceCulture);
            }
        }
        
        internal static string DeleteContactConfirmation {
            get {
                return ResourceManager.GetString("DeleteContactConfirmation", resourceCulture);
            }
        }
        
        internal static string DeleteContactIsOrganizationPrimary {
            get {
                return ResourceManager.GetString("DeleteContactIsOrganizationPrimary", resourceCulture);
            }
        }
        
        internal static string DeleteOrganizationAndContacts {
            get {
                return ResourceManager.GetString("DeleteOrganizationAndContacts", resourceCulture);
            }
        }
        
        internal static string DeleteOrganizationOnly {
            get {
                return ResourceManager.GetString("DeleteOrganizationOnly", resourceCulture);
            }
        }
        
        internal static string DeleteOrganizationsAndContacts {
            get {
                return ResourceManager.GetString("DeleteOrganizationsAndContacts", resourceCulture);
            }
        }
        
        internal static string DeleteOrganizationsOnly {
            get {
                return ResourceManager.GetString("DeleteOrganizationsOnly", resourceCulture);
            }
        }
        
        internal static string DeleteRole {
            get {
                return ResourceManager.GetString("DeleteRole", resourceCulture);
            }
        }
        
        internal static string Deleting {
            get {
                return ResourceManager.GetString("Deleting", resourceCulture);
            }
        }
        
        internal static string Description {
            get {
                return ResourceManager.GetString("Description", resourceCulture);
            }
        }
        
        internal static string Documents {
            get {
                return ResourceManager.GetString("Documents", resourceCulture);
            }
        }
        
        internal static string eCommerce {
            get {
                return ResourceManager.GetString("eCommerce", resourceCulture);
            }
        }
        
        internal static string EditAccount {
            get {
                return ResourceManager.GetString("EditAccount", resourceCulture);
            }
        }
        
        internal static string EditRoleAssignment {
            get {
                return ResourceManager.GetString("EditRoleAssignment", resourceCulture);
            }
        }
        
        internal static string EditSystemView {
            get {
                return ResourceManager.GetString("EditSystemView", resourceCulture);
            }
        }
        
        internal static string EMailAddress1 {
            get {
                return ResourceManager.GetString("EMailAddress1", resourceCulture);
            }
        }
        
        internal static string EMailAddress2 {
            get {
                return ResourceManager.GetString("EMailAddress2", resourceCulture);
            }
        }
        
        internal static string EMailAddress3 {
            get {
                return ResourceManager.GetString("EMailAddress3", resourceCulture);
            }
        }
        
        internal static string Energy {
            get {
                return ResourceManager.GetString("Energy", resourceCulture);
            }
        }
        
        internal static string Entertainment {
            get {
                return ResourceManager.GetString("Entertainment", resourceCulture);
            }
        }
        
        internal static string EntityEdit {
            get {
                return ResourceManager.GetString("EntityEdit", resourceCulture);
            }
        }
        
        internal static string EntityList {
            get {
                return ResourceManager.GetString("EntityList", resourceCulture);
            }
        }
        
        internal static string EntityPopupEdit {
            get {
                return ResourceManager.GetString("EntityPopupEdit", resourceCulture);
            }
        }
        
        internal static string EntityView {
            get {
                return ResourceManager.GetString("EntityView", resourceCulture);
            }
        }
        
        internal static string ExportVCF {
            get {
                return ResourceManager.GetString("ExportVCF", resourceCulture);
            }
        }
        
        internal static string Fax {
            get {
                return ResourceManager.GetString("Fax", resourceCulture);
            }
        }
        
        internal static string Female {
            get {
                return ResourceManager.GetString("Female", resourceCulture);
            }
        }
        
        internal static string Financial {
            get {
                return ResourceManager.GetString("Financial", resourceCulture);
            }
        }
        
        internal static string FirstName {
            get {
                return ResourceManager.GetString("FirstName", resourceCulture);
            }
        }
        
        internal static string FullName {
            get {
                return ResourceManager.GetString("FullName", resourceCulture);
            }
        }
        
        internal static string Gender {
            get {
                return ResourceManager.GetString("Gender", resourceCulture);
            }
        }
        
        internal static string HelpPrefix {
            get {
                return ResourceManager.GetString("HelpPrefix", resourceCulture);
            }
        }
        
        internal static string ImportContacts {
            get {
                return ResourceManager.GetString("ImportContacts", resourceCulture);
            }
        }
        
        internal static string ImportOrgs {
            get {
                return ResourceManager.GetString("ImportOrgs", resourceCulture);
            }
        }
        
        internal static string IsDefault {
            get {
                return ResourceManager.GetString("IsDefault", resourceCulture);
            }
        }
        
        internal static string JobTitle {
            get {
                return ResourceManager.GetString("JobTitle", resourceCulture);
            }
        }
        
        internal static string LastName {
            get {
                return ResourceManager.GetString("LastName", resourceCulture);
            }
        }
        
        internal static string Line1 {
            get {
                return ResourceManager.GetString("Line1", resourceCulture);
            }
        }
        
        internal static string Line2 {
            get {
                return ResourceManager.GetString("Line2", resourceCulture);
            }
        }
        
        internal static string Line3 {
            get {
                return ResourceManager.GetString("Line3", resourceCulture);
            }
        }
        
        internal static string Male {
            get {
                return ResourceManager.GetString("Male", resourceCulture);
            }
        }
        
        internal static string MembershipUser_Account_Not_Found {
            get {
                return ResourceManager.GetString("MembershipUser_Account_Not_Found", resourceCulture);
            }
        }
        
        internal static string MembershipUser_IsLockedOut {
            get {
                return ResourceManager.GetString("MembershipUser_IsLockedOut", resourceCulture);
            }
        }
        
        internal static string MembershipUser_IsLockedOutFalse {
            get {
                return ResourceManager.GetString("MembershipUser_IsLockedOutFalse", resourceCulture);
            }
        }
        
        internal static string MembershipUser_IsLockedOutTrue {
            get {
                return ResourceManager.GetString("MembershipUser_IsLockedOutTrue", resourceCulture);
            }
        }
        
        internal static string MembershipUser_LastActivity {
            get {
                return ResourceManager.GetString("MembershipUser_LastActivity", resourceCulture);
            }
        }
        
        internal static string MembershipUser_LastLockout {
            get {
                return ResourceManager.GetString("MembershipUser_LastLockout", resourceCulture);
            }
        }
        
        internal static string MembershipUser_LastLogin {
            get {
                return ResourceManager.GetString("MembershipUser_LastLogin", resourceCulture);
            }
        }
        
        internal static string MembershipUser_LastPasswordChanged {
            get {
                return ResourceManager.GetString("MembershipUser_LastPasswordChanged", resourceCulture);
            }
        }
        
        internal static string MiddleName {
            get {
                return ResourceManager.GetString("MiddleName", resourceCulture);
            }
        }
        
        internal static string MobilePhone {
            get {
                return ResourceManager.GetString("MobilePhone", resourceCulture);
            }
        }
        
        internal static string Name {
            get {
                return ResourceManager.GetString("Name", resourceCulture);
            }
        }
        
        internal static string NewAccount {
            get {
                return ResourceManager.GetString("NewAccount", resourceCulture);
            }
        }
        
        internal static string NewContact {
            get {
                return ResourceManager.GetString("NewContact", resourceCulture);
            }
        }
        
        internal static string NewCreditCard {
            get {
                return ResourceManager.GetString("NewCreditCard", resourceCulture);
            }
        }
        
        internal static string NewOrganization {
            get {
                return ResourceManager.GetString("NewOrganization", resourceCulture);
            }
        }
        
        internal static string NewSystemView {
            get {
                return ResourceManager.GetString("NewSystemView", resourceCulture);
            }
        }
        
        internal static string NickName {
            get {
                return ResourceManager.GetString("NickName", resourceCulture);
            }
        }
        
        internal static string NonProfitOrg {
            get {
                return ResourceManager.GetString("NonProfitOrg", resourceCulture);
            }
        }
        
        internal static string NoteContent {
            get {
                return ResourceManager.GetString("NoteContent", resourceCulture);
            }
        }
        
        internal static string NoteTitle {
            get {
                return ResourceManager.GetString("NoteTitle", resourceCulture);
            }
        }
        
        internal static string NoteType {
            get {
                return ResourceManager.GetString("NoteType", resourceCulture);
            }
        }
        
        internal static string NotUseLegacySecurityRoleSystem_Warning {
            get {
                return ResourceManager.GetString("NotUseLegacySecurityRoleSystem_Warning", resourceCulture);
            }
        }
        
        internal static string OrderHistory {
            get {
                return ResourceManager.GetString("OrderHistory", resourceCulture);
            }
        }
        
        internal static string OrderNotes {
            get {
                return ResourceManager.GetString("OrderNotes", resourceCulture);
            }
        }
        
        internal static string Orders {
            get {
                return ResourceManager.GetString("Orders", resourceCulture);
            }
        }
        
        internal static string Organization {
            get {
                return ResourceManager.GetString("Organization", resourceCulture);
            }
        }
        
        internal static string Organization_mc {
            get {
                return ResourceManager.GetString("Organization_mc", resourceCulture);
            }
        }
        
        internal static string Organization_mf_BusinessCategory {
            get {
                return ResourceManager.GetString("Organization_mf_BusinessCategory", resourceCulture);
            }
        }
        
        internal static string Organization_mf_BusinessCategory_Description {
            get {
                return ResourceManager.GetString("Organization_mf_BusinessCategory_Description", resourceCulture);
            }
        }
        
        internal static string Organization_mf_Description {
            get {
                return ResourceManager.GetString("Organization_mf_Description", resourceCulture);
            }
        }
        
        internal static string Organization_mf_Description_Description {
            get {
                return ResourceManager.GetString("Organization_mf_Description_Description", resourceCulture);
            }
        }
        
        internal static string Organization_mf_Name {
            get {
                return ResourceManager.GetString("Organization_mf_Name", resourceCulture);
            }
        }
        
        internal static string Organization_mf_Name_Description {
            get {
                return ResourceManager.GetString("Organization_mf_Name_Description", resourceCulture);
            }
        }
        
        internal static string Organization_mf_OrganizationType {
            get {
                return ResourceManager.GetString("Organization_mf_OrganizationType", resourceCulture);
            }
        }
        
        internal static string Organization_mf_OrganizationType_Description {
            get {
                return ResourceManager.GetString("Organization_mf_OrganizationType_Description", resourceCulture);
            }
        }
        
        internal static string Organization_mf_OrgCustomerGroup {
            get {
                return ResourceManager.GetString("Organization_mf_OrgCustomerGroup", resourceCulture);
            }
        }
        
        internal static string Organization_mf_OrgCustomerGroup_Description {
            get {
                return ResourceManager.GetString("Organization_mf_OrgCustomerGroup_Description", resourceCulture);
            }
        }
        
        internal static string Organization_mf_Parent {
            get {
                return ResourceManager.GetString("Organization_mf_Parent", resourceCulture);
            }
        }
        
        internal static string Organization_mf_Parent_Description {
            get {
                return ResourceManager.GetString("Organization_mf_Parent_Description", resourceCulture);
            }
        }
        
        internal static string Organization_mf_ParentId_Description {
            get {
                return ResourceManager.GetString("Organization_mf_ParentId_Description", resourceCulture);
            }
        }
        
        internal static string Organization_mf_PrimaryContact {
            get {
                return ResourceManager.GetString("Organization_mf_PrimaryContact", resourceCulture);
            }
        }
        
        internal static string Organization_mf_PrimaryContactId_Description {
            get {
                return ResourceManager.GetString("Organization_mf_PrimaryContactId_Description", resourceCulture);
            }
        }
        
        internal static string OrganizationDeleteType {
            get {
                return ResourceManager.GetString("OrganizationDeleteType", resourceCulture);
            }
        }
        
        internal static string OrganizationEdit {
            get {
                return ResourceManager.GetString("OrganizationEdit", resourceCulture);
            }
        }
        
        internal static string OrganizationEmpty {
            get {
                return ResourceManager.GetString("OrganizationEmpty", resourceCulture);
            }
        }
        
        internal static string OrganizationInfo {
            get {
                return ResourceManager.GetString("OrganizationInfo", resourceCulture);
            }
        }
        
        internal static string OrganizationList {
            get {
                return ResourceManager.GetString("OrganizationList", resourceCulture);
            }
        }
        
        internal static string Organizations {
            get {
                return ResourceManager.GetString("Organizations", resourceCulture);
            }
        }
        
        internal static string OrganizationsDeleteType {
            get {
                return ResourceManager.GetString("OrganizationsDeleteType", resourceCulture);
            }
        }
        
        internal static string OrganizationUnit {
            get {
                return ResourceManager.GetString("OrganizationUnit", resourceCulture);
            }
        }
        
        internal static string Other {
            get {
                return ResourceManager.GetString("Other", resourceCulture);
            }
        }
        
        internal static string Overview {
            get {
                return ResourceManager.GetString("Overview", resourceCulture);
            }
        }
        
        internal static string Parent {
            get {
                return ResourceManager.GetString("Parent", resourceCulture);
            }
        }
        
        internal static string PostalCode {
            get {
                return ResourceManager.GetString("PostalCode", resourceCulture);
            }
        }
        
        internal static string PostOfficeBox {
            get {
                return ResourceManager.GetString("PostOfficeBox", resourceCulture);
            }
        }
        
        internal static string Primary {
            get {
                return ResourceManager.GetString("Primary", resourceCulture);
            }
        }
        
        internal static string PrimaryContact {
            get {
                return ResourceManager.GetString("PrimaryContact", resourceCulture);
            }
        }
        
        internal static string Projects {
            get {
                return ResourceManager.GetString("Projects", resourceCulture);
            }
        }
        
        internal static string Region {
            get {
                return ResourceManager.GetString("Region", resourceCulture);
            }
        }
        
        internal static string RelatedObjects {
            get {
                return ResourceManager.GetString("RelatedObjects", resourceCulture);
            }
        }
        
        internal static string Role {
            get {
                return ResourceManager.GetString("Role", resourceCulture);
            }
        }
        
        internal static string Role_Edit {
            get {
                return ResourceManager.GetString("Role_Edit", resourceCulture);
            }
        }
        
        internal static string Role_List {
            get {
                return ResourceManager.GetString("Role_List", resourceCulture);
            }
        }
        
        internal static string Role_Name {
            get {
                return ResourceManager.GetString("Role_Name", resourceCulture);
            }
        }
        
        internal static string RoleAssignment_CheckMode {
            get {
                return ResourceManager.GetString("RoleAssignment_CheckMode", resourceCulture);
            }
        }
        
        internal static string RoleAssignment_Edit {
            get {
                return ResourceManager.GetString("RoleAssignment_Edit", resourceCulture);
            }
        }
        
        internal static string RoleAssignment_OnlyForOwner {
            get {
                return ResourceManager.GetString("RoleAssignment_OnlyForOwner", resourceCulture);
            }
        }
        
        internal static string RoleAssignment_OrganizationName {
            get {
                return ResourceManager.GetString("RoleAssignment_OrganizationName", resourceCulture);
            }
        }
        
        internal static string RoleAssignment_RoleName {
            get {
                return ResourceManager.GetString("RoleAssignment_RoleName", resourceCulture);
            }
        }
        
        internal static string RoleAssignments {
            get {
                return ResourceManager.GetString("RoleAssignments", resourceCulture);
            }
        }
        
        internal static string Roles {
            get {
                return ResourceManager.GetString("Roles", resourceCulture);
            }
        }
        
        internal static string Same_As_Billing_Address {
            get {
                return ResourceManager.GetString("Same_As_Billing_Address", resourceCulture);
            }
        }
        
        internal static string Security {
            get {
                return ResourceManager.GetString("Security", resourceCulture);
            }
        }
        
        internal static string SecurityCheckMode_AllowInheritRole {
            get {
                return ResourceManager.GetString("SecurityCheckMode_AllowInheritRole", resourceCulture);
            }
        }
        
        internal static string SecurityCheckMode_DoNotAllowInheritRole {
            get {
                return ResourceManager.GetString("SecurityCheckMode_DoNotAllowInheritRole", resourceCulture);
            }
        }
        
        internal static string SecurityCheckMode_Undefined {
            get {
                return ResourceManager.GetString("SecurityCheckMode_Undefined", resourceCulture);
            }
        }
        
        internal static string SecurityCheckMode_UnsetRole {
            get {
                return ResourceManager.GetString("SecurityCheckMode_UnsetRole", resourceCulture);
            }
        }
        
        internal static string SecurityRole {
            get {
                return ResourceManager.GetString("SecurityRole", resourceCulture);
            }
        }
        
        internal static string SelectContact {
            get {
                return ResourceManager.GetString("SelectContact", resourceCulture);
            }
        }
        
        internal static string Services {
            get {
                return ResourceManager.GetString("Services", resourceCulture);
            }
        }
        
        internal static string SetDefaultAddress {
            get {
                return ResourceManager.GetString("SetDefaultAddress", resourceCulture);
            }
        }
        
        internal static string SetPrimaryContact {
            get {
                return ResourceManager.GetString("SetPrimaryContact", resourceCulture);
            }
        }
        
        internal static string Shipping {
            get {
                return ResourceManager.GetString("Shipping", resourceCulture);
            }
        }
        
        internal static string ShoppingCarts {
            get {
                return ResourceManager.GetString("ShoppingCarts", resourceCulture);
            }
        }
        
        internal static string ShoppingLists {
            get {
                return ResourceManager.GetString("ShoppingLists", resourceCulture);
            }
        }
        
        internal static string StateSector {
            get {
                return ResourceManager.GetString("StateSector", resourceCulture);
            }
        }
        
        internal static string TabDetails {
            get {
                return ResourceManager.GetString("TabDetails", resourceCulture);
            }
        }
        
        internal static string TabGeneral {
            get {
                return ResourceManager.GetString("TabGeneral", resourceCulture);
            }
        }
        
        internal static string TabInfo {
            get {
                return ResourceManager.GetString("TabInfo", resourceCulture);
            }
        }
        
        internal static string Telephone1 {
            get {
                return ResourceManager.GetString("Telephone1", resourceCulture);
            }
        }
        
        internal static string Telephone2 {
            get {
                return ResourceManager.GetString("Telephone2", resourceCulture);
            }
        }
        
        internal static string Telephone3 {
            get {
                return ResourceManager.GetString("Telephone3", resourceCulture);
            }
        }
        
        internal static string ToDos {
            get {
                return ResourceManager.GetString("ToDos", resourceCulture);
            }
        }
        
        internal static string UnlockUser {
            get {
                return ResourceManager.GetString("UnlockUser", resourceCulture);
            }
        }
        
        internal static string WebSiteUrl {
            get {
                return ResourceManager.GetString("WebSiteUrl", resourceCulture);
            }
        }
        
        internal static string WishLists {
            get {
                return ResourceManager.GetString("WishLists", resourceCulture);
            }
        }
    }
}
