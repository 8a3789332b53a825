// Stands in for the CMS host framework: the base of the framework's exceptions.
using System;
using System.Runtime.Serialization;

namespace EPiServer.Core
{
    [Serializable]
    public class EPiServerException : ApplicationException
    {
        public EPiServerException()
        {
        }

        public EPiServerException(string message)
            : base(message)
        {
        }

        public EPiServerException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        protected EPiServerException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
