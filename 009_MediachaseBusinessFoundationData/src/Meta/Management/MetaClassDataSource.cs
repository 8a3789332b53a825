using System;
using System.Collections.Specialized;
using System.Xml.Serialization;
using Mediachase.BusinessFoundation.Data.Meta.Management;
using Mediachase.BusinessFoundation.Data.Business;

namespace Mediachase.BusinessFoundation.Data.Meta.Management
{
	/// <summary>
	/// Describes where a meta class stores its rows: one primary table plus any extended tables. It
	/// reports changed when either the primary table name or the table list has changed.
	/// </summary>
	[XmlType("DataSource")]
	[Serializable]
	public class MetaClassDataSource : IChangeTracking
	{
		// flags
		bool _isChanged;

		// local vars
		string _primaryTable = String.Empty;
		StringCollection _tables = new StringCollection();

		/// <summary>
		/// Initializes a new instance of the <see cref="MetaClassDataSource"/> class.
		/// </summary>
		public MetaClassDataSource()
		{
		}

		/// <summary>
		/// Gets or sets the name of the primary table.
		/// </summary>
		/// <value>The name of the primary table.</value>
		public string PrimaryTable
		{
			get { return this._primaryTable; }
			set
			{
				// The changed flag is set even when the new value equals the old one.
				this.SetChanged();
				this._primaryTable = value;
			}
		}

		/// <summary>
		/// Gets the extended tables.
		/// </summary>
		/// <value>The extended tables.</value>
		public StringCollection ExtendedTables
		{
			get { return this._tables; }
		}

		/// <summary>
		/// Sets the changed.
		/// </summary>
		private void SetChanged()
		{
			this._isChanged = true;
		}

		#region IChangeTracking Members

		bool IChangeTracking.IsChanged
		{
			get
			{
				// The extended-table list keeps its own change state. It is included here so the
				// owning class sees edits to that list too.
				return
					this._isChanged ||
					((IChangeTracking)_tables).IsChanged;
			}
		}

		/// <summary>
		/// Clears both the list's change state and the local flag, so IsChanged reads false
		/// afterwards.
		/// </summary>
		void IChangeTracking.AcceptChanges()
		{
			((IChangeTracking)_tables).AcceptChanges();
			this._isChanged = false;
		}
		#endregion
	}
}
