// Stands in for the CMS host framework: a service that brings a database schema up to date at start-up.
using System;

namespace EPiServer.Data.SchemaUpdates
{
    /// <summary>
    /// The host asks each registered updater for the version of its database and has it update the schema.
    /// </summary>
    public interface ISchemaUpdater
    {
        /// <summary>Gets the version of the schema the database holds.</summary>
        Version GetDatabaseVersion();

        /// <summary>Brings the database schema up to date.</summary>
        void Update();
    }
}
