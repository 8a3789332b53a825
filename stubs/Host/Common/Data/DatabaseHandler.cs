// Stands in for the CMS host framework: the handler of the host database. The host's database is not
// here; its modules' stored procedures that the parts call are run by those modules' in-memory
// stores, and a transaction undoes their changes on rollback.
using System;
using System.Collections.Generic;
using EPiServer.Mail.Sources.Internal;

namespace EPiServer.Common.Data
{
    public class DatabaseHandler
    {
        private static readonly DatabaseHandler _instance = new DatabaseHandler();
        private static readonly Dictionary<string, Func<object[], object>> Procedures = new Dictionary<string, Func<object[], object>>(StringComparer.OrdinalIgnoreCase)
        {
            { "spEPiServerMailAddRecipient", Source.AddRecipientProcedure },
            { "spEPiServerMailUpdateRecipientContainer", Source.UpdateRecipientContainerProcedure }
        };

        [ThreadStatic]
        private static List<Action> _undo;

        public static DatabaseHandler Instance
        {
            get { return _instance; }
        }

        /// <summary>
        /// Whether the current thread has a transaction open.
        /// </summary>
        public bool InTransaction
        {
            get { return _undo != null; }
        }

        public void BeginTransaction()
        {
            if (InTransaction)
            {
                throw new InvalidOperationException("A transaction is already open.");
            }
            _undo = new List<Action>();
        }

        public void Commit()
        {
            RequireTransaction();
            _undo = null;
        }

        public void Rollback()
        {
            RequireTransaction();
            List<Action> undo = _undo;
            _undo = null;
            for (int i = undo.Count - 1; i >= 0; i--)
            {
                undo[i]();
            }
        }

        public object GetScalar(bool isStoredProcedure, string commandText, params object[] parameters)
        {
            return Execute(isStoredProcedure, commandText, parameters);
        }

        /// <summary>
        /// Runs the procedure and returns the number of rows it changed.
        /// </summary>
        public int ExecuteNonQuery(bool isStoredProcedure, string commandText, params object[] parameters)
        {
            return Convert.ToInt32(Execute(isStoredProcedure, commandText, parameters));
        }

        /// <summary>
        /// Lets a store undo a change it made, should the open transaction be rolled back.
        /// </summary>
        internal static void AddUndo(Action undo)
        {
            if (_undo != null)
            {
                _undo.Add(undo);
            }
        }

        private static object Execute(bool isStoredProcedure, string commandText, object[] parameters)
        {
            Func<object[], object> procedure;
            if (!isStoredProcedure || commandText == null || !Procedures.TryGetValue(commandText, out procedure))
            {
                throw new NotSupportedException("The host database stand-in runs only its modules' stored procedures; it has no '" + commandText + "'.");
            }
            return procedure(parameters ?? new object[0]);
        }

        private void RequireTransaction()
        {
            if (!InTransaction)
            {
                throw new InvalidOperationException("No transaction is open.");
            }
        }
    }
}
