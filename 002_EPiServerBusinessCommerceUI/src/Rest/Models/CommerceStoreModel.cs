using System;
using System.Collections.Generic;
using EPiServer.Core;

namespace EPiServer.Business.Commerce.UI.Rest.Models
{
    /// <summary>
    /// A commerce tree node as returned by CommerceStructureStore. CreateStoreModel leaves
    /// PublicUrl, IsNull and ContentClasses at their defaults.
    /// </summary>
    public class CommerceStoreModel
    {        
        /// <summary>
        /// Gets or sets the direct url to the content
        /// </summary>
        /// <value>The direct url.</value>
        public string PublicUrl { get; set; }

        /// <summary>
        /// Gets or sets the name of the commerce tree node
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the Id of the node
        /// </summary>
        public ContentReference ContentLink { get; set; }

        /// <summary>
        /// Gets or sets the ParentLink of the node
        /// </summary>
        public ContentReference ParentLink { get; set; }

        /// <summary>
        /// Gets or sets the ID of the node
        /// </summary>
        public Guid ContentGuid { get; set; }

        /// <summary>
        /// Gets or sets an identifier of the type of the node
        /// </summary>
        public int ContentTypeID { get; set; }

        /// <summary>
        /// Gets or sets a value whether the node is null
        /// </summary>
        public bool IsNull { get; set; }

        /// <summary>
        /// Gets or sets a list of contentClasses this index belongs to
        /// </summary>
        public IEnumerable<string> ContentClasses { get; set; }

        /// <summary>
        /// Gets or sets extra properties loaded from the commerce tree node
        /// </summary>
        public IDictionary<string, object> Properties { get; set; }

        /// <summary>
        /// Set from the content's GetUri extension.
        /// </summary>
        public Uri Uri { get; set; }
    }
}
