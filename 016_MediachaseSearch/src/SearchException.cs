using System;

namespace Mediachase.Search
{
    /// <summary>
    /// A search or index request that failed in the search provider.
    /// </summary>
    public class SearchException : Exception
    {
        public SearchException(string message)
            : base(message)
        {
        }

        public SearchException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
