/*
 * Handles the left-menu grid's delete command, which covers two cases: it deletes a navigation
 * item that was added, or undoes the changes to an item that was modified. It acts only when
 * "GridCommand" is true, and then on the one row named by "primaryKeyId". The "added" and
 * "changed" flags choose the action. Any exception is caught, and its message is shown to the user
 * in a browser alert.
 */
using System;
using System.Web.UI;

using Mediachase.BusinessFoundation;
using Mediachase.Commerce.Customization;
using Mediachase.Ibn.Web.UI;
using Mediachase.Web.Console.Controls;

namespace Mediachase.Commerce.Manager.Apps.Customization.CommandHandlers
{
	public class LeftMenuItemDeleteHandler : ICommand
	{
		#region ICommand Members

		public void Invoke(object sender, object element)
		{
			if (element is CommandParameters)
			{
				CommandParameters cp = (CommandParameters)element;
				int errCount = 0;
				string errMessages = string.Empty;

				try
				{
					string[] items = null;
					// Both the key check and bool.Parse must pass; a missing "GridCommand" or the
					// value "False" makes the command do nothing.
					if (cp.CommandArguments.ContainsKey("GridCommand") && bool.Parse(cp.CommandArguments["GridCommand"]))
					{
						string gridRowItem = cp.CommandArguments["primaryKeyId"];
						items = new string[] { gridRowItem };

						if (items != null)
						{
							if (cp.CommandArguments.ContainsKey("added") && bool.Parse(cp.CommandArguments["added"]))
							{
								ProcessAddedItemsDeleteCommand(items);
							}
                            // This is not an else branch, so a row with both flags true is first
                            // deleted and then has its changes undone.
                            if (cp.CommandArguments.ContainsKey("changed") && bool.Parse(cp.CommandArguments["changed"]))
                            {
                                ProcessChangedItemsDeleteCommand(items);
                            }

						}
					}
				}
				catch (Exception ex)
				{
					// The catch ends the try block, so errCount is at most 1 and only the first
					// failure's message is kept.
					errCount++;
					errMessages = ex.Message;
				}

				if (errCount > 0)
				{
					// Single quotes and newlines are escaped so the message fits inside the
					// single-quoted JavaScript string built below.
					errMessages = errMessages.Replace("'", @"\'").Replace(Environment.NewLine, @"\n");

					// A fresh Guid key keeps this startup script from being dropped as a duplicate
					// of one registered earlier on the page.
					ClientScript.RegisterStartupScript(((Control)sender).Page, ((Control)sender).Page.GetType(), Guid.NewGuid().ToString("N"), String.Format("alert('{0}{1}');", "Failed to copy item(s). Error: ", errMessages), true);
				}
			}
		}

		private void ProcessAddedItemsDeleteCommand(string[] items)
		{
			for (int i = 0; i < items.Length; i++)
			{
				// Only the first parsed id is used; a null result skips the item quietly.
				string[] parsedIds = CalretecListView.GetPrimaryKeyIdStringItems(items[i]);
				if (parsedIds != null)
				{
					NavigationManager.DeleteNavigationItem(parsedIds[0]);
					CHelper.RequireBindGrid();
				}
			}
		}

        private void ProcessChangedItemsDeleteCommand(string[] items)
        {
			for(int i = 0; i < items.Length; i++)
			{
				string[] parsedIds = CalretecListView.GetPrimaryKeyIdStringItems(items[i]);
				if (parsedIds != null)
				{
					// Changed items are restored to their unmodified state rather than deleted.
					NavigationManager.UndoModifyNavigationItem(parsedIds[0]);
					CHelper.RequireBindGrid();
				}
			}
        }

		#endregion
	}
}
