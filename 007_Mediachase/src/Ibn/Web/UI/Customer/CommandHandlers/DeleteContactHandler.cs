/*
 * Deletes the contact whose key is stored in the context under "ObjectId", after validating the
 * current user's delete permission for the Contact class. The delete runs in a data transaction
 * that is committed only on success; the page then redirects to the contact list, or otherwise the
 * command manager shows a not-processed message.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using EPiServer.Security;
using Mediachase.BusinessFoundation;
using Mediachase.BusinessFoundation.Data;
using Mediachase.BusinessFoundation.Data.Business;
using Mediachase.Commerce.Manager.Apps.Customer.CommandHandlers;
using Mediachase.Commerce.Security;
using Mediachase.Web.Console.Config;

namespace Mediachase.Ibn.Web.UI.Customer.CommandHandlers
{
	public class DeleteContactHandler : ICommand
	{
		public void Invoke(object Sender, object Element)
		{
			// With no key in the context, the handler does nothing.
			object objectId = CHelper.GetFromContext("ObjectId");
			if (objectId != null)
			{
				var pk = (PrimaryKeyId) objectId;

				string objectClassName = "Contact";

				// Validate the user's permission to perform this action.
                PrincipalInfo.Current.ValidatePermission(BafModuleConfig.GetDeletePermissionName(objectClassName));
			
				int badCount = 0;
				using (TransactionScope scope = DataContext.Current.BeginTransaction())
				{
					try
					{
						ContactEntityHelper.DeleteContactEntity(pk);
					}
					catch (Exception)
					{
						// The exception is counted, not rethrown, so the scope is disposed without
						// Commit and the message below is shown.
						badCount++;
					}
					//after delete finish commit
					if (badCount == 0)
						scope.Commit();
				}
				if (badCount > 0)
				{
					((CommandManager) Sender).InfoMessage = CHelper.GetResFileString("{Common:ActionWasNotProcessed}");
					return;
				}
				((Control) Sender).Page.Response.Redirect(CHelper.GetLinkEntityList(objectClassName));
			}
		}
	}
}
