using System;
using System.Data;

namespace Mediachase.Commerce.Catalog.Managers
{
	/// <summary>
	/// Defines the base implementation of row version info.  Classes that extend this 
	/// respond to row changes by some common code before passing on cotnrol
	/// to specific derived code.
	/// </summary>
	/// <typeparam name="TRow">The type of the row.</typeparam>
	internal abstract class OnCommitUpdatedRowVersionInfo<TRow> : RowVersionInfo<TRow>
		where TRow : DataRow
	{
		private TRow _row;

		/// <summary>
		/// Reads the specified row.
		/// </summary>
		/// <param name="row">The row.</param>
		/// <param name="dataVersion">The data version.</param>
		public override void Read(TRow row, DataRowVersion dataVersion)
		{
			base.Read(row, dataVersion);
			// Only added rows subscribe. For any other state _row stays null, and Dispose has
			// nothing to detach.
			if (State == DataRowState.Added)
			{
				_row = row;
				// The handler is attached to the whole table, which keeps this object reachable
				// until Dispose detaches it.
				_row.Table.RowChanged += NewRowChanged;
			}
		}

		/// <summary>
		/// Called when the commiting a new row has finished.
		/// </summary>
		/// <param name="row">The row which was commited.</param>
		/// <remarks>
		/// This method ensures that when the committed row is of state <see cref="DataRowState.Added"/>
		/// and has a default negative id that a few back-end operations are carried out to ensure that
		/// the row has the correct ID in the database.
		/// </remarks>
		protected virtual void OnCommitNewRow(TRow row) { }

		/// <summary>
		/// News the row changed.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="System.Data.DataRowChangeEventArgs"/> instance containing the event data.</param>
		private void NewRowChanged(object sender, DataRowChangeEventArgs e)
		{
			// RowChanged fires for every row and action in the table. Only the commit of the
			// tracked row is acted on.
			if (e.Row == _row && e.Action == DataRowAction.Commit)
			{
				OnCommitNewRow(_row);
			}
		}

		/// <summary>
		/// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
		/// </summary>
		/// <param name="disposing"></param>
		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
			if (disposing && _row != null)
			{
				_row.Table.RowChanged -= NewRowChanged;
				// Clearing the row makes a second Dispose skip the detach.
				_row = null;
			}
		}
	}
}
