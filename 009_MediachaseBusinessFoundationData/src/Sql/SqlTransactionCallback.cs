using System;

namespace Mediachase.BusinessFoundation.Data.Sql
{
	/// <summary>
	/// A <see cref="TransactionCallback"/> registered with a transaction scope, with the state it
	/// is called with when the transaction commits or rolls back.
	/// </summary>
	public class SqlTransactionCallback
	{
		private TransactionCallback _callback;
		private object _state;

		/// <summary>
		/// Initializes a new instance of the <see cref="SqlTransactionCallback"/> class.
		/// </summary>
		/// <param name="callback">The callback.</param>
		/// <param name="state">The state.</param>
		public SqlTransactionCallback(TransactionCallback callback, object state)
		{
			if (callback == null)
				throw new ArgumentNullException("callback");
			_callback = callback;
			_state = state;
		}

		/// <summary>
		/// Calls the callback as successful.
		/// </summary>
		public void InvokeOnCommit(SqlTransactionScope scope)
		{
			_callback(true, _state);
		}

		/// <summary>
		/// Calls the callback as failed.
		/// </summary>
		public void InvokeOnRollback(SqlTransactionScope scope)
		{
			_callback(false, _state);
		}
	}
}
