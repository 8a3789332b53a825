using Mediachase.BusinessFoundation.Data.Meta.Management;
using Mediachase.BusinessFoundation.Data.Sql;
using System.Globalization;
using System.Text;

namespace Mediachase.BusinessFoundation.Data.Meta
{
	/// <summary>
	/// Transforms sorting by a mc_ class fields (decribed in <see cref="SortingElement"/> 
	/// into sql orderings.
	/// </summary>
	public class SortingElementTransformer
	{
		#region Fields

		MetaClass _ownerMetaClass;
		SortingElementCollection _mcSorts = new SortingElementCollection();
		SortingElementCollection _rowSorts = new SortingElementCollection();

		#endregion

		#region .ctor

		/// <summary>
		/// Initializes a new instance of the <see cref="SortingElementTransformer"/> class.
		/// </summary>
		public SortingElementTransformer()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="SortingElementTransformer"/> class.
		/// </summary>
		/// <param name="ownerMetaClass">The owner meta class.</param>
		public SortingElementTransformer(MetaClass ownerMetaClass)
		{
			this._ownerMetaClass = ownerMetaClass;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="SortingElementTransformer"/> class.
		/// </summary>
		/// <param name="ownerMetaClass">The owner meta class.</param>
		/// <param name="metaClassSorts">The meta class sorts.</param>
		public SortingElementTransformer(MetaClass ownerMetaClass, SortingElement[] metaClassSorts)
		{
			this._ownerMetaClass = ownerMetaClass;
			this.MetaClassSorting.AddRange(metaClassSorts);
		}
		#endregion

		#region Public Properties
		/// <summary>
		/// Gets or sets the <see cref="Mediachase.BusinessFoundation.Data.Meta.Management.MetaClass"/>.
		/// </summary>
		/// <value>The owner meta class.</value>
		public MetaClass OwnerMetaClass
		{
			get { return this._ownerMetaClass; }
			set { this._ownerMetaClass = value; }
		}

		/// <summary>
		/// Gets the resultant <see cref="SortingElement"/>s that refers mc_ class.
		/// </summary>
		/// <value>The meta class sorting.</value>
		public SortingElementCollection MetaClassSorting
		{
			get { return this._mcSorts; }
		}

		/// <summary>
		/// Gets the resultant <see cref="SortingElement"/>s that refers physical table.
		/// </summary>
		/// <value>The row sorting.</value>
		public SortingElementCollection RowSorting
		{
			get { return this._rowSorts; }
		}
		#endregion

		#region Public methods
		/// <summary>
		/// Transforms this instance.
		/// </summary>
		public void Transform()
		{
			// RowSorting is cleared first, so calling Transform more than once always rebuilds it
			// from MetaClassSorting and never appends duplicates.
			this.RowSorting.Clear();
			foreach (SortingElement se in this.MetaClassSorting)
			{
				// Entries equal to SortingElement.Empty are skipped, so they add no ordering.
				if (se != SortingElement.Empty)
					this.RowSorting.Add(new SortingElement(GetColumnNameByFieldName(se.Source), se.Type));
			}
		}
		#endregion

		#region Private methods

		private string GetColumnNameByFieldName(string fieldName)
		{
			// The PrimaryKeyId pseudo-field resolves to the primary key column of the owner
			// class's primary table, not to a meta field.
			if (fieldName == "PrimaryKeyId")
				return SqlContext.Current.GetTable(this.OwnerMetaClass.DataSource.PrimaryTable).PrimaryKey.Name;

			// Attempt to find out whether the field is recursive aggregation
			if (fieldName.Contains("."))
			{
				// A dotted path whose first part is an aggregation field becomes an aggregate
				// column alias, with an "aggr" prefix on each part before the last. For example
				// "Address.City" becomes "aggrAddress_City", and "A.B.C" becomes "aggrA_aggrB_C".
				string[] parts = fieldName.Split('.');
				MetaField aggrField = this.OwnerMetaClass.Fields[parts[0]];

				if (aggrField != null && aggrField.IsAggregation)
				{
					StringBuilder sb = new StringBuilder();
					for (int i = 0; i < parts.Length - 1; i++)
					{
						sb.Append("aggr");
						sb.Append(parts[i]);
						sb.Append('_');
					}
					sb.Append(parts[parts.Length - 1]);
					return sb.ToString();
				}

			}

			// This indexer is dereferenced without a check, so a name that matches no field fails
			// at the next line.
			MetaField mf_target = this.OwnerMetaClass.Fields[fieldName];

			// Fields defined by an expression are ordered by their bracketed name rather than by a
			// physical column.
			if (!string.IsNullOrEmpty(mf_target.Expression))
				return "[" + mf_target.Name + "]";

			if (mf_target.GetOriginalMetaType().McDataType == McDataType.ReferencedField)
				return mf_target.Name;


			// Only single-column fields can be ordered, so zero columns and more than one column
			// both throw NotSupportedException.
			if(mf_target.DataSource.Columns.Count == 0)
				throw new System.NotSupportedException(string.Format(CultureInfo.InvariantCulture, @"Column data source of '{0}' field is empty.", fieldName));
			if (mf_target.DataSource.Columns.Count > 1)
				throw new System.NotSupportedException(string.Format(CultureInfo.InvariantCulture, @"Multi-column field '{0}' doesn't supported.", fieldName));

			return mf_target.DataSource.Columns[0];
		}
		#endregion
	}
}
