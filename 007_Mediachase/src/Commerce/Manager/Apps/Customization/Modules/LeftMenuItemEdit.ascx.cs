/*
 * Lets a user edit one left-menu item, chosen by the FullId query value. On first load the "added"
 * flag picks the source. Added items are read from stored customization arguments: text, order,
 * permissions, and a URL or client script. Other items are read from the LeftMenu view XML, found
 * by turning FullId into an XPath over Tab and Link ids. Both paths show any stored icon and keep
 * its file id in view state, where Delete can clear it and Save reuses it. Save validates the
 * form, sends the values to NavigationManager, then either shows an error alert or closes the
 * hosting frame.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.UI.WebControls;
using System.Xml;
using Mediachase.Commerce.Customization;
using Mediachase.Web.Console.BaseClasses;
using Mediachase.Web.Console.Common;
using Mediachase.BusinessFoundation.Data;
using Mediachase.BusinessFoundation.Data.Meta;
using System.Globalization;
using System.Xml.XPath;
using Mediachase.BusinessFoundation;

using XmlBuilder = Mediachase.BusinessFoundation.XmlBuilder;
namespace Mediachase.Commerce.Manager.Apps.Customization.Modules
{
	/// <summary>
	/// 
	/// </summary>
	public partial class LeftMenuItemEdit : System.Web.UI.UserControl
	{
		#region private string FullId
		/// <summary>
		/// Returns Full Id from request.
		/// </summary>
		/// <value>The full id.</value>
		private string FullId
		{
			// Yields an empty string when the query has no FullId value.
			get
			{
				return ManagementHelper.GetValueFromQueryString("FullId", String.Empty);
			}
		}
		#endregion

		#region IsAdded
		/// <summary>
		/// Gets a value indicating whether this instance is added.
		/// </summary>
		/// <value><c>true</c> if this instance is added; otherwise, <c>false</c>.</value>
		private bool IsAdded
		{
			get
			{
				// A missing or unparseable "added" value counts as false.
				return ManagementHelper.GetBooleanValue(Request["added"], false);
			}
		}
		#endregion

		/// <summary>
		/// Set again on every request in Page_Load, so the Save click handler, which runs after
		/// Load, uses the same mode that the first bind used.
		/// </summary>
		private ItemCommandType _currentCommandType = ItemCommandType.ClientAction;
		/// <summary>
		/// Bound to the "ns" prefix in the XPath that BindXmlItemValues runs.
		/// </summary>
		private const string ViewNamespaceUri = "http://schemas.mediachase.com/calretec/view";

		/// <summary>
		/// Id of the stored icon, kept in view state across postbacks. Null means no stored icon is
		/// kept. The bind methods set it, Delete clears it, and Save turns it back into a FileInfo.
		/// </summary>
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
			// Added items are handled through their ClientAction arguments, all others through the
			// XML structure.
			_currentCommandType = IsAdded ? ItemCommandType.ClientAction : ItemCommandType.Xml;

			if (!IsPostBack)
			{
				// Bind Values
				if (IsAdded)
				{
					BindAddedItemValues();
				}
				else
					BindXmlItemValues();

				this.DeleteButton.Text = this.GetGlobalResourceObject("GlobalMetaInfo", "Delete").ToString();
			}
		}

		private void BindAddedItemValues()
		{
			// The URL or script row is shown only for added items.
			this.ItemUrlRow.Visible = true;

			// Each key is optional, so a missing argument leaves its field empty.
			Dictionary<string, CustomizationItemArgumentEntity> args = NavigationManager.GetCustomizationItemArguments(FullId, _currentCommandType);
			if (args.ContainsKey("text"))
				this.ItemText.Text = args["text"].Value;
			if (args.ContainsKey("order"))
				this.ItemOrder.Text = args["order"].Value;
			if (args.ContainsKey("permissions"))
				this.ItemPermissions.Text = args["permissions"].Value;

			// URL or Js
			if (args.ContainsKey("commandtype") && args["commandtype"].Value == "ClientAction")
			{
				// When the stored command type is ClientAction, the row is relabelled as client
				// script and shows the script. Otherwise it shows the URL argument.
				this.ItemUrlLiteral.Text = this.GetGlobalResourceObject("GlobalMetaInfo", "ClientScript").ToString();
				if (args.ContainsKey("clientscript"))
					this.ItemUrl.Text = args["clientscript"].Value;
			}
			else
			{
				if(args.ContainsKey("url"))
					this.ItemUrl.Text = args["url"].Value;
			}

			/* Display custom image OR default. */
			CustomizationItemEntity customItem = NavigationManager.GetCustomizationItem(FullId, _currentCommandType);
			// With a stored icon, the image points at the download page with its FileUID and
			// Delete is offered. Without one, a placeholder is shown.
			if (customItem != null && customItem.Icon != null)
			{
				FileInfo file = customItem.Icon;
				FileUid = file.FileUID;
				imgPhoto.Src = string.Format(CultureInfo.InvariantCulture, "{0}?FileUID={1}&mode=image", "~/Apps/MetaDataBase/MetaUI/Pages/Public/DownloadFile.aspx", file.FileUID.ToString());
				DeleteButton.Visible = true;
			}
			else
			{
				imgPhoto.Src = "~/Apps/Shell/Styles/images/Shell/rect.gif";
				DeleteButton.Visible = false;
			}
		}

		private void BindXmlItemValues()
		{
			this.ItemUrlRow.Visible = false;

			// For example, "Catalog/Products" builds
			// ns:View/ns:Navigation/ns:Tabs/ns:Tab[@id='Catalog']/ns:Link[@id='Products']. An
			// empty FullId selects the Tabs element itself.
			string[] mc = FullId.Split(new string[] { "/" }, StringSplitOptions.RemoveEmptyEntries);
			string rootpath = @"ns:View/ns:Navigation/ns:Tabs";

			/* Go to Tab element. */
			if (mc.Length > 0)
				rootpath += string.Format(CultureInfo.InvariantCulture, "/ns:Tab[@id='{0}']", mc[0]);

			/* Go to Link element(s). */
			for (int i = 1; i < mc.Length; i++)
				rootpath += string.Format(CultureInfo.InvariantCulture, "/ns:Link[@id='{0}']", mc[i]);

			// The customizable View XML is restricted by the LeftMenu selector.
			IXPathNavigable doc = XmlBuilder.GetCustomizableXml2(StructureType.View, true, new Selector[] { new Selector("LeftMenu") });
			XmlNamespaceManager nsmngr = new XmlNamespaceManager(doc.CreateNavigator().NameTable);
			nsmngr.AddNamespace("ns", ViewNamespaceUri);
			// retrieve the specified Link element 
			XPathNavigator xnav = doc.CreateNavigator().SelectSingleNode(rootpath, nsmngr);

			// When no node matches, the text, order and permissions fields stay empty.
			if (xnav != null)
			{
				this.ItemText.Text = xnav.GetAttribute("text", String.Empty);
				this.ItemOrder.Text = xnav.GetAttribute("order", String.Empty);
				this.ItemPermissions.Text = xnav.GetAttribute("permissions", String.Empty);

				/* Display custom image OR default. */
				this.imgPhoto.Src = xnav.GetAttribute("iconUrl", String.Empty);
			}

			/* Display custom image OR default. */
			CustomizationItemEntity customItem = NavigationManager.GetCustomizationItem(FullId, _currentCommandType);
			// A stored icon overrides the XML iconUrl. Otherwise the XML icon stays, and the
			// placeholder is used only when it is empty.
			if (customItem != null && customItem.Icon != null)
			{
				FileInfo file = customItem.Icon;
				FileUid = file.FileUID;
				imgPhoto.Src = string.Format(CultureInfo.InvariantCulture, "{0}?FileUID={1}&mode=image", "~/Apps/MetaDataBase/MetaUI/Pages/Public/DownloadFile.aspx", file.FileUID.ToString());
				DeleteButton.Visible = true;
			}
			else
			{
				if (String.IsNullOrEmpty(imgPhoto.Src))
					imgPhoto.Src = "~/Apps/Shell/Styles/images/Shell/rect.gif";
				DeleteButton.Visible = false;
			}
		}

		/// <summary>
		/// Handles the Click event of the DeleteButton control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		protected void DeleteButton_Click(object sender, EventArgs e)
		{
			// Only the page state changes here. Save then sends a null icon unless a new file is
			// uploaded.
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
			// Both save paths rely on the validators having passed.
			this.Page.Validate();
			if (!this.Page.IsValid)
				return;

			// 3. Save
			bool isError = false;
			try
			{
				string text = this.ItemText.Text.Trim();
				string permissions = this.ItemPermissions.Text.Trim();
				string commandParam = null;

				// In Xml mode commandParam stays null, and ModifyNavigationItem does not take it.
				if (_currentCommandType == ItemCommandType.ClientAction)
					commandParam = this.ItemUrl.Text.Trim();

				int order;
				// A non-numeric order falls back to 0.
				if (!int.TryParse(this.ItemOrder.Text, out order))
					order = 0;

				FileInfo icon = null;
				// A new upload wins over the kept FileUid. With neither, the icon is null.
				if (fAssetFile.PostedFile != null && fAssetFile.PostedFile.ContentLength > 0)
					icon = new FileInfo(fAssetFile.PostedFile.FileName, fAssetFile.PostedFile.InputStream);
				else if (FileUid.HasValue)
					icon = new FileInfo(FileUid.Value);

				if (_currentCommandType == ItemCommandType.ClientAction)
				{
					// The arguments are read again to decide whether the stored item is saved as a
					// client script or as a URL item.
					Dictionary<string, CustomizationItemArgumentEntity> args = NavigationManager.GetCustomizationItemArguments(FullId, _currentCommandType);

					if (args.ContainsKey("commandtype") && args["commandtype"].Value == "ClientAction")
						NavigationManager.UpdateClientScriptItem(FullId, order, text, commandParam, permissions, icon);
					else
						NavigationManager.UpdateNavigationItem(FullId, order, text, commandParam, permissions, icon);
				}
				else
				{
					// Modify item
					NavigationManager.ModifyNavigationItem(this.FullId, order, text, permissions, icon);
				}
				
			}
			catch (Exception exc)
			{
				// Single quotes and newlines are escaped so the message fits inside the
				// single-quoted literal of the alert.
				string msg = exc.Message.Replace("'", "\\'").Replace(Environment.NewLine, "\\n");
				Mediachase.BusinessFoundation.ClientScript.RegisterStartupScript(this.Page, this.GetType(), "__LeftMenuItemEditFrameError", String.Format("alert('{0}{1}');", "Operation failed.\\nError: ", msg), true);
				isError = true;
			}

			// The frame is closed only on success, so an error alert stays visible.
			if (!isError)
				CommandHandler.RegisterCloseOpenedFrameScript(this.Page, string.Empty);
		}

		protected void Page_PreRender(object sender, EventArgs e)
		{
			string closeFunction = Request["closeFramePopup"];
			// Only a plain or dotted identifier such as "closePopup" or "app.close" is placed into
			// script. Any other value leaves Cancel without a client handler.
			if (closeFunction != null && Regex.IsMatch(closeFunction, @"^[A-Za-z_$][A-Za-z0-9_$.]*$"))
			{
				this.CancelButton.OnClientClick = string.Format(CultureInfo.InvariantCulture, "javascript:try{{window.parent.{0}();}}catch(ex){{}}", closeFunction);
			}
		}
	}
}
