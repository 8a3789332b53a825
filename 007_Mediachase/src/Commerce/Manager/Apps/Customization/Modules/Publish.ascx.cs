using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Mediachase.BusinessFoundation.Data;
using Mediachase.BusinessFoundation.Data.Meta;
using Mediachase.BusinessFoundation.Data.Meta.Management;
using Mediachase.BusinessFoundation.Data.Modules;
using Mediachase.BusinessFoundation.Core;
using System.Linq;
using Mediachase.Ibn.Web.UI;
using Mediachase.Web.Console.BaseClasses;
using Mediachase.Commerce.Customization;
using Mediachase.Commerce.Shared;
using Mediachase.Web.Console.Config;

namespace Mediachase.Commerce.Manager.Apps.Customization.Modules
{
	/// <summary>
	/// 
	/// </summary>
	public partial class Publish : System.Web.UI.UserControl
	{
		#region private string ClassName
		/// <summary>
		/// Returns Name of the class used on the page from request.
		/// </summary>
		/// <value>Name of the class.</value>
		private string ClassName
		{
			get
			{
				string result = string.Empty;
				if (Request["ClassName"] != null)
					result = Request["ClassName"];
				return result;
			}
		}
		#endregion

		#region Event Handlers
		/// <summary>
		/// Handles the Load event of the Page control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		protected void Page_Load(object sender, System.EventArgs e)
		{
			// The page cannot work without a class name, so a missing one fails at once, on
			// postbacks too.
			if (String.IsNullOrEmpty(ClassName))
				throw new ArgumentException("ClassName");

			if (!IsPostBack)
			{
				// Get MetaClass
				MetaClass metaClass= MetaDataWrapper.GetMetaClassByName(ClassName);

				// Bind Left Menu Tree
				BindTree();

				// Set default values
				ItemText.Text = Mediachase.Ibn.Web.UI.CHelper.GetResFileString(metaClass.PluralName);
				ClientScript.Text = Mediachase.Ibn.Web.UI.CHelper.GetClientScriptEntityList(ClassName);
				ItemPermissions.Text = BafModuleConfig.GetBafViewPermissionName(ClassName, "List");
				// Include CSS
				Page.ClientScript.RegisterClientScriptBlock(Page.GetType(), Guid.NewGuid().ToString(), string.Format("<link type='text/css' rel='stylesheet' href='{0}' />", CommerceHelper.GetAbsolutePath("~/Apps/Shell/Styles/css/Shell/mainLeftTemplate.css")));

				// Initialize Buttons
				PublishButton.Attributes.Add("onclick", "DisableButtons(this);");
				// The width string keeps its trailing semicolon as written.
				PublishButton.Style.Add(HtmlTextWriterStyle.Width, "150px;");
				CloseButton.Attributes.Add("onclick", "window.close();");
				CloseButton.Style.Add(HtmlTextWriterStyle.Width, "150px;");
			}
		}

		private void BindTree()
		{
			MenuTree.TreeSourceUrl = this.ResolveClientUrl("~/Apps/Shell/Pages/TreeSource.aspx?mode=full");
			MenuTree.BlankImageUrl = this.ResolveClientUrl("~/Apps/Shell/Pages/Images/s.gif");
			MenuTree.RootVisible = false;
			MenuTree.AfterRenderScript = "InitMenuTree()";
		}

		/// <summary>
		/// Handles the ServerClick event of the PublishButton control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		protected void PublishButton_ServerClick(object sender, EventArgs e)
		{
			this.Page.Validate();
			// The save is skipped until a target node has been chosen in the tree, as recorded in
			// the hidden field.
			if (!this.Page.IsValid || this.NodeIdField.Value == string.Empty)
				return;

			// Perform Save
			int order;
			// An order that cannot be parsed falls back to 10000.
			if (!int.TryParse(this.ItemOrder.Text, out order))
				order = 10000;

			string cs = Mediachase.Ibn.Web.UI.CHelper.GetClientScriptEntityList(this.ClassName);



			/* Save Icon */
			FileInfo icon = null;
			if (fAssetFile.PostedFile != null && fAssetFile.PostedFile.ContentLength > 0)
				icon = new FileInfo(fAssetFile.PostedFile.FileName, fAssetFile.PostedFile.InputStream);

			// 3.1 Add Configuration to ConfigXml
			NavigationManager.AddClientScriptItem(this.NodeIdField.Value, order, ItemText.Text.Trim(), ClientScript.Text.Trim(), ItemPermissions.Text.Trim(), icon);

			// Response ends after closing the window, so nothing runs after this line.
			Mediachase.Ibn.Web.UI.CHelper.CloseIt(this.Response);
		}
		#endregion
	}
}
