using System;
using System.Data.SqlClient;
using System.IO;
using System.IO.Compression;
using System.Linq;
using EPiServer.Data;
using EPiServer.Data.Providers;
using EPiServer.Data.SchemaUpdates;
using EPiServer.Framework.Configuration;
using Mediachase.Data.Provider;

namespace EPiServer.Commerce.Internal
{
    /// <summary>
    /// Brings a database up to the version of the updater's assembly by running the scripts of a zip file embedded
    /// in that assembly, then records that version in the database (table AuxiliarySchemaVersion, one row per zip).
    /// The zip's .sql entries run in file name order and, for equal names, path order, as the database stand-in loads them.
    /// </summary>
    public abstract class AuxiliarySchemaUpdaterBase : ISchemaUpdater
    {
        private const int InvalidObjectName = 208;

        private readonly IDatabaseExecutorFactory _databaseExecutorFactory;
        private readonly ScriptExecutor _scriptExecutor;
        private readonly IConnectionStringHandler _connectionStringHandler;
        private readonly EPiServerFrameworkSection _frameworkSection;

        protected AuxiliarySchemaUpdaterBase(
            IDatabaseExecutorFactory databaseExecutorFactory,
            ScriptExecutor scriptExecutor,
            IConnectionStringHandler connectionStringHandler,
            EPiServerFrameworkSection frameworkSection)
        {
            _databaseExecutorFactory = databaseExecutorFactory;
            _scriptExecutor = scriptExecutor;
            _connectionStringHandler = connectionStringHandler;
            _frameworkSection = frameworkSection;
        }

        /// <summary>Gets the name of the connection string whose database receives the scripts.</summary>
        protected abstract string TargetConnectionName { get; }

        /// <summary>Gets the manifest resource name of the embedded zip of scripts.</summary>
        protected abstract string ZipFileName { get; }

        /// <summary>Gets the text that tells what the scripts add to the database.</summary>
        protected abstract string DatabaseInfoText { get; }

        /// <summary>Gets the version the scripts bring the database to: the version of the updater's assembly.</summary>
        protected virtual Version ScriptVersion => GetType().Assembly.GetName().Version;

        /// <summary>
        /// Gets the version recorded for this zip's scripts, or 0.0 when the database has none yet.
        /// </summary>
        public virtual Version GetDatabaseVersion()
        {
            try
            {
                using (var connection = new SqlConnection(TargetConnectionString))
                using (var command = new SqlCommand("SELECT Version FROM AuxiliarySchemaVersion WHERE ScriptName = @ScriptName", connection))
                {
                    command.Parameters.AddWithValue("@ScriptName", ZipFileName);
                    connection.Open();
                    var version = command.ExecuteScalar() as string;
                    return version == null ? new Version(0, 0) : new Version(version);
                }
            }
            catch (SqlException e) when (e.Number == InvalidObjectName)
            {
                return new Version(0, 0);
            }
        }

        /// <summary>
        /// Runs the zip's scripts, in file name order as the database stand-in loads them, when the database is older than
        /// <see cref="ScriptVersion"/>, and records the new version.
        /// </summary>
        public virtual void Update()
        {
            if (GetDatabaseVersion() >= ScriptVersion)
                return;

            var connectionString = TargetConnectionString;
            using (var zipStream = GetType().Assembly.GetManifestResourceStream(ZipFileName))
            {
                if (zipStream == null)
                    throw new InvalidOperationException(string.Format("The scripts for {0} ({1}) are not embedded in {2}.", DatabaseInfoText, ZipFileName, GetType().Assembly.GetName().Name));
                using (var zip = new ZipArchive(zipStream, ZipArchiveMode.Read))
                {
                    foreach (var entry in zip.Entries.Where(e => e.FullName.EndsWith(".sql", StringComparison.OrdinalIgnoreCase)).OrderBy(e => e.Name, StringComparer.Ordinal).ThenBy(e => e.FullName, StringComparer.Ordinal))
                    {
                        using (var reader = new StreamReader(entry.Open()))
                        {
                            _scriptExecutor.ExecuteScript(connectionString, reader.ReadToEnd());
                        }
                    }
                }
            }

            using (var connection = new SqlConnection(connectionString))
            using (var command = new SqlCommand("DELETE FROM AuxiliarySchemaVersion WHERE ScriptName = @ScriptName; INSERT INTO AuxiliarySchemaVersion (ScriptName, Version) VALUES (@ScriptName, @Version)", connection))
            {
                command.Parameters.AddWithValue("@ScriptName", ZipFileName);
                command.Parameters.AddWithValue("@Version", ScriptVersion.ToString());
                connection.Open();
                command.ExecuteNonQuery();
            }
        }

        private string TargetConnectionString
        {
            get
            {
                var connection = new[] { _connectionStringHandler.Cms, _connectionStringHandler.Commerce }
                    .FirstOrDefault(c => c != null && string.Equals(c.Name, TargetConnectionName, StringComparison.OrdinalIgnoreCase));
                if (connection == null || string.IsNullOrEmpty(connection.ConnectionString))
                    throw new InvalidOperationException(string.Format("No connection string named '{0}' is configured for {1}.", TargetConnectionName, DatabaseInfoText));
                return connection.ConnectionString;
            }
        }
    }
}
