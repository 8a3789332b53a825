using System;
using System.Data;

namespace Mediachase.Commerce.Catalog.Managers
{
	/// <summary>
	/// Keeps what a catalog row held in one version (current, or original for a deleted row) and
	/// whether it or its related rows are changed, so events can be raised after the row is saved.
	/// </summary>
	internal abstract class RowVersionInfo<TRow> : IDisposable
		where TRow : DataRow
	{
		/// <summary>
		/// Gets the id of the row.
		/// </summary>
		public int Id { get; protected set; }

		/// <summary>
		/// Gets the state of the row when it was read.
		/// </summary>
		public DataRowState State { get; private set; }

		/// <summary>
		/// Gets whether the row or a row related to it was changed when it was read.
		/// </summary>
		public bool HasAssociatedChange { get; private set; }

		/// <summary>
		/// Reads the row in the given version.
		/// </summary>
		public virtual void Read(TRow row, DataRowVersion dataVersion)
		{
			State = row.RowState;
			// A deleted row is a change in itself, and its related rows can no longer be reached.
			HasAssociatedChange = State == DataRowState.Deleted || EvaluateHasAssociatedChange(row);
		}

		/// <summary>
		/// Evaluates whether the row has changes; derived classes add their related rows.
		/// </summary>
		protected virtual bool EvaluateHasAssociatedChange(TRow row)
		{
			return row.RowState != DataRowState.Unchanged;
		}

		/// <summary>
		/// Gets a column value in the given version; a null value gives the default.
		/// </summary>
		protected static T GetValue<T>(DataRow row, DataColumn column, DataRowVersion dataVersion)
		{
			var value = row[column, dataVersion];
			return value == DBNull.Value ? default(T) : (T)value;
		}

		/// <inheritdoc />
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Releases what the instance holds on to.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
		}
	}
}
