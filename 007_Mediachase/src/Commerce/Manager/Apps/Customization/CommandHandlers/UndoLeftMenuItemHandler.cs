/*
 * Undoes the modifications to the left-menu navigation item named by "primaryKeyId", then asks the
 * grid to rebind.
 */
using Mediachase.BusinessFoundation;
using Mediachase.Commerce.Customization;
using Mediachase.Ibn.Web.UI;

namespace Mediachase.Commerce.Manager.Apps.Customization.CommandHandlers
{
	public class UndoLeftMenuItemHandler : ICommand
	{
		#region ICommand Members

		public void Invoke(object Sender, object Element)
		{
			if (Element is CommandParameters)
			{
				CommandParameters cp = (CommandParameters)Element;
				string primaryKeyId = cp.CommandArguments["primaryKeyId"];
				// This is the same undo call the grid delete handler uses for rows flagged as
				// changed.
				NavigationManager.UndoModifyNavigationItem(primaryKeyId);
				CHelper.RequireBindGrid();
			}
		}

		#endregion
	}
}
