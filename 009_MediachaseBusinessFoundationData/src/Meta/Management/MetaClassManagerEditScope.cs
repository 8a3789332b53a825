#region Using Directives

using System;
using EPiServer.ServiceLocation;
using Mediachase.BusinessFoundation.Data.Business;
using Microsoft.AspNetCore.Http;

#endregion

namespace Mediachase.BusinessFoundation.Data.Meta.Management
{
	/// <summary>
	/// A Edit scope for MCAPI. This class implements a disposable pattern, thus using statements 
	/// could be used with this object to instantiate it.
	/// </summary>
	public class MetaClassManagerEditScope : IDisposable
	{
		private static readonly Injected<IHttpContextAccessor> _httpContextAccessor;

		/// <SUMMARY>
		/// Owner name used when the scope is opened without an explicit owner.
		/// </SUMMARY>
		public const string SystemOwner = "System";

		private static readonly object _mcmEditScopeKey = new object();

		[ThreadStatic]
		private static MetaClassManagerEditScope _topEditScope;

		private TransactionScope _transaction;

		#region Public Properties

		/// <SUMMARY>
		/// Gets the current edit scope, kept per HTTP request or, without an HTTP context, per thread.
		/// </SUMMARY>
		public static MetaClassManagerEditScope Current
		{
			get
			{
				// With an HTTP context the scope lives in the request Items; otherwise it lives in
				// the thread-static field, so scopes never cross requests or threads.
				if (_httpContextAccessor.Service.HttpContext != null)
					return _httpContextAccessor.Service.HttpContext.Items[_mcmEditScopeKey] as MetaClassManagerEditScope;

				return _topEditScope;
			}

			protected set
			{
				if (_httpContextAccessor.Service.HttpContext != null)
					_httpContextAccessor.Service.HttpContext.Items[_mcmEditScopeKey] = value;
				else
					_topEditScope = value;
			}
		}

		#endregion

		#region Ctor & Properties

		internal MetaClassManagerEditScope()
		{
			// Every scope, nested or not, begins its own transaction, and that transaction is
			// disposed when the scope is disposed.
			Transaction = DataContext.Current.BeginTransaction();

			// Only the outermost scope becomes Current and registers the meta model reset
			// callback; a nested scope shares the outer scope's Current.
			if (Current == null)
			{
				Owner = SystemOwner;
				AccessLevel = AccessLevel.System;

				Current = this;

				DataContext.RegisterResetMetaModelCallback(Transaction);
			}
		}

		internal MetaClassManagerEditScope(string owner, AccessLevel level)
		{
			// An empty string is rejected here as well as null, even though the exception type
			// names only null.
			if (string.IsNullOrEmpty(owner))
				throw new ArgumentNullException("owner");

			Transaction = DataContext.Current.BeginTransaction();

			Owner = owner;

			// =====================================================================
			// Set appropriate access level
			AccessLevel = level;
			// =====================================================================

			// =====================================================================
			// Backup and set new values of Owner and AccessLevel
			// =====================================================================
			if (Current == null)
			{
				// If current is not updated within upper scope
				Current					= this;

				// Register callback
				DataContext.RegisterResetMetaModelCallback(Transaction);
			}
			else
			{
				// If scope becomes nested, save previous values and will set them within "Dispose" method
				PrevOwner				= Current.Owner;
				// Nested scope: the outer owner and access level are saved so that Dispose can
				// restore them on the shared Current.
				PrevAccessLevel			= Current.AccessLevel;

				// =====================================================================
				// Pass through owner and accesslevel into current edit scope
				// =====================================================================
				Current.Owner			= Owner;
				Current.AccessLevel		= AccessLevel;
				// =====================================================================
			}
			// =====================================================================
		}

		#endregion

		/// <SUMMARY>
		/// Tells an access level required for editing current meta
		/// </SUMMARY>
		public AccessLevel AccessLevel { get; protected set; }

		protected AccessLevel PrevAccessLevel { get; set; }

		public string Owner { get; protected set; }

		protected string PrevOwner { get; set; }

		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
				// PrevOwner is set only by a nested scope, so the outermost scope skips this
				// restore.
				if (Owner != null && PrevOwner != null && Current != null)
				{
					Current.Owner			= PrevOwner;
					Current.AccessLevel		= PrevAccessLevel;
				}

				if (Transaction != null)
				{
					try
					{
						// Current is cleared only by the scope that set it, so disposing a nested
						// scope leaves the outer scope current.
						if (ReferenceEquals(Current, this))
							Current = null;
						((IDisposable)Transaction).Dispose();
					}
					finally
					{
						// Clearing the transaction in finally makes a second Dispose, or a Dispose
						// after SaveChanges, do nothing.
						Transaction = null;
					}
				}
			}
		}

		#region IDisposable implementation

		/// <SUMMARY>
		/// Disposes the scope. Implementation of IDisposable interface.
		/// </SUMMARY>
		public void Dispose()
		{
			Dispose(true);
		}
		#endregion

		/// <SUMMARY>
		/// Saves the meta model and commits the transaction of the outermost scope.
		/// </SUMMARY>
		public void SaveChanges()
		{
			if (Transaction != null)
			{
				try
				{
					// Only the outermost scope saves and commits. A nested scope only drops its
					// transaction, and the commit waits for the outer scope.
					if (ReferenceEquals(Current, this))
					{
						// Current is cleared before saving, so if the save or the commit throws,
						// the scope is still detached.
						Current = null;
						// The meta model is saved before the commit, so its writes are part of the
						// transaction.
						DataContext.Current.SaveMetaModel();
						Transaction.Commit();
					}
				}
				finally
				{
					// Transaction is disposed and nulled even on failure. A later Dispose therefore
					// does nothing, and SaveChanges cannot be retried.
					try
					{
						((IDisposable)Transaction).Dispose();
					}
					finally
					{
						Transaction = null;
					}
				}
			}
		}

		public TransactionScope Transaction
		{
			get
			{
				return _transaction;
			}
			private set
			{
				_transaction = value;
			}
		}
	}
}
