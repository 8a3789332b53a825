#region

using System.Collections;

#endregion

namespace Mediachase.BusinessFoundation.Data.Sql
{
	/// <summary>
	///     Transaction scope for Sql database.
	/// </summary>
	public class SqlTransactionScope : IDisposable
	{
		#region Fields

		private ArrayList _callbacks = new ArrayList();
		private SqlContext _owner;
		private SqlTransactionScope _parent;
		private bool _isFirstScope;
		private bool _isActive;
		private Guid _transactionId;
		#endregion

		#region Constructors

		/// <summary>
		///     Initializes a new instance of the <see cref="SqlTransactionScope" /> class.
		/// </summary>
		/// <param name="ownerContext">The owner context.</param>
		/// <param name="isRootScope">if set to <c>true</c> [is root scope].</param>
		/// <param name="parentScope">The parent scope.</param>
		internal SqlTransactionScope(SqlContext ownerContext, bool isRootScope, SqlTransactionScope parentScope)
		{
			OwnerContext = ownerContext;
			IsRootScope = isRootScope;
			ParentScope = parentScope;
			IsActive = true;
			if (parentScope != null)
			{
				// Nested scopes share the parent's transaction id, so only the outermost scope
				// creates a new one.
				TransactionId = parentScope.TransactionId;
			}
			else
			{
				TransactionId = Guid.NewGuid();
			}
		}

		#endregion

		protected ArrayList InnerCallbacks
		{
			get => this._callbacks;
			set => this._callbacks = value;
		}

		public SqlContext OwnerContext
		{
			get => this._owner;
			protected set => this._owner = value;
		}

		public SqlTransactionScope ParentScope
		{
			get => this._parent;
			protected set => this._parent = value;
		}

		internal bool IsRootScope
		{
			get => this._isFirstScope;
			set => this._isFirstScope = value;
		}

		protected bool IsActive
		{
			get => this._isActive;
			set => this._isActive = value;
		}

		public Guid TransactionId
		{
			get => this._transactionId;
			protected set => this._transactionId = value;
		}

		#region Transaction Members

		/// <summary>
		///     Performs commit operation.
		/// </summary>
		public void Commit()
		{
			// The scope steps out of the context's current slot even when already inactive, so the
			// parent becomes current again.
			if (OwnerContext.TransactionScope == this)
			{
				OwnerContext.TransactionScope = ParentScope;
			}

			if (IsActive)
			{
				// A nested scope only deactivates here, and its work stays pending until the root
				// commits. A later root rollback still undoes it.
				if (IsRootScope)
				{
					// If it is last closed scope, then need to perform all operations in database
					OwnerContext.InnerCommit();

					// Invoke callbacks that was set in current and all other scopes OnCommit handlers
					foreach (SqlTransactionCallback callback in InnerCallbacks)
					{
						callback.InvokeOnCommit(this);
					}
				} // if

				// This is cleared only after the commit and callbacks succeed. If InnerCommit
				// throws, the scope stays active and Dispose rolls it back.
				IsActive = false;
			} // if		
		} // Commit

		#endregion

		#region IDisposable Members

		/// <summary>
		///     Release any resources help by transaction (rollback if not comitted).
		/// </summary>
		public void Dispose()
		{
			// Must release all resources and do rollback
			Dispose(true);
			GC.SuppressFinalize(this);
		} // Dispose

		#endregion

		/// <summary>
		///     Releases unmanaged and - optionally - managed resources
		/// </summary>
		/// <param name="disposing">
		///     <c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged
		///     resources.
		/// </param>
		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
				// If we were in current scope need to close it
				if (OwnerContext.TransactionScope == this)
				{
					OwnerContext.TransactionScope = ParentScope;
				}

				if (IsActive)
				{
					// This is cleared first so that a second Dispose, or a Dispose after Commit,
					// does nothing.
					IsActive = false;
					// Disposing an uncommitted nested scope rolls nothing back by itself. It only
					// deactivates.
					if (IsRootScope)
					{
						// Rollback errors are traced and swallowed so the rollback callbacks still
						// run and Dispose does not throw.
						try
						{
							// If it is last closed scope, then rollback all results
							OwnerContext.InnerRollback();
						}
						catch (Exception ex)
						{
							System.Diagnostics.Trace.WriteLine(ex.ToString(), "SqlTransactionScope::RollbackError");
						}

						// Invoke callbacks that was set in current and all other scopes OnRollback handlers
						foreach (SqlTransactionCallback callback in InnerCallbacks)
						{
							callback.InvokeOnRollback(this);
						}
					} // if
				} // if		
			} // if
		} // Dispose

		/// <summary>
		///     Adds the callback.
		/// </summary>
		/// <param name="callback">The callback.</param>
		protected void AddCallback(SqlTransactionCallback callback)
		{
			// Callbacks are passed up to the scope with no parent, so they run when that scope
			// commits or rolls back.
			if (ParentScope != null)
			{
				ParentScope.AddCallback(callback);
			}
			else
			{
				InnerCallbacks.Add(callback);
			}
		}

		/// <summary>
		///     Adds the callback.
		/// </summary>
		/// <param name="callback">The callback.</param>
		/// <param name="state">The state.</param>
		public void AddCallback(TransactionCallback callback, object state)
		{
			AddCallback(new SqlTransactionCallback(callback, state));
		}
	}
}
