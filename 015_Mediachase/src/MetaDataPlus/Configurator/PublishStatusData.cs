using System;
using System.Collections.Generic;
using System.Data;
using Mediachase.MetaDataPlus.Configurator;
using Mediachase.Data.Provider.Internal.Extensions;

namespace Mediachase.MetaDataPlus.Configurator
{
    /// <summary>
    /// Utility class encapsulating convert to/from DB data row
    /// </summary>
    internal class PublishStatusData
    {
        private const string IsPublishedField = "Epi_IsPublished";
        private const string StartPublishField = "Epi_StartPublish";
        private const string StopPublishField = "Epi_StopPublish";

        /// <summary>
        /// These are the three column names GetValue answers for. Any other name returns null.
        /// </summary>
        public static readonly IEnumerable<string> KnownFields = new[] { IsPublishedField, StartPublishField, StopPublishField };

        private readonly bool? _isPublished;
        private readonly DateTime? _startPublish;
        private readonly DateTime? _stopPublish;

        /// <summary>
        /// The row must contain all three columns, because the DataRow indexer throws for an
        /// unknown column name.
        /// </summary>
        public PublishStatusData(DataRow row)
        {
            _isPublished = row.IsNull(IsPublishedField) ? null : (bool)row[IsPublishedField];
            _startPublish = row.GetDateTimeUtc(StartPublishField);
            _stopPublish = row.GetDateTimeUtc(StopPublishField);
        }

        public object GetValue(string fieldName)
        {
            // Switching on string constants compares ordinally and is case-sensitive, so
            // "epi_ispublished" falls to the default case.
            switch (fieldName)
            {
                case IsPublishedField:
                    return _isPublished;
                case StartPublishField:
                    return _startPublish;
                case StopPublishField:
                    return _stopPublish;
                default:
                    return null;
            }
        }
    }

    public static class MetaDataTypeExtensions
    {
        /// <summary>
        /// Determines whether the specified meta data type is date time type.
        /// </summary>
        /// <param name="dataType">Type of the data.</param>
        /// <returns>
        /// 	<c>true</c> if the specified meta data type is date time type; otherwise, <c>false</c>.
        /// </returns>
        public static bool IsDateTimeType(this MetaDataType dataType)
        {
            // All three date-bearing types count, including SmallDateTime.
            return (dataType == MetaDataType.Date || dataType == MetaDataType.DateTime || dataType == MetaDataType.SmallDateTime);
        }
    }
}
