/*
 * Handles contact requests: create fills a missing full name and user id, and delete cleans up
 * every row pointing at the contact before it goes. Deletion runs in a fixed order: base cache
 * clearing, refusal for the admin contact, clearing preferred addresses, deleting addresses,
 * credit cards and notes, and then a sweep of the remaining references that nulls nullable fields
 * and deletes bridge rows, or throws when a non-nullable reference remains.
 */
using EPiServer.ServiceLocation;
using Mediachase.BusinessFoundation.Data;
using Mediachase.BusinessFoundation.Data.Business;
using Mediachase.Commerce.Customers.Request;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Mediachase.Commerce.Customers.Handlers
{
	public class ContactRequestHandler : CustomerRequestHandlerBase
	{
		private readonly CustomerContext _customerContext;

		public ContactRequestHandler()
		{
			_customerContext = ServiceLocator.Current.GetInstance<CustomerContext>();
		}

		/// <summary>
		/// Records of these classes are deleted along with the contact in Delete mode, keyed by
		/// class name with the field that holds the contact id.
		/// </summary>
		private static readonly Dictionary<string, string> ContactRelatedEntitysInfo = new()
		{
			{ "Address", "ContactId" },
			{ "CreditCard", "ContactId" }
		};
		protected override void PreCreate(BusinessContext context)
		{
			ContactEntity contact = context.Request.Target as ContactEntity;

			if (contact == null)
				throw new NullReferenceException("contact");

			// FullName is built only when blank, from first, middle and last name joined by single
			// spaces with empty parts skipped; FirstName "Ann", no middle name and LastName "Lee"
			// give "Ann Lee".
			if (string.IsNullOrEmpty(contact.FullName))
			{
				System.Text.StringBuilder sb = new System.Text.StringBuilder(contact.Properties.GetValue("FirstName", String.Empty));

				string val = contact.Properties.GetValue("MiddleName", String.Empty);
				if (!String.IsNullOrEmpty(val))
					sb.AppendFormat(" {0}", val);

				val = contact.Properties.GetValue("LastName", String.Empty);
				if (!String.IsNullOrEmpty(val))
					sb.AppendFormat(" {0}", val);

				contact.FullName = sb.ToString();
			}

			// A contact created without a UserId gets a fresh GUID string, so the field is not
			// left empty.
			if (String.IsNullOrEmpty(contact.UserId))
				contact.UserId = Guid.NewGuid().ToString();

			base.PreCreate(context);
		}

		protected override void PreDelete(BusinessContext context)
		{
			base.PreDelete(context);

			var contactPk = context.Request.Target.PrimaryKeyId.Value;

			// When no mode parameter is passed, the default is Delete, so addresses and credit
			// cards are removed rather than detached.
			var mode = context.Request.Parameters.GetValue<eRelatedEntityDeleteMode>(
				"Param_RelatedEntityMode",
				eRelatedEntityDeleteMode.Delete);


			// This check runs after base.PreDelete, so the customers cache has already been
			// cleared when an admin contact is refused.
			if (CustomerContext.Current.IsAdminContact(contactPk))
			{
				throw new OperationCanceledException("is admin contact");
			}

			if (mode == eRelatedEntityDeleteMode.Delete)
			{
				var contact = _customerContext.GetContactById((Guid)contactPk);
				if (contact != null)
				{
					// The preferred address ids are cleared and saved before the contact's
					// addresses are deleted below.
					contact.PreferredBillingAddressId = null;
					contact.PreferredShippingAddressId = null;
					BusinessManager.Update(contact);
				}
			}

			if (mode == eRelatedEntityDeleteMode.Delete)
			{
				foreach (var entity in ContactRelatedEntitysInfo.SelectMany(x => EntityObjectDefaultRequestHandler.GetRelatedEntities(contactPk, x.Key, x.Value)))
				{
					BusinessManager.Delete(entity);
				}
			}

			// Notes are deleted whatever the mode.
			foreach (var entity in EntityObjectDefaultRequestHandler.GetRelatedEntities(contactPk, "ContactNote", "ContactId"))
			{
				BusinessManager.Delete(entity);
			}

			var references = DataContext.Current.GetMetaClass("Contact").FindReferencesTo(true);
			// These pairs were already deleted above, so they are left out of the generic
			// reference sweep; in other modes the sweep detaches addresses and credit cards.
			var referenceExceptList = new Dictionary<string, string>
			{
				{ "ContactNote", "ContactId" },
			};
			if (mode == eRelatedEntityDeleteMode.Delete)
			{
				referenceExceptList.Add("Address", "ContactId");
				referenceExceptList.Add("CreditCard", "ContactId");
			}
			var result = references.Where(r => !(referenceExceptList.ContainsKey(r.MetaClass.Name) && referenceExceptList[r.MetaClass.Name] == r.Name)).ToList();

			var _isException = false;
			var nullValueRecords = new List<EntityObject>();
			var bridgeRecords = new List<EntityObject>();
			// The sweep writes nothing until every reference is checked. The first non-nullable,
			// non-bridge reference sets the flag, ends both loops and leads to the exception. By
			// then, the deletions and updates made earlier in this method have already been
			// issued.
			foreach (var metaField in result)
			{
				if (_isException)
				{
					break;
				}
				var filter = new FilterElement(metaField.Name, FilterElementType.Equal, contactPk);
				foreach (var record in BusinessManager.List(metaField.MetaClass.Name, new[] { filter }))
				{
					if (metaField.MetaClass.IsBridge)
					{
						bridgeRecords.Add(record);
						continue;
					}
					if (metaField.IsNullable)
					{
						record[metaField.Name] = null;
						nullValueRecords.Add(record);
						continue;
					}
					_isException = true;
					break;
				}
			}

			if (!_isException)
			{
				nullValueRecords.ForEach(delegate (EntityObject record)
				{
					BusinessManager.Update(record);
				});
				bridgeRecords.ForEach(delegate (EntityObject record)
				{
					BusinessManager.Delete(record);
				});
				return;
			}
			throw new Exception("Not all selected items were processed. It may depend on system restrictions or security settings.");
		}
	}
}
