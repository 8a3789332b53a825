// Stands in for the CMS host framework: a list of pages.
using System;
using System.Collections.Generic;

namespace EPiServer.Core
{
    [Serializable]
    public class PageDataCollection : List<PageData>
    {
        public PageDataCollection()
        {
        }

        public PageDataCollection(IEnumerable<PageData> pages)
            : base(pages)
        {
        }

        /// <summary>Appends the pages of another collection.</summary>
        public void Add(PageDataCollection pages)
        {
            AddRange(pages);
        }
    }
}
