/*
 * Decides whether organization editing commands are enabled, from a global permission-check switch
 * and the current principal's permissions.
 */
using Mediachase.BusinessFoundation;
using Mediachase.BusinessFoundation.Data;
using Mediachase.BusinessFoundation.Data.Meta.Management;
using Mediachase.Commerce.Security;
using EPiServer.Security;

namespace Mediachase.Commerce.Manager.Apps.Customer.CommandHandlers
{
	/// <summary>
	/// Enables organization editing when the current user is permitted to edit organizations.
	/// </summary>
	public class EditOrganizationEnableHandler : ICommandEnableHandler
	{
		#region ICommand Members
		public bool IsEnable(object sender, object element)
		{
			// With checking off, editing is always allowed. Otherwise the OrganizationsEdit
			// customer permission decides.
			if (!Mediachase.Commerce.Security.SecurityContext.Current.IsPermissionCheckEnable)
				return true;
			else
				return PrincipalInfo.Current.IsPermitted(permission => permission.Customers.OrganizationsEdit);
		}
		#endregion
	}
}
