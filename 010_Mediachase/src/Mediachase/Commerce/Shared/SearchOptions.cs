using System;
using System.Collections.Specialized;
using System.Runtime.Serialization;

namespace Mediachase.Commerce.Shared
{
    /// <summary>
    /// The options of a search: the meta namespace and classes searched, the page of results and whether they are
    /// cached and counted.
    /// </summary>
    [DataContract]
    public class SearchOptions
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SearchOptions"/> class: every record, results cached.
        /// </summary>
        public SearchOptions()
        {
            Classes = new StringCollection();
            RecordsToRetrieve = int.MaxValue;
            CacheResults = true;
            CacheTimeout = TimeSpan.FromMinutes(1);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SearchOptions"/> class with the values of other options.
        /// </summary>
        /// <param name="searchOptions">The options to copy.</param>
        public SearchOptions(SearchOptions searchOptions) : this()
        {
            if (searchOptions == null)
            {
                throw new ArgumentNullException(nameof(searchOptions));
            }

            Namespace = searchOptions.Namespace;
            foreach (string metaClass in searchOptions.Classes)
            {
                Classes.Add(metaClass);
            }
            StartingRecord = searchOptions.StartingRecord;
            RecordsToRetrieve = searchOptions.RecordsToRetrieve;
            CacheResults = searchOptions.CacheResults;
            CacheTimeout = searchOptions.CacheTimeout;
            ReturnTotalCount = searchOptions.ReturnTotalCount;
        }

        /// <summary>
        /// Gets or sets the meta namespace searched.
        /// </summary>
        [DataMember]
        public string Namespace { get; set; }

        /// <summary>
        /// Gets the names of the meta classes searched; none means all classes of the namespace.
        /// </summary>
        [DataMember]
        public StringCollection Classes { get; private set; }

        /// <summary>
        /// Gets or sets the index of the first record returned.
        /// </summary>
        [DataMember]
        public int StartingRecord { get; set; }

        /// <summary>
        /// Gets or sets the largest number of records returned.
        /// </summary>
        [DataMember]
        public int RecordsToRetrieve { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the results are cached.
        /// </summary>
        [DataMember]
        public bool CacheResults { get; set; }

        /// <summary>
        /// Gets or sets how long cached results are kept.
        /// </summary>
        [DataMember]
        public TimeSpan CacheTimeout { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the number of all matching records is counted.
        /// </summary>
        [DataMember]
        public bool ReturnTotalCount { get; set; }
    }
}
