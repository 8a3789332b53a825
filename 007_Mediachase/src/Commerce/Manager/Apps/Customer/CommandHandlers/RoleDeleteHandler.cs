/*
 * Deletes the roles selected in a list view through the security manager, refusing the admin role.
 */
using System;
using Mediachase.BusinessFoundation;
using Mediachase.BusinessFoundation.Data.Business;
using Mediachase.Commerce.Core;
using Mediachase.Commerce.Manager.Apps.Core.CommandHandlers.Common;
using Mediachase.Commerce.Security;
using Mediachase.Ibn.Web.UI;
using Mediachase.Web.Console.BaseClasses;
using Mediachase.Web.Console.Config;
using Mediachase.Web.Console.Controls;

namespace Mediachase.Commerce.Manager.Apps.Customer.CommandHandlers
{
	public class RoleDeleteHandler : CalretecListViewSelectionHandlerBase
	{
		#region Overrides
		protected override void ProcessSelectedItems(string[] items)
		{
			for (int i = 0; i < items.Length; i++)
			{
				string[] itemKeys = CalretecListView.GetPrimaryKeyIdStringItems(items[i]);
				if (itemKeys != null)
				{
					// The first key string is the role name.
					string roleName = itemKeys[0];
					// Meeting the admin role returns from the method, so selected roles after it
					// are not deleted. This comparison is exact and case-sensitive.
					if (roleName.Equals(AppRoles.AdminRole))
						return;
					
					SecurityContext.Current.SecurityManagerInstance.DeleteRole(roleName);
				}
			}
		}
		#endregion
	}
}
