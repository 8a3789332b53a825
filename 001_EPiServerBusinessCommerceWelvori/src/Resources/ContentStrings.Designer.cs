namespace Resources {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Web.Application.StronglyTypedResourceProxyBuilder", "10.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class ContentStrings {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal ContentStrings() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Resources.ContentStrings", global::System.Reflection.Assembly.Load("App_GlobalResources"));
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
        
        internal static string DisplayTemplate_With_Name_Exists {
            get {
                return ResourceManager.GetString("DisplayTemplate_With_Name_Exists", resourceCulture);
            }
        }
        
        internal static string Folder_Command_Add {
            get {
                return ResourceManager.GetString("Folder_Command_Add", resourceCulture);
            }
        }
        
        internal static string Folder_Command_Edit {
            get {
                return ResourceManager.GetString("Folder_Command_Edit", resourceCulture);
            }
        }
        
        internal static string Folder_Command_QueryString {
            get {
                return ResourceManager.GetString("Folder_Command_QueryString", resourceCulture);
            }
        }
        
        internal static string Folder_FullAccess {
            get {
                return ResourceManager.GetString("Folder_FullAccess", resourceCulture);
            }
        }
        
        internal static string Folder_Page_Changes_Discarded {
            get {
                return ResourceManager.GetString("Folder_Page_Changes_Discarded", resourceCulture);
            }
        }
        
        internal static string Folder_Page_Create {
            get {
                return ResourceManager.GetString("Folder_Page_Create", resourceCulture);
            }
        }
        
        internal static string Folder_Page_CreateConfirm {
            get {
                return ResourceManager.GetString("Folder_Page_CreateConfirm", resourceCulture);
            }
        }
        
        internal static string Folder_Page_Edit {
            get {
                return ResourceManager.GetString("Folder_Page_Edit", resourceCulture);
            }
        }
        
        internal static string Folder_Page_Updated {
            get {
                return ResourceManager.GetString("Folder_Page_Updated", resourceCulture);
            }
        }
        
        internal static string Folder_Page_View {
            get {
                return ResourceManager.GetString("Folder_Page_View", resourceCulture);
            }
        }
        
        internal static string Folder_ParentFolder {
            get {
                return ResourceManager.GetString("Folder_ParentFolder", resourceCulture);
            }
        }
        
        internal static string Folder_TargetFolder {
            get {
                return ResourceManager.GetString("Folder_TargetFolder", resourceCulture);
            }
        }
        
        internal static string Folder_With_Name_Exists {
            get {
                return ResourceManager.GetString("Folder_With_Name_Exists", resourceCulture);
            }
        }
        
        internal static string Language_Code {
            get {
                return ResourceManager.GetString("Language_Code", resourceCulture);
            }
        }
        
        internal static string Language_Code_Description {
            get {
                return ResourceManager.GetString("Language_Code_Description", resourceCulture);
            }
        }
        
        internal static string Language_Code_Exists {
            get {
                return ResourceManager.GetString("Language_Code_Exists", resourceCulture);
            }
        }
        
        internal static string Language_Code_Invalid {
            get {
                return ResourceManager.GetString("Language_Code_Invalid", resourceCulture);
            }
        }
        
        internal static string Language_Code_Required {
            get {
                return ResourceManager.GetString("Language_Code_Required", resourceCulture);
            }
        }
        
        internal static string Language_Friendly_Name {
            get {
                return ResourceManager.GetString("Language_Friendly_Name", resourceCulture);
            }
        }
        
        internal static string Language_Is_Default {
            get {
                return ResourceManager.GetString("Language_Is_Default", resourceCulture);
            }
        }
        
        internal static string Language_Name_Required {
            get {
                return ResourceManager.GetString("Language_Name_Required", resourceCulture);
            }
        }
        
        internal static string MenuItem_With_Name_Exists {
            get {
                return ResourceManager.GetString("MenuItem_With_Name_Exists", resourceCulture);
            }
        }
        
        internal static string Menu_Changes_Discarded {
            get {
                return ResourceManager.GetString("Menu_Changes_Discarded", resourceCulture);
            }
        }
        
        internal static string Menu_Command {
            get {
                return ResourceManager.GetString("Menu_Command", resourceCulture);
            }
        }
        
        internal static string Menu_Command_Link {
            get {
                return ResourceManager.GetString("Menu_Command_Link", resourceCulture);
            }
        }
        
        internal static string Menu_Command_Navigation {
            get {
                return ResourceManager.GetString("Menu_Command_Navigation", resourceCulture);
            }
        }
        
        internal static string Menu_Command_None {
            get {
                return ResourceManager.GetString("Menu_Command_None", resourceCulture);
            }
        }
        
        internal static string Menu_Command_Parameters {
            get {
                return ResourceManager.GetString("Menu_Command_Parameters", resourceCulture);
            }
        }
        
        internal static string Menu_Command_Parameters_Description {
            get {
                return ResourceManager.GetString("Menu_Command_Parameters_Description", resourceCulture);
            }
        }
        
        internal static string Menu_Command_Script {
            get {
                return ResourceManager.GetString("Menu_Command_Script", resourceCulture);
            }
        }
        
        internal static string Menu_Command_String {
            get {
                return ResourceManager.GetString("Menu_Command_String", resourceCulture);
            }
        }
        
        internal static string Menu_Command_Type {
            get {
                return ResourceManager.GetString("Menu_Command_Type", resourceCulture);
            }
        }
        
        internal static string Menu_Item_Changes_Discarded {
            get {
                return ResourceManager.GetString("Menu_Item_Changes_Discarded", resourceCulture);
            }
        }
        
        internal static string Menu_Item_Name_Instructions {
            get {
                return ResourceManager.GetString("Menu_Item_Name_Instructions", resourceCulture);
            }
        }
        
        internal static string Menu_Item_Name_Required {
            get {
                return ResourceManager.GetString("Menu_Item_Name_Required", resourceCulture);
            }
        }
        
        internal static string Menu_Item_Sort_Order_Description {
            get {
                return ResourceManager.GetString("Menu_Item_Sort_Order_Description", resourceCulture);
            }
        }
        
        internal static string Menu_Item_Sort_Order_Invalid {
            get {
                return ResourceManager.GetString("Menu_Item_Sort_Order_Invalid", resourceCulture);
            }
        }
        
        internal static string Menu_Item_Tooltip_Instructions {
            get {
                return ResourceManager.GetString("Menu_Item_Tooltip_Instructions", resourceCulture);
            }
        }
        
        internal static string Menu_Item_Updated {
            get {
                return ResourceManager.GetString("Menu_Item_Updated", resourceCulture);
            }
        }
        
        internal static string Menu_Name_Instructions {
            get {
                return ResourceManager.GetString("Menu_Name_Instructions", resourceCulture);
            }
        }
        
        internal static string Menu_Name_Required {
            get {
                return ResourceManager.GetString("Menu_Name_Required", resourceCulture);
            }
        }
        
        internal static string Menu_Updated {
            get {
                return ResourceManager.GetString("Menu_Updated", resourceCulture);
            }
        }
        
        internal static string Menu_With_Name_Exists {
            get {
                return ResourceManager.GetString("Menu_With_Name_Exists", resourceCulture);
            }
        }
        
        internal static string Meta_Description_Instructions {
            get {
                return ResourceManager.GetString("Meta_Description_Instructions", resourceCulture);
            }
        }
        
        internal static string Meta_Description_Parenthesis {
            get {
                return ResourceManager.GetString("Meta_Description_Parenthesis", resourceCulture);
            }
        }
        
        internal static string Meta_Keywords_Parenthesis {
            get {
                return ResourceManager.GetString("Meta_Keywords_Parenthesis", resourceCulture);
            }
        }
        
        internal static string Page_DefaultPage {
            get {
                return ResourceManager.GetString("Page_DefaultPage", resourceCulture);
            }
        }
        
        internal static string Page_Default_Description {
            get {
                return ResourceManager.GetString("Page_Default_Description", resourceCulture);
            }
        }
        
        internal static string Page_Drafts {
            get {
                return ResourceManager.GetString("Page_Drafts", resourceCulture);
            }
        }
        
        internal static string Page_Keywords_Instruction {
            get {
                return ResourceManager.GetString("Page_Keywords_Instruction", resourceCulture);
            }
        }
        
        internal static string Page_MasterPage {
            get {
                return ResourceManager.GetString("Page_MasterPage", resourceCulture);
            }
        }
        
        internal static string Page_Name_Instruction {
            get {
                return ResourceManager.GetString("Page_Name_Instruction", resourceCulture);
            }
        }
        
        internal static string Page_Rejected {
            get {
                return ResourceManager.GetString("Page_Rejected", resourceCulture);
            }
        }
        
        internal static string Page_Title_Instruction {
            get {
                return ResourceManager.GetString("Page_Title_Instruction", resourceCulture);
            }
        }
        
        internal static string Page_WaitingApproval {
            get {
                return ResourceManager.GetString("Page_WaitingApproval", resourceCulture);
            }
        }
        
        internal static string Site_Address {
            get {
                return ResourceManager.GetString("Site_Address", resourceCulture);
            }
        }
        
        internal static string Site_Admin_Url_Description {
            get {
                return ResourceManager.GetString("Site_Admin_Url_Description", resourceCulture);
            }
        }
        
        internal static string Site_Changes_Discarded {
            get {
                return ResourceManager.GetString("Site_Changes_Discarded", resourceCulture);
            }
        }
        
        internal static string Site_Domain_List {
            get {
                return ResourceManager.GetString("Site_Domain_List", resourceCulture);
            }
        }
        
        internal static string Site_Edit {
            get {
                return ResourceManager.GetString("Site_Edit", resourceCulture);
            }
        }
        
        internal static string Site_Exported_Files_Description {
            get {
                return ResourceManager.GetString("Site_Exported_Files_Description", resourceCulture);
            }
        }
        
        internal static string Site_Export_Instructions_Partial_1 {
            get {
                return ResourceManager.GetString("Site_Export_Instructions_Partial_1", resourceCulture);
            }
        }
        
        internal static string Site_Export_Instructions_Partial_2 {
            get {
                return ResourceManager.GetString("Site_Export_Instructions_Partial_2", resourceCulture);
            }
        }
        
        internal static string Site_Folder {
            get {
                return ResourceManager.GetString("Site_Folder", resourceCulture);
            }
        }
        
        internal static string Site_Folder_AlreadyExists {
            get {
                return ResourceManager.GetString("Site_Folder_AlreadyExists", resourceCulture);
            }
        }
        
        internal static string Site_Folder_Required {
            get {
                return ResourceManager.GetString("Site_Folder_Required", resourceCulture);
            }
        }
        
        internal static string Site_Import_Instructions {
            get {
                return ResourceManager.GetString("Site_Import_Instructions", resourceCulture);
            }
        }
        
        internal static string Site_Import_Warning {
            get {
                return ResourceManager.GetString("Site_Import_Warning", resourceCulture);
            }
        }
        
        internal static string Site_Languages_Configure {
            get {
                return ResourceManager.GetString("Site_Languages_Configure", resourceCulture);
            }
        }
        
        internal static string Site_Name_AlreadyExists {
            get {
                return ResourceManager.GetString("Site_Name_AlreadyExists", resourceCulture);
            }
        }
        
        internal static string Site_Name_Required {
            get {
                return ResourceManager.GetString("Site_Name_Required", resourceCulture);
            }
        }
        
        internal static string Site_Overwrite_Existing {
            get {
                return ResourceManager.GetString("Site_Overwrite_Existing", resourceCulture);
            }
        }
        
        internal static string Site_Page_Template {
            get {
                return ResourceManager.GetString("Site_Page_Template", resourceCulture);
            }
        }
        
        internal static string Site_Parameters_Public {
            get {
                return ResourceManager.GetString("Site_Parameters_Public", resourceCulture);
            }
        }
        
        internal static string Site_Parameters_To_Identify {
            get {
                return ResourceManager.GetString("Site_Parameters_To_Identify", resourceCulture);
            }
        }
        
        internal static string Site_SEO_Parameters {
            get {
                return ResourceManager.GetString("Site_SEO_Parameters", resourceCulture);
            }
        }
        
        internal static string Site_Template {
            get {
                return ResourceManager.GetString("Site_Template", resourceCulture);
            }
        }
        
        internal static string Site_Template_Delete_ReferenceException {
            get {
                return ResourceManager.GetString("Site_Template_Delete_ReferenceException", resourceCulture);
            }
        }
        
        internal static string Site_Template_Delete_TitleException {
            get {
                return ResourceManager.GetString("Site_Template_Delete_TitleException", resourceCulture);
            }
        }
        
        internal static string Site_Theme {
            get {
                return ResourceManager.GetString("Site_Theme", resourceCulture);
            }
        }
        
        internal static string Site_Theme_Description {
            get {
                return ResourceManager.GetString("Site_Theme_Description", resourceCulture);
            }
        }
        
        internal static string Site_Updated {
            get {
                return ResourceManager.GetString("Site_Updated", resourceCulture);
            }
        }
    }
}
