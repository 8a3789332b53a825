using System;
using System.Collections;
using System.Web.UI;
using Mediachase.Commerce.Orders.Search;
using Mediachase.Data.Provider;

namespace Mediachase.Commerce.Orders.DataSources
{
    /// <summary>
    /// A data source of the order groups that its search parameters and options find, one page at a time, for the
    /// back office's order lists: the view "PurchaseOrders", "Carts" or "PaymentPlans" names the kind of order group.
    /// </summary>
    public class OrderDataSource : DataSourceControl
    {
        private OrderDataSourceView _view;

        /// <summary>
        /// Gets the SQL filters and the order of the search.
        /// </summary>
        public OrderSearchParameters Parameters { get; } = new OrderSearchParameters();

        /// <summary>
        /// Gets the classes, the namespace and the page of the search.
        /// </summary>
        public OrderSearchOptions Options { get; } = new OrderSearchOptions();

        /// <summary>
        /// Gets or sets the RMA number of a return form that the purchase orders found must hold; null for any.
        /// </summary>
        public string RMANumber { get; set; }

        /// <summary>
        /// Gets or sets the id of the one order group to find; 0 for any (the where clause filters it too).
        /// </summary>
        public int OrderGroupId { get; set; }

        /// <summary>
        /// Gets or sets the id of the market of the order groups to find; null for any (the where clause filters it too).
        /// </summary>
        public string MarketId { get; set; }

        /// <summary>
        /// Gets or sets the first moment of the date range that a date filter clause names as @StartDate.
        /// </summary>
        public DateTime? StartDate { get; set; }

        /// <summary>
        /// Gets or sets the moment after the date range that a date filter clause names as @EndDate.
        /// </summary>
        public DateTime? EndDate { get; set; }

        /// <inheritdoc />
        protected override DataSourceView GetView(string viewName)
        {
            if (_view == null || _view.Name != (viewName ?? string.Empty))
            {
                _view = new OrderDataSourceView(this, viewName ?? string.Empty);
            }
            return _view;
        }

        /// <inheritdoc />
        protected override ICollection GetViewNames()
        {
            return new[] { "PurchaseOrders", "Carts", "PaymentPlans" };
        }

        /// <summary>
        /// Finds the order groups of the view's kind: purchase orders for any name but "Carts" and "PaymentPlans".
        /// </summary>
        internal IEnumerable Select(string viewName, DataSourceSelectArguments arguments)
        {
            var parameters = new OrderSearchParameters
            {
                SqlWhereClause = Parameters.SqlWhereClause,
                SqlMetaWhereClause = Parameters.SqlMetaWhereClause,
                OrderByClause = Parameters.OrderByClause
            };
            var values = new DataParameters();
            if (StartDate.HasValue)
            {
                values.Add(new DataParameter("StartDate", StartDate.Value, DataParameterType.DateTime));
            }
            if (EndDate.HasValue)
            {
                values.Add(new DataParameter("EndDate", EndDate.Value, DataParameterType.DateTime));
            }
            if (!string.IsNullOrEmpty(RMANumber))
            {
                parameters.SqlWhereClause = (string.IsNullOrEmpty(parameters.SqlWhereClause) ? "(1=1)" : parameters.SqlWhereClause) +
                    " AND (OrderGroupId in (select OrderGroupId from OrderForm where RMANumber like @RMANumber))";
                values.Add(new DataParameter("RMANumber", RMANumber.Replace("*", "%"), DataParameterType.NVarChar));
            }

            int totalRecords;
            IEnumerable result;
            switch (viewName)
            {
                case "Carts":
                    result = OrderContext.Current.Search<Cart>(parameters, Options, values, out totalRecords);
                    break;
                case "PaymentPlans":
                    result = OrderContext.Current.Search<PaymentPlan>(parameters, Options, values, out totalRecords);
                    break;
                default:
                    result = OrderContext.Current.Search<PurchaseOrder>(parameters, Options, values, out totalRecords);
                    break;
            }
            if (arguments != null && arguments.RetrieveTotalRowCount)
            {
                arguments.TotalRowCount = totalRecords;
            }
            return result;
        }
    }

    /// <summary>
    /// A view of an <see cref="OrderDataSource"/>: the order groups of one kind, paged by the data source's options.
    /// </summary>
    public class OrderDataSourceView : DataSourceView
    {
        private readonly OrderDataSource _owner;

        /// <summary>
        /// Creates the view of the kind the name gives.
        /// </summary>
        public OrderDataSourceView(OrderDataSource owner, string viewName) : base(owner, viewName)
        {
            _owner = owner;
        }

        /// <inheritdoc />
        public override bool CanPage
        {
            get { return true; }
        }

        /// <inheritdoc />
        public override bool CanRetrieveTotalRowCount
        {
            get { return true; }
        }

        /// <inheritdoc />
        protected override IEnumerable ExecuteSelect(DataSourceSelectArguments arguments)
        {
            return _owner.Select(Name, arguments);
        }
    }
}
