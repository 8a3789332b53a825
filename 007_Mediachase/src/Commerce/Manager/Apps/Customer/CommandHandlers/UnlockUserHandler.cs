/*
 * Unlocks the membership account linked to a customer contact. The contact id is read from the
 * "ObjectId" request value of the page that hosts the sender control. The matching user is looked
 * up, and the account is unlocked only if it exists and is locked out; otherwise nothing happens.
 */
using System.Web.UI;
using System.Web.Security;

using Mediachase.BusinessFoundation.Data;
using Mediachase.Commerce.Manager.Apps.Core.CommandHandlers.Common;
using Mediachase.Commerce.Customers;

namespace Mediachase.Commerce.Manager.Apps.Customer.CommandHandlers
{
    public class UnlockUserHandler : CommandHandlerBase
    {
        public override void Invoke(object sender, object element)
        {
            PrimaryKeyId contactId = GetContactIdFromSender(sender);
            MembershipUser user = CustomerContext.Current.GetUserForContactId(contactId);

            if (user != null)
            {
                if(user.IsLockedOut)
                    user.UnlockUser();
            }
        }

        /// <summary>
        /// Returns PrimaryKeyId.Empty when the sender is not a Control or when the request carries
        /// no "ObjectId".
        /// </summary>
        private static PrimaryKeyId GetContactIdFromSender(object sender)
        {
            PrimaryKeyId returnValue = PrimaryKeyId.Empty;
            var control = sender as Control;
            if (control != null)
                if (control.Page.Request["ObjectId"] != null)
                    returnValue = PrimaryKeyId.Parse(control.Page.Request["ObjectId"]);

            return returnValue;
        }
    }
}
