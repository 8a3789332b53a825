/*
 * Exposes localized interface text as static, read-only string properties, each of which passes a
 * key identical to its own name to one shared ResourceManager. The manager is built lazily on
 * first use from the resource set named Resources.SharedStrings inside the App_GlobalResources
 * assembly, and it is then kept for the life of the process. Every lookup also passes the static
 * resourceCulture field: while it is null, GetString resolves against the calling thread's
 * CurrentUICulture; once Culture is set, that culture is used for all threads. Nothing here caches
 * a looked-up value, so each property read performs a fresh lookup. No call order is required,
 * because any property read triggers creation of the manager.
 */
namespace Resources {
    
    
    /// <summary>
    /// Marks the class as non-user code, so the debugger steps over these getters, and tags it as
    /// produced by a tool. Because the class is internal, only code in the same assembly can read
    /// these strings.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Web.Application.StronglyTypedResourceProxyBuilder", "10.0" +
        ".0.0")]
    internal class SharedStrings {
        
        /// <summary>
        /// The single ResourceManager shared by every string property in the class. It stays null
        /// until the ResourceManager getter first runs and is never cleared afterward.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;
        
        /// <summary>
        /// Culture override handed to every GetString call. Its default is null, which makes each
        /// lookup use the calling thread's CurrentUICulture at the moment of the call rather than a
        /// fixed culture.
        /// </summary>
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        /// <summary>
        /// Every member is static, so an instance would carry no state. The suppression covers this
        /// constructor having no callers.
        /// </summary>
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal SharedStrings() {
        }
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            // The manager is created on first access rather than up front, so the
            // App_GlobalResources assembly is loaded only once some string is actually requested.
            get {
                // A reference comparison sidesteps any overloaded equality. Once the field is
                // non-null, later calls go straight to the return.
                if ((object.ReferenceEquals(resourceMan, null))) {
                    // The base name must match the neutral resource embedded in
                    // App_GlobalResources. Assembly.Load throws if that assembly cannot be
                    // resolved, and the exception surfaces from whichever string property
                    // triggered the first load.
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Resources.SharedStrings", global::System.Reflection.Assembly.Load("App_GlobalResources"));
                    // The field is written only after construction has succeeded, so a failed load
                    // leaves it null and the next access tries again. Nothing locks this step, so
                    // two threads arriving at once may each build a manager; the later write is
                    // kept, and both managers read the same resources.
                    resourceMan = temp;
                }
                // Inside this class, the bare name ResourceManager in the getters below binds to
                // this property rather than to the type, so every lookup goes through the lazy
                // creation above.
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
                // Returns whatever was last stored, including null. The thread culture is not read
                // here; GetString reads it only when this value is null.
                return resourceCulture;
            }
            set {
                // The backing field is static, so a value set here changes lookups for every
                // thread and every later call, not just the caller's. Setting null restores the
                // per-thread CurrentUICulture behaviour. For example, after setting fr-CA, About
                // is looked up in fr-CA, then in fr, then in the neutral resources.
                resourceCulture = value;
            }
        }
        
        /// <summary>
        /// Each getter below looks up its key at call time, so the result follows Culture or the
        /// thread's UI culture on each read. GetString returns null when the key is absent from the
        /// chosen culture, from all of its parent cultures and from the neutral resources.
        /// </summary>
        internal static string About {
            get {
                // GetString throws MissingManifestResourceException when no neutral resource set
                // exists for the base name. It throws InvalidOperationException when the stored
                // value is not a string. Both exceptions propagate out of the property.
                return ResourceManager.GetString("About", resourceCulture);
            }
        }
        
        /// <summary>
        /// Keys are matched case-sensitively, because the manager keeps the default IgnoreCase
        /// setting of false. The text in the resource file must therefore be stored under exactly
        /// "Accounts".
        /// </summary>
        internal static string Accounts {
            get {
                return ResourceManager.GetString("Accounts", resourceCulture);
            }
        }
        
        /// <summary>
        /// The value is not cached in this class; ResourceManager keeps loaded resource sets per
        /// culture, so repeated reads reuse the already loaded set.
        /// </summary>
        internal static string Actions {
            get {
                return ResourceManager.GetString("Actions", resourceCulture);
            }
        }
        
        /// <summary>
        /// "Active" and the later "Is_Active" and "IsActive" are three separate keys, each resolved
        /// independently, so editing one of them leaves the others unchanged.
        /// </summary>
        internal static string Active {
            get {
                return ResourceManager.GetString("Active", resourceCulture);
            }
        }
        
        /// <summary>
        /// "Add" and "Add_Lowercase" are distinct entries, so each needs its own value in every
        /// culture's resource file, or that lookup falls back to the parent culture.
        /// </summary>
        internal static string Add {
            get {
                return ResourceManager.GetString("Add", resourceCulture);
            }
        }
        
        /// <summary>
        /// A missing translation for this key in the requested culture falls back to the parent
        /// culture and then to the neutral value. It returns null only if the neutral file lacks
        /// the key too.
        /// </summary>
        internal static string Additional_Information {
            get {
                return ResourceManager.GetString("Additional_Information", resourceCulture);
            }
        }
        
        internal static string Additional_Settings {
            get {
                return ResourceManager.GetString("Additional_Settings", resourceCulture);
            }
        }
        
        /// <summary>
        /// "Address" and "Addresses" are separate keys. Nothing derives a plural from the singular.
        /// </summary>
        internal static string Address {
            get {
                return ResourceManager.GetString("Address", resourceCulture);
            }
        }
        
        /// <summary>
        /// The key has no underscore between its words, unlike "Address_Edit" below; the lookup
        /// uses the exact string shown.
        /// </summary>
        internal static string AddressEditBilling {
            get {
                return ResourceManager.GetString("AddressEditBilling", resourceCulture);
            }
        }
        
        internal static string Addresses {
            get {
                return ResourceManager.GetString("Addresses", resourceCulture);
            }
        }
        
        /// <summary>
        /// Because keys are ordinal and case-sensitive, "Address_Edit" and "AddressEditBilling"
        /// share no lookup path despite their common prefix.
        /// </summary>
        internal static string Address_Edit {
            get {
                return ResourceManager.GetString("Address_Edit", resourceCulture);
            }
        }
        
        /// <summary>
        /// Like every getter here, this one returns null rather than throwing when only the key
        /// itself is missing.
        /// </summary>
        internal static string Address_Required {
            get {
                return ResourceManager.GetString("Address_Required", resourceCulture);
            }
        }
        
        /// <summary>
        /// The key string has to stay in step with the resource file; the property name can change
        /// without affecting the lookup, but the quoted key cannot.
        /// </summary>
        internal static string Add_Attribute {
            get {
                return ResourceManager.GetString("Add_Attribute", resourceCulture);
            }
        }
        
        internal static string Add_Item {
            get {
                return ResourceManager.GetString("Add_Item", resourceCulture);
            }
        }
        
        internal static string Add_Line_Item {
            get {
                return ResourceManager.GetString("Add_Line_Item", resourceCulture);
            }
        }
        
        /// <summary>
        /// The lowercase variant lives under its own key, so changing the casing of "Add" in a
        /// resource file does not affect this value.
        /// </summary>
        internal static string Add_Lowercase {
            get {
                return ResourceManager.GetString("Add_Lowercase", resourceCulture);
            }
        }
        
        /// <summary>
        /// "Add_New", and the later "Create_New" and "New", are separate keys resolved one by one.
        /// </summary>
        internal static string Add_New {
            get {
                return ResourceManager.GetString("Add_New", resourceCulture);
            }
        }
        
        internal static string Add_New_File {
            get {
                return ResourceManager.GetString("Add_New_File", resourceCulture);
            }
        }
        
        /// <summary>
        /// The result depends on the culture in effect at the time of the read, so text captured
        /// early will not change when Culture is set later.
        /// </summary>
        internal static string Add_State {
            get {
                return ResourceManager.GetString("Add_State", resourceCulture);
            }
        }
        
        internal static string Add_Value {
            get {
                return ResourceManager.GetString("Add_Value", resourceCulture);
            }
        }
        
        /// <summary>
        /// "Admin" and "Administration" are looked up separately; neither one falls back to the
        /// other.
        /// </summary>
        internal static string Admin {
            get {
                return ResourceManager.GetString("Admin", resourceCulture);
            }
        }
        
        internal static string Administration {
            get {
                return ResourceManager.GetString("Administration", resourceCulture);
            }
        }
        
        /// <summary>
        /// The result goes through the same GetString path as every other property here, with no
        /// special handling.
        /// </summary>
        internal static string Admin_Url {
            get {
                return ResourceManager.GetString("Admin_Url", resourceCulture);
            }
        }
        
        /// <summary>
        /// The key is written without an underscore, so it must appear in the resource file in
        /// exactly this joined form.
        /// </summary>
        internal static string AdvancedSearch {
            get {
                return ResourceManager.GetString("AdvancedSearch", resourceCulture);
            }
        }
        
        internal static string Affiliate {
            get {
                return ResourceManager.GetString("Affiliate", resourceCulture);
            }
        }
        
        /// <summary>
        /// A very short key like this one is still matched in full; a resource stored as "all"
        /// would not be found because of case sensitivity.
        /// </summary>
        internal static string All {
            get {
                return ResourceManager.GetString("All", resourceCulture);
            }
        }
        
        internal static string Amount {
            get {
                return ResourceManager.GetString("Amount", resourceCulture);
            }
        }
        
        /// <summary>
        /// With Culture left null, two threads that have different CurrentUICulture values can read
        /// different text from this same property at the same time.
        /// </summary>
        internal static string Application_Log {
            get {
                return ResourceManager.GetString("Application_Log", resourceCulture);
            }
        }
        
        /// <summary>
        /// The stored text is returned exactly as stored, with no formatting or substitution
        /// applied in this class.
        /// </summary>
        internal static string Application_System_Version {
            get {
                return ResourceManager.GetString("Application_System_Version", resourceCulture);
            }
        }
        
        internal static string Apply {
            get {
                return ResourceManager.GetString("Apply", resourceCulture);
            }
        }
        
        /// <summary>
        /// "Apply_Filter" is independent of "Apply"; sharing a prefix does not link their values.
        /// </summary>
        internal static string Apply_Filter {
            get {
                return ResourceManager.GetString("Apply_Filter", resourceCulture);
            }
        }
        
        internal static string Approved {
            get {
                return ResourceManager.GetString("Approved", resourceCulture);
            }
        }
        
        /// <summary>
        /// The key is read verbatim, including its underscore and capital letters.
        /// </summary>
        internal static string Approve_Selected {
            get {
                return ResourceManager.GetString("Approve_Selected", resourceCulture);
            }
        }
        
        internal static string Archived {
            get {
                return ResourceManager.GetString("Archived", resourceCulture);
            }
        }
        
        /// <summary>
        /// The key is entirely uppercase, and lookup is case-sensitive, so the resource entry must
        /// use the same casing.
        /// </summary>
        internal static string ASCII {
            get {
                return ResourceManager.GetString("ASCII", resourceCulture);
            }
        }
        
        /// <summary>
        /// "Asset" and "Assets" are two entries, so each needs its own value per culture.
        /// </summary>
        internal static string Asset {
            get {
                return ResourceManager.GetString("Asset", resourceCulture);
            }
        }
        
        internal static string Assets {
            get {
                return ResourceManager.GetString("Assets", resourceCulture);
            }
        }
        
        /// <summary>
        /// Read at call time from the active culture; the result is null only when no culture in
        /// the fallback chain defines this key.
        /// </summary>
        internal static string Authorize_Only {
            get {
                return ResourceManager.GetString("Authorize_Only", resourceCulture);
            }
        }
        
        internal static string Available {
            get {
                return ResourceManager.GetString("Available", resourceCulture);
            }
        }
        
        /// <summary>
        /// The underscore in the key is significant to the lookup, since keys are compared exactly.
        /// </summary>
        internal static string Available_From {
            get {
                return ResourceManager.GetString("Available_From", resourceCulture);
            }
        }
        
        internal static string Back {
            get {
                return ResourceManager.GetString("Back", resourceCulture);
            }
        }
        
        /// <summary>
        /// The key mixes upper and lower case ("Back_to_Folders_List"), and the entry in the
        /// resource file must match that casing exactly.
        /// </summary>
        internal static string Back_to_Folders_List {
            get {
                return ResourceManager.GetString("Back_to_Folders_List", resourceCulture);
            }
        }
        
        /// <summary>
        /// The lowercase "to" in this key is significant for the same reason as in the previous
        /// key.
        /// </summary>
        internal static string Back_to_Workflow_List {
            get {
                return ResourceManager.GetString("Back_to_Workflow_List", resourceCulture);
            }
        }
        
        /// <summary>
        /// "Base_Price", "Base_Price_Invalid" and "Base_Price_Required" are three separate entries
        /// that share nothing but their prefix.
        /// </summary>
        internal static string Base_Price {
            get {
                return ResourceManager.GetString("Base_Price", resourceCulture);
            }
        }
        
        /// <summary>
        /// Any text this key holds is returned as stored; nothing here checks or parses the price
        /// value that the key's name mentions.
        /// </summary>
        internal static string Base_Price_Invalid {
            get {
                return ResourceManager.GetString("Base_Price_Invalid", resourceCulture);
            }
        }
        
        internal static string Base_Price_Required {
            get {
                return ResourceManager.GetString("Base_Price_Required", resourceCulture);
            }
        }
        
        /// <summary>
        /// The lookup follows the same culture fallback as every other getter in this class.
        /// </summary>
        internal static string Basic_Order_Information {
            get {
                return ResourceManager.GetString("Basic_Order_Information", resourceCulture);
            }
        }
        
        internal static string Billing_Address {
            get {
                return ResourceManager.GetString("Billing_Address", resourceCulture);
            }
        }
        
        /// <summary>
        /// "BooleanNo", "No" and "False" are three distinct keys, so each must be kept up to date
        /// on its own.
        /// </summary>
        internal static string BooleanNo {
            get {
                return ResourceManager.GetString("BooleanNo", resourceCulture);
            }
        }
        
        /// <summary>
        /// "BooleanYes" is likewise separate from "Yes" and "True".
        /// </summary>
        internal static string BooleanYes {
            get {
                return ResourceManager.GetString("BooleanYes", resourceCulture);
            }
        }
        
        /// <summary>
        /// The key is stored as shown; the class adds no ellipsis or other characters to the
        /// returned text.
        /// </summary>
        internal static string Browse_Ellipses {
            get {
                return ResourceManager.GetString("Browse_Ellipses", resourceCulture);
            }
        }
        
        internal static string Bundle {
            get {
                return ResourceManager.GetString("Bundle", resourceCulture);
            }
        }
        
        /// <summary>
        /// "BusinessFoundation" and "Business_Foundation" differ only by an underscore, yet they
        /// are separate keys with separate values.
        /// </summary>
        internal static string BusinessFoundation {
            get {
                return ResourceManager.GetString("BusinessFoundation", resourceCulture);
            }
        }
        
        /// <summary>
        /// This underscored form is looked up independently of the joined key above.
        /// </summary>
        internal static string Business_Foundation {
            get {
                return ResourceManager.GetString("Business_Foundation", resourceCulture);
            }
        }
        
        internal static string Business_Foundation_System_Version {
            get {
                return ResourceManager.GetString("Business_Foundation_System_Version", resourceCulture);
            }
        }
        
        /// <summary>
        /// The text comes from whichever culture resolves first in the fallback chain: the
        /// requested culture, then its parents, then the neutral resources.
        /// </summary>
        internal static string Calculate_Totals {
            get {
                return ResourceManager.GetString("Calculate_Totals", resourceCulture);
            }
        }
        
        internal static string Campaign {
            get {
                return ResourceManager.GetString("Campaign", resourceCulture);
            }
        }
        
        /// <summary>
        /// "Campaign" and "Campaigns" resolve independently of each other.
        /// </summary>
        internal static string Campaigns {
            get {
                return ResourceManager.GetString("Campaigns", resourceCulture);
            }
        }
        
        internal static string Cancel {
            get {
                return ResourceManager.GetString("Cancel", resourceCulture);
            }
        }
        
        /// <summary>
        /// If the resource entry for this key holds some type other than a string, the read throws
        /// InvalidOperationException instead of returning text.
        /// </summary>
        internal static string Cancel_Uploading {
            get {
                return ResourceManager.GetString("Cancel_Uploading", resourceCulture);
            }
        }
        
        internal static string Carts {
            get {
                return ResourceManager.GetString("Carts", resourceCulture);
            }
        }
        
        /// <summary>
        /// The key pairs "Cart" with "View" using an underscore, and the lookup uses exactly that
        /// form.
        /// </summary>
        internal static string Cart_View {
            get {
                return ResourceManager.GetString("Cart_View", resourceCulture);
            }
        }
        
        internal static string Catalog {
            get {
                return ResourceManager.GetString("Catalog", resourceCulture);
            }
        }
        
        internal static string Catalogs {
            get {
                return ResourceManager.GetString("Catalogs", resourceCulture);
            }
        }
        
        /// <summary>
        /// "Catalog", "Catalogs", "Catalog_Entry" and "Catalog_Node" are four separate lookups.
        /// </summary>
        internal static string Catalog_Entry {
            get {
                return ResourceManager.GetString("Catalog_Entry", resourceCulture);
            }
        }
        
        internal static string Catalog_Node {
            get {
                return ResourceManager.GetString("Catalog_Node", resourceCulture);
            }
        }
        
        /// <summary>
        /// Each getter of the *_System_Version form reads its own key; none of them is computed
        /// from another value.
        /// </summary>
        internal static string Catalog_System_Version {
            get {
                return ResourceManager.GetString("Catalog_System_Version", resourceCulture);
            }
        }
        
        internal static string Categories {
            get {
                return ResourceManager.GetString("Categories", resourceCulture);
            }
        }
        
        internal static string Category {
            get {
                return ResourceManager.GetString("Category", resourceCulture);
            }
        }
        
        /// <summary>
        /// Setting the static Culture property changes which resource set this key is read from,
        /// for all threads at once.
        /// </summary>
        internal static string Change_Language {
            get {
                return ResourceManager.GetString("Change_Language", resourceCulture);
            }
        }
        
        internal static string Change_Price {
            get {
                return ResourceManager.GetString("Change_Price", resourceCulture);
            }
        }
        
        /// <summary>
        /// A plain lookup with no fallback text of its own; the result is null if no culture
        /// defines "City".
        /// </summary>
        internal static string City {
            get {
                return ResourceManager.GetString("City", resourceCulture);
            }
        }
        
        internal static string Classes {
            get {
                return ResourceManager.GetString("Classes", resourceCulture);
            }
        }
        
        /// <summary>
        /// "Class_Name" and "Class_Type" are separate entries.
        /// </summary>
        internal static string Class_Name {
            get {
                return ResourceManager.GetString("Class_Name", resourceCulture);
            }
        }
        
        internal static string Class_Type {
            get {
                return ResourceManager.GetString("Class_Type", resourceCulture);
            }
        }
        
        /// <summary>
        /// The key is used exactly as written, with its underscore.
        /// </summary>
        internal static string Clone_Selected {
            get {
                return ResourceManager.GetString("Clone_Selected", resourceCulture);
            }
        }
        
        internal static string Close {
            get {
                return ResourceManager.GetString("Close", resourceCulture);
            }
        }
        
        /// <summary>
        /// "Close" and "Close_Window" are independent keys.
        /// </summary>
        internal static string Close_Window {
            get {
                return ResourceManager.GetString("Close_Window", resourceCulture);
            }
        }
        
        internal static string Code {
            get {
                return ResourceManager.GetString("Code", resourceCulture);
            }
        }
        
        /// <summary>
        /// "Code" and "Code_Required" are independent keys; nothing in this class pairs the two
        /// together.
        /// </summary>
        internal static string Code_Required {
            get {
                return ResourceManager.GetString("Code_Required", resourceCulture);
            }
        }
        
        internal static string Command_List {
            get {
                return ResourceManager.GetString("Command_List", resourceCulture);
            }
        }
        
        /// <summary>
        /// "Comment" and "Comments" are separate lookups, one singular and one plural.
        /// </summary>
        internal static string Comment {
            get {
                return ResourceManager.GetString("Comment", resourceCulture);
            }
        }
        
        internal static string Comments {
            get {
                return ResourceManager.GetString("Comments", resourceCulture);
            }
        }
        
        internal static string Common_Settings {
            get {
                return ResourceManager.GetString("Common_Settings", resourceCulture);
            }
        }
        
        /// <summary>
        /// The getter adds nothing to the stored text; it returns the resolved value, or null.
        /// </summary>
        internal static string Company {
            get {
                return ResourceManager.GetString("Company", resourceCulture);
            }
        }
        
        internal static string Compare {
            get {
                return ResourceManager.GetString("Compare", resourceCulture);
            }
        }
        
        internal static string Complete {
            get {
                return ResourceManager.GetString("Complete", resourceCulture);
            }
        }
        
        /// <summary>
        /// "Conditions" and "Condition_Id" are not linked by the lookup; each reads its own key.
        /// </summary>
        internal static string Conditions {
            get {
                return ResourceManager.GetString("Conditions", resourceCulture);
            }
        }
        
        internal static string Condition_Id {
            get {
                return ResourceManager.GetString("Condition_Id", resourceCulture);
            }
        }
        
        internal static string Configuration {
            get {
                return ResourceManager.GetString("Configuration", resourceCulture);
            }
        }
        
        internal static string Configuration_Parameters {
            get {
                return ResourceManager.GetString("Configuration_Parameters", resourceCulture);
            }
        }
        
        /// <summary>
        /// A long, camel-cased key; it must match the resource entry character for character.
        /// </summary>
        internal static string ConfirmAndNewPasswordNotEquals {
            get {
                return ResourceManager.GetString("ConfirmAndNewPasswordNotEquals", resourceCulture);
            }
        }
        
        /// <summary>
        /// "ConfirmNewPassword" has no underscores, whereas "New_Password" further down does, and
        /// they are separate keys.
        /// </summary>
        internal static string ConfirmNewPassword {
            get {
                return ResourceManager.GetString("ConfirmNewPassword", resourceCulture);
            }
        }
        
        internal static string Content {
            get {
                return ResourceManager.GetString("Content", resourceCulture);
            }
        }
        
        /// <summary>
        /// "Content" and "Content_Management" resolve separately.
        /// </summary>
        internal static string Content_Management {
            get {
                return ResourceManager.GetString("Content_Management", resourceCulture);
            }
        }
        
        internal static string Content_System_Version {
            get {
                return ResourceManager.GetString("Content_System_Version", resourceCulture);
            }
        }
        
        internal static string Controls_Set {
            get {
                return ResourceManager.GetString("Controls_Set", resourceCulture);
            }
        }
        
        /// <summary>
        /// The key is read verbatim, underscores included.
        /// </summary>
        internal static string Convert_To_Purchase_Order {
            get {
                return ResourceManager.GetString("Convert_To_Purchase_Order", resourceCulture);
            }
        }
        
        internal static string Copy {
            get {
                return ResourceManager.GetString("Copy", resourceCulture);
            }
        }
        
        internal static string Copy_Languages {
            get {
                return ResourceManager.GetString("Copy_Languages", resourceCulture);
            }
        }
        
        /// <summary>
        /// The key is all lowercase, so an entry stored with capital letters would not match it.
        /// </summary>
        internal static string copy_to_folder_colon {
            get {
                return ResourceManager.GetString("copy_to_folder_colon", resourceCulture);
            }
        }
        
        internal static string Core {
            get {
                return ResourceManager.GetString("Core", resourceCulture);
            }
        }
        
        internal static string Countries {
            get {
                return ResourceManager.GetString("Countries", resourceCulture);
            }
        }
        
        /// <summary>
        /// "Country_Code" and "Country_Name" are separate entries.
        /// </summary>
        internal static string Country_Code {
            get {
                return ResourceManager.GetString("Country_Code", resourceCulture);
            }
        }
        
        internal static string Country_Name {
            get {
                return ResourceManager.GetString("Country_Name", resourceCulture);
            }
        }
        
        /// <summary>
        /// This key is looked up like any other; the getter takes no argument, so any placeholder
        /// in the stored text has to be filled in by the caller.
        /// </summary>
        internal static string Country_With_Id_Not_Found {
            get {
                return ResourceManager.GetString("Country_With_Id_Not_Found", resourceCulture);
            }
        }
        
        /// <summary>
        /// The lookup uses the same static culture field as every other property in this class.
        /// </summary>
        internal static string County {
            get {
                return ResourceManager.GetString("County", resourceCulture);
            }
        }
        
        internal static string Coupon_Code {
            get {
                return ResourceManager.GetString("Coupon_Code", resourceCulture);
            }
        }
        
        internal static string Create {
            get {
                return ResourceManager.GetString("Create", resourceCulture);
            }
        }
        
        /// <summary>
        /// "Created", "Created_Before", "Created_By" and "Created_On" each map to their own key.
        /// </summary>
        internal static string Created {
            get {
                return ResourceManager.GetString("Created", resourceCulture);
            }
        }
        
        internal static string Created_Before {
            get {
                return ResourceManager.GetString("Created_Before", resourceCulture);
            }
        }
        
        internal static string Created_By {
            get {
                return ResourceManager.GetString("Created_By", resourceCulture);
            }
        }
        
        internal static string Created_On {
            get {
                return ResourceManager.GetString("Created_On", resourceCulture);
            }
        }
        
        internal static string Create_Exchange {
            get {
                return ResourceManager.GetString("Create_Exchange", resourceCulture);
            }
        }
        
        /// <summary>
        /// "Create_New" does not fall back to "Add_New" or "New"; each reads only its own key.
        /// </summary>
        internal static string Create_New {
            get {
                return ResourceManager.GetString("Create_New", resourceCulture);
            }
        }
        
        internal static string Create_Purchase_Order {
            get {
                return ResourceManager.GetString("Create_Purchase_Order", resourceCulture);
            }
        }
        
        /// <summary>
        /// The key keeps its underscore and capitals exactly.
        /// </summary>
        internal static string Credit_Card {
            get {
                return ResourceManager.GetString("Credit_Card", resourceCulture);
            }
        }
        
        internal static string Credit_Payment {
            get {
                return ResourceManager.GetString("Credit_Payment", resourceCulture);
            }
        }
        
        internal static string Currencies {
            get {
                return ResourceManager.GetString("Currencies", resourceCulture);
            }
        }
        
        /// <summary>
        /// "Currency" and "Currencies" are distinct keys.
        /// </summary>
        internal static string Currency {
            get {
                return ResourceManager.GetString("Currency", resourceCulture);
            }
        }
        
        internal static string Customer {
            get {
                return ResourceManager.GetString("Customer", resourceCulture);
            }
        }
        
        internal static string Customers {
            get {
                return ResourceManager.GetString("Customers", resourceCulture);
            }
        }
        
        internal static string Customer_Group {
            get {
                return ResourceManager.GetString("Customer_Group", resourceCulture);
            }
        }
        
        /// <summary>
        /// The capital "ID" in this key must match the resource entry, because matching is
        /// case-sensitive.
        /// </summary>
        internal static string Customer_ID {
            get {
                return ResourceManager.GetString("Customer_ID", resourceCulture);
            }
        }
        
        internal static string Customer_Information {
            get {
                return ResourceManager.GetString("Customer_Information", resourceCulture);
            }
        }
        
        internal static string Customer_Segments {
            get {
                return ResourceManager.GetString("Customer_Segments", resourceCulture);
            }
        }
        
        /// <summary>
        /// As with the other getters that take no argument, any substitution into the stored text
        /// is left to the caller.
        /// </summary>
        internal static string Customer_With_Name_Exists {
            get {
                return ResourceManager.GetString("Customer_With_Name_Exists", resourceCulture);
            }
        }
        
        internal static string Customization {
            get {
                return ResourceManager.GetString("Customization", resourceCulture);
            }
        }
        
        /// <summary>
        /// "Customization_Item", "Customization_Items" and the two Argument keys are four separate
        /// lookups.
        /// </summary>
        internal static string Customization_Item {
            get {
                return ResourceManager.GetString("Customization_Item", resourceCulture);
            }
        }
        
        internal static string Customization_Items {
            get {
                return ResourceManager.GetString("Customization_Items", resourceCulture);
            }
        }
        
        internal static string Customization_Item_Argument {
            get {
                return ResourceManager.GetString("Customization_Item_Argument", resourceCulture);
            }
        }
        
        internal static string Customization_Item_Arguments {
            get {
                return ResourceManager.GetString("Customization_Item_Arguments", resourceCulture);
            }
        }
        
        internal static string Custom_Page {
            get {
                return ResourceManager.GetString("Custom_Page", resourceCulture);
            }
        }
        
        internal static string Custom_Pages {
            get {
                return ResourceManager.GetString("Custom_Pages", resourceCulture);
            }
        }
        
        /// <summary>
        /// The key is read exactly as written.
        /// </summary>
        internal static string Dashboard_DashboardHome {
            get {
                return ResourceManager.GetString("Dashboard_DashboardHome", resourceCulture);
            }
        }
        
        internal static string Date_Range {
            get {
                return ResourceManager.GetString("Date_Range", resourceCulture);
            }
        }
        
        /// <summary>
        /// The returned text is the raw stored value; the getter does no date or time formatting.
        /// </summary>
        internal static string Date_Slash_Time {
            get {
                return ResourceManager.GetString("Date_Slash_Time", resourceCulture);
            }
        }
        
        internal static string Day {
            get {
                return ResourceManager.GetString("Day", resourceCulture);
            }
        }
        
        /// <summary>
        /// "Days_Ago" and "Day_Ago" are separate keys; this class never picks between singular and
        /// plural on its own.
        /// </summary>
        internal static string Days_Ago {
            get {
                return ResourceManager.GetString("Days_Ago", resourceCulture);
            }
        }
        
        internal static string Day_Ago {
            get {
                return ResourceManager.GetString("Day_Ago", resourceCulture);
            }
        }
        
        /// <summary>
        /// "Day_Phone" and "Evening_Phone" are independent entries.
        /// </summary>
        internal static string Day_Phone {
            get {
                return ResourceManager.GetString("Day_Phone", resourceCulture);
            }
        }
        
        /// <summary>
        /// A property named Default is an ordinary identifier here; it simply reads the "Default"
        /// key.
        /// </summary>
        internal static string Default {
            get {
                return ResourceManager.GetString("Default", resourceCulture);
            }
        }
        
        internal static string Default_Currency {
            get {
                return ResourceManager.GetString("Default_Currency", resourceCulture);
            }
        }
        
        internal static string Default_Language {
            get {
                return ResourceManager.GetString("Default_Language", resourceCulture);
            }
        }
        
        /// <summary>
        /// "Default_Length_Unit" and "Default_Weight_Unit" resolve separately.
        /// </summary>
        internal static string Default_Length_Unit {
            get {
                return ResourceManager.GetString("Default_Length_Unit", resourceCulture);
            }
        }
        
        internal static string Default_Site {
            get {
                return ResourceManager.GetString("Default_Site", resourceCulture);
            }
        }
        
        internal static string Default_Weight_Unit {
            get {
                return ResourceManager.GetString("Default_Weight_Unit", resourceCulture);
            }
        }
        
        /// <summary>
        /// "Delete", "Deleted", "Delete_All", "Delete_File", "Delete_Picture" and "Delete_Selected"
        /// are six independent lookups.
        /// </summary>
        internal static string Delete {
            get {
                return ResourceManager.GetString("Delete", resourceCulture);
            }
        }
        
        internal static string Deleted {
            get {
                return ResourceManager.GetString("Deleted", resourceCulture);
            }
        }
        
        internal static string Delete_All {
            get {
                return ResourceManager.GetString("Delete_All", resourceCulture);
            }
        }
        
        internal static string Delete_File {
            get {
                return ResourceManager.GetString("Delete_File", resourceCulture);
            }
        }
        
        internal static string Delete_Picture {
            get {
                return ResourceManager.GetString("Delete_Picture", resourceCulture);
            }
        }
        
        internal static string Delete_Selected {
            get {
                return ResourceManager.GetString("Delete_Selected", resourceCulture);
            }
        }
        
        /// <summary>
        /// Whatever is stored under this key is returned unchanged; this class does not split or
        /// join text with it.
        /// </summary>
        internal static string Delimiter {
            get {
                return ResourceManager.GetString("Delimiter", resourceCulture);
            }
        }
        
        internal static string Description {
            get {
                return ResourceManager.GetString("Description", resourceCulture);
            }
        }
        
        internal static string Design {
            get {
                return ResourceManager.GetString("Design", resourceCulture);
            }
        }
        
        /// <summary>
        /// The lookup follows the shared culture rule: Culture if it is set, otherwise the thread's
        /// CurrentUICulture.
        /// </summary>
        internal static string Dictionaries {
            get {
                return ResourceManager.GetString("Dictionaries", resourceCulture);
            }
        }
        
        internal static string Dimensions {
            get {
                return ResourceManager.GetString("Dimensions", resourceCulture);
            }
        }
        
        internal static string Disabled {
            get {
                return ResourceManager.GetString("Disabled", resourceCulture);
            }
        }
        
        /// <summary>
        /// "Discount", "Discount_Descr", "Discount_Total" and the later "Total_Discount" are all
        /// separate keys.
        /// </summary>
        internal static string Discount {
            get {
                return ResourceManager.GetString("Discount", resourceCulture);
            }
        }
        
        internal static string Discount_Descr {
            get {
                return ResourceManager.GetString("Discount_Descr", resourceCulture);
            }
        }
        
        /// <summary>
        /// "Discount_Total" and "Total_Discount" contain the same words in a different order, and
        /// each has its own entry.
        /// </summary>
        internal static string Discount_Total {
            get {
                return ResourceManager.GetString("Discount_Total", resourceCulture);
            }
        }
        
        internal static string Display_Name {
            get {
                return ResourceManager.GetString("Display_Name", resourceCulture);
            }
        }
        
        internal static string Display_Template {
            get {
                return ResourceManager.GetString("Display_Template", resourceCulture);
            }
        }
        
        /// <summary>
        /// A plain key lookup; the result is null if no culture defines it.
        /// </summary>
        internal static string District {
            get {
                return ResourceManager.GetString("District", resourceCulture);
            }
        }
        
        internal static string Domains {
            get {
                return ResourceManager.GetString("Domains", resourceCulture);
            }
        }
        
        internal static string Download {
            get {
                return ResourceManager.GetString("Download", resourceCulture);
            }
        }
        
        /// <summary>
        /// The key is read exactly as shown.
        /// </summary>
        internal static string Draft_List {
            get {
                return ResourceManager.GetString("Draft_List", resourceCulture);
            }
        }
        
        internal static string Edit {
            get {
                return ResourceManager.GetString("Edit", resourceCulture);
            }
        }
        
        internal static string Editor {
            get {
                return ResourceManager.GetString("Editor", resourceCulture);
            }
        }
        
        /// <summary>
        /// "Edit", "Editor" and "Edit_Command" do not share a lookup.
        /// </summary>
        internal static string Edit_Command {
            get {
                return ResourceManager.GetString("Edit_Command", resourceCulture);
            }
        }
        
        internal static string Edit_Date {
            get {
                return ResourceManager.GetString("Edit_Date", resourceCulture);
            }
        }
        
        internal static string Edit_Shipping_Address {
            get {
                return ResourceManager.GetString("Edit_Shipping_Address", resourceCulture);
            }
        }
        
        internal static string Edit_Shipping_Method {
            get {
                return ResourceManager.GetString("Edit_Shipping_Method", resourceCulture);
            }
        }
        
        internal static string Effective_Date {
            get {
                return ResourceManager.GetString("Effective_Date", resourceCulture);
            }
        }
        
        /// <summary>
        /// "Email", "Email_Address" and "E_mail" are three different keys that are resolved
        /// separately.
        /// </summary>
        internal static string Email {
            get {
                return ResourceManager.GetString("Email", resourceCulture);
            }
        }
        
        internal static string Email_Address {
            get {
                return ResourceManager.GetString("Email_Address", resourceCulture);
            }
        }
        
        /// <summary>
        /// The key mixes an underscore with a camel-cased suffix and must be matched exactly as
        /// written.
        /// </summary>
        internal static string Email_AlreadyUse {
            get {
                return ResourceManager.GetString("Email_AlreadyUse", resourceCulture);
            }
        }
        
        /// <summary>
        /// The stored text is returned untouched; the getter does not add parentheses.
        /// </summary>
        internal static string Empty_Parenthesis {
            get {
                return ResourceManager.GetString("Empty_Parenthesis", resourceCulture);
            }
        }
        
        internal static string Enabled {
            get {
                return ResourceManager.GetString("Enabled", resourceCulture);
            }
        }
        
        /// <summary>
        /// Within this class, the name Encoding refers to this property, which is one reason the
        /// type references at the top are written with global:: qualification.
        /// </summary>
        internal static string Encoding {
            get {
                return ResourceManager.GetString("Encoding", resourceCulture);
            }
        }
        
        internal static string Ends {
            get {
                return ResourceManager.GetString("Ends", resourceCulture);
            }
        }
        
        /// <summary>
        /// "Ends" and "End_Date" are separate keys.
        /// </summary>
        internal static string End_Date {
            get {
                return ResourceManager.GetString("End_Date", resourceCulture);
            }
        }
        
        internal static string Enter_Valid_Value {
            get {
                return ResourceManager.GetString("Enter_Valid_Value", resourceCulture);
            }
        }
        
        /// <summary>
        /// "Entries", "Entry" and "EntryId" each resolve on their own.
        /// </summary>
        internal static string Entries {
            get {
                return ResourceManager.GetString("Entries", resourceCulture);
            }
        }
        
        internal static string Entry {
            get {
                return ResourceManager.GetString("Entry", resourceCulture);
            }
        }
        
        internal static string EntryId {
            get {
                return ResourceManager.GetString("EntryId", resourceCulture);
            }
        }
        
        internal static string Estimated {
            get {
                return ResourceManager.GetString("Estimated", resourceCulture);
            }
        }
        
        internal static string Evening_Phone {
            get {
                return ResourceManager.GetString("Evening_Phone", resourceCulture);
            }
        }
        
        internal static string Exclude {
            get {
                return ResourceManager.GetString("Exclude", resourceCulture);
            }
        }
        
        /// <summary>
        /// "Expires" and "Expires_On" are distinct entries.
        /// </summary>
        internal static string Expires {
            get {
                return ResourceManager.GetString("Expires", resourceCulture);
            }
        }
        
        internal static string Expires_On {
            get {
                return ResourceManager.GetString("Expires_On", resourceCulture);
            }
        }
        
        internal static string Export {
            get {
                return ResourceManager.GetString("Export", resourceCulture);
            }
        }
        
        /// <summary>
        /// "ExportLog" and "Export_Log" differ only by an underscore, and each needs its own value.
        /// </summary>
        internal static string ExportLog {
            get {
                return ResourceManager.GetString("ExportLog", resourceCulture);
            }
        }
        
        internal static string Export_Log {
            get {
                return ResourceManager.GetString("Export_Log", resourceCulture);
            }
        }
        
        /// <summary>
        /// "Export_MetaData" and "Export_Meta_Data" are likewise two keys that differ only in
        /// underscores.
        /// </summary>
        internal static string Export_MetaData {
            get {
                return ResourceManager.GetString("Export_MetaData", resourceCulture);
            }
        }
        
        internal static string Export_Meta_Data {
            get {
                return ResourceManager.GetString("Export_Meta_Data", resourceCulture);
            }
        }
        
        internal static string Export_Site {
            get {
                return ResourceManager.GetString("Export_Site", resourceCulture);
            }
        }
        
        internal static string Expression {
            get {
                return ResourceManager.GetString("Expression", resourceCulture);
            }
        }
        
        /// <summary>
        /// "ExpressionId" and "Expression_Id" are separate lookups, despite the similar names.
        /// </summary>
        internal static string ExpressionId {
            get {
                return ResourceManager.GetString("ExpressionId", resourceCulture);
            }
        }
        
        internal static string Expressions {
            get {
                return ResourceManager.GetString("Expressions", resourceCulture);
            }
        }
        
        internal static string Expression_Id {
            get {
                return ResourceManager.GetString("Expression_Id", resourceCulture);
            }
        }
        
        internal static string Extended_Attributes {
            get {
                return ResourceManager.GetString("Extended_Attributes", resourceCulture);
            }
        }
        
        /// <summary>
        /// The underscore in "E_mail" makes this key distinct from "Email".
        /// </summary>
        internal static string E_mail {
            get {
                return ResourceManager.GetString("E_mail", resourceCulture);
            }
        }
        
        internal static string Failed {
            get {
                return ResourceManager.GetString("Failed", resourceCulture);
            }
        }
        
        /// <summary>
        /// This property is named False and reads the "False" key; it holds text, not a Boolean
        /// value.
        /// </summary>
        internal static string False {
            get {
                return ResourceManager.GetString("False", resourceCulture);
            }
        }
        
        internal static string Fax_Number {
            get {
                return ResourceManager.GetString("Fax_Number", resourceCulture);
            }
        }
        
        internal static string Field {
            get {
                return ResourceManager.GetString("Field", resourceCulture);
            }
        }
        
        internal static string Fields {
            get {
                return ResourceManager.GetString("Fields", resourceCulture);
            }
        }
        
        internal static string Field_Name {
            get {
                return ResourceManager.GetString("Field_Name", resourceCulture);
            }
        }
        
        /// <summary>
        /// Read from the active culture on each access, with nothing cached in this class.
        /// </summary>
        internal static string Files_Available_For_Import {
            get {
                return ResourceManager.GetString("Files_Available_For_Import", resourceCulture);
            }
        }
        
        internal static string File_For_Saving {
            get {
                return ResourceManager.GetString("File_For_Saving", resourceCulture);
            }
        }
        
        internal static string File_Name {
            get {
                return ResourceManager.GetString("File_Name", resourceCulture);
            }
        }
        
        internal static string File_Uploading {
            get {
                return ResourceManager.GetString("File_Uploading", resourceCulture);
            }
        }
        
        /// <summary>
        /// The key is read exactly as written.
        /// </summary>
        internal static string Filter_Settings {
            get {
                return ResourceManager.GetString("Filter_Settings", resourceCulture);
            }
        }
        
        internal static string Find {
            get {
                return ResourceManager.GetString("Find", resourceCulture);
            }
        }
        
        internal static string First_Name {
            get {
                return ResourceManager.GetString("First_Name", resourceCulture);
            }
        }
        
        /// <summary>
        /// The stored text is returned as is; nothing in this class changes any status.
        /// </summary>
        internal static string Flip_Status {
            get {
                return ResourceManager.GetString("Flip_Status", resourceCulture);
            }
        }
        
        internal static string Folder {
            get {
                return ResourceManager.GetString("Folder", resourceCulture);
            }
        }
        
        internal static string Folders_And_Pages {
            get {
                return ResourceManager.GetString("Folders_And_Pages", resourceCulture);
            }
        }
        
        internal static string Folders_List {
            get {
                return ResourceManager.GetString("Folders_List", resourceCulture);
            }
        }
        
        /// <summary>
        /// "Friendly_Name" and "Friendly_Name_Required" are independent entries.
        /// </summary>
        internal static string Friendly_Name {
            get {
                return ResourceManager.GetString("Friendly_Name", resourceCulture);
            }
        }
        
        internal static string Friendly_Name_Required {
            get {
                return ResourceManager.GetString("Friendly_Name_Required", resourceCulture);
            }
        }
        
        internal static string From {
            get {
                return ResourceManager.GetString("From", resourceCulture);
            }
        }
        
        /// <summary>
        /// "From" and "From_Lowercase" are separate keys, so each culture file must supply both.
        /// </summary>
        internal static string From_Lowercase {
            get {
                return ResourceManager.GetString("From_Lowercase", resourceCulture);
            }
        }
        
        internal static string Full_Path {
            get {
                return ResourceManager.GetString("Full_Path", resourceCulture);
            }
        }
        
        internal static string Gateway {
            get {
                return ResourceManager.GetString("Gateway", resourceCulture);
            }
        }
        
        /// <summary>
        /// The key's suffix is part of the name that is looked up, and nothing in this class
        /// applies case changes to the result.
        /// </summary>
        internal static string Generic_Configure_AllCaps {
            get {
                return ResourceManager.GetString("Generic_Configure_AllCaps", resourceCulture);
            }
        }
        
        internal static string Geo_Code {
            get {
                return ResourceManager.GetString("Geo_Code", resourceCulture);
            }
        }
        
        /// <summary>
        /// "Google_Analytics" and "Google_Analytics_Description" resolve independently.
        /// </summary>
        internal static string Google_Analytics {
            get {
                return ResourceManager.GetString("Google_Analytics", resourceCulture);
            }
        }
        
        internal static string Google_Analytics_Description {
            get {
                return ResourceManager.GetString("Google_Analytics_Description", resourceCulture);
            }
        }
        
        internal static string Group {
            get {
                return ResourceManager.GetString("Group", resourceCulture);
            }
        }
        
        /// <summary>
        /// "Group", "Group_By" and "Group_Name" are three separate lookups.
        /// </summary>
        internal static string Group_By {
            get {
                return ResourceManager.GetString("Group_By", resourceCulture);
            }
        }
        
        internal static string Group_Name {
            get {
                return ResourceManager.GetString("Group_Name", resourceCulture);
            }
        }
        
        internal static string Handling_Total {
            get {
                return ResourceManager.GetString("Handling_Total", resourceCulture);
            }
        }
        
        internal static string Height {
            get {
                return ResourceManager.GetString("Height", resourceCulture);
            }
        }
        
        /// <summary>
        /// "Hide" and "Hide_Panel" are independent keys.
        /// </summary>
        internal static string Hide {
            get {
                return ResourceManager.GetString("Hide", resourceCulture);
            }
        }
        
        internal static string Hide_Panel {
            get {
                return ResourceManager.GetString("Hide_Panel", resourceCulture);
            }
        }
        
        internal static string History {
            get {
                return ResourceManager.GetString("History", resourceCulture);
            }
        }
        
        /// <summary>
        /// "Hours_Ago" and "Hour_Ago" are separate keys; choosing between them is left to the
        /// caller.
        /// </summary>
        internal static string Hours_Ago {
            get {
                return ResourceManager.GetString("Hours_Ago", resourceCulture);
            }
        }
        
        internal static string Hour_Ago {
            get {
                return ResourceManager.GetString("Hour_Ago", resourceCulture);
            }
        }
        
        /// <summary>
        /// The key is all uppercase, and case-sensitive matching means the resource entry must be
        /// "ID" as well.
        /// </summary>
        internal static string ID {
            get {
                return ResourceManager.GetString("ID", resourceCulture);
            }
        }
        
        internal static string Identity {
            get {
                return ResourceManager.GetString("Identity", resourceCulture);
            }
        }
        
        internal static string Ignore {
            get {
                return ResourceManager.GetString("Ignore", resourceCulture);
            }
        }
        
        /// <summary>
        /// "Ignore", "Ignored" and "Ignore_All" do not share a value.
        /// </summary>
        internal static string Ignored {
            get {
                return ResourceManager.GetString("Ignored", resourceCulture);
            }
        }
        
        internal static string Ignore_All {
            get {
                return ResourceManager.GetString("Ignore_All", resourceCulture);
            }
        }
        
        internal static string Import {
            get {
                return ResourceManager.GetString("Import", resourceCulture);
            }
        }
        
        internal static string Import_Export {
            get {
                return ResourceManager.GetString("Import_Export", resourceCulture);
            }
        }
        
        /// <summary>
        /// "Import_MetaData" and "Import_Meta_Data" differ only in underscores, and each is looked
        /// up on its own.
        /// </summary>
        internal static string Import_MetaData {
            get {
                return ResourceManager.GetString("Import_MetaData", resourceCulture);
            }
        }
        
        internal static string Import_Meta_Data {
            get {
                return ResourceManager.GetString("Import_Meta_Data", resourceCulture);
            }
        }
        
        internal static string Import_Site {
            get {
                return ResourceManager.GetString("Import_Site", resourceCulture);
            }
        }
        
        internal static string Import_Taxes {
            get {
                return ResourceManager.GetString("Import_Taxes", resourceCulture);
            }
        }
        
        /// <summary>
        /// "Active" and "Inactive" are separate keys; neither value is derived from the other.
        /// </summary>
        internal static string Inactive {
            get {
                return ResourceManager.GetString("Inactive", resourceCulture);
            }
        }
        
        internal static string Index {
            get {
                return ResourceManager.GetString("Index", resourceCulture);
            }
        }
        
        internal static string Information {
            get {
                return ResourceManager.GetString("Information", resourceCulture);
            }
        }
        
        internal static string Insert {
            get {
                return ResourceManager.GetString("Insert", resourceCulture);
            }
        }
        
        internal static string Install {
            get {
                return ResourceManager.GetString("Install", resourceCulture);
            }
        }
        
        /// <summary>
        /// The key uses an uppercase "IP" prefix, and it must match exactly.
        /// </summary>
        internal static string IP_Address {
            get {
                return ResourceManager.GetString("IP_Address", resourceCulture);
            }
        }
        
        /// <summary>
        /// "IsActive" and "Is_Active", and likewise "IsDefault" and "Is_Default", are distinct
        /// pairs of keys.
        /// </summary>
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
        
        internal static string IsLocal {
            get {
                return ResourceManager.GetString("IsLocal", resourceCulture);
            }
        }
        
        internal static string Is_Active {
            get {
                return ResourceManager.GetString("Is_Active", resourceCulture);
            }
        }
        
        internal static string Is_Default {
            get {
                return ResourceManager.GetString("Is_Default", resourceCulture);
            }
        }
        
        internal static string Is_Primary {
            get {
                return ResourceManager.GetString("Is_Primary", resourceCulture);
            }
        }
        
        /// <summary>
        /// This property and its key are both lowercase; a resource stored as "Items" would not be
        /// found.
        /// </summary>
        internal static string items {
            get {
                return ResourceManager.GetString("items", resourceCulture);
            }
        }
        
        internal static string Items_To_Ship {
            get {
                return ResourceManager.GetString("Items_To_Ship", resourceCulture);
            }
        }
        
        /// <summary>
        /// The key "Key" is read like any other; the property name only labels the lookup.
        /// </summary>
        internal static string Key {
            get {
                return ResourceManager.GetString("Key", resourceCulture);
            }
        }
        
        internal static string Keywords {
            get {
                return ResourceManager.GetString("Keywords", resourceCulture);
            }
        }
        
        internal static string Label {
            get {
                return ResourceManager.GetString("Label", resourceCulture);
            }
        }
        
        /// <summary>
        /// "Language", "Languages" and "Language_Edit" resolve separately.
        /// </summary>
        internal static string Language {
            get {
                return ResourceManager.GetString("Language", resourceCulture);
            }
        }
        
        internal static string Languages {
            get {
                return ResourceManager.GetString("Languages", resourceCulture);
            }
        }
        
        internal static string Language_Edit {
            get {
                return ResourceManager.GetString("Language_Edit", resourceCulture);
            }
        }
        
        /// <summary>
        /// The various Last_* keys are all separate entries.
        /// </summary>
        internal static string Last_Activity {
            get {
                return ResourceManager.GetString("Last_Activity", resourceCulture);
            }
        }
        
        internal static string Last_Lockout {
            get {
                return ResourceManager.GetString("Last_Lockout", resourceCulture);
            }
        }
        
        internal static string Last_Login {
            get {
                return ResourceManager.GetString("Last_Login", resourceCulture);
            }
        }
        
        internal static string Last_Modified {
            get {
                return ResourceManager.GetString("Last_Modified", resourceCulture);
            }
        }
        
        internal static string Last_Name {
            get {
                return ResourceManager.GetString("Last_Name", resourceCulture);
            }
        }
        
        internal static string Last_Password_Changed {
            get {
                return ResourceManager.GetString("Last_Password_Changed", resourceCulture);
            }
        }
        
        internal static string Last_Updated {
            get {
                return ResourceManager.GetString("Last_Updated", resourceCulture);
            }
        }
        
        /// <summary>
        /// "Latin_Symbols_Only" and "Latin_Symbols_Only_Start_With_Letter" are two keys; this class
        /// does no character validation of its own.
        /// </summary>
        internal static string Latin_Symbols_Only {
            get {
                return ResourceManager.GetString("Latin_Symbols_Only", resourceCulture);
            }
        }
        
        internal static string Latin_Symbols_Only_Start_With_Letter {
            get {
                return ResourceManager.GetString("Latin_Symbols_Only_Start_With_Letter", resourceCulture);
            }
        }
        
        internal static string Layout_Management {
            get {
                return ResourceManager.GetString("Layout_Management", resourceCulture);
            }
        }
        
        internal static string Length {
            get {
                return ResourceManager.GetString("Length", resourceCulture);
            }
        }
        
        internal static string License_Info {
            get {
                return ResourceManager.GetString("License_Info", resourceCulture);
            }
        }
        
        internal static string Licensing {
            get {
                return ResourceManager.GetString("Licensing", resourceCulture);
            }
        }
        
        /// <summary>
        /// "Line_1" and "Line_2" are independent keys that differ only in their final digit.
        /// </summary>
        internal static string Line_1 {
            get {
                return ResourceManager.GetString("Line_1", resourceCulture);
            }
        }
        
        internal static string Line_2 {
            get {
                return ResourceManager.GetString("Line_2", resourceCulture);
            }
        }
        
        internal static string Line_Items {
            get {
                return ResourceManager.GetString("Line_Items", resourceCulture);
            }
        }
        
        /// <summary>
        /// A lowercase key, matched with its exact casing.
        /// </summary>
        internal static string link_to_folder {
            get {
                return ResourceManager.GetString("link_to_folder", resourceCulture);
            }
        }
        
        internal static string List {
            get {
                return ResourceManager.GetString("List", resourceCulture);
            }
        }
        
        internal static string List_Of_Sites {
            get {
                return ResourceManager.GetString("List_Of_Sites", resourceCulture);
            }
        }
        
        internal static string List_Price {
            get {
                return ResourceManager.GetString("List_Price", resourceCulture);
            }
        }
        
        /// <summary>
        /// An uppercase key, returned as plain text with nothing added.
        /// </summary>
        internal static string LITERAL {
            get {
                return ResourceManager.GetString("LITERAL", resourceCulture);
            }
        }
        
        internal static string Load {
            get {
                return ResourceManager.GetString("Load", resourceCulture);
            }
        }
        
        /// <summary>
        /// "Loading", "Loading_Ellipsis" and "Load_Ellipsis" are three separate lookups.
        /// </summary>
        internal static string Loading {
            get {
                return ResourceManager.GetString("Loading", resourceCulture);
            }
        }
        
        internal static string Loading_Ellipsis {
            get {
                return ResourceManager.GetString("Loading_Ellipsis", resourceCulture);
            }
        }
        
        internal static string Load_Ellipsis {
            get {
                return ResourceManager.GetString("Load_Ellipsis", resourceCulture);
            }
        }
        
        internal static string Locked_Out {
            get {
                return ResourceManager.GetString("Locked_Out", resourceCulture);
            }
        }
        
        internal static string Login {
            get {
                return ResourceManager.GetString("Login", resourceCulture);
            }
        }
        
        /// <summary>
        /// The key is read verbatim, with its underscores.
        /// </summary>
        internal static string Login_As_Customer {
            get {
                return ResourceManager.GetString("Login_As_Customer", resourceCulture);
            }
        }
        
        internal static string Logs {
            get {
                return ResourceManager.GetString("Logs", resourceCulture);
            }
        }
        
        /// <summary>
        /// "Logs" and "Log_Id" are separate entries.
        /// </summary>
        internal static string Log_Id {
            get {
                return ResourceManager.GetString("Log_Id", resourceCulture);
            }
        }
        
        internal static string Manage {
            get {
                return ResourceManager.GetString("Manage", resourceCulture);
            }
        }
        
        internal static string Management {
            get {
                return ResourceManager.GetString("Management", resourceCulture);
            }
        }
        
        internal static string Marketing {
            get {
                return ResourceManager.GetString("Marketing", resourceCulture);
            }
        }
        
        internal static string Marketing_System_Version {
            get {
                return ResourceManager.GetString("Marketing_System_Version", resourceCulture);
            }
        }
        
        /// <summary>
        /// The key text is used exactly as written and resolves like the other *_Version keys.
        /// </summary>
        internal static string Mediachase_Commerce_Manager_Version {
            get {
                return ResourceManager.GetString("Mediachase_Commerce_Manager_Version", resourceCulture);
            }
        }
        
        internal static string Members {
            get {
                return ResourceManager.GetString("Members", resourceCulture);
            }
        }
        
        internal static string Menu {
            get {
                return ResourceManager.GetString("Menu", resourceCulture);
            }
        }
        
        /// <summary>
        /// "MenuID" and "MenuItemID" end with an uppercase "ID", unlike "Condition_Id" or "Log_Id";
        /// each key is spelled exactly as its resource entry is.
        /// </summary>
        internal static string MenuID {
            get {
                return ResourceManager.GetString("MenuID", resourceCulture);
            }
        }
        
        internal static string MenuItemID {
            get {
                return ResourceManager.GetString("MenuItemID", resourceCulture);
            }
        }
        
        internal static string Menus {
            get {
                return ResourceManager.GetString("Menus", resourceCulture);
            }
        }
        
        /// <summary>
        /// The Menu_* keys are each independent lookups.
        /// </summary>
        internal static string Menu_Edit {
            get {
                return ResourceManager.GetString("Menu_Edit", resourceCulture);
            }
        }
        
        internal static string Menu_Item_Edit {
            get {
                return ResourceManager.GetString("Menu_Item_Edit", resourceCulture);
            }
        }
        
        internal static string Menu_Item_List {
            get {
                return ResourceManager.GetString("Menu_Item_List", resourceCulture);
            }
        }
        
        internal static string Menu_List {
            get {
                return ResourceManager.GetString("Menu_List", resourceCulture);
            }
        }
        
        internal static string Menu_Overview {
            get {
                return ResourceManager.GetString("Menu_Overview", resourceCulture);
            }
        }
        
        /// <summary>
        /// A camel-cased key with underscores; any substitution into the stored text is the
        /// caller's job, because the getter takes no argument.
        /// </summary>
        internal static string MetaField_With_Name_AlreadyExists {
            get {
                return ResourceManager.GetString("MetaField_With_Name_AlreadyExists", resourceCulture);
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
        
        /// <summary>
        /// "Meta_Data" and "Meta_Data_Edit" are separate from "Export_MetaData" and the other
        /// joined forms.
        /// </summary>
        internal static string Meta_Data {
            get {
                return ResourceManager.GetString("Meta_Data", resourceCulture);
            }
        }
        
        internal static string Meta_Data_Edit {
            get {
                return ResourceManager.GetString("Meta_Data_Edit", resourceCulture);
            }
        }
        
        internal static string Meta_Fields {
            get {
                return ResourceManager.GetString("Meta_Fields", resourceCulture);
            }
        }
        
        internal static string Meta_Field_Edit {
            get {
                return ResourceManager.GetString("Meta_Field_Edit", resourceCulture);
            }
        }
        
        internal static string Methods {
            get {
                return ResourceManager.GetString("Methods", resourceCulture);
            }
        }
        
        internal static string Method_Name {
            get {
                return ResourceManager.GetString("Method_Name", resourceCulture);
            }
        }
        
        internal static string Minimum_Quantity {
            get {
                return ResourceManager.GetString("Minimum_Quantity", resourceCulture);
            }
        }
        
        /// <summary>
        /// "Minutes_Ago" and "Minute_Ago" follow the same singular and plural split as the day and
        /// hour keys.
        /// </summary>
        internal static string Minutes_Ago {
            get {
                return ResourceManager.GetString("Minutes_Ago", resourceCulture);
            }
        }
        
        internal static string Minute_Ago {
            get {
                return ResourceManager.GetString("Minute_Ago", resourceCulture);
            }
        }
        
        internal static string Modified {
            get {
                return ResourceManager.GetString("Modified", resourceCulture);
            }
        }
        
        internal static string Modified_Date {
            get {
                return ResourceManager.GetString("Modified_Date", resourceCulture);
            }
        }
        
        internal static string Modify {
            get {
                return ResourceManager.GetString("Modify", resourceCulture);
            }
        }
        
        internal static string Month {
            get {
                return ResourceManager.GetString("Month", resourceCulture);
            }
        }
        
        internal static string More_Actions {
            get {
                return ResourceManager.GetString("More_Actions", resourceCulture);
            }
        }
        
        /// <summary>
        /// "Move", "Move_Copy", "Move_Folders_Pages" and "Move_To_Folder" each read their own key.
        /// </summary>
        internal static string Move {
            get {
                return ResourceManager.GetString("Move", resourceCulture);
            }
        }
        
        internal static string Move_Copy {
            get {
                return ResourceManager.GetString("Move_Copy", resourceCulture);
            }
        }
        
        internal static string Move_Folders_Pages {
            get {
                return ResourceManager.GetString("Move_Folders_Pages", resourceCulture);
            }
        }
        
        /// <summary>
        /// A lowercase key, matched with its exact casing.
        /// </summary>
        internal static string move_or {
            get {
                return ResourceManager.GetString("move_or", resourceCulture);
            }
        }
        
        internal static string Move_To_Folder {
            get {
                return ResourceManager.GetString("Move_To_Folder", resourceCulture);
            }
        }
        
        internal static string Multi_Language {
            get {
                return ResourceManager.GetString("Multi_Language", resourceCulture);
            }
        }
        
        internal static string My_Work {
            get {
                return ResourceManager.GetString("My_Work", resourceCulture);
            }
        }
        
        /// <summary>
        /// "Name", "Name_Lowercase" and "Name_Required" are separate lookups.
        /// </summary>
        internal static string Name {
            get {
                return ResourceManager.GetString("Name", resourceCulture);
            }
        }
        
        internal static string Name_Lowercase {
            get {
                return ResourceManager.GetString("Name_Lowercase", resourceCulture);
            }
        }
        
        internal static string Name_Required {
            get {
                return ResourceManager.GetString("Name_Required", resourceCulture);
            }
        }
        
        internal static string New {
            get {
                return ResourceManager.GetString("New", resourceCulture);
            }
        }
        
        /// <summary>
        /// The key is read exactly as written.
        /// </summary>
        internal static string NewPassword_Description {
            get {
                return ResourceManager.GetString("NewPassword_Description", resourceCulture);
            }
        }
        
        internal static string New_Address {
            get {
                return ResourceManager.GetString("New_Address", resourceCulture);
            }
        }
        
        internal static string New_Campaign {
            get {
                return ResourceManager.GetString("New_Campaign", resourceCulture);
            }
        }
        
        internal static string New_Command {
            get {
                return ResourceManager.GetString("New_Command", resourceCulture);
            }
        }
        
        internal static string New_Expression {
            get {
                return ResourceManager.GetString("New_Expression", resourceCulture);
            }
        }
        
        internal static string New_File {
            get {
                return ResourceManager.GetString("New_File", resourceCulture);
            }
        }
        
        internal static string New_Folder {
            get {
                return ResourceManager.GetString("New_Folder", resourceCulture);
            }
        }
        
        internal static string New_Item {
            get {
                return ResourceManager.GetString("New_Item", resourceCulture);
            }
        }
        
        internal static string New_Language {
            get {
                return ResourceManager.GetString("New_Language", resourceCulture);
            }
        }
        
        internal static string New_Menu_Item {
            get {
                return ResourceManager.GetString("New_Menu_Item", resourceCulture);
            }
        }
        
        internal static string New_Meta_Class {
            get {
                return ResourceManager.GetString("New_Meta_Class", resourceCulture);
            }
        }
        
        internal static string New_Meta_Field {
            get {
                return ResourceManager.GetString("New_Meta_Field", resourceCulture);
            }
        }
        
        internal static string New_Order {
            get {
                return ResourceManager.GetString("New_Order", resourceCulture);
            }
        }
        
        internal static string New_Page {
            get {
                return ResourceManager.GetString("New_Page", resourceCulture);
            }
        }
        
        /// <summary>
        /// "New_Password" is distinct from "ConfirmNewPassword" and from "NewPassword_Description".
        /// </summary>
        internal static string New_Password {
            get {
                return ResourceManager.GetString("New_Password", resourceCulture);
            }
        }
        
        internal static string New_Payment_Plan {
            get {
                return ResourceManager.GetString("New_Payment_Plan", resourceCulture);
            }
        }
        
        internal static string New_Policy {
            get {
                return ResourceManager.GetString("New_Policy", resourceCulture);
            }
        }
        
        internal static string New_Promotion {
            get {
                return ResourceManager.GetString("New_Promotion", resourceCulture);
            }
        }
        
        internal static string New_Purchase_Order {
            get {
                return ResourceManager.GetString("New_Purchase_Order", resourceCulture);
            }
        }
        
        internal static string New_Return_Reason {
            get {
                return ResourceManager.GetString("New_Return_Reason", resourceCulture);
            }
        }
        
        internal static string New_Segment {
            get {
                return ResourceManager.GetString("New_Segment", resourceCulture);
            }
        }
        
        internal static string New_Shipment {
            get {
                return ResourceManager.GetString("New_Shipment", resourceCulture);
            }
        }
        
        internal static string New_Shopping_Cart {
            get {
                return ResourceManager.GetString("New_Shopping_Cart", resourceCulture);
            }
        }
        
        internal static string New_Site {
            get {
                return ResourceManager.GetString("New_Site", resourceCulture);
            }
        }
        
        internal static string New_Top_Menu {
            get {
                return ResourceManager.GetString("New_Top_Menu", resourceCulture);
            }
        }
        
        internal static string New_Warehouse {
            get {
                return ResourceManager.GetString("New_Warehouse", resourceCulture);
            }
        }
        
        /// <summary>
        /// "No" is separate from "BooleanNo" and "False".
        /// </summary>
        internal static string No {
            get {
                return ResourceManager.GetString("No", resourceCulture);
            }
        }
        
        internal static string Node {
            get {
                return ResourceManager.GetString("Node", resourceCulture);
            }
        }
        
        /// <summary>
        /// "NodeId" is written without an underscore, and the lookup uses exactly that form.
        /// </summary>
        internal static string NodeId {
            get {
                return ResourceManager.GetString("NodeId", resourceCulture);
            }
        }
        
        internal static string Nodes {
            get {
                return ResourceManager.GetString("Nodes", resourceCulture);
            }
        }
        
        internal static string None_Parenthesized {
            get {
                return ResourceManager.GetString("None_Parenthesized", resourceCulture);
            }
        }
        
        internal static string Notes {
            get {
                return ResourceManager.GetString("Notes", resourceCulture);
            }
        }
        
        internal static string Note_Text {
            get {
                return ResourceManager.GetString("Note_Text", resourceCulture);
            }
        }
        
        /// <summary>
        /// A lowercase key, case-sensitive like every other.
        /// </summary>
        internal static string not_set_parenthesized {
            get {
                return ResourceManager.GetString("not_set_parenthesized", resourceCulture);
            }
        }
        
        internal static string No_Items {
            get {
                return ResourceManager.GetString("No_Items", resourceCulture);
            }
        }
        
        internal static string Object_Key {
            get {
                return ResourceManager.GetString("Object_Key", resourceCulture);
            }
        }
        
        internal static string Object_Type {
            get {
                return ResourceManager.GetString("Object_Type", resourceCulture);
            }
        }
        
        /// <summary>
        /// The two-letter key "OK" is uppercase, and its resource entry must match that casing.
        /// </summary>
        internal static string OK {
            get {
                return ResourceManager.GetString("OK", resourceCulture);
            }
        }
        
        internal static string Open_Customer_Profile {
            get {
                return ResourceManager.GetString("Open_Customer_Profile", resourceCulture);
            }
        }
        
        internal static string Operation {
            get {
                return ResourceManager.GetString("Operation", resourceCulture);
            }
        }
        
        internal static string Options {
            get {
                return ResourceManager.GetString("Options", resourceCulture);
            }
        }
        
        internal static string Order {
            get {
                return ResourceManager.GetString("Order", resourceCulture);
            }
        }
        
        internal static string Ordering {
            get {
                return ResourceManager.GetString("Ordering", resourceCulture);
            }
        }
        
        internal static string Orders {
            get {
                return ResourceManager.GetString("Orders", resourceCulture);
            }
        }
        
        /// <summary>
        /// Each OrderStatus_* key is looked up separately; this class does not map any order status
        /// value to a key.
        /// </summary>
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
        
        /// <summary>
        /// The Order_* keys are separate entries.
        /// </summary>
        internal static string Order_Search {
            get {
                return ResourceManager.GetString("Order_Search", resourceCulture);
            }
        }
        
        internal static string Order_Select_Billing_Address {
            get {
                return ResourceManager.GetString("Order_Select_Billing_Address", resourceCulture);
            }
        }
        
        internal static string Order_Summary {
            get {
                return ResourceManager.GetString("Order_Summary", resourceCulture);
            }
        }
        
        internal static string Order_System {
            get {
                return ResourceManager.GetString("Order_System", resourceCulture);
            }
        }
        
        internal static string Order_System_Version {
            get {
                return ResourceManager.GetString("Order_System_Version", resourceCulture);
            }
        }
        
        internal static string Organization {
            get {
                return ResourceManager.GetString("Organization", resourceCulture);
            }
        }
        
        internal static string Organizations {
            get {
                return ResourceManager.GetString("Organizations", resourceCulture);
            }
        }
        
        internal static string Originated_By {
            get {
                return ResourceManager.GetString("Originated_By", resourceCulture);
            }
        }
        
        /// <summary>
        /// A lowercase key, matched with its exact casing.
        /// </summary>
        internal static string or_more {
            get {
                return ResourceManager.GetString("or_more", resourceCulture);
            }
        }
        
        /// <summary>
        /// A property named Overview; it reads the "Overview" key like every other getter.
        /// </summary>
        internal static string Overview {
            get {
                return ResourceManager.GetString("Overview", resourceCulture);
            }
        }
        
        internal static string Owner {
            get {
                return ResourceManager.GetString("Owner", resourceCulture);
            }
        }
        
        internal static string Package {
            get {
                return ResourceManager.GetString("Package", resourceCulture);
            }
        }
        
        internal static string Packages {
            get {
                return ResourceManager.GetString("Packages", resourceCulture);
            }
        }
        
        internal static string Package_Name {
            get {
                return ResourceManager.GetString("Package_Name", resourceCulture);
            }
        }
        
        internal static string Packing {
            get {
                return ResourceManager.GetString("Packing", resourceCulture);
            }
        }
        
        internal static string Page {
            get {
                return ResourceManager.GetString("Page", resourceCulture);
            }
        }
        
        /// <summary>
        /// "Page", "Page_Navigation", "Page_Size" and "Page_Template" are four independent keys.
        /// </summary>
        internal static string Page_Navigation {
            get {
                return ResourceManager.GetString("Page_Navigation", resourceCulture);
            }
        }
        
        internal static string Page_Size {
            get {
                return ResourceManager.GetString("Page_Size", resourceCulture);
            }
        }
        
        internal static string Page_Template {
            get {
                return ResourceManager.GetString("Page_Template", resourceCulture);
            }
        }
        
        internal static string Parameters {
            get {
                return ResourceManager.GetString("Parameters", resourceCulture);
            }
        }
        
        /// <summary>
        /// "Params" and "Parameters" are two different keys.
        /// </summary>
        internal static string Params {
            get {
                return ResourceManager.GetString("Params", resourceCulture);
            }
        }
        
        internal static string Parent {
            get {
                return ResourceManager.GetString("Parent", resourceCulture);
            }
        }
        
        internal static string Password {
            get {
                return ResourceManager.GetString("Password", resourceCulture);
            }
        }
        
        /// <summary>
        /// These validation keys only supply text; the getter enforces no password rule.
        /// </summary>
        internal static string Password_Min_Length_ValidationError {
            get {
                return ResourceManager.GetString("Password_Min_Length_ValidationError", resourceCulture);
            }
        }
        
        internal static string Password_Strong_ValidationError {
            get {
                return ResourceManager.GetString("Password_Strong_ValidationError", resourceCulture);
            }
        }
        
        /// <summary>
        /// The property and the key share the spelling "Pasword", and the resource entry must use
        /// that same spelling for the lookup to succeed.
        /// </summary>
        internal static string Pasword_NonAlphabetChars_Num_ValidationError {
            get {
                return ResourceManager.GetString("Pasword_NonAlphabetChars_Num_ValidationError", resourceCulture);
            }
        }
        
        /// <summary>
        /// Within this class, Path names this property, so any code added here that needs
        /// System.IO.Path must qualify it.
        /// </summary>
        internal static string Path {
            get {
                return ResourceManager.GetString("Path", resourceCulture);
            }
        }
        
        internal static string Payments {
            get {
                return ResourceManager.GetString("Payments", resourceCulture);
            }
        }
        
        internal static string Payment_Methods {
            get {
                return ResourceManager.GetString("Payment_Methods", resourceCulture);
            }
        }
        
        internal static string Payment_Method_Description {
            get {
                return ResourceManager.GetString("Payment_Method_Description", resourceCulture);
            }
        }
        
        internal static string Payment_Method_Exists {
            get {
                return ResourceManager.GetString("Payment_Method_Exists", resourceCulture);
            }
        }
        
        /// <summary>
        /// The Payment_Plan* keys each resolve on their own.
        /// </summary>
        internal static string Payment_Plans_Recurring {
            get {
                return ResourceManager.GetString("Payment_Plans_Recurring", resourceCulture);
            }
        }
        
        internal static string Payment_Plan_Details {
            get {
                return ResourceManager.GetString("Payment_Plan_Details", resourceCulture);
            }
        }
        
        internal static string Payment_Plan_Edit {
            get {
                return ResourceManager.GetString("Payment_Plan_Edit", resourceCulture);
            }
        }
        
        internal static string Payment_Plan_New {
            get {
                return ResourceManager.GetString("Payment_Plan_New", resourceCulture);
            }
        }
        
        internal static string Payment_Plan_View {
            get {
                return ResourceManager.GetString("Payment_Plan_View", resourceCulture);
            }
        }
        
        /// <summary>
        /// Read from the active culture on each access.
        /// </summary>
        internal static string Pending {
            get {
                return ResourceManager.GetString("Pending", resourceCulture);
            }
        }
        
        internal static string Permissions {
            get {
                return ResourceManager.GetString("Permissions", resourceCulture);
            }
        }
        
        internal static string Phone_Number {
            get {
                return ResourceManager.GetString("Phone_Number", resourceCulture);
            }
        }
        
        internal static string Pick_Lists {
            get {
                return ResourceManager.GetString("Pick_Lists", resourceCulture);
            }
        }
        
        internal static string Picture {
            get {
                return ResourceManager.GetString("Picture", resourceCulture);
            }
        }
        
        internal static string Placed_Price {
            get {
                return ResourceManager.GetString("Placed_Price", resourceCulture);
            }
        }
        
        internal static string Policies {
            get {
                return ResourceManager.GetString("Policies", resourceCulture);
            }
        }
        
        /// <summary>
        /// "Policy_Id", "Policy_Name" and "Policy_Status" are separate keys.
        /// </summary>
        internal static string Policy_Id {
            get {
                return ResourceManager.GetString("Policy_Id", resourceCulture);
            }
        }
        
        internal static string Policy_Name {
            get {
                return ResourceManager.GetString("Policy_Name", resourceCulture);
            }
        }
        
        internal static string Policy_Status {
            get {
                return ResourceManager.GetString("Policy_Status", resourceCulture);
            }
        }
        
        internal static string Postal_Code {
            get {
                return ResourceManager.GetString("Postal_Code", resourceCulture);
            }
        }
        
        internal static string Posted_Values {
            get {
                return ResourceManager.GetString("Posted_Values", resourceCulture);
            }
        }
        
        /// <summary>
        /// "Price", "List_Price", "Placed_Price" and "Base_Price" are all separate lookups.
        /// </summary>
        internal static string Price {
            get {
                return ResourceManager.GetString("Price", resourceCulture);
            }
        }
        
        internal static string Priority {
            get {
                return ResourceManager.GetString("Priority", resourceCulture);
            }
        }
        
        internal static string Processed {
            get {
                return ResourceManager.GetString("Processed", resourceCulture);
            }
        }
        
        internal static string Processing_Url {
            get {
                return ResourceManager.GetString("Processing_Url", resourceCulture);
            }
        }
        
        internal static string Process_Payments {
            get {
                return ResourceManager.GetString("Process_Payments", resourceCulture);
            }
        }
        
        internal static string Products {
            get {
                return ResourceManager.GetString("Products", resourceCulture);
            }
        }
        
        internal static string Product_Relations_List {
            get {
                return ResourceManager.GetString("Product_Relations_List", resourceCulture);
            }
        }
        
        /// <summary>
        /// The key is read exactly as written.
        /// </summary>
        internal static string Product_Relations_Tab_Label {
            get {
                return ResourceManager.GetString("Product_Relations_Tab_Label", resourceCulture);
            }
        }
        
        internal static string Promotions {
            get {
                return ResourceManager.GetString("Promotions", resourceCulture);
            }
        }
        
        internal static string Properties {
            get {
                return ResourceManager.GetString("Properties", resourceCulture);
            }
        }
        
        internal static string Provider {
            get {
                return ResourceManager.GetString("Provider", resourceCulture);
            }
        }
        
        internal static string Providers {
            get {
                return ResourceManager.GetString("Providers", resourceCulture);
            }
        }
        
        internal static string Purchase_Orders {
            get {
                return ResourceManager.GetString("Purchase_Orders", resourceCulture);
            }
        }
        
        internal static string Purchase_Orders_By_Status {
            get {
                return ResourceManager.GetString("Purchase_Orders_By_Status", resourceCulture);
            }
        }
        
        internal static string Purchase_Order_Details {
            get {
                return ResourceManager.GetString("Purchase_Order_Details", resourceCulture);
            }
        }
        
        internal static string Purchase_Order_Edit {
            get {
                return ResourceManager.GetString("Purchase_Order_Edit", resourceCulture);
            }
        }
        
        internal static string Purchase_Order_New {
            get {
                return ResourceManager.GetString("Purchase_Order_New", resourceCulture);
            }
        }
        
        /// <summary>
        /// "Qty" and "Quantity" are separate keys; neither one falls back to the other.
        /// </summary>
        internal static string Qty {
            get {
                return ResourceManager.GetString("Qty", resourceCulture);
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
        
        internal static string Rates {
            get {
                return ResourceManager.GetString("Rates", resourceCulture);
            }
        }
        
        /// <summary>
        /// "Rate", "Rates" and "Rate_Date" each have their own entry.
        /// </summary>
        internal static string Rate_Date {
            get {
                return ResourceManager.GetString("Rate_Date", resourceCulture);
            }
        }
        
        internal static string Read {
            get {
                return ResourceManager.GetString("Read", resourceCulture);
            }
        }
        
        internal static string Reason {
            get {
                return ResourceManager.GetString("Reason", resourceCulture);
            }
        }
        
        internal static string Receiving {
            get {
                return ResourceManager.GetString("Receiving", resourceCulture);
            }
        }
        
        internal static string Region {
            get {
                return ResourceManager.GetString("Region", resourceCulture);
            }
        }
        
        internal static string Regions {
            get {
                return ResourceManager.GetString("Regions", resourceCulture);
            }
        }
        
        internal static string Region_Code {
            get {
                return ResourceManager.GetString("Region_Code", resourceCulture);
            }
        }
        
        internal static string Region_Name {
            get {
                return ResourceManager.GetString("Region_Name", resourceCulture);
            }
        }
        
        /// <summary>
        /// The Region_* keys resolve independently of one another.
        /// </summary>
        internal static string Region_Name_Exists {
            get {
                return ResourceManager.GetString("Region_Name_Exists", resourceCulture);
            }
        }
        
        internal static string Region_Name_New {
            get {
                return ResourceManager.GetString("Region_Name_New", resourceCulture);
            }
        }
        
        internal static string Rejected_List {
            get {
                return ResourceManager.GetString("Rejected_List", resourceCulture);
            }
        }
        
        internal static string Reject_Selected {
            get {
                return ResourceManager.GetString("Reject_Selected", resourceCulture);
            }
        }
        
        internal static string Released_For_Shipping {
            get {
                return ResourceManager.GetString("Released_For_Shipping", resourceCulture);
            }
        }
        
        internal static string Remaining {
            get {
                return ResourceManager.GetString("Remaining", resourceCulture);
            }
        }
        
        internal static string Remove {
            get {
                return ResourceManager.GetString("Remove", resourceCulture);
            }
        }
        
        internal static string Replace {
            get {
                return ResourceManager.GetString("Replace", resourceCulture);
            }
        }
        
        internal static string Replace_All {
            get {
                return ResourceManager.GetString("Replace_All", resourceCulture);
            }
        }
        
        internal static string Replication_Wizard {
            get {
                return ResourceManager.GetString("Replication_Wizard", resourceCulture);
            }
        }
        
        internal static string Reporting {
            get {
                return ResourceManager.GetString("Reporting", resourceCulture);
            }
        }
        
        /// <summary>
        /// "RequiredField" and "Required_Field_Missing" are distinct keys.
        /// </summary>
        internal static string RequiredField {
            get {
                return ResourceManager.GetString("RequiredField", resourceCulture);
            }
        }
        
        internal static string Required_Field_Missing {
            get {
                return ResourceManager.GetString("Required_Field_Missing", resourceCulture);
            }
        }
        
        internal static string Reserved {
            get {
                return ResourceManager.GetString("Reserved", resourceCulture);
            }
        }
        
        internal static string Restricted_Payments {
            get {
                return ResourceManager.GetString("Restricted_Payments", resourceCulture);
            }
        }
        
        internal static string Restricted_Shipping_Methods {
            get {
                return ResourceManager.GetString("Restricted_Shipping_Methods", resourceCulture);
            }
        }
        
        internal static string Returns {
            get {
                return ResourceManager.GetString("Returns", resourceCulture);
            }
        }
        
        internal static string Return_Reason {
            get {
                return ResourceManager.GetString("Return_Reason", resourceCulture);
            }
        }
        
        internal static string Return_Reasons {
            get {
                return ResourceManager.GetString("Return_Reasons", resourceCulture);
            }
        }
        
        internal static string Roles {
            get {
                return ResourceManager.GetString("Roles", resourceCulture);
            }
        }
        
        /// <summary>
        /// The key is returned as stored; the getter itself performs no role check.
        /// </summary>
        internal static string Role_Exists {
            get {
                return ResourceManager.GetString("Role_Exists", resourceCulture);
            }
        }
        
        internal static string Role_Name {
            get {
                return ResourceManager.GetString("Role_Name", resourceCulture);
            }
        }
        
        internal static string Sale {
            get {
                return ResourceManager.GetString("Sale", resourceCulture);
            }
        }
        
        internal static string Sales {
            get {
                return ResourceManager.GetString("Sales", resourceCulture);
            }
        }
        
        /// <summary>
        /// "Sale", "Sales" and "Sale_Code" are three separate lookups.
        /// </summary>
        internal static string Sale_Code {
            get {
                return ResourceManager.GetString("Sale_Code", resourceCulture);
            }
        }
        
        internal static string Save {
            get {
                return ResourceManager.GetString("Save", resourceCulture);
            }
        }
        
        /// <summary>
        /// "Save", "Save_All", "Save_Changes" and "Save_The_File" are four distinct entries.
        /// </summary>
        internal static string Save_All {
            get {
                return ResourceManager.GetString("Save_All", resourceCulture);
            }
        }
        
        internal static string Save_Changes {
            get {
                return ResourceManager.GetString("Save_Changes", resourceCulture);
            }
        }
        
        internal static string Save_The_File {
            get {
                return ResourceManager.GetString("Save_The_File", resourceCulture);
            }
        }
        
        internal static string Schedule {
            get {
                return ResourceManager.GetString("Schedule", resourceCulture);
            }
        }
        
        internal static string Scope {
            get {
                return ResourceManager.GetString("Scope", resourceCulture);
            }
        }
        
        internal static string Search {
            get {
                return ResourceManager.GetString("Search", resourceCulture);
            }
        }
        
        internal static string Search_Help {
            get {
                return ResourceManager.GetString("Search_Help", resourceCulture);
            }
        }
        
        internal static string Search_Index {
            get {
                return ResourceManager.GetString("Search_Index", resourceCulture);
            }
        }
        
        internal static string Search_Manager {
            get {
                return ResourceManager.GetString("Search_Manager", resourceCulture);
            }
        }
        
        /// <summary>
        /// The key is read exactly as written; this getter returns only the localized text stored
        /// under it.
        /// </summary>
        internal static string SecurityKey {
            get {
                return ResourceManager.GetString("SecurityKey", resourceCulture);
            }
        }
        
        internal static string Security_System_Version {
            get {
                return ResourceManager.GetString("Security_System_Version", resourceCulture);
            }
        }
        
        /// <summary>
        /// Each select_* key is lowercase and must match its resource entry's casing.
        /// </summary>
        internal static string select_affiliate {
            get {
                return ResourceManager.GetString("select_affiliate", resourceCulture);
            }
        }
        
        internal static string select_class {
            get {
                return ResourceManager.GetString("select_class", resourceCulture);
            }
        }
        
        internal static string select_currency {
            get {
                return ResourceManager.GetString("select_currency", resourceCulture);
            }
        }
        
        internal static string select_language {
            get {
                return ResourceManager.GetString("select_language", resourceCulture);
            }
        }
        
        internal static string select_length_unit {
            get {
                return ResourceManager.GetString("select_length_unit", resourceCulture);
            }
        }
        
        internal static string select_shipping_option {
            get {
                return ResourceManager.GetString("select_shipping_option", resourceCulture);
            }
        }
        
        /// <summary>
        /// Unlike the lowercase select_* keys around it, this key starts with a capital letter, and
        /// the difference matters for the lookup.
        /// </summary>
        internal static string Select_Status_Bold {
            get {
                return ResourceManager.GetString("Select_Status_Bold", resourceCulture);
            }
        }
        
        internal static string select_tax_category {
            get {
                return ResourceManager.GetString("select_tax_category", resourceCulture);
            }
        }
        
        internal static string select_weight_unit {
            get {
                return ResourceManager.GetString("select_weight_unit", resourceCulture);
            }
        }
        
        internal static string Send_Notifications {
            get {
                return ResourceManager.GetString("Send_Notifications", resourceCulture);
            }
        }
        
        /// <summary>
        /// An uppercase key, matched exactly.
        /// </summary>
        internal static string SEO {
            get {
                return ResourceManager.GetString("SEO", resourceCulture);
            }
        }
        
        internal static string Settings {
            get {
                return ResourceManager.GetString("Settings", resourceCulture);
            }
        }
        
        internal static string Set_Dimensions {
            get {
                return ResourceManager.GetString("Set_Dimensions", resourceCulture);
            }
        }
        
        /// <summary>
        /// "Shipment", "Shipments", "Shipment_Details" and "Shipment_Summary" each resolve on their
        /// own.
        /// </summary>
        internal static string Shipment {
            get {
                return ResourceManager.GetString("Shipment", resourceCulture);
            }
        }
        
        internal static string Shipments {
            get {
                return ResourceManager.GetString("Shipments", resourceCulture);
            }
        }
        
        internal static string Shipment_Details {
            get {
                return ResourceManager.GetString("Shipment_Details", resourceCulture);
            }
        }
        
        internal static string Shipment_Summary {
            get {
                return ResourceManager.GetString("Shipment_Summary", resourceCulture);
            }
        }
        
        internal static string Shipping {
            get {
                return ResourceManager.GetString("Shipping", resourceCulture);
            }
        }
        
        internal static string Shipping_Address {
            get {
                return ResourceManager.GetString("Shipping_Address", resourceCulture);
            }
        }
        
        internal static string Shipping_Jurisdictions {
            get {
                return ResourceManager.GetString("Shipping_Jurisdictions", resourceCulture);
            }
        }
        
        internal static string Shipping_Jurisdiction_Groups {
            get {
                return ResourceManager.GetString("Shipping_Jurisdiction_Groups", resourceCulture);
            }
        }
        
        internal static string Shipping_Method {
            get {
                return ResourceManager.GetString("Shipping_Method", resourceCulture);
            }
        }
        
        internal static string Shipping_Methods {
            get {
                return ResourceManager.GetString("Shipping_Methods", resourceCulture);
            }
        }
        
        /// <summary>
        /// Like the other *_Exists keys, it holds text only; the getter takes no argument, so any
        /// substitution into it is left to the caller.
        /// </summary>
        internal static string Shipping_Method_Exists {
            get {
                return ResourceManager.GetString("Shipping_Method_Exists", resourceCulture);
            }
        }
        
        internal static string Shipping_Method_Required {
            get {
                return ResourceManager.GetString("Shipping_Method_Required", resourceCulture);
            }
        }
        
        internal static string Shipping_Option_Name_Exists {
            get {
                return ResourceManager.GetString("Shipping_Option_Name_Exists", resourceCulture);
            }
        }
        
        internal static string Shipping_Packages {
            get {
                return ResourceManager.GetString("Shipping_Packages", resourceCulture);
            }
        }
        
        internal static string Shipping_Providers {
            get {
                return ResourceManager.GetString("Shipping_Providers", resourceCulture);
            }
        }
        
        internal static string Shipping_Receiving {
            get {
                return ResourceManager.GetString("Shipping_Receiving", resourceCulture);
            }
        }
        
        internal static string Shipping_Total {
            get {
                return ResourceManager.GetString("Shipping_Total", resourceCulture);
            }
        }
        
        internal static string Shopping_Cart_New {
            get {
                return ResourceManager.GetString("Shopping_Cart_New", resourceCulture);
            }
        }
        
        internal static string Show {
            get {
                return ResourceManager.GetString("Show", resourceCulture);
            }
        }
        
        internal static string Site {
            get {
                return ResourceManager.GetString("Site", resourceCulture);
            }
        }
        
        /// <summary>
        /// "SiteId" has no underscore, while "Site_Edit", "Site_List" and the others do.
        /// </summary>
        internal static string SiteId {
            get {
                return ResourceManager.GetString("SiteId", resourceCulture);
            }
        }
        
        internal static string Sites {
            get {
                return ResourceManager.GetString("Sites", resourceCulture);
            }
        }
        
        internal static string Site_Edit {
            get {
                return ResourceManager.GetString("Site_Edit", resourceCulture);
            }
        }
        
        internal static string Site_List {
            get {
                return ResourceManager.GetString("Site_List", resourceCulture);
            }
        }
        
        internal static string Site_Name {
            get {
                return ResourceManager.GetString("Site_Name", resourceCulture);
            }
        }
        
        internal static string Site_Overview {
            get {
                return ResourceManager.GetString("Site_Overview", resourceCulture);
            }
        }
        
        internal static string Site_Permissions {
            get {
                return ResourceManager.GetString("Site_Permissions", resourceCulture);
            }
        }
        
        internal static string Site_Templates {
            get {
                return ResourceManager.GetString("Site_Templates", resourceCulture);
            }
        }
        
        internal static string Size {
            get {
                return ResourceManager.GetString("Size", resourceCulture);
            }
        }
        
        /// <summary>
        /// "SortOrder" and "Sort_Order" differ only by an underscore, and each is looked up
        /// separately.
        /// </summary>
        internal static string SortOrder {
            get {
                return ResourceManager.GetString("SortOrder", resourceCulture);
            }
        }
        
        internal static string Sort_Order {
            get {
                return ResourceManager.GetString("Sort_Order", resourceCulture);
            }
        }
        
        internal static string Sort_Order_Invalid {
            get {
                return ResourceManager.GetString("Sort_Order_Invalid", resourceCulture);
            }
        }
        
        internal static string Sort_Order_Required {
            get {
                return ResourceManager.GetString("Sort_Order_Required", resourceCulture);
            }
        }
        
        internal static string Source {
            get {
                return ResourceManager.GetString("Source", resourceCulture);
            }
        }
        
        internal static string Source_Type {
            get {
                return ResourceManager.GetString("Source_Type", resourceCulture);
            }
        }
        
        /// <summary>
        /// The stored value is returned unchanged; the getter never substitutes a literal space for
        /// it.
        /// </summary>
        internal static string Space {
            get {
                return ResourceManager.GetString("Space", resourceCulture);
            }
        }
        
        internal static string Spell_Check {
            get {
                return ResourceManager.GetString("Spell_Check", resourceCulture);
            }
        }
        
        internal static string Split_Shipment {
            get {
                return ResourceManager.GetString("Split_Shipment", resourceCulture);
            }
        }
        
        internal static string Starts {
            get {
                return ResourceManager.GetString("Starts", resourceCulture);
            }
        }
        
        internal static string Start_Date {
            get {
                return ResourceManager.GetString("Start_Date", resourceCulture);
            }
        }
        
        internal static string Start_Export {
            get {
                return ResourceManager.GetString("Start_Export", resourceCulture);
            }
        }
        
        internal static string Start_Import {
            get {
                return ResourceManager.GetString("Start_Import", resourceCulture);
            }
        }
        
        /// <summary>
        /// "State", "State_List" and "State_Province_Code" are separate keys.
        /// </summary>
        internal static string State {
            get {
                return ResourceManager.GetString("State", resourceCulture);
            }
        }
        
        internal static string State_List {
            get {
                return ResourceManager.GetString("State_List", resourceCulture);
            }
        }
        
        internal static string State_Province_Code {
            get {
                return ResourceManager.GetString("State_Province_Code", resourceCulture);
            }
        }
        
        internal static string Status {
            get {
                return ResourceManager.GetString("Status", resourceCulture);
            }
        }
        
        /// <summary>
        /// "StatusId" is distinct from "Status" and "Policy_Status".
        /// </summary>
        internal static string StatusId {
            get {
                return ResourceManager.GetString("StatusId", resourceCulture);
            }
        }
        
        internal static string Sub_Total {
            get {
                return ResourceManager.GetString("Sub_Total", resourceCulture);
            }
        }
        
        internal static string Succeeded {
            get {
                return ResourceManager.GetString("Succeeded", resourceCulture);
            }
        }
        
        internal static string Suggestions {
            get {
                return ResourceManager.GetString("Suggestions", resourceCulture);
            }
        }
        
        internal static string Summary {
            get {
                return ResourceManager.GetString("Summary", resourceCulture);
            }
        }
        
        internal static string Supports_Recurring {
            get {
                return ResourceManager.GetString("Supports_Recurring", resourceCulture);
            }
        }
        
        internal static string Suspended {
            get {
                return ResourceManager.GetString("Suspended", resourceCulture);
            }
        }
        
        /// <summary>
        /// Because this class declares a property named System, a bare System.* reference inside
        /// the class would bind to this property instead of the namespace; the global:: prefixes on
        /// the type names above avoid that.
        /// </summary>
        internal static string System {
            get {
                return ResourceManager.GetString("System", resourceCulture);
            }
        }
        
        internal static string System_Keyword {
            get {
                return ResourceManager.GetString("System_Keyword", resourceCulture);
            }
        }
        
        internal static string System_Log {
            get {
                return ResourceManager.GetString("System_Log", resourceCulture);
            }
        }
        
        internal static string System_Name {
            get {
                return ResourceManager.GetString("System_Name", resourceCulture);
            }
        }
        
        internal static string System_Name_Required {
            get {
                return ResourceManager.GetString("System_Name_Required", resourceCulture);
            }
        }
        
        internal static string System_Settings {
            get {
                return ResourceManager.GetString("System_Settings", resourceCulture);
            }
        }
        
        internal static string Tab {
            get {
                return ResourceManager.GetString("Tab", resourceCulture);
            }
        }
        
        /// <summary>
        /// "Taxes", "Taxes_Configuration" and the Tax_* keys are all separate entries.
        /// </summary>
        internal static string Taxes {
            get {
                return ResourceManager.GetString("Taxes", resourceCulture);
            }
        }
        
        internal static string Taxes_Configuration {
            get {
                return ResourceManager.GetString("Taxes_Configuration", resourceCulture);
            }
        }
        
        internal static string Tax_Category {
            get {
                return ResourceManager.GetString("Tax_Category", resourceCulture);
            }
        }
        
        internal static string Tax_Category_Required {
            get {
                return ResourceManager.GetString("Tax_Category_Required", resourceCulture);
            }
        }
        
        /// <summary>
        /// "Tax_Import_Instructions" and "Tax_Import_Warning" are separate keys; the stored text is
        /// returned as is.
        /// </summary>
        internal static string Tax_Import_Instructions {
            get {
                return ResourceManager.GetString("Tax_Import_Instructions", resourceCulture);
            }
        }
        
        internal static string Tax_Import_Warning {
            get {
                return ResourceManager.GetString("Tax_Import_Warning", resourceCulture);
            }
        }
        
        internal static string Tax_Jurisdictions {
            get {
                return ResourceManager.GetString("Tax_Jurisdictions", resourceCulture);
            }
        }
        
        internal static string Tax_Jurisdiction_Groups {
            get {
                return ResourceManager.GetString("Tax_Jurisdiction_Groups", resourceCulture);
            }
        }
        
        internal static string Tax_Total {
            get {
                return ResourceManager.GetString("Tax_Total", resourceCulture);
            }
        }
        
        internal static string Tax_Type_Description {
            get {
                return ResourceManager.GetString("Tax_Type_Description", resourceCulture);
            }
        }
        
        internal static string Tax_Values {
            get {
                return ResourceManager.GetString("Tax_Values", resourceCulture);
            }
        }
        
        internal static string Templates {
            get {
                return ResourceManager.GetString("Templates", resourceCulture);
            }
        }
        
        internal static string Templates_List {
            get {
                return ResourceManager.GetString("Templates_List", resourceCulture);
            }
        }
        
        internal static string Template_Edit {
            get {
                return ResourceManager.GetString("Template_Edit", resourceCulture);
            }
        }
        
        /// <summary>
        /// A property named Text; it simply reads the "Text" key.
        /// </summary>
        internal static string Text {
            get {
                return ResourceManager.GetString("Text", resourceCulture);
            }
        }
        
        internal static string This_Month {
            get {
                return ResourceManager.GetString("This_Month", resourceCulture);
            }
        }
        
        internal static string This_Week {
            get {
                return ResourceManager.GetString("This_Week", resourceCulture);
            }
        }
        
        internal static string Time_Required {
            get {
                return ResourceManager.GetString("Time_Required", resourceCulture);
            }
        }
        
        internal static string Title {
            get {
                return ResourceManager.GetString("Title", resourceCulture);
            }
        }
        
        /// <summary>
        /// "To" and "To_Lowercase" are separate keys, like the From pair.
        /// </summary>
        internal static string To {
            get {
                return ResourceManager.GetString("To", resourceCulture);
            }
        }
        
        internal static string Today {
            get {
                return ResourceManager.GetString("Today", resourceCulture);
            }
        }
        
        internal static string Tooltip {
            get {
                return ResourceManager.GetString("Tooltip", resourceCulture);
            }
        }
        
        internal static string Total {
            get {
                return ResourceManager.GetString("Total", resourceCulture);
            }
        }
        
        /// <summary>
        /// "TOTAL_AllCaps" is a key separate from "Total"; this class does no uppercasing.
        /// </summary>
        internal static string TOTAL_AllCaps {
            get {
                return ResourceManager.GetString("TOTAL_AllCaps", resourceCulture);
            }
        }
        
        internal static string Total_Discount {
            get {
                return ResourceManager.GetString("Total_Discount", resourceCulture);
            }
        }
        
        internal static string Total_Information {
            get {
                return ResourceManager.GetString("Total_Information", resourceCulture);
            }
        }
        
        internal static string Total_Return_Amount {
            get {
                return ResourceManager.GetString("Total_Return_Amount", resourceCulture);
            }
        }
        
        internal static string To_Lowercase {
            get {
                return ResourceManager.GetString("To_Lowercase", resourceCulture);
            }
        }
        
        internal static string Tracking_Number {
            get {
                return ResourceManager.GetString("Tracking_Number", resourceCulture);
            }
        }
        
        /// <summary>
        /// The key is camel-cased with no underscore, and it must match its resource entry exactly.
        /// </summary>
        internal static string TransactionType {
            get {
                return ResourceManager.GetString("TransactionType", resourceCulture);
            }
        }
        
        /// <summary>
        /// A property named True holds text from the "True" key, not a Boolean value.
        /// </summary>
        internal static string True {
            get {
                return ResourceManager.GetString("True", resourceCulture);
            }
        }
        
        /// <summary>
        /// Within this class, Type refers to this property, so any code added here that needs
        /// System.Type must qualify it.
        /// </summary>
        internal static string Type {
            get {
                return ResourceManager.GetString("Type", resourceCulture);
            }
        }
        
        /// <summary>
        /// "Unicode", "UTF8" and "ASCII" are plain string keys; none of them selects an encoding in
        /// this class.
        /// </summary>
        internal static string Unicode {
            get {
                return ResourceManager.GetString("Unicode", resourceCulture);
            }
        }
        
        internal static string Unlock_Selected {
            get {
                return ResourceManager.GetString("Unlock_Selected", resourceCulture);
            }
        }
        
        internal static string Untitled {
            get {
                return ResourceManager.GetString("Untitled", resourceCulture);
            }
        }
        
        internal static string Update {
            get {
                return ResourceManager.GetString("Update", resourceCulture);
            }
        }
        
        internal static string Upload {
            get {
                return ResourceManager.GetString("Upload", resourceCulture);
            }
        }
        
        /// <summary>
        /// The Upload_* keys and "Uploaded_File" resolve separately from one another.
        /// </summary>
        internal static string Uploaded_File {
            get {
                return ResourceManager.GetString("Uploaded_File", resourceCulture);
            }
        }
        
        internal static string Upload_File {
            get {
                return ResourceManager.GetString("Upload_File", resourceCulture);
            }
        }
        
        internal static string Upload_Files {
            get {
                return ResourceManager.GetString("Upload_Files", resourceCulture);
            }
        }
        
        internal static string Upload_Instructions {
            get {
                return ResourceManager.GetString("Upload_Instructions", resourceCulture);
            }
        }
        
        internal static string Upload_Status {
            get {
                return ResourceManager.GetString("Upload_Status", resourceCulture);
            }
        }
        
        internal static string Url {
            get {
                return ResourceManager.GetString("Url", resourceCulture);
            }
        }
        
        internal static string User {
            get {
                return ResourceManager.GetString("User", resourceCulture);
            }
        }
        
        internal static string User_Name {
            get {
                return ResourceManager.GetString("User_Name", resourceCulture);
            }
        }
        
        /// <summary>
        /// "User_Name_Is_Required" and "User_Name_Required" are two different keys that must each
        /// be kept up to date.
        /// </summary>
        internal static string User_Name_Is_Required {
            get {
                return ResourceManager.GetString("User_Name_Is_Required", resourceCulture);
            }
        }
        
        internal static string User_Name_Required {
            get {
                return ResourceManager.GetString("User_Name_Required", resourceCulture);
            }
        }
        
        internal static string User_With_Name_Exists {
            get {
                return ResourceManager.GetString("User_With_Name_Exists", resourceCulture);
            }
        }
        
        /// <summary>
        /// Uppercase letters followed by a digit, matched exactly as written.
        /// </summary>
        internal static string UTF8 {
            get {
                return ResourceManager.GetString("UTF8", resourceCulture);
            }
        }
        
        internal static string Validate {
            get {
                return ResourceManager.GetString("Validate", resourceCulture);
            }
        }
        
        internal static string Validation_Fix_The_Following_Problems {
            get {
                return ResourceManager.GetString("Validation_Fix_The_Following_Problems", resourceCulture);
            }
        }
        
        /// <summary>
        /// The Valid_* keys supply message text only; no date, time or email check happens here.
        /// </summary>
        internal static string Valid_Date_Format_Required {
            get {
                return ResourceManager.GetString("Valid_Date_Format_Required", resourceCulture);
            }
        }
        
        internal static string Valid_Date_Required {
            get {
                return ResourceManager.GetString("Valid_Date_Required", resourceCulture);
            }
        }
        
        internal static string Valid_Email_Required {
            get {
                return ResourceManager.GetString("Valid_Email_Required", resourceCulture);
            }
        }
        
        internal static string Valid_Time_Required {
            get {
                return ResourceManager.GetString("Valid_Time_Required", resourceCulture);
            }
        }
        
        internal static string Value {
            get {
                return ResourceManager.GetString("Value", resourceCulture);
            }
        }
        
        internal static string Variations {
            get {
                return ResourceManager.GetString("Variations", resourceCulture);
            }
        }
        
        /// <summary>
        /// Within this class, Version names this property, so any code added here that needs
        /// System.Version must qualify it.
        /// </summary>
        internal static string Version {
            get {
                return ResourceManager.GetString("Version", resourceCulture);
            }
        }
        
        internal static string View {
            get {
                return ResourceManager.GetString("View", resourceCulture);
            }
        }
        
        internal static string View_Database_Information {
            get {
                return ResourceManager.GetString("View_Database_Information", resourceCulture);
            }
        }
        
        internal static string Visible {
            get {
                return ResourceManager.GetString("Visible", resourceCulture);
            }
        }
        
        /// <summary>
        /// The key is read exactly as written.
        /// </summary>
        internal static string Waiting_Approval_List {
            get {
                return ResourceManager.GetString("Waiting_Approval_List", resourceCulture);
            }
        }
        
        internal static string Wait_For_Uploading_To_Start {
            get {
                return ResourceManager.GetString("Wait_For_Uploading_To_Start", resourceCulture);
            }
        }
        
        internal static string Warehouse {
            get {
                return ResourceManager.GetString("Warehouse", resourceCulture);
            }
        }
        
        internal static string Warehouses {
            get {
                return ResourceManager.GetString("Warehouses", resourceCulture);
            }
        }
        
        internal static string Weight {
            get {
                return ResourceManager.GetString("Weight", resourceCulture);
            }
        }
        
        /// <summary>
        /// "Weight", "Weight_Range_Warning" and "Weight_Required" are separate lookups.
        /// </summary>
        internal static string Weight_Range_Warning {
            get {
                return ResourceManager.GetString("Weight_Range_Warning", resourceCulture);
            }
        }
        
        internal static string Weight_Required {
            get {
                return ResourceManager.GetString("Weight_Required", resourceCulture);
            }
        }
        
        internal static string Welcome {
            get {
                return ResourceManager.GetString("Welcome", resourceCulture);
            }
        }
        
        internal static string Width {
            get {
                return ResourceManager.GetString("Width", resourceCulture);
            }
        }
        
        internal static string Workflow {
            get {
                return ResourceManager.GetString("Workflow", resourceCulture);
            }
        }
        
        /// <summary>
        /// "WorkflowId" has no underscore, unlike "Workflow_Edit" and "Workflow_List".
        /// </summary>
        internal static string WorkflowId {
            get {
                return ResourceManager.GetString("WorkflowId", resourceCulture);
            }
        }
        
        internal static string Workflow_Edit {
            get {
                return ResourceManager.GetString("Workflow_Edit", resourceCulture);
            }
        }
        
        internal static string Workflow_List {
            get {
                return ResourceManager.GetString("Workflow_List", resourceCulture);
            }
        }
        
        internal static string Workflow_State_Edit {
            get {
                return ResourceManager.GetString("Workflow_State_Edit", resourceCulture);
            }
        }
        
        internal static string Year {
            get {
                return ResourceManager.GetString("Year", resourceCulture);
            }
        }
        
        /// <summary>
        /// "Yes" is separate from "BooleanYes" and "True".
        /// </summary>
        internal static string Yes {
            get {
                return ResourceManager.GetString("Yes", resourceCulture);
            }
        }
        
        internal static string Yesterday {
            get {
                return ResourceManager.GetString("Yesterday", resourceCulture);
            }
        }
        
        /// <summary>
        /// "Zip_Code" and "Postal_Code" are distinct keys. Like every getter in this class, this
        /// one returns null if no culture in the fallback chain defines the key.
        /// </summary>
        internal static string Zip_Code {
            get {
                return ResourceManager.GetString("Zip_Code", resourceCulture);
            }
        }
    }
}
