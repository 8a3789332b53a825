/*
 * Decides whether contact editing commands are enabled. It looks at a request parameter, a global
 * permission-check switch and the current principal's permissions.
 */
using System;
using Mediachase.BusinessFoundation;
using Mediachase.BusinessFoundation.Data;
using Mediachase.BusinessFoundation.Data.Meta.Management;
using Mediachase.Commerce.Security;
using EPiServer.Security;

namespace Mediachase.Commerce.Manager.Apps.Customer.CommandHandlers
{
	/// <summary>
	/// Enables contact editing when the current user is permitted to edit contacts.
	/// </summary>
	public class EditContactEnableHandler : ICommandEnableHandler
	{
		#region ICommand Members
		public bool IsEnable(object sender, object element)
		{
			// Any non-empty goBackOrder request value disables editing before permissions are
			// considered.
			if (!String.IsNullOrEmpty(System.Web.HttpContext.Current.Request["goBackOrder"]))
			{
				return false;
			}

			// With permission checking off, editing is enabled for everyone. Otherwise the
			// ContactsEdit customer permission decides.
			if (!Mediachase.Commerce.Security.SecurityContext.Current.IsPermissionCheckEnable)
				return true;
			else
				return PrincipalInfo.Current.IsPermitted(permission => permission.Customers.ContactsEdit);
		}
		#endregion
	}
}
