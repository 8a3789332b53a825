// Stands in for the CMS host framework: a site served by the program and the content it starts at.
using System;
using System.Linq;
using EPiServer.Core;

namespace EPiServer.Web
{
    public class SiteDefinition
    {
        private static readonly SiteDefinition Empty = new SiteDefinition { Name = string.Empty };
        private static SiteDefinition _current;

        public Guid Id { get; set; }

        public string Name { get; set; }

        public Uri SiteUrl { get; set; }

        public ContentReference StartPage { get; set; } = ContentReference.EmptyReference;

        /// <summary>The folder of assets shared by all sites, which the content tree starts with.</summary>
        public ContentReference GlobalAssetsRoot => DataFactory.GlobalAssetsRootLink;

        /// <summary>The site of the current request: the first site of the repository unless set.</summary>
        public static SiteDefinition Current
        {
            get => _current ?? new SiteDefinitionRepository().List().FirstOrDefault() ?? Empty;
            set => _current = value;
        }
    }
}
