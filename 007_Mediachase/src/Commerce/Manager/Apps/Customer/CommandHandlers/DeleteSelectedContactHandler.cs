/*
 * Deletes the contacts checked in an entity grid. If any selected contact is some organization's
 * primary contact, nothing is deleted and that message is shown instead. Otherwise each key is
 * taken from the part before "::", the delete permission is validated, and
 * ContactEntityHelper.DeleteContactEntity runs inside one data-context transaction. Failed deletes
 * are counted, and the count chooses the info message placed on the CommandManager.
 */
using System;
using Mediachase.BusinessFoundation;
using Mediachase.BusinessFoundation.Data;
using Mediachase.BusinessFoundation.Data.Business;
using Mediachase.Commerce.Core;
using Mediachase.Commerce.Customers;
using Mediachase.Commerce.Manager.Apps.Core.CommandHandlers.Common;
using Mediachase.Commerce.Security;
using Mediachase.Web.Console.Config;
using Mediachase.Ibn.Web.UI;
using Mediachase.Web.Console.Controls;
using EPiServer.Security;

namespace Mediachase.Commerce.Manager.Apps.Customer.CommandHandlers
{
	/// <summary>
	/// Deletes the selected contacts.
	/// </summary>
	public class DeleteSelectedContactHandler : ICommand
	{
		#region ICommand Members

		public void Invoke(Object Sender, object Element)
		{
			CommandParameters param = Element as CommandParameters;
			if (param != null)
			{
				// Get selected items
				string[] elems = EntityGrid.GetCheckedCollection(((CommandManager)Sender).Page, param.CommandArguments["GridId"]);

                // With no rows checked nothing is deleted, though RequireDataBind below still
                // runs.
                if (elems != null && elems.Length > 0)
				{
					int deleteErrors = 0;
					string infoMessage = String.Empty;

					// Contacts that are primary contacts of an organization are not deleted
					if (!isOrganizationPrimaryContact(elems))
					{
						infoMessage = Resources.Customer.DeleteContactIsOrganizationPrimary;
						deleteErrors++;
					}

					// At this point deleteErrors is nonzero only because of the primary-contact
					// check, so that case skips the whole transaction.
					if (deleteErrors == 0)
					{
						using (TransactionScope transaction = DataContext.Current.BeginTransaction())
						{
							foreach (var elem in elems)
							{
								// For an element such as "42::Contact" this yields "42", and the
								// literal string "null" is skipped. An empty element, or one made
								// only of separators, gives an empty array, and indexing it
								// throws.
								string primaryKeyId = elem.Split(new string[] { "::" }, StringSplitOptions.RemoveEmptyEntries)[0];

								// ValidatePermission runs once per element inside the transaction.
								// It sits outside the try, so an exception from it leaves the loop
								// before Commit is reached.
								if (primaryKeyId != null && primaryKeyId != "null")
								{
									// Get user's PrimaryKeyId
									PrimaryKeyId key = PrimaryKeyId.Parse(primaryKeyId);

									// Check permissions
									PrincipalInfo.Current.ValidatePermission(BafModuleConfig.GetDeletePermissionName("Contact"));

									// A failed delete is counted and the loop continues. Commit
									// still runs afterwards, so the other contacts' deletions are
									// kept.
									try
									{
										// Delete contact
										ContactEntityHelper.DeleteContactEntity(key);
									}
									catch (Exception)
									{
										// Count failed elements
										deleteErrors++;
									}
								}
							}

							// Commit transaction
							transaction.Commit();
						}
					}

					// Provide error response
					if (deleteErrors > 0)
					{
						// An empty infoMessage means the errors came from failed deletes, so the
						// generic not-all-processed text is used.
						if (string.IsNullOrEmpty(infoMessage))
						{
							((CommandManager)Sender).InfoMessage = CHelper.GetResFileString("{Common:NotAllSelectedItemsWereProcessed}");
						}
						else
						{
							((CommandManager)Sender).InfoMessage = infoMessage;
						}
					}
					
				}
			}

			// Runs on every path, including when Element isn't CommandParameters.
			CHelper.RequireDataBind();
		}
		#endregion

		/// <summary>
		/// Returns false when any of the selected contacts is the primary contact of an organization.
		/// </summary>
		/// <param name="selectedElements">The selected elements.</param>
		private bool isOrganizationPrimaryContact(string[] selectedElements)
		{
			foreach (string elem in selectedElements)
			{
				string primaryKeyId = elem.Split(new string[] { "::" }, StringSplitOptions.RemoveEmptyEntries)[0];

				if (primaryKeyId != null && primaryKeyId != "null")
				{
					PrimaryKeyId key = PrimaryKeyId.Parse(primaryKeyId);

					// The first Organization whose PrimaryContactId equals the key ends the scan
					// with false. Elements whose key is "null" are not checked.
					if (BusinessManager.List("Organization", new FilterElement[] {
						FilterElement.EqualElement("PrimaryContactId", key)}).Length > 0)
					{
						return false;
					}
				}
			}

			return true;
		}
	}
}
