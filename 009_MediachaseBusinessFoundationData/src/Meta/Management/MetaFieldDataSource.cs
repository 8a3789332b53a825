/*
 * Records where a meta-field's data comes from: a table name, a column list, a primary-key flag
 * and a source kind, with the kind set to Table unless changed. Each setter marks the object as
 * changed before it assigns, even when the value is the same. The change state combines that flag
 * with the column collection's own tracking, and accepting changes resets both of them.
 */
using System;

namespace Mediachase.BusinessFoundation.Data.Meta.Management
{
    [Serializable]
	public class MetaFieldDataSource : IChangeTracking
	{
        private bool _inPrimaryKey = false;
        private bool _isChanged = false;
		private string _table = String.Empty;
		/// <summary>
		/// Read-only reference; edits to the collection count as changes through its own tracking,
		/// not through SetChanged.
		/// </summary>
		private StringCollection _columns = new StringCollection();
        private MetaFieldDataSourceType _type = MetaFieldDataSourceType.Table;

        #region Ctor
		public MetaFieldDataSource()
		{
		}
        #endregion

        #region Properties
        public string Table
		{
			get
			{
				return _table;
			}
			set
			{
                SetChanged();
				_table = value;
			}
		}

        public bool InPrimaryKey
		{
			get
			{
				return _inPrimaryKey;
			}
			set
			{
                SetChanged();
				_inPrimaryKey = value;
			}
		}

        public StringCollection Columns
        {
            get
            {
                return _columns;
            }
        }
        #endregion

        /// <summary>
        /// This and the four Is properties below each test _type against one kind, so exactly one
        /// of them is true at any time.
        /// </summary>
        public bool IsDataProvider
        {
            get
            {
                return _type == MetaFieldDataSourceType.DataProvider;
            }
        }

		public bool IsTable
		{
			get
			{
				return _type == MetaFieldDataSourceType.Table;
			}
		}

		public bool IsReference
		{
			get
			{
                return _type == MetaFieldDataSourceType.Reference;
			}
		}

		public bool IsBackReference
		{
			get
			{
                return _type == MetaFieldDataSourceType.BackReference;
			}
		}

		public bool IsExpression
		{
			get
			{
                return _type == MetaFieldDataSourceType.Expression;
			}
		}

		/// <summary>
		/// Datasource Type
		/// </summary>
        public MetaFieldDataSourceType Type
		{
			get
			{
				return _type;
			}
			set
			{
				SetChanged();
				_type = value;
			}
		}

		#region IChangeTracking Members

		private void SetChanged()
		{
			_isChanged = true;
		}

        bool IChangeTracking.IsChanged
		{
			get
			{
                // Reports a change made only to Columns even when no setter has run.
                return (_isChanged || ((IChangeTracking)_columns).IsChanged);
			}
		}

		void IChangeTracking.AcceptChanges()
		{
            ((IChangeTracking)_columns).AcceptChanges();
			_isChanged = false;
		}

		#endregion
    }
}
