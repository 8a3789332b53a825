using System;
using System.Runtime.Serialization;
using Microsoft.Data.SqlClient;

namespace Mediachase.MetaDataPlus
{
	/// <summary>
	/// Provides an exception before a <see cref="MetaClass"/> is defined by the user.
	/// </summary>
	[Serializable]
    public class MetaException : Exception
    {
        /// <exclude/>
        public MetaException()
        {
        }

        /// <exclude/>
        public MetaException(string message) : base(message)
        {
        }

        /// <exclude/>
        public MetaException(string message, Exception innerException) : base(message, innerException)
        {
        }

        /// <exclude/>
        public MetaException(string format, params object[] parameters) : base(string.Format(format, parameters))
        {
        }

        /// <exclude/>
        public MetaException(string format, Exception innerException, params object[] parameters)
            : base(string.Format(format, parameters), innerException)
        {
        }

        /// <exclude/>
        protected MetaException(
            SerializationInfo info,
            StreamingContext context) : base(info, context)
        {
        }

        /// <summary>
        /// Gets the inner <see cref="SqlException"/> if one exists.
        /// </summary>
        /// <value>The inner SQL exception.</value>
        public SqlException? InnerSqlException => InnerException as SqlException;
    }
}
