using System;
using System.IO;
using System.Xml.Serialization;

namespace Mediachase.Search
{
    /// <summary>
    /// Runs the builds of one indexer of an application and keeps the state of its last build,
    /// so that the next build only indexes what changed since then. The base keeps the state in
    /// an XML file under <see cref="DirectoryPath"/>; a builder that keeps it elsewhere overrides
    /// <see cref="SaveConfig"/> and <see cref="ReadConfig"/>.
    /// </summary>
    public class IndexBuilder
    {
        public IndexBuilder(string directoryPath, string indexerName, string applicationName)
        {
            DirectoryPath = directoryPath;
            IndexerName = indexerName;
            ApplicationName = applicationName;
        }

        public string DirectoryPath { get; private set; }

        public string IndexerName { get; private set; }

        public string ApplicationName { get; private set; }

        /// <summary>
        /// Runs one build. A rebuild, or the first build, hands <paramref name="index"/> no date, and
        /// it indexes everything; otherwise it gets the start of the last completed build and indexes
        /// what changed since. The state is saved as started before and as completed after.
        /// </summary>
        /// <param name="rebuild">Whether to index everything again.</param>
        /// <param name="index">Indexes the documents changed since the date it is given.</param>
        /// <returns>The state saved at the end.</returns>
        public Build BuildIndex(bool rebuild, Action<DateTime?> index)
        {
            Build build = ReadConfig();
            DateTime? changedSince = rebuild || build.Status != Status.Completed ? null : build.LastBuildDate;
            DateTime started = DateTime.UtcNow;

            build.Status = Status.Started;
            SaveConfig(build);

            index(changedSince);

            build.Status = Status.Completed;
            build.LastBuildDate = started;
            SaveConfig(build);
            return build;
        }

        /// <summary>
        /// Saves the build state.
        /// </summary>
        protected virtual void SaveConfig(Build config)
        {
            string path = GetConfigPath();
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            using (var stream = File.Create(path))
            {
                new XmlSerializer(typeof(Build)).Serialize(stream, config);
            }
        }

        /// <summary>
        /// Reads the build state; a missing one is a new build.
        /// </summary>
        protected virtual Build ReadConfig()
        {
            string path = GetConfigPath();
            if (!File.Exists(path))
            {
                return new Build { Status = Status.New };
            }

            using (var stream = File.OpenRead(path))
            {
                return (Build)new XmlSerializer(typeof(Build)).Deserialize(stream);
            }
        }

        private string GetConfigPath()
        {
            return Path.Combine(DirectoryPath, ApplicationName, IndexerName + ".build");
        }
    }

    /// <summary>
    /// The state of an indexer's builds.
    /// </summary>
    [Serializable]
    public class Build
    {
        public Status Status { get; set; }

        /// <summary>
        /// Gets or sets when the last completed build started (UTC).
        /// </summary>
        public DateTime LastBuildDate { get; set; }
    }

    /// <summary>
    /// Where an indexer's builds stand.
    /// </summary>
    public enum Status
    {
        New,
        Started,
        Completed
    }
}
