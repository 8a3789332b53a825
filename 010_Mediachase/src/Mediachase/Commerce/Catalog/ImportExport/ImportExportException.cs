/*
 * Exception for catalog import and export failures; each constructor only forwards to Exception's
 * matching constructor.
 */
using System;
using System.Runtime.Serialization;

namespace Mediachase.Commerce.Catalog.ImportExport
{
    [Serializable]
    public class ImportExportException : Exception
    {
        public ImportExportException()
        {
        }

        public ImportExportException(string message)
            : base(message)
        {
        }

        public ImportExportException(string message, Exception inner)
            : base(message, inner)
        {
        }

        /// <summary>
        /// Together with Serializable, lets runtime serialization rebuild the exception from
        /// SerializationInfo.
        /// </summary>
        protected ImportExportException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
