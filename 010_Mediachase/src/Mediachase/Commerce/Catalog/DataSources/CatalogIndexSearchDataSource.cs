using System.Collections;
using System.Web.UI;
using Mediachase.Commerce.Catalog.Dto;

namespace Mediachase.Commerce.Catalog.DataSources
{
    /// <summary>
    /// A data source of one page of catalog entries that a search of the catalog index found: the entries' rows, by
    /// their column names, and the number of all entries the search found, for the list's pager.
    /// </summary>
    public class CatalogIndexSearchDataSource : DataSourceControl
    {
        private CatalogIndexSearchDataSourceView _view;

        /// <summary>
        /// Gets or sets the number of all entries the search found.
        /// </summary>
        public int TotalResults { get; set; }

        /// <summary>
        /// Gets or sets the entries of the page.
        /// </summary>
        public CatalogEntryDto CatalogEntriesDto { get; set; }

        /// <inheritdoc />
        protected override DataSourceView GetView(string viewName)
        {
            return _view ?? (_view = new CatalogIndexSearchDataSourceView(this, viewName ?? string.Empty));
        }

        /// <inheritdoc />
        protected override ICollection GetViewNames()
        {
            return new[] { string.Empty };
        }

        /// <summary>
        /// The view of the page's entries.
        /// </summary>
        private class CatalogIndexSearchDataSourceView : DataSourceView
        {
            private readonly CatalogIndexSearchDataSource _owner;

            public CatalogIndexSearchDataSourceView(CatalogIndexSearchDataSource owner, string viewName) : base(owner, viewName)
            {
                _owner = owner;
            }

            public override bool CanPage
            {
                get { return true; }
            }

            public override bool CanRetrieveTotalRowCount
            {
                get { return true; }
            }

            protected override IEnumerable ExecuteSelect(DataSourceSelectArguments arguments)
            {
                if (arguments != null && arguments.RetrieveTotalRowCount)
                {
                    arguments.TotalRowCount = _owner.TotalResults;
                }
                return _owner.CatalogEntriesDto == null ? new object[0] : _owner.CatalogEntriesDto.CatalogEntry.DefaultView;
            }
        }
    }
}
