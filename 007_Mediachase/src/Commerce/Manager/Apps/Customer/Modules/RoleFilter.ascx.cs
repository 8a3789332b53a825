using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using ComponentArt.Web.UI;
using EPiServer.Security;
using EPiServer.ServiceLocation;

namespace Mediachase.Commerce.Manager.Apps.Customer.Modules
{
	/// <summary>
	///		Summary description for RoleFilter.
	/// </summary>
	public partial class RoleFilter : System.Web.UI.UserControl
	{
		protected ComponentArt.Web.UI.ComboBox CbxRoleFilter;
		protected ComponentArt.Web.UI.ClientTemplate itemTemplate;

		protected System.Web.UI.WebControls.RequiredFieldValidator RequiredValidator;

		/// <summary>
		/// Empty until the host sets it; it is applied to RequiredValidator in Page_Load.
		/// </summary>
		private string _currentValidationGroup = String.Empty;

		#region Public Properties
		/// <summary>
		/// Gets or sets the current validation group.
		/// </summary>
		/// <value>The current validation group.</value>
		public string ValidationGroup
		{
			get 
			{ 
				return _currentValidationGroup; 
			}
			set 
			{ 
				_currentValidationGroup = value; 
			}
		}

		/// <summary>
		/// Gets or sets the selected role.
		/// </summary>
		/// <value>The selected role.</value>
		public string SelectedRole
		{
			get
			{
				// Values are HTML-decoded on read, while BindValue matches the raw role name.
				return HttpUtility.HtmlDecode(this.CbxRoleFilter.SelectedValue);
			}
			set
			{
				// Child controls are created first so the initial role list exists before
				// BindValue searches it.
				EnsureChildControls();
				BindValue(value);
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether this instance is field required.
		/// </summary>
		/// <value>
		/// 	<c>true</c> if this instance is field required; otherwise, <c>false</c>.
		/// </value>
		public bool IsFieldRequired
		{
			get
			{
				return RequiredValidator.Enabled; ;
			}
			set
			{
				RequiredValidator.Enabled = value;
			}
		}

		#endregion

		#region Lifecycle

		/// <summary>
		/// Handles the Load event of the Page control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		protected void Page_Load(object sender, System.EventArgs e)
		{
			RequiredValidator.ValidationGroup = ValidationGroup;

			// The initial bind happens only on a plain first request: not during a ComboBox
			// callback, an async postback or a postback. A ScriptManager must be on the page.
			if (!CbxRoleFilter.CausedCallback && !System.Web.UI.ScriptManager.GetCurrent(Page).IsInAsyncPostBack && !IsPostBack)
			{
				EnsureChildControls();
			}
		}

		#endregion

		#region Override Methods
		
		/// <summary>
		/// Creates the child controls.
		/// </summary>
		protected override void CreateChildControls()
		{
			// Guard so the initial load runs at most once per request.
			if (!ChildControlsCreated)
			{
				if (!CbxRoleFilter.CausedCallback && !System.Web.UI.ScriptManager.GetCurrent(Page).IsInAsyncPostBack && !IsPostBack)
				{
					// Perform initial data-binding here
					LoadRoles(0, (CbxRoleFilter.DropDownPageSize * 2), "");
				}
				
				base.CreateChildControls();
				ChildControlsCreated = true;
			}
		}

		#endregion

		#region Private Methods
		/// <summary>
		/// Binds the value.
		/// </summary>
		/// <param name="roleName">Name of the role.</param>
		private void BindValue(string roleName)
		{
			// A null or empty name leaves the current selection as it is.
			if (string.IsNullOrEmpty(roleName))
				return;
			
			var item = CbxRoleFilter.Items.FindByValue(roleName);
			
			if (item != null)
			{
				CbxRoleFilter.SelectedItem = item;
				return;
			}
			
			// A role missing from the loaded items is looked up among all roles and appended; an
			// unknown name leaves the selection unchanged.
			var securityEntityProvider = ServiceLocator.Current.GetInstance<EPiServer.Security.SecurityEntityProvider>();
			var role = securityEntityProvider.SearchRoles(null).FirstOrDefault(x => x.Name == roleName);
			if(role != null)
			{
				var roleItem = new ComboBoxItem();
				roleItem.Text = role.Name;
				roleItem.Value = role.Name;
				CbxRoleFilter.Items.Add(roleItem);
				CbxRoleFilter.SelectedItem = roleItem;
			}
		}

		/// <summary>
		/// Loads the roles.
		/// </summary>
		/// <param name="iStartIndex">Start index of the i.</param>
		/// <param name="iNumItems">The i num items.</param>
		/// <param name="sFilter">The s filter.</param>
		private void LoadRoles(int iStartIndex, int iNumItems, string sFilter)
		{
			// Cleared before reload; ItemCount then equals the number of roles added.
			CbxRoleFilter.Items.Clear();
			int iCount = 0;
			var securityEntityProvider = ServiceLocator.Current.GetInstance<EPiServer.Security.SecurityEntityProvider>();
			foreach (var role in securityEntityProvider.SearchRoles(null))
			{
				ComboBoxItem item = new ComboBoxItem(role.Name);
				item.Value = role.Name;
				item["icon"] = Page.ResolveClientUrl("~/Apps/Shell/Styles/images/icons/variation.gif");
				CbxRoleFilter.Items.Add(item);
				iCount++;
			}
			CbxRoleFilter.ItemCount = iCount;
		}

		/// <summary>
		/// Handles the DataRequested event of the CbxRoleFilter control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="args">The <see cref="ComponentArt.Web.UI.ComboBoxDataRequestedEventArgs"/> instance containing the event data.</param>
		private void CbxRoleFilter_DataRequested(object sender, ComboBoxDataRequestedEventArgs args)
		{
			LoadRoles(args.StartIndex, args.NumItems, args.Filter);
		}

		/// <summary>
		/// Handles the Init event of the Page control.
		/// </summary>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		protected override void OnInit(EventArgs e)
		{
			// Attached in OnInit so the handler is in place before a ComboBox callback is
			// processed.
			this.CbxRoleFilter.DataRequested += new ComboBox.DataRequestedEventHandler(this.CbxRoleFilter_DataRequested);
			
			base.OnInit(e);		
		}

		#endregion
	}
}
