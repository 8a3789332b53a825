/*
 * Wraps a SqlTransactionScope as a disposable scope: Commit, TransactionId and AddCallback forward
 * to it, and Dispose disposes it. The constructor first calls SqlHelper.ThrowIfReadonlyMode, so no
 * scope is built when that call throws. Only a root scope registers itself with TriggerManager.
 */
using System;
using System.Transactions;

using Mediachase.BusinessFoundation.Data.Meta.Management;
using Mediachase.BusinessFoundation.Data.Sql;

namespace Mediachase.BusinessFoundation.Data
{
    public class TransactionScope : IDisposable
    {
        #region CTORs
        private SqlTransactionScope _sqlTransactionScope = null;

        public SqlTransactionScope SqlTransactionScope
        {
            get { return _sqlTransactionScope; }
            protected set { _sqlTransactionScope = value; }
        }

        public Guid TransactionId
        {
            get { return SqlTransactionScope.TransactionId; }
        }

        public TransactionScope(SqlTransactionScope transaction)
        {
            SqlHelper.ThrowIfReadonlyMode();

            SqlTransactionScope = transaction;

            if (transaction.IsRootScope)
                TriggerManager.AssignTransactionScope(this);
        }
        #endregion

        public void Commit()
        {
            SqlTransactionScope.Commit();
        }

        /// <summary>
        /// The inner scope is disposed only on an explicit Dispose; the class declares no
        /// finalizer, and GC.SuppressFinalize in Dispose follows the standard pattern.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                ((IDisposable)SqlTransactionScope).Dispose();
            }
        }

        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion

        /// <summary>
        /// The callback and its state are passed to the inner scope unchanged; SqlTransactionScope
        /// decides when they run.
        /// </summary>
        public void AddCallback(TransactionCallback callback, object state)
        {
            SqlTransactionScope.AddCallback(callback, state);
        }
    }
}
