/*
 * Handles organization requests. Create and update reject a parent that is the organization
 * itself, or a parent whose own parent is the organization. Delete removes or detaches every row
 * referencing the organization: child contacts and child organizations are deleted with their
 * dependents or detached depending on the mode, and addresses and credit cards are always deleted.
 * A final sweep over the remaining references nulls nullable fields and deletes bridge rows, or
 * throws when a non-nullable reference remains.
 */
using EPiServer.ServiceLocation;
using Mediachase.BusinessFoundation.Data;
using Mediachase.BusinessFoundation.Data.Business;
using Mediachase.BusinessFoundation.Data.Meta.Management;
using Mediachase.Commerce.Customers.Request;
using System.Linq;
using System;
using System.Collections.Generic;

namespace Mediachase.Commerce.Customers.Handlers
{
	public class OrganizationRequestHandler : CustomerRequestHandlerBase
	{
		/// <summary>
		/// Maps each class name to the field holding the organization id; these rows are deleted in
		/// every mode.
		/// </summary>
		private static readonly Dictionary<string, string> OrganizationAlwaysDeleteRelatedEntitysInfo = new()
		{
			{ "Address", "OrganizationId" },
			{ "CreditCard", "OrganizationId" }
		};

		/// <summary>
		/// Maps each class name to the field holding the organization id; these rows are deleted
		/// with their dependents in Delete mode and detached otherwise. The keys also serve as the
		/// lookup for the field to null.
		/// </summary>
		private static readonly Dictionary<string, string> OrganizationConditionDeleteRelatedEntitysInfo = new()
		{
			{ "Contact", "OwnerId" },
			{ "Organization", "ParentId" }
		};

		protected override void PreCreate(BusinessContext context)
		{
			base.PreCreate(context);

			// Both checks need saved ids, so an organization without a PrimaryKeyId or a ParentId
			// passes.
			if (context.Request.Target is OrganizationEntity organizationEntity)
			{
				if (CheckCycleReferense(organizationEntity))
				{
					throw new OperationCanceledException("Do not allow cycle parent reference Organization");
				}

				if (CheckSelfLoopBackReferense(organizationEntity))
				{
					throw new OperationCanceledException("Do not allow self parent Organization");
				}
			}
		}

		protected override void PreUpdate(BusinessContext context)
		{
			base.PreUpdate(context);

			if (context.Request.Target is OrganizationEntity organizationEntity)
			{
				if (CheckCycleReferense(organizationEntity))
				{
					throw new OperationCanceledException("Do not allow cycle parent reference Organization");
				}

				if (CheckSelfLoopBackReferense(organizationEntity))
				{
					throw new OperationCanceledException("Do not allow self parent Organization");
				}
			}
		}

		protected override void PreDelete(BusinessContext context)
		{
			base.PreDelete(context);

			var orgPk = context.Request.Target.PrimaryKeyId.Value;
			// Unlike for contacts, the default mode here is None, so without the parameter child
			// contacts and organizations are detached, not deleted.
			var mode = context.Request.Parameters.GetValue(
				"Param_RelatedEntityMode",
				eRelatedEntityDeleteMode.None);

			foreach (var entity in OrganizationConditionDeleteRelatedEntitysInfo.SelectMany(x => EntityObjectDefaultRequestHandler.GetRelatedEntities(orgPk, x.Key, x.Value)))
			{
				if (mode == eRelatedEntityDeleteMode.Delete)
				{
					BusinessManager.Execute(new DeleteEntityWithDependsRequest(entity, mode));
				}
				else
				{
					// The lookup is keyed by the row's class, so a Contact gets OwnerId set to
					// null and a child Organization gets ParentId set to null.
					string fieldName = OrganizationConditionDeleteRelatedEntitysInfo[entity.MetaClassName];
					entity.Properties[fieldName].Value = null;
					BusinessManager.Update(entity);
				}
			}

			foreach (var entity in OrganizationAlwaysDeleteRelatedEntitysInfo.SelectMany(x => EntityObjectDefaultRequestHandler.GetRelatedEntities(orgPk, x.Key, x.Value)))
			{
				BusinessManager.Delete(entity);
			}

			MetaField[] references = DataContext.Current.GetMetaClass("Organization").FindReferencesTo(true);
			// These four pairs were handled above, so the reference sweep leaves them out.
			var deleteUserRequest = new Dictionary<string, string>()
			{
				{ "Contact", "OwnerId"},
				{ "Organization", "ParentId"},
				{ "Address", "OrganizationId"},
				{ "CreditCard", "OrganizationId"}
			};
			var list = references.Where(r => !(deleteUserRequest.ContainsKey(r.MetaClass.Name) && deleteUserRequest[r.MetaClass.Name] == r.Name)).ToList();

			bool _isException = false;
			var nullValueRecords = new List<EntityObject>();
			var bridgeRecords = new List<EntityObject>();
			// This is the same sweep as for contacts: changes are collected and written only when
			// no non-nullable, non-bridge reference is found.
			foreach (var metaField in list)
			{
				if (_isException)
				{
					break;
				}
				var filter = new FilterElement(metaField.Name, FilterElementType.Equal, orgPk);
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
				nullValueRecords.ForEach(record => BusinessManager.Update(record));
				bridgeRecords.ForEach(record => BusinessManager.Delete(record));
			}
			else
			{
				throw new Exception("Not all selected items were processed. It may depend on system restrictions or security settings.");
			}
		}

		public static bool CheckCycleReferense(OrganizationEntity orgEntity)
		{
			if (orgEntity == null)
				throw new ArgumentNullException("orgEntity");

			bool retVal = false;

			if (orgEntity.PrimaryKeyId.HasValue)
			{
				if (orgEntity.ParentId.HasValue)
				{
					retVal = CheckCycleReferense(orgEntity.PrimaryKeyId.Value, orgEntity.ParentId.Value);
				}
			}

			return retVal;
		}

		/// <summary>
		/// The check looks one step up only. It loads the proposed parent and returns true when
		/// that parent's ParentId is orgId; for example, making B the parent of A while B's parent
		/// is A.
		/// </summary>
		public static bool CheckCycleReferense(PrimaryKeyId orgId, PrimaryKeyId parentId)
		{
			var filter = new FilterElement("OrganizationId", FilterElementType.Equal, parentId);

			return BusinessManager.List("Organization", new FilterElement[] { filter })
				.Select(x => x as OrganizationEntity)
				.Where(x => x != null)
				.Where(x => x.ParentId == orgId)
				.Any();
		}

		public static bool CheckSelfLoopBackReferense(OrganizationEntity orgEntity)
		{
			if (orgEntity == null)
				throw new ArgumentNullException("orgEntity");

			bool retVal = false;

			if (orgEntity.PrimaryKeyId.HasValue)
			{
				if (orgEntity.ParentId.HasValue)
				{
					retVal = CheckSelfLoopBackReferense(orgEntity.PrimaryKeyId.Value, orgEntity.ParentId.Value);
				}
			}

			return retVal;
		}

		public static bool CheckSelfLoopBackReferense(PrimaryKeyId orgId, PrimaryKeyId parentId)
		{
			return orgId == parentId;
		}
	}
}
