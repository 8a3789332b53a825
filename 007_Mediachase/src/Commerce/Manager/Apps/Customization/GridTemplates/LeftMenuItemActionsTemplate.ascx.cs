/*
 * Renders the action buttons for each row of the left-menu item grid. Every row gets an edit
 * button. Rows flagged Added also get a delete button, and rows flagged Changed but not Added get
 * an undo button. Each button carries the row's FullId and both flags as command arguments and
 * registers its click script through CommandManager. The server handlers then use those flags to
 * decide between deleting and undoing. The grid must assign a DataRowView to DataItem before
 * Page_Load, or no buttons appear.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

using Mediachase.BusinessFoundation;
using Mediachase.BusinessFoundation.Data;
using Mediachase.BusinessFoundation.Data.Business;
using Mediachase.BusinessFoundation.Data.Meta;
using Mediachase.BusinessFoundation.Data.Meta.Management;
using Mediachase.Commerce.Core;
using Mediachase.Commerce.Customization;
using Mediachase.Commerce.Shared;
using Mediachase.Ibn.Web.UI;
using Mediachase.Web.Console.Interfaces;

namespace Mediachase.Commerce.Manager.Apps.Customization.GridTemplates
{
	public class LeftMenuItemActionsTemplate : UserControl, ICalretecListViewTemplate
	{
		private object _DataItem = null;

		/// <summary>
		/// The application and view ids go to CommandManager so that it resolves commands defined
		/// for this grid view.
		/// </summary>
		private const string _appId = "Customization";
		private const string _viewId = "LeftMenuItem-List";

		protected void Page_Load(object sender, EventArgs e)
		{
			HtmlTableCell parentCell = this.Parent as HtmlTableCell;
			if (parentCell != null)
			{
				DataRow dataRow = null;
				// The comparison is on the exact type, so only a DataRowView, and not a subclass,
				// yields a row.
				if (DataItem != null && DataItem.GetType() == typeof(DataRowView))
				{
					dataRow = (this.DataItem as DataRowView).Row;
				}

				if (dataRow != null)
				{
					// Edit Button
					ImageButton ibtnEdit = AddButton(parentCell, dataRow, "~/Apps/Shell/styles/Images/edit.gif", "{Common:Edit}", "cmdCustomizationGridLeftMenuItemEdit");

					// If newly added item, add delete button
					if ((bool)dataRow["Added"])
					{
						// Right padding separates the edit button from the second button added
						// beside it.
						ibtnEdit.Style.Add(HtmlTextWriterStyle.PaddingRight, "5px");
						AddButton(parentCell, dataRow, "~/Apps/MetaDataBase/images/delete.gif", "{Common:Delete}", "cmdCustomizationGridLeftMenuItemDelete");
					}
                    else if ((bool)dataRow["Changed"])
                    {
                        ibtnEdit.Style.Add(HtmlTextWriterStyle.PaddingRight, "5px");
                        // Undo reuses the delete command name; LeftMenuItemDeleteHandler undoes
                        // rather than deletes because the row's "changed" flag is true and "added"
                        // is false.
                        AddButton(parentCell, dataRow, "~/Apps/MetaDataBase/images/undo.png", "{Common:Undo}", "cmdCustomizationGridLeftMenuItemDelete");
                    }
				}

				// Alignment is set even when no row was available and no buttons were added.
				parentCell.Align = "middle";
			}
		}

		#region PrivateMethods

		/// <summary>
		/// Builds one image button for a row and wires its click to the named command; the button
		/// is returned whether or not it is added to the page.
		/// </summary>
		private ImageButton AddButton(HtmlTableCell parentCell, DataRow dataRow, string imagePath, string toolTip, string cmdName)
		{
			ImageButton ibtn = new ImageButton();
			// A Guid suffix keeps button ids unique across rows.
			ibtn.ID = "ib" + System.Guid.NewGuid().ToString();
			ibtn.ImageAlign = ImageAlign.Middle;
			ibtn.ImageUrl = CommerceHelper.GetAbsolutePath(imagePath);
			ibtn.CommandName = "Custom";
			ibtn.ToolTip = UtilHelper.GetResFileString(toolTip);
			Dictionary<string, string> commandArguments = new Dictionary<string, string>();
			commandArguments.Add("GridCommand", bool.TrueString);
			commandArguments.Add("primaryKeyId", dataRow["FullId"] as string);
			// Boolean.ToString yields "True" or "False", which the handlers read back with
			// Boolean.Parse.
			commandArguments.Add("added", dataRow["Added"].ToString());
            commandArguments.Add("changed", dataRow["Changed"].ToString());
			CommandParameters cp = new CommandParameters(cmdName, commandArguments);

			string js = "";
			// isBound starts true, so an empty command name still adds a button whose click script
			// is only " return false;".
			bool isBound = true;
			if (!String.IsNullOrEmpty(cmdName))
			{
				js = CommandManager.GetCurrent(this.Page).AddCommand(String.Empty, _appId, _viewId, cp, out isBound);
			}

			// Ending with "return false" stops the postback, so only the command script runs on
			// click.
			ibtn.OnClientClick = String.Format("{0} return false;", js);

			// Buttons are added to this control's own Controls, not to parentCell.
			if (isBound)
				this.Controls.Add(ibtn);

			return ibtn;
		}

		#endregion

		#region ICalretecListViewTemplate Members

		public object DataItem
		{
			get
			{
				return this._DataItem;
			}
			set
			{
				this._DataItem = value;
			}
		}

		#endregion
	}
}
