using Mediachase.BusinessFoundation.Data;
using Mediachase.BusinessFoundation.Data.Business;
using Mediachase.BusinessFoundation.Data.Meta.Management;
using System.Collections.Generic;

namespace Mediachase.Commerce.Core
{
	/// <summary>
	/// Runs on delete requests and removes every bridge record that points to the target, so
	/// many-to-many links do not block or outlive the deletion.
	/// </summary>
	public sealed class CleanupBridgeElementPlugin : IPlugin
	{
		#region IPlugin Members

		void IPlugin.Execute(BusinessContext context)
		{
			if (context.GetMethod() == "Delete")
			{
				if (context.GetTargetPrimaryKeyId().HasValue)
				{
					MetaClass mc = DataContext.Current.GetMetaClass(context.GetTargetMetaClassName());
					// Unlike the handlers, this passes no argument to FindReferencesTo.
					MetaField[] mfs = mc.FindReferencesTo();

					// Iterate through the references to this object.
					foreach (var mf in mfs)
					{
						// Prior to deletion we need to delete bridge object
						if (mf.MetaClass.IsBridge)
						{
							// Load objects that are associated with current bridge
							EntityObject[] entities = BusinessManager.List(mf.MetaClass.Name,
								new FilterElement[] { FilterElement.EqualElement(mf.Name, context.GetTargetPrimaryKeyId().Value) });

							// Iterate through them and delete all objects in database
							foreach (var entity in entities)
							{
								// Bridge rows are deleted one at a time, so each delete passes
								// through its own handlers and plugins.
								BusinessManager.Delete(entity);
							}
						}
					}
				}
			}
		}
		#endregion // IPlugin Methods
	}
}
