using System;
using System.Collections;
using System.Linq;
using Mediachase.MetaDataPlus.Configurator;

namespace Mediachase.MetaDataPlus.Import
{
	/// <summary>
	/// The base of an import that maps columns of incoming rows to a meta class: it lists the
	/// columns that can be mapped and creates an object from each row.
	/// </summary>
	public abstract class MappingMetaClass
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="MappingMetaClass"/> class.
		/// </summary>
		/// <param name="context">The meta data context.</param>
		protected MappingMetaClass(MetaDataContext context)
		{
			Context = context;
		}

		/// <summary>Gets the meta data context.</summary>
		public MetaDataContext Context { get; }

		/// <summary>Gets or sets the name of the meta class the rows are imported to.</summary>
		public string InnerMetaClassName { get; set; }

		/// <summary>
		/// Gets the columns of the user meta fields of the meta class.
		/// </summary>
		public virtual ColumnInfo[] UserColumnInfos
		{
			get
			{
				var metaClass = MetaClass.Load(Context, InnerMetaClassName);
				return metaClass == null
					? new ColumnInfo[0]
					: metaClass.GetUserMetaFields().Select(field => new ColumnInfo(field, FillType.CopyValue | FillType.Default, field.IsDictionary())).ToArray();
			}
		}

		/// <summary>
		/// Reads the action of a row: Insert, Update or Delete (case is ignored); an empty value
		/// gives <see cref="RowAction.Default"/>.
		/// </summary>
		/// <param name="value">The value of the action column.</param>
		protected RowAction GetRowActionEnum(string value)
		{
			if (string.IsNullOrWhiteSpace(value))
			{
				return RowAction.Default;
			}

			RowAction action;
			if (!Enum.TryParse(value.Trim(), true, out action) || !Enum.IsDefined(typeof(RowAction), action))
			{
				throw new MDPImportException("Unknown row action '" + value + "'.");
			}
			return action;
		}

		/// <summary>
		/// Adds the columns the import defines to the array.
		/// </summary>
		/// <param name="array">The array of <see cref="ColumnInfo"/>.</param>
		protected abstract void FillSystemColumnInfo(ArrayList array);

		/// <summary>
		/// Creates or changes the object of one row and returns its id.
		/// </summary>
		/// <param name="mode">Whether new objects are created, existing ones updated, or both.</param>
		/// <param name="rowIndex">The index of the row.</param>
		/// <param name="warningList">The warnings of the row.</param>
		/// <param name="item">The values of the row.</param>
		protected abstract int CreateSystemRow(FillDataMode mode, int rowIndex, ArrayList warningList, params object[] item);
	}
}
