/*
 * Keeps a per-user history of which objects a user selects in reference fields, as one
 * recent-reference record per meta class, user and object with a hit counter. As a plugin, Execute
 * walks every reference field of the target meta class and, for each value that is set and differs
 * from the stored one, calls SaveSelectedReference. On Create no stored row exists, so every set
 * value counts as changed. SaveSelectedReference loads or builds the user's record through
 * LoadOrCreateUserRecentReference, adds one to the counter, and then updates or creates the
 * record. Other code can call SaveSelectedReference directly by meta class and reference name.
 */
using System;
using System.Linq;
using Mediachase.BusinessFoundation.Data;
using Mediachase.BusinessFoundation.Data.Business;
using Mediachase.BusinessFoundation.Data.Meta.Management;
using Mediachase.BusinessFoundation.Data.Modules;

namespace Mediachase.Commerce.Core.RecentReferenceHistory
{
	public sealed class RecentReferenceDetectPlugin : IPlugin
	{
		#region public static void SaveSelectedReference(string metaClassName, string referenceName, PrimaryKeyId referenceValue)
		/// <summary>
		/// Saves the selected reference.
		/// </summary>
		/// <param name="metaClassName">Name of the meta class.</param>
		/// <param name="referenceName">Name of the reference.</param>
		/// <param name="referenceValue">The reference value.</param>
		public static void SaveSelectedReference(string metaClassName, string referenceName, PrimaryKeyId referenceValue)
		{
			// Only the meta class name is checked; an unknown referenceName gives null from
			// FirstOrDefault, and the other overload then does nothing.
			if (string.IsNullOrEmpty(metaClassName))
				throw new ArgumentNullException("metaClassName");

			SaveSelectedReference(
				DataContext.Current.GetMetaClass(metaClassName).GetReferences().Where(x => x.Name == referenceName).FirstOrDefault(),
				referenceValue);
		}
		#endregion

		#region public static void SaveSelectedReference(MetaField reference, PrimaryKeyId referenceValue)
		/// <summary>
		/// Saves the selected reference.
		/// </summary>
		/// <param name="reference">The reference.</param>
		/// <param name="referenceValue">The reference value.</param>
		public static void SaveSelectedReference(MetaField reference, PrimaryKeyId referenceValue)
		{
			if (!ModuleManager.IsModuleInstalled(RecentReferenceManager.ModuleName))
				return;

			// An empty key means nothing was selected, so no history is written.
			if (referenceValue == PrimaryKeyId.Empty)
				return;

			if (reference != null)
			{
				// The record is kept under the referenced meta class, not the class holding the
				// field: a field pointing to a contact stores the contact's class name and the
				// contact's key.
				EntityObject obj = LoadOrCreateUserRecentReference(reference.ReferenceToMetaClassName, referenceValue, DataContext.Current.CurrentUserId);

				// Update the hit counter
				obj[RecentReferenceManager.FieldHitCounter] = (int)(obj[RecentReferenceManager.FieldHitCounter]) + 1;

				// Save
				if (obj.PrimaryKeyId.HasValue)
					BusinessManager.Update(obj);
				else
					BusinessManager.Create(obj);
			}
		}
		#endregion

		#region IPlugin Members

		void IPlugin.Execute(BusinessContext context)
		{
			// The module check comes first, so an uninstalled module costs no meta class lookups.
			if (!ModuleManager.IsModuleInstalled(RecentReferenceManager.ModuleName))
				return;

			// Recent references are kept per user, so with no current user there is none to keep.
			if (DataContext.Current.CurrentUserId == null)
				return;

			// Get tagted meta class.
			string targetMetaClass = context.GetTargetMetaClassName();

			// Get meta class.
			MetaClass metaClass = DataContext.Current.GetMetaClass(targetMetaClass);

			// Process all references of processed meta class.
			foreach (MetaField reference in metaClass.GetReferences())
			{
				// Get current value.
				PrimaryKeyId? referenceValue = (PrimaryKeyId?)context.Request.Target[reference.Name];

				// If value is set.
				if (referenceValue != null)
				{
					// Get old value.
					PrimaryKeyId? originalRefValue = GetOriginalReferenceValue(context, reference.Name);

					// Check if reference has changed.
					if (referenceValue != originalRefValue)
					{
						// Reference has changed
						SaveSelectedReference(reference, referenceValue.Value);
					}
				}
			}
		}

