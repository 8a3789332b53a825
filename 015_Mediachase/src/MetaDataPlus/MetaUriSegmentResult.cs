namespace Mediachase.MetaDataPlus
{
    /// <summary>
    /// Represents a result from <see cref="MetaUriSegment.ListMatchingSegments(int, string, MetaDataContext)" /> 
    /// </summary>
    public class MetaUriSegmentResult
    {
        /// <summary>
        /// Creates a new <see cref="MetaUriSegmentResult" /> instance
        /// </summary>
        public MetaUriSegmentResult(int id, string languageCode, int contentType)
        {
            // The constructor argument contentType is stored as ContentTypeId.
            Id = id;
            LanguageCode = languageCode;
            ContentTypeId = contentType;
        }

        /// <summary>
        /// Gets the id of the matching child
        /// </summary>
        public int Id { get; }

        /// <summary>
        /// Gets the language code of the matching child
        /// </summary>
        public string LanguageCode { get; }

        /// <summary>
        /// Gets the content type id of the matching child
        /// </summary>
        public int ContentTypeId { get; }
    }
}
