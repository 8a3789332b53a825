using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Linq;

namespace Mediachase.Commerce.Catalog.ImportExport.Import
{
    /// <summary>
    /// Shares one XmlReader, the batch sizes, the overwrite flag and the progress reporting across
    /// the readers; disposing it also disposes the reader.
    /// </summary>
    internal class CatalogImportContext : IDisposable
    {
        /// <summary>
        /// Gets or sets the batch save frequency for entries.
        /// </summary>
        /// <value>The batch save frequency for entries.</value>
        public int BatchSaveFrequencyForEntries { get; set; }

        /// <summary>
        /// Gets or sets the batch save frequency for nodes.
        /// </summary>
        /// <value>The batch save frequency for nodes.</value>
        public int BatchSaveFrequencyForNodes { get; set; }

        /// <summary>
        /// Gets or sets the batch save frequency for merchants.
        /// </summary>
        /// <value>The batch save frequency for merchants.</value>
        public int BatchSaveFrequencyForMerchants { get; set; }

        /// <summary>
        /// Gets or sets the batch save frequency for associations.
        /// </summary>
        /// <value>The batch save frequency for associations.</value>
        public int BatchSaveFrequencyForAssociations { get; set; }

        /// <summary>
        /// Gets or sets the batch size for saving pacakges.
        /// </summary>
        /// <value>The batch save frequency for pacakges.</value>
        public int BatchSaveFrequencyForPackages { get; set; }

        /// <summary>
        /// Gets or sets the batch size for saving tax categories.
        /// </summary>
        /// <value>The batch save frequency for tax categories.</value>
        public int BatchSaveFrequencyForTaxCategories { get; set; }

        /// <summary>
        /// Gets or sets the batch save frequency for association types.
        /// </summary>
        /// <value>The batch save frequency for association types.</value>
        public int BatchSaveFrequencyForAssociationTypes { get; set; }

        /// <summary>
        /// Gets or sets the batch save frequency for node relations.
        /// </summary>
        /// <value>The batch save frequency for node relations.</value>
        public int BatchSaveFrequencyForNodeRelations { get; set; }

        /// <summary>
        /// Gets or sets the batch save frequency for node entry relation.
        /// </summary>
        /// <value>The batch save frequency for node entry relation.</value>
        public int BatchSaveFrequencyForNodeEntryRelations { get; set; }

        /// <summary>
        /// Gets or sets the batch save frequency for entry relations.
        /// </summary>
        /// <value>The batch save frequency for entry relations.</value>
        public int BatchSaveFrequencyForEntryRelations { get; set; }

        public virtual int CatalogId { get; set; }

        /// <summary>
        /// Languages are compared without regard to case.
        /// </summary>
        public virtual HashSet<string> CatalogLanguages { get; } = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        public virtual bool Overwrite { get; }

        public virtual string SourceDirectory { get; }

        public CatalogImportContext(string sourceDirectory, XmlReader reader, bool overwrite, ImportExportProgressManager progressManager)
        {
            BatchSaveFrequencyForEntries = 100;
            BatchSaveFrequencyForAssociations = 100;
            BatchSaveFrequencyForNodes = 20;
            BatchSaveFrequencyForMerchants = 20;
            BatchSaveFrequencyForPackages = 20;
            BatchSaveFrequencyForTaxCategories = 20;
            BatchSaveFrequencyForAssociationTypes = 20;
            BatchSaveFrequencyForNodeRelations = 20;
            BatchSaveFrequencyForNodeEntryRelations = 500;
            BatchSaveFrequencyForEntryRelations = 20;

            SourceDirectory = sourceDirectory;
            Overwrite = overwrite;
            ProgressManager = progressManager;

            _reader = reader;
        }

        public virtual ImportExportProgressManager ProgressManager { get; }
        private readonly XmlReader _reader;

        /// <summary>
        /// Reads only the subtree at the current reader position; ReadFrom moves past each element
        /// it returns, so the loop does not call Read again after a match.
        /// </summary>
        public virtual IEnumerable<XElement> StreamElements(string elementName)
        {
            using (var xmlReader = _reader.ReadSubtree())
            {
                var hasNode = true;
                while (hasNode)
                {
                    if ((xmlReader.NodeType == XmlNodeType.Element) && (xmlReader.Name == elementName))
                    {
                        yield return XNode.ReadFrom(xmlReader) as XElement;
                    }
                    else
                    {
                        hasNode = xmlReader.Read();
                    }
                }
            }
        }

        /// <summary>
        /// Yields elements only while they sit next to each other with the given name, and stops at
        /// the first other node.
        /// </summary>
        public virtual IEnumerable<XElement> StreamPartialElements(string elementName)
        {
            while ((_reader.NodeType == XmlNodeType.Element) && (_reader.Name == elementName))
            {
                yield return XNode.ReadFrom(_reader) as XElement;
            }
        }

        public string CurrentNodeLocalName => _reader.LocalName;

        public bool ReadNextNode()
        {
            return _reader.Read();
        }

        public int CurrentNodeDepth => _reader.Depth;

        public void Dispose()
        {
            // The reader is owned by this context.
            _reader?.Dispose();
        }
    }
}