		private PrimaryKeyId? GetOriginalReferenceValue(BusinessContext context, string referenceFieldName)
		{
			// For any method other than Create the stored entity is loaded to compare against,
			// which means one load for each reference field whose value is set.
			if (context.GetMethod() != "Create")
			{
				string targetMetaClass = context.Request.Target.MetaClassName;
				// This assumes the target already has a key whenever the method is not Create.
				PrimaryKeyId primaryKeyId = context.Request.Target.PrimaryKeyId.Value;
				EntityObject obj = BusinessManager.Load(targetMetaClass, primaryKeyId);
				return (PrimaryKeyId?)obj[referenceFieldName];
			}
			return null;
		}

		/// <summary>
		/// The lookup runs before any record is built, so a missing meta class or object throws
		/// ArgumentNullException and nothing is saved.
		/// </summary>
		private static EntityObject LoadOrCreateUserRecentReference(string metaClassName, PrimaryKeyId primaryKeyId, object userId)
		{
			if (userId == null)
				throw new ArgumentNullException("userId");

			MetaClass metaClass = DataContext.Current.GetMetaClass(metaClassName);
			if (metaClass == null)
				throw new ArgumentNullException("metaClassName", string.Format("Could not load meta class '{0}'.", metaClassName));

			EntityObject obj = BusinessManager.Load(metaClassName, primaryKeyId);
			if (obj == null)
				throw new ArgumentNullException("primaryKeyId", string.Format("Could not load object '{1}', meta class '{0}'.", metaClassName, primaryKeyId));

			// Titles longer than FieldObjectTitleLength are cut to it: a 300-character title keeps
			// its first 255 characters.
			string objectTitle = (string)obj[metaClass.TitleFieldName];
			if (!string.IsNullOrEmpty(objectTitle) && objectTitle.Length > RecentReferenceManager.FieldObjectTitleLength)
			{
				objectTitle = objectTitle.Substring(0, RecentReferenceManager.FieldObjectTitleLength);
			}

			FilterElement userFilter = RecentReferenceManager.CreateUserFilter(userId);
			FilterElement objectFilter = RecentReferenceManager.CreateObjectFilter(primaryKeyId);

			EntityObject[] recentRefs =
				BusinessManager.List(
					RecentReferenceManager.RecentReferenceMetaClassName,
					new FilterElement[] { FilterElement.EqualElement(RecentReferenceManager.FieldMetaClassName, metaClassName), userFilter, objectFilter }
					);

			// The first match is reused and its title refreshed, so a renamed object shows its
			// current title; any further matches are left untouched.
			if (recentRefs != null && recentRefs.Length > 0)
			{
				EntityObject o = recentRefs[0];
				o[RecentReferenceManager.FieldObjectTitle] = objectTitle;

				return o;
			}

			// User and object keys are stored as strings, the same form the string filters in
			// RecentReferenceManager compare against, so later lookups find this record. The hit
			// counter is not set here; the caller adds to it.
			EntityObject newObj = BusinessManager.InitializeEntity(RecentReferenceManager.RecentReferenceMetaClassName);
			newObj[RecentReferenceManager.FieldMetaClassName] = metaClassName;
			newObj[RecentReferenceManager.FieldUserId] = userId.ToString();
			newObj[RecentReferenceManager.FieldObjectId] = primaryKeyId.ToString();
			newObj[RecentReferenceManager.FieldObjectTitle] = objectTitle;

			return newObj;
		}
		#endregion
	}
}
