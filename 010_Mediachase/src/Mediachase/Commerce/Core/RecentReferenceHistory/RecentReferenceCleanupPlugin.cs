/*
 * Business plugin that removes every recent-reference record pointing at the target object,
 * matched by the target's meta class name and primary key. It returns at once when the
 * recent-reference module is not installed.
 */
using Mediachase.BusinessFoundation.Data;
using Mediachase.BusinessFoundation.Data.Business;
using Mediachase.BusinessFoundation.Data.Modules;

namespace Mediachase.Commerce.Core.RecentReferenceHistory
{
	public sealed class RecentReferenceCleanupPlugin : IPlugin
	{
		#region IPlugin Members

		void IPlugin.Execute(BusinessContext context)
		{
			if (!ModuleManager.IsModuleInstalled(RecentReferenceManager.ModuleName))
				return;

			// Get tagted meta class.
			string targetMetaClass = context.GetTargetMetaClassName();

			// Create filter by object id
			FilterElement objectFilter = RecentReferenceManager.CreateObjectFilter(context.GetTargetPrimaryKeyId().Value);

			// Delete all recent reference related to this object.
			EntityObject[] refs =
				BusinessManager.List(
					RecentReferenceManager.RecentReferenceMetaClassName,
					new FilterElement[] { FilterElement.EqualElement(RecentReferenceManager.FieldMetaClassName, targetMetaClass), objectFilter }
					);

			// Delete all instantly.
			foreach (EntityObject obj in refs)
			{
				// No user filter is applied, so records of all users for this object are deleted,
				// one call per record.
				BusinessManager.Delete(obj);
			}
		}

		#endregion
	}
}
