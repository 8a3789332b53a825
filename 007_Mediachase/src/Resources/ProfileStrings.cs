namespace Resources
{
	#region Type Declarations
	[System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Web.Application.StronglyTypedResourceProxyBuilder", "15.0.0.0")]
	[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
	internal class ProfileStrings {
    
 		private static global::System.Resources.ResourceManager resourceMan;
    
		private static global::System.Globalization.CultureInfo resourceCulture;
    
		[global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
		internal ProfileStrings() {
		}
    
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
		internal static global::System.Resources.ResourceManager ResourceManager {
			get {
				if (ReferenceEquals(resourceMan, null)) {
					global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Resources.ProfileStrings", global::System.Reflection.Assembly.Load("App_GlobalResources"));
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
    
		internal static string Accounts {
			get {
				return ResourceManager.GetString("Accounts", resourceCulture);
			}
		}
    
		internal static string Account_Id {
			get {
				return ResourceManager.GetString("Account_Id", resourceCulture);
			}
		}
    
		internal static string Account_List {
			get {
				return ResourceManager.GetString("Account_List", resourceCulture);
			}
		}
    
		internal static string Account_Search {
			get {
				return ResourceManager.GetString("Account_Search", resourceCulture);
			}
		}
    
		internal static string Account_Search_List {
			get {
				return ResourceManager.GetString("Account_Search_List", resourceCulture);
			}
		}
    
		internal static string Account_View {
			get {
				return ResourceManager.GetString("Account_View", resourceCulture);
			}
		}
    
		internal static string Additional_Filters {
			get {
				return ResourceManager.GetString("Additional_Filters", resourceCulture);
			}
		}
    
		internal static string Approved {
			get {
				return ResourceManager.GetString("Approved", resourceCulture);
			}
		}
    
		internal static string Client_List {
			get {
				return ResourceManager.GetString("Client_List", resourceCulture);
			}
		}
    
		internal static string Comment {
			get {
				return ResourceManager.GetString("Comment", resourceCulture);
			}
		}
    
		internal static string Created {
			get {
				return ResourceManager.GetString("Created", resourceCulture);
			}
		}
    
		internal static string Customer_Group {
			get {
				return ResourceManager.GetString("Customer_Group", resourceCulture);
			}
		}
    
		internal static string Customer_Info_Section {
			get {
				return ResourceManager.GetString("Customer_Info_Section", resourceCulture);
			}
		}
    
		internal static string Customer_Management {
			get {
				return ResourceManager.GetString("Customer_Management", resourceCulture);
			}
		}
    
		internal static string Email {
			get {
				return ResourceManager.GetString("Email", resourceCulture);
			}
		}
    
		internal static string File_Name {
			get {
				return ResourceManager.GetString("File_Name", resourceCulture);
			}
		}
    
		internal static string Filter_By_Organization_s {
			get {
				return ResourceManager.GetString("Filter_By_Organization_s", resourceCulture);
			}
		}
    
		internal static string Friendly_Name {
			get {
				return ResourceManager.GetString("Friendly_Name", resourceCulture);
			}
		}
    
		internal static string Group_Description {
			get {
				return ResourceManager.GetString("Group_Description", resourceCulture);
			}
		}
    
		internal static string HelpPrefix {
			get {
				return ResourceManager.GetString("HelpPrefix", resourceCulture);
			}
		}
    
		internal static string ID {
			get {
				return ResourceManager.GetString("ID", resourceCulture);
			}
		}
    
		internal static string Import {
			get {
				return ResourceManager.GetString("Import", resourceCulture);
			}
		}
    
		internal static string Last_Activity {
			get {
				return ResourceManager.GetString("Last_Activity", resourceCulture);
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
    
		internal static string List {
			get {
				return ResourceManager.GetString("List", resourceCulture);
			}
		}
    
		internal static string Locked_Out {
			get {
				return ResourceManager.GetString("Locked_Out", resourceCulture);
			}
		}
    
		internal static string LoginAsUser {
			get {
				return ResourceManager.GetString("LoginAsUser", resourceCulture);
			}
		}
    
		internal static string Name {
			get {
				return ResourceManager.GetString("Name", resourceCulture);
			}
		}
    
		internal static string Organizations {
			get {
				return ResourceManager.GetString("Organizations", resourceCulture);
			}
		}
    
		internal static string Organization_List {
			get {
				return ResourceManager.GetString("Organization_List", resourceCulture);
			}
		}
    
		internal static string Organization_View {
			get {
				return ResourceManager.GetString("Organization_View", resourceCulture);
			}
		}
    
		internal static string Overview {
			get {
				return ResourceManager.GetString("Overview", resourceCulture);
			}
		}
    
		internal static string Password {
			get {
				return ResourceManager.GetString("Password", resourceCulture);
			}
		}
    
		internal static string Password_Change_Description {
			get {
				return ResourceManager.GetString("Password_Change_Description", resourceCulture);
			}
		}
    
		internal static string Path {
			get {
				return ResourceManager.GetString("Path", resourceCulture);
			}
		}
    
		internal static string Perform_Account_Actions {
			get {
				return ResourceManager.GetString("Perform_Account_Actions", resourceCulture);
			}
		}
    
		internal static string Please_Select_Status {
			get {
				return ResourceManager.GetString("Please_Select_Status", resourceCulture);
			}
		}
    
		internal static string Profile_System {
			get {
				return ResourceManager.GetString("Profile_System", resourceCulture);
			}
		}
    
		internal static string Recover_Password {
			get {
				return ResourceManager.GetString("Recover_Password", resourceCulture);
			}
		}
    
		internal static string Roles {
			get {
				return ResourceManager.GetString("Roles", resourceCulture);
			}
		}
    
		internal static string Roles_List {
			get {
				return ResourceManager.GetString("Roles_List", resourceCulture);
			}
		}
    
		internal static string Role_Edit {
			get {
				return ResourceManager.GetString("Role_Edit", resourceCulture);
			}
		}
    
		internal static string Role_Name {
			get {
				return ResourceManager.GetString("Role_Name", resourceCulture);
			}
		}
    
		internal static string Search_By_Address {
			get {
				return ResourceManager.GetString("Search_By_Address", resourceCulture);
			}
		}
    
		internal static string Search_By_User_Name {
			get {
				return ResourceManager.GetString("Search_By_User_Name", resourceCulture);
			}
		}
    
		internal static string Security_Account_Section {
			get {
				return ResourceManager.GetString("Security_Account_Section", resourceCulture);
			}
		}
    
		internal static string Size {
			get {
				return ResourceManager.GetString("Size", resourceCulture);
			}
		}
    
		internal static string State {
			get {
				return ResourceManager.GetString("State", resourceCulture);
			}
		}
    
		internal static string Status_Description {
			get {
				return ResourceManager.GetString("Status_Description", resourceCulture);
			}
		}
    
		internal static string User_Name {
			get {
				return ResourceManager.GetString("User_Name", resourceCulture);
			}
		}
    
		internal static string User_Name_Colon {
			get {
				return ResourceManager.GetString("User_Name_Colon", resourceCulture);
			}
		}
	}
	#endregion
}
