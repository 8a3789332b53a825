namespace Mediachase.BusinessFoundation.Data.Meta
{
	using System;
	using System.Collections.Generic;
	using System.Xml.Serialization;
	using Mediachase.BusinessFoundation.Data.Meta.Management;
	using Mediachase.BusinessFoundation.Data.Sql;

	/// <summary>
	/// Provides methods for creating meta objects in batch mode.
	/// </summary>
	public class BatchActivator
	{
		#region Fields
		/// <summary>
		/// Ids are kept per record type in the order added; duplicates are not filtered, so the
		/// same id can appear twice in the IN list.
		/// </summary>
		private Dictionary<MetaClass, List<int>> _items = new Dictionary<MetaClass, List<int>>();
		private SqlScript _sqlScript = new SqlScript();
		/// <summary>
		/// Starts true so a fresh or deserialized activator is built before use; every add or
		/// remove sets it again.
		/// </summary>
		private bool _buildRequired = true;
		#endregion

		#region Constructor
		/// <summary>
		/// Initializes a new instance of the <see cref="BatchActivator"/> class.
		/// </summary>
		public BatchActivator()
		{ }

		/// <summary>
		/// Initializes a new instance of the <see cref="BatchActivator"/> class.
		/// </summary>
		/// <param name="metaClassName">Name of the meta class.</param>
		/// <param name="primaryKeyIds">The primary key ids.</param>
		public BatchActivator(string metaClassName, params int[] primaryKeyIds)
		{
			// Throws if the name is null or the id array is null; an empty id list adds nothing.
			AddItems(metaClassName, primaryKeyIds);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="BatchActivator"/> class.
		/// </summary>
		/// <param name="metaClass">The meta class.</param>
		/// <param name="primaryKeyIds">The primary key ids.</param>
		public BatchActivator(MetaClass metaClass, params int[] primaryKeyIds)
		{
			AddItems(metaClass, primaryKeyIds);
		}
		#endregion

		#region Properties
		/// <summary>
		/// Gets a value indicating whether this instance is empty.
		/// </summary>
		public bool IsEmpty
		{
			// True only when no record type holds ids, since RemoveItem drops a type whose list
			// becomes empty.
			get { return _items.Count == 0; }
		}

		/// <summary>
		/// Gets the items.
		/// </summary>
		protected Dictionary<MetaClass, List<int>> Items
		{
			get { return _items; }
		}

		/// <summary>
		/// Gets or sets the script.
		/// </summary>
		[XmlIgnore]
		public SqlScript Script
		{
			get { return _sqlScript; }
			protected set { _sqlScript = value; }
		}

		/// <summary>
		/// Gets or sets a value indicating whether the script must be built.
		/// </summary>
		[XmlIgnore]
		public bool BuildRequired
		{
			get { return _buildRequired; }
			protected set { _buildRequired = value; }
		}
		#endregion

		#region Methods
		/// <summary>
		/// Adds the item.
		/// </summary>
		/// <param name="metaClassName">Name of the meta class.</param>
		/// <param name="primaryKeyId">The primary key id.</param>
		public void AddItem(string metaClassName, int primaryKeyId)
		{
			if (metaClassName == null)
				throw new ArgumentNullException("metaClassName");

			// Throws if the name is null, before the record type is looked up in the current
			// DataContext.
			AddItem(DataContext.Current.GetMetaClass(metaClassName), primaryKeyId);
		}

		/// <summary>
		/// Adds the item.
		/// </summary>
		/// <param name="metaClass">The meta class.</param>
		/// <param name="primaryKeyId">The primary key id.</param>
		public void AddItem(MetaClass metaClass, int primaryKeyId)
		{
			if (metaClass == null)
				throw new ArgumentNullException("metaClass");

			if (!Items.ContainsKey(metaClass))
				Items.Add(metaClass, new List<int>());

			// No duplicate check: adding id 5 twice keeps two entries, and RemoveItem takes out
			// only one of them.
			Items[metaClass].Add(primaryKeyId);
			BuildRequired = true;
		}

		/// <summary>
		/// Adds the items.
		/// </summary>
		/// <param name="metaClassName">Name of the meta class.</param>
		/// <param name="primaryKeyIds">The primary key ids.</param>
		public void AddItems(string metaClassName, params int[] primaryKeyIds)
		{
			if (metaClassName == null)
				throw new ArgumentNullException("metaClassName");
			if (primaryKeyIds == null)
				throw new ArgumentNullException("primaryKeyIds");

			AddItems(DataContext.Current.GetMetaClass(metaClassName), primaryKeyIds);
		}

		/// <summary>
		/// Adds the items.
		/// </summary>
		/// <param name="metaClass">The meta class.</param>
		/// <param name="primaryKeyIds">The primary key ids.</param>
		public void AddItems(MetaClass metaClass, params int[] primaryKeyIds)
		{
			if (metaClass == null)
				throw new ArgumentNullException("metaClass");
			if (primaryKeyIds == null)
				throw new ArgumentNullException("primaryKeyIds");

			// Returns without adding a key or setting BuildRequired, so an empty call never leaves
			// a type with an empty list.
			if (primaryKeyIds.Length == 0)
				return;

			if (!Items.ContainsKey(metaClass))
				Items.Add(metaClass, new List<int>());

			Items[metaClass].AddRange(primaryKeyIds);
			BuildRequired = true;
		}

		/// <summary>
		/// Removes the item.
		/// </summary>
		/// <param name="metaClassName">Name of the meta class.</param>
		/// <param name="primaryKeyId">The primary key id.</param>
		public void RemoveItem(string metaClassName, int primaryKeyId)
		{
			if (metaClassName == null)
				throw new ArgumentNullException("metaClassName");

			RemoveItem(DataContext.Current.GetMetaClass(metaClassName), primaryKeyId);
		}

		/// <summary>
		/// Removes the item.
		/// </summary>
		/// <param name="metaClass">The meta class.</param>
		/// <param name="primaryKeyId">The primary key id.</param>
		public void RemoveItem(MetaClass metaClass, int primaryKeyId)
		{
			if (metaClass == null)
				throw new ArgumentNullException("metaClass");

			if (Items.ContainsKey(metaClass))
			{
				// List.Remove drops only the first match, so a duplicated id stays queued once.
				Items[metaClass].Remove(primaryKeyId);

				// An empty list is removed with its key so Build never emits an IN filter with no
				// values.
				if (Items[metaClass].Count == 0)
					Items.Remove(metaClass);
			}

			// Set even when nothing was removed, which can force a rebuild that gives the same
			// script.
			BuildRequired = true;
		}

		/// <summary>
		/// Removes all items.
		/// </summary>
		public void RemoveAllItems()
		{
			Items.Clear();
			BuildRequired = true;
		}

		/// <summary>
		/// Removes the items.
		/// </summary>
		/// <param name="metaClassName">Name of the meta class.</param>
		public void RemoveItems(string metaClassName)
		{
			if (metaClassName == null)
				throw new ArgumentNullException("metaClassName");

			RemoveItems(DataContext.Current.GetMetaClass(metaClassName));
		}

		/// <summary>
		/// Removes the items.
		/// </summary>
		/// <param name="metaClass">The meta class.</param>
		public void RemoveItems(MetaClass metaClass)
		{
			if (metaClass == null)
				throw new ArgumentNullException("metaClass");

			if (Items.ContainsKey(metaClass))
				Items.Remove(metaClass);

			BuildRequired = true;
		}

		/// <summary>
		/// Builds the script.
		/// </summary>
		public void Build()
		{
			// The script is cleared first because each builder appends to the shared script, so
			// one combined query holds one select per record type.
			Script.Clear();

			foreach (MetaClass metaClass in Items.Keys)
			{
				string primaryKeyName = metaClass.GetTableConfig().Primary.PrimaryKey.Name;

				// Each record type adds one SELECT filtered by primary key IN its queued ids, with
				// no sorting; for example ids 3 and 7 give a filter of In with the list [3, 7].
				using (SelectCommandBuilder builder = new SelectCommandBuilder(metaClass.GetTableConfig(),
					new FilterElementCollection(new FilterElement[] { new FilterElement(primaryKeyName, FilterElementType.In, Items[metaClass]) }),
					new SortingElementCollection()))
				{
					// Sharing the script lets every select land in the same batch instead of a
					// separate script per type.
					builder.Script = Script;
					builder.Build();
				}
			}

			BuildRequired = false;
		}

		/// <summary>
		/// Gets the meta classes.
		/// </summary>
		/// <returns>The meta classes.</returns>
		internal MetaClass[] GetMetaClasses()
		{
			// Copies the keys so callers get a snapshot that does not change if items are added or
			// removed later.
			List<MetaClass> metaClasses = new List<MetaClass>(Items.Keys.Count);

			foreach (MetaClass metaClass in Items.Keys)
			{
				metaClasses.Add(metaClass);
			}

			return metaClasses.ToArray();
		}
		#endregion
	}
}
