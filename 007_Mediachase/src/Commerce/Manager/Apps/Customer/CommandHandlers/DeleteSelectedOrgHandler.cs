/*
 * Deletes the organizations checked in an entity grid one by one, with no shared transaction. Each
 * element gives a key and a metaclass. The delete permission for that metaclass is validated, the
 * organization is loaded through CustomerContext, and the DeleteType argument chooses a shallow or
 * a full delete. Failed deletes are counted and lead to a generic info message on the
 * CommandManager.
 */
using System;
using Mediachase.BusinessFoundation;
using Mediachase.BusinessFoundation.Data;
using Mediachase.BusinessFoundation.Data.Business;
using Mediachase.Commerce.Customers;
using Mediachase.Commerce.Manager.Apps.Core.CommandHandlers.Common;
using Mediachase.Web.Console.Config;
using Mediachase.Ibn.Web.UI;
using Mediachase.Commerce.Security;
using EPiServer.Security;

namespace Mediachase.Commerce.Manager.Apps.Customer.CommandHandlers
{
	public class DeleteSelectedOrgHandler : CommandHandlerBase
	{
		#region ICommand Members
		public override void Invoke(Object Sender, object Element)
		{
			if (Element is CommandParameters)
			{
				CommandParameters param = (CommandParameters)Element;

				// Get selected items
				string[] elems = EntityGrid.GetCheckedCollection(((CommandManager)Sender).Page, param.CommandArguments["GridId"]);
				// A value of "0" deletes the organization only. Any other value deletes it with
				// all its dependents.
				string deleteType = param.CommandArguments["DeleteType"];

				if (elems != null)
				{
					int deleteErrors = 0;

					foreach (string elem in elems)
					{
						var keys = elem.Split(new string[] { "::" }, StringSplitOptions.RemoveEmptyEntries);

						// Each element needs at least two "::" parts, the key and then the
						// metaclass, e.g. "7::Organization". With fewer parts, keys[1] throws.
						string primaryKeyId = keys[0];
						string meta_class = keys[1];

						// Check permissions
						PrincipalInfo.Current.ValidatePermission(BafModuleConfig.GetDeletePermissionName(meta_class));

						// Get user's PrimaryKeyId
						PrimaryKeyId key = PrimaryKeyId.Parse(primaryKeyId);

						// Only the lookup and the delete are inside the try. A permission or parse
						// failure escapes Invoke, and a missing organization is skipped without
						// being counted.
						try
						{
							Organization org = CustomerContext.Current.GetOrganizationById(key);

							if (org != null)
							{
								if (deleteType == "0")
									org.DeleteOrganizationOnly();
								else
									org.DeleteWithAllDepends();
							}
						}
						catch (Exception)
						{
							// For some reason we cannot delete this org.
							deleteErrors++;
						}
					}

					// Provide error response
					if (deleteErrors > 0)
					{
						((CommandManager)Sender).InfoMessage = CHelper.GetResFileString("{Common:NotAllSelectedItemsWereProcessed}");
					}
				}
			}
		}
		#endregion
	}
}
