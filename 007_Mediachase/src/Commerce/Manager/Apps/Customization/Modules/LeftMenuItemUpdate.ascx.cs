using System;
using System.Drawing;
using System.Globalization;
using System.Web;
using System.Web.UI.WebControls;
using Mediachase.BusinessFoundation;
using Mediachase.BusinessFoundation.Data;
using Mediachase.BusinessFoundation.Data.Meta;
using Mediachase.Commerce.Customization;
using Mediachase.Web.Console.BaseClasses;

using XmlBuilder = Mediachase.BusinessFoundation.XmlBuilder;
namespace Mediachase.Commerce.Manager.Apps.Customization.Modules
{
	/// <summary>
	/// 
	/// </summary>
	public partial class LeftMenuItemUpdate : System.Web.UI.UserControl
	{
		#region private string FullId
		/// <summary>
		/// Returns Full Id from request.
		/// </summary>
		/// <value>The full id.</value>
		private string FullId
		{
			get
			{
				string result = string.Empty;
				if (Request["FullId"] != null)
					result = Request["FullId"];
				return result;
			}
		}
		#endregion

		/// <summary>
		/// This control always edits XML navigation items.
		/// </summary>
		ItemCommandType currentCommandType = ItemCommandType.Xml;

		protected Guid? FileUid
		{
			get
			{
				Guid? result = null;
				if (ViewState["FileUid"] != null)
					result = (Guid)ViewState["FileUid"];
				return result;
			}

			set
			{
				ViewState["FileUid"] = value;
			}
		}

		/// <summary>
		/// Handles the Load event of the Page control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		protected void Page_Load(object sender, System.EventArgs e)
		{
			if (!IsPostBack)
			{
				// Bind Item values
				BindValues();


				// Register Cancel action.
				CancelButton.Attributes.Add("onclick", CommandHandler.GetCloseOpenedFrameScript(this.Page, string.Empty, false, true));
				this.DeleteButton.Text = this.GetGlobalResourceObject("GlobalMetaInfo", "Delete").ToString();
			}
		}

		private void BindValues()
		{
			#region Bind XML

			// FullId becomes an XPath here in the same way as the edit page, but without a
			// namespace prefix.
			string[] mc = FullId.Split(new string[] {"/"}, StringSplitOptions.RemoveEmptyEntries);
			string rootpath = "Navigation/Tabs";

			/* Go to Tab element. */
			if (mc.Length > 0)
				rootpath += string.Format(CultureInfo.InvariantCulture, "/Tab[@id='{0}']", mc[0]);

			/* Go to Link element(s). */
			for (int i = 1; i < mc.Length; i++)
				rootpath += string.Format(CultureInfo.InvariantCulture, "/Link[@id='{0}']", mc[i]);

			Selector selector = new Selector(String.Empty, String.Empty, String.Empty);
			System.Xml.XPath.IXPathNavigable doc = XmlBuilder.GetCustomizationXml(null, StructureType.Navigation, new Selector[] { selector });
			// retrieve the specified Link element 
			System.Xml.XPath.XPathNavigator resultNode = doc.CreateNavigator().SelectSingleNode(rootpath);

			if (resultNode != null)
			{
				ItemText.Text = resultNode.GetAttribute("text", String.Empty);
				ItemOrder.Text = resultNode.GetAttribute("order", String.Empty);
				ItemPermissions.Text = resultNode.GetAttribute("permissions", String.Empty);
				imgPhoto.Src = resultNode.GetAttribute("iconUrl", String.Empty);
			}


			/* Display custom image OR default. */
			CustomizationItemEntity customItem = NavigationManager.GetCustomizationItem(FullId, currentCommandType);
			if (customItem != null && customItem.Icon != null)
			{
				FileInfo file = customItem.Icon;
				FileUid = file.FileUID;
				imgPhoto.Src = string.Format(CultureInfo.InvariantCulture, "{0}?FileUID={1}&mode=image", "~/Apps/MetaDataBase/MetaUI/Pages/Public/DownloadFile.aspx", file.FileUID.ToString());
				DeleteButton.Visible = true;
			}
			else
			{
				// The iconUrl from the XML is kept unless it is empty, and only then does the
				// placeholder replace it.
				if (String.IsNullOrEmpty(imgPhoto.Src))
					imgPhoto.Src = "~/Apps/Shell/Styles/images/Shell/rect.gif";
				DeleteButton.Visible = false;
			}

			#endregion
		}

		/// <summary>
		/// Handles the Click event of the DeleteButton control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		protected void DeleteButton_Click(object sender, EventArgs e)
		{
			FileUid = null;
			DeleteButton.Visible = false;
			imgPhoto.Src = "~/Apps/Shell/Styles/images/Shell/rect.gif";
		}

		/// <summary>
		/// Handles the ServerClick event of the SaveIButton control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		protected void SaveButton_ServerClick(object sender, EventArgs e)
		{
			this.Page.Validate();
			if (!this.Page.IsValid)
				return;

			// 1. Update
			string text = this.ItemText.Text.Trim();
			string permissions = this.ItemPermissions.Text.Trim();

			int order;
			// An order that cannot be parsed falls back to 10000.
			if (!int.TryParse(this.ItemOrder.Text, out order))
				order = 10000;

			FileInfo icon = null;
			// A new upload takes priority over the kept file id; if the icon was deleted and
			// nothing was uploaded, null is sent.
			if (fAssetFile.PostedFile != null && fAssetFile.PostedFile.ContentLength > 0)
				icon = new FileInfo(fAssetFile.PostedFile.FileName, fAssetFile.PostedFile.InputStream);
			else if (FileUid.HasValue)
				icon = new FileInfo(FileUid.Value);

			// Modify item
			NavigationManager.ModifyNavigationItem(this.FullId, order, text, permissions, icon);

			// 2. Close
			// Success
			CommandHandler.RegisterCloseOpenedFrameScript(this.Page, string.Empty);
		}
	}
}
