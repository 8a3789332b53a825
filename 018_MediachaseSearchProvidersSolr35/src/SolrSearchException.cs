/*
 * A Solr-specific SearchException that carries a message and, optionally, the exception that
 * caused it.
 */
using System;

namespace Mediachase.Search.Providers.Solr35
{
    internal class SolrSearchException : SearchException
    {
        public SolrSearchException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        public SolrSearchException(string message)
            : base(message)
        {
        }
    }
}
