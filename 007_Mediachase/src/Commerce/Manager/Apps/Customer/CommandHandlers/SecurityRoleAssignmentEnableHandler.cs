/*
 * Enables role-assignment commands only when the contact given by the page's ObjectId request
 * value has a membership user. The contact id is read from the sender control's page.
 */
using Mediachase.BusinessFoundation.Data;
using Mediachase.Commerce.Core;
using Mediachase.Commerce.Customers;
using Mediachase.Commerce.Manager.Apps.Core.CommandHandlers.Common;
using EPiServer.Security;

namespace Mediachase.Commerce.Manager.Apps.Customer.CommandHandlers
{
	/// <summary>
	/// Summary description for SecurityRoleAssignmentEnableHandler.
	/// </summary>
	public class SecurityRoleAssignmentEnableHandler : CommandHandlerBase
	{
		#region ICommand Members

		public override bool IsEnable(object sender, object element)
		{
			bool result = base.IsEnable(sender, element);
			if (result)
			{
				// Only after the base check passes is the contact's user looked up. A null user
				// disables the command.
				PrimaryKeyId contactId = GetContactIdFromSender(sender);
				var user = CustomerContext.Current.GetUserForContactId(contactId);

				result = (user != null);
			}

			return result;
		}

		private static PrimaryKeyId GetContactIdFromSender(object sender)
		{
			PrimaryKeyId contactId = PrimaryKeyId.Empty;

			var ctrl = sender as System.Web.UI.Control;
			// If the sender isn't a Control or ObjectId is absent, PrimaryKeyId.Empty is returned
			// and the lookup runs with it.
			if (ctrl != null && ctrl.Page.Request["ObjectId"] != null)
			{
				contactId = PrimaryKeyId.Parse(ctrl.Page.Request["ObjectId"]);
			}

			return contactId;
		}

		#endregion
	}
}
