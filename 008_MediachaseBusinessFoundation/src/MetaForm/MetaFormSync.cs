using System;

using Mediachase.BusinessFoundation.Data;
using Mediachase.BusinessFoundation.Data.Meta.Management;
using Mediachase.BusinessFoundation.Data.Meta.Schema;
using Mediachase.BusinessFoundation.Data.Modules;
using Microsoft.Xml.Serialization.GeneratedAssembly;
namespace Mediachase.BusinessFoundation.MetaForm
{
	/// <summary>
	/// Implements <see cref="IMetaFormSync"/> synchronization methods.
	/// </summary>
	public class MetaFormSync : IMetaFormSync
	{
		/// <summary>
		/// Created lazily with double-checked locking; the outer check avoids taking the lock once
		/// the instance exists.
		/// </summary>
		private static MetaFormSync _instance;
		private static readonly object _lockObject = new object();
		/// <summary>
		/// Gets the <see cref="MetaFormSync"/> instance.
		/// </summary>
		/// <value>The instance.</value>
		public static MetaFormSync Instance
		{
			get
			{
				if (_instance == null)
				{
					lock (_lockObject)
					{
						if (_instance == null)
						{
							_instance = new MetaFormSync();
						}
					}
				}

				return _instance;
			}
		}

		/// <summary>
		/// Prevents a default instance of the <see cref="MetaFormSync"/> class from being created.
		/// </summary>
		private MetaFormSync()
		{
		}

		#region IMetaFormSync Members

		/// <summary>
		/// Executes the specified commands.
		/// </summary>
		/// <param name="commands">The commands.</param>
		/// <exception cref="ArgumentNullException">Parameter <paramref name="commands"/> cannot be a null reference.</exception>
		/// <exception cref="ArgumentException">Invalid number of parent keys.</exception>
		public void Execute(SyncCommand[] commands)
		{
			if (commands == null)
				throw new ArgumentNullException("commands");
			if (commands.Length == 0)
				return;

			// All inserts run inside one edit scope, and SaveChanges is only reached when no
			// command throws, so one bad command discards the whole batch.
			using (MetaClassManagerEditScope scope = DataContext.Current.MetaModel.BeginEdit())
			{
				// 1. Find commands with Type == SyncCommandType.Insert && Parent.SchemaElementId == MetaField
				foreach (SyncCommand command in commands)
				{
					// Only MetaField inserts are acted on; every other command type or element is
					// passed over.
					if (command.Type == SyncCommandType.Insert && command.SchemaElementId == "MetaField")
					{
						// 2. Gets the command.Parent MetaField
						if (command.ParentKeys.Length != 1)
							throw new ArgumentException("MetaField, Incorrect parent keys collection.");
						string parentName = command.ParentKeys[0];

						// 3. Gets the MetaField.
						MetaField newField = McXmlSerializer.GetObject<MetaFieldSerializer, MetaField>(command.SourceNode.OuterXml);

						// 4. Gets from MetaField if MetaClass is MetaClass and if not - load MetaClass
						MetaClass mc = DataContext.Current.GetMetaClass(parentName);
						MetaField mf = mc.Fields[newField.Name];
						// Fields without history support and the class title field are not added
						// to the base form.
						if(mf != null && mf != null && HistoryManager.IsSupportedField(parentName, mf.Name) && !String.Equals(mf.Name, mc.TitleFieldName, StringComparison.InvariantCulture))
							// 5. Add needs field
							FormController.AddMetaPrimitive(parentName, "[MC_BaseForm]", mf.Name);
					}
				}
				scope.SaveChanges();
			}
		}
		#endregion
	}
}
