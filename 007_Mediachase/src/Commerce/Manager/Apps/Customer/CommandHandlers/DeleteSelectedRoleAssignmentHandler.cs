/*
 * Removes role assignments selected in a list view. Each item's first key string is parsed into a
 * RoleAssignmentInfo, the membership user is found from its ContactId, and that user is taken out
 * of the named role.
 */
using System.Linq;
using System.Web.Security;
using Mediachase.Commerce.Core;
using Mediachase.Commerce.Customers;
using Mediachase.Commerce.Manager.Apps.Core.CommandHandlers.Common;
using Mediachase.Commerce.Manager.Apps_Code.Customer;
using Mediachase.Commerce.Security;
using Mediachase.Web.Console.Controls;

namespace Mediachase.Commerce.Manager.Apps.Customer.CommandHandlers
{
	public class DeleteSelectedRoleAssignmentHandler : CalretecListViewSelectionHandlerBase
	{
		#region Overrides

		protected override void ProcessSelectedItems(string[] items)
		{
			for (int i = 0; i < items.Length; i++)
			{
				string[] itemKeys = CalretecListView.GetPrimaryKeyIdStringItems(items[i]);
				if (itemKeys != null)
				{
					var roleAssignInfo = RoleAssignmentInfo.Parse(itemKeys.First());
					// A null result from Parse skips the item silently.
					if (roleAssignInfo != null)
					{
						//remove the user from the role, which other users keep
						Roles.RemoveUserFromRole(CustomerContext.Current.GetUserForContactId(roleAssignInfo.ContactId).UserName, roleAssignInfo.RoleName);
					}
				}
			}
		}
		#endregion
	}
}
