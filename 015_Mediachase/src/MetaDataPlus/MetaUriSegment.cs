namespace Mediachase.MetaDataPlus
{
    using System.Collections.Generic;
    using Mediachase.MetaDataPlus.Common;
    using EPiServer.ServiceLocation;
    using Mediachase.Data.Provider;
    using System.Data;
    using System;

    /// <summary>
    /// Class to handle URL segments
    /// </summary>
    [ServiceConfiguration(Lifecycle = ServiceInstanceScope.Transient)]
    public class MetaUriSegment
    {   
        /// <summary>
        /// Finds existing children based on URL segment
        /// </summary>
        /// <returns>Matching segments</returns>
        public virtual IList<MetaUriSegmentResult> ListMatchingSegments(int parentNodeId, string uriSegment, MetaDataContext context)
        {
            // A catalog id of 0 is passed as the default to the stored procedure.
            return ListMatchingSegments(parentNodeId, 0, uriSegment, context);
        }

        /// <summary>
        /// Finds existing children based on URL segment
        /// </summary>
        /// <returns>Matching segments</returns>
        public virtual IList<MetaUriSegmentResult> ListMatchingSegments(int parentNodeId, int catalogId, string uriSegment, MetaDataContext context)
        {
            var matchingSegments = new List<MetaUriSegmentResult>();
            // Each row returned by the stored procedure becomes one result; one child may appear
            // once per language code.
            ExecuteGetChildBySegment(parentNodeId, catalogId, uriSegment, context, reader =>
            {
                matchingSegments.Add(new MetaUriSegmentResult(
                    (int)reader["ChildId"],
                    (string)reader["LanguageCode"],
                    (int)reader["ContentType"]));
            });

            return matchingSegments;
        }

        /// <summary>
        /// Validates that a segment isn't already used in a specific node
        /// </summary>
        /// <returns>True if segment is unique, otherwise false</returns>
        public virtual bool ValidateUniqueSegment(int parentNodeId, string uriSegment, MetaDataContext context)
        {
            // Uses the same lookup as ListMatchingSegments, with catalog id 0.
            return ValidateUniqueSegment(parentNodeId, 0, uriSegment, context);
        }

        /// <summary>
        /// Validates that a segment isn't already used in a specific node
        /// </summary>
        /// <returns>True if segment is unique, otherwise false</returns>
        public virtual bool ValidateUniqueSegment(int parentNodeId, int catalogId, string uriSegment, MetaDataContext context)
        {
            var foundChildren = false;
            // Any returned row marks the segment as taken; the remaining rows are still read but
            // add nothing.
            ExecuteGetChildBySegment(parentNodeId, catalogId, uriSegment, context, reader =>
            {
                foundChildren = true;
            });

            // An empty result means the segment is unused under this parent.
            return !foundChildren;
        }

        private static void ExecuteGetChildBySegment(int parentNodeId, int catalogId, string uriSegment, MetaDataContext context, Action<IDataReader> foundChild)
        {
            // The using block disposes the reader even if the callback throws; Close only runs on
            // the normal path.
            using (var reader = DBHelper.ExecuteReader(
                context,
                CommandType.StoredProcedure,
                "mdpsp_GetChildBySegment",
                new DataParameter("parentNodeId", parentNodeId),
                new DataParameter("catalogId", catalogId),
                new DataParameter("UriSegment", uriSegment)).DataReader)
            {
                while (reader.Read())
                {
                    foundChild(reader);
                }
                reader.Close();
            }
        }
    }
}
