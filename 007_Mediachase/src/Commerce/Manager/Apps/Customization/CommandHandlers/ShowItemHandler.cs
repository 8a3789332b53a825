/*
 * Makes the navigation customization item named by the command's "primaryKeyId" argument visible
 * again, then asks the grid to rebind.
 */
using Mediachase.BusinessFoundation;
using Mediachase.Commerce.Customization;
using Mediachase.Ibn.Web.UI;

namespace Mediachase.Commerce.Manager.Apps.Customization.CommandHandlers
{
	public class ShowItemHandler : ICommand
	{
		#region ICommand Members

		public void Invoke(object Sender, object Element)
		{
			if (Element is CommandParameters)
			{
				CommandParameters cp = (CommandParameters)Element;
				NavigationManager.ShowCustomizationItem(cp.CommandArguments["primaryKeyId"]);
				// The rebind comes after the change, so the grid shows the item's new visibility.
				CHelper.RequireBindGrid();
			}
		}

		#endregion
	}
}
