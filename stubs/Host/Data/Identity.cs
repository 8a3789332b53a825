// Stands in for the CMS host framework: the identity of an object saved in the dynamic data store.
using System;

namespace EPiServer.Data
{
    public class Identity
    {
        public Identity(Guid externalId)
        {
            ExternalId = externalId;
        }

        /// <summary>Gets the guid that identifies the object.</summary>
        public Guid ExternalId { get; }

        /// <summary>Makes a new identity.</summary>
        public static Identity NewIdentity()
        {
            return new Identity(Guid.NewGuid());
        }

        public override bool Equals(object obj)
        {
            return (obj as Identity)?.ExternalId == ExternalId;
        }

        public override int GetHashCode()
        {
            return ExternalId.GetHashCode();
        }

        public override string ToString()
        {
            return ExternalId.ToString();
        }
    }
}
