using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using EPiServer.Commerce.Orders;
using EPiServer.ServiceLocation;
using Mediachase.Commerce.Orders;
using Mediachase.Data.Provider;

namespace EPiServer.Commerce.Order.Internal
{
    /// <summary>
    /// Finds carts, purchase orders and payment plans in the order tables, a page at a time in order group id
    /// order, and loads each through <see cref="OrderContext"/>. Carts are kept in the order tables whether or not the
    /// serialized carts feature is on, so the cart search of <see cref="ICartSearchService"/> is this search too.
    /// </summary>
    [ServiceConfiguration(typeof(IOrderSearchService))]
    [ServiceConfiguration(typeof(ICartSearchService))]
    public class DefaultOrderSearchService : IOrderSearchService, ICartSearchService
    {
        public OrderSearchResults<TOrderGroup> Find<TOrderGroup>(OrderSearchFilter filter) where TOrderGroup : class, IOrderGroup
        {
            return Find<TOrderGroup>(filter, filter.MarketIds);
        }

        /// <summary>
        /// Finds the carts of the filter; a filter that names its one market by the older
        /// <see cref="OrderSearchFilter.MarketId"/> alone (as the back office's market delete does) finds that market's carts.
        /// </summary>
        public IEnumerable<ICart> FindCarts(OrderSearchFilter filter, out int totalRecords)
        {
#pragma warning disable CS0618
            var marketIds = filter.MarketIds ?? (string.IsNullOrEmpty(filter.MarketId) ? null : new[] { filter.MarketId });
#pragma warning restore CS0618
            var results = Find<ICart>(filter, marketIds);
            totalRecords = results.TotalRecords;
            return results.Orders;
        }

        /// <remarks>Nothing in the program calls this search.</remarks>
        IEnumerable<ICart> ICartSearchService.FindCarts(OrderSearchField searchField, string searchValue, IEnumerable<string> excludedCartNames, int startIndex, int recordsToRetrieve, bool returnTotalCount, out int totalRecords)
        {
            throw new NotSupportedException();
        }

        /// <remarks>Nothing in the program calls this search.</remarks>
        Task<OrderSearchResults<ICart>> ICartSearchService.FindCartsAsync(string searchValue, OrderSearchFilter filter, IEnumerable<string> excludedCartNames, CancellationToken cancellationToken)
        {
            throw new NotSupportedException();
        }

        private static OrderSearchResults<TOrderGroup> Find<TOrderGroup>(OrderSearchFilter filter, IEnumerable<string> marketIds) where TOrderGroup : class, IOrderGroup
        {
            var conditions = new List<string>();
            var parameters = new DataParameters();
            AddRange(conditions, parameters, "Created", filter.CreatedFrom, filter.CreatedTo);
            AddRange(conditions, parameters, "Modified", filter.ModifiedFrom, filter.ModifiedTo);
            if (filter.CustomerId != Guid.Empty)
            {
                conditions.Add("CustomerId = @CustomerId");
                parameters.Add(new DataParameter("CustomerId", filter.CustomerId, DataParameterType.UniqueIdentifier));
            }
            if (!string.IsNullOrEmpty(filter.SiteId))
            {
                conditions.Add("SiteId = @SiteId");
                parameters.Add(new DataParameter("SiteId", filter.SiteId, DataParameterType.NVarChar, 255));
            }
            AddIn(conditions, parameters, "MarketId", marketIds);
            AddIn(conditions, parameters, "Status", filter.Statuses == null ? null : filter.Statuses.Select(status => status.ToString()));
            AddIn(conditions, parameters, "Name", filter.WishListCartNames);
            return Find<TOrderGroup>(conditions, parameters, filter.StartingIndex, filter.RecordsToRetrieve);
        }

        public OrderSearchResults<TOrderGroup> Search<TOrderGroup>(OrderSearchField searchField, string searchValue, int startIndex, int recordsToRetrieve) where TOrderGroup : class, IOrderGroup
        {
            var conditions = new List<string>();
            var parameters = new DataParameters();
            if (searchField != OrderSearchField.None)
            {
                var metaTable = ((OrderGroup)GetClassInfo(typeof(TOrderGroup)).CreateInstance()).MetaClass.TableName;
                conditions.Add(searchField == OrderSearchField.CustomerName ? "CustomerName = @Value"
                    : searchField == OrderSearchField.Email ? "CustomerEmail = @Value"
                    : "OrderGroupId in (select ObjectId from [" + metaTable + "] where TrackingNumber = @Value)");
                parameters.Add(new DataParameter("Value", searchValue, DataParameterType.NVarChar, 256));
            }
            return Find<TOrderGroup>(conditions, parameters, startIndex, recordsToRetrieve);
        }

        private static OrderSearchResults<TOrderGroup> Find<TOrderGroup>(List<string> conditions, DataParameters parameters, int startIndex, int recordsToRetrieve) where TOrderGroup : class, IOrderGroup
        {
            var classInfo = GetClassInfo(typeof(TOrderGroup));
            conditions.Insert(0, "MetaClassId = @MetaClassId");
            parameters.Add(new DataParameter("MetaClassId", ((OrderGroup)classInfo.CreateInstance()).MetaClass.Id, DataParameterType.Int));
            parameters.Add(new DataParameter("StartingRecord", Math.Max(startIndex, 0), DataParameterType.Int));
            parameters.Add(new DataParameter("RecordsToRetrieve", Math.Max(recordsToRetrieve, 0), DataParameterType.Int));
            var where = string.Join(" and ", conditions);

            var command = OrderDataHelper.CreateTranDataCommand();
            command.CommandType = CommandType.Text;
            command.CommandText = "select count(*) from OrderGroup where " + where + "; " +
                "select OrderGroupId from OrderGroup where " + where + " order by OrderGroupId offset @StartingRecord rows fetch next @RecordsToRetrieve rows only";
            command.Parameters = parameters;
            command.DataSet = new DataSet();
            command.TableMapping = Mediachase.Commerce.Storage.DataHelper.MapTables("Total", "OrderGroup");
            var tables = DataService.LoadDataSet(command).DataSet.Tables;

            var orders = tables["OrderGroup"].Rows.Cast<DataRow>()
                .Select(row => Load(classInfo.Type, Convert.ToInt32(row["OrderGroupId"], CultureInfo.InvariantCulture)) as TOrderGroup)
                .Where(order => order != null)
                .ToList();
            return new OrderSearchResults<TOrderGroup>(orders, Convert.ToInt32(tables["Total"].Rows[0][0], CultureInfo.InvariantCulture));
        }

        private static ClassInfo GetClassInfo(Type type)
        {
            var context = OrderContext.Current;
            return typeof(ICart).IsAssignableFrom(type) ? context.ShoppingCartClassInfo
                : typeof(IPaymentPlan).IsAssignableFrom(type) ? context.PaymentPlanClassInfo
                : context.PurchaseOrderClassInfo;
        }

        private static OrderGroup Load(Type type, int orderGroupId)
        {
            var context = OrderContext.Current;
            return typeof(Cart).IsAssignableFrom(type) ? context.Get<Cart>(orderGroupId)
                : typeof(PaymentPlan).IsAssignableFrom(type) ? context.Get<PaymentPlan>(orderGroupId)
                : context.Get<PurchaseOrder>(orderGroupId);
        }

        /// <summary>The date bounds of a column; the widest bounds, the filter's defaults, leave the column free.</summary>
        private static void AddRange(List<string> conditions, DataParameters parameters, string column, DateTime from, DateTime to)
        {
            if (from != DateTime.MinValue)
            {
                conditions.Add(column + " >= @" + column + "From");
                parameters.Add(new DataParameter(column + "From", from, DataParameterType.DateTime));
            }
            if (to != DateTime.MaxValue)
            {
                conditions.Add(column + " <= @" + column + "To");
                parameters.Add(new DataParameter(column + "To", to, DataParameterType.DateTime));
            }
        }

        /// <summary>A column whose value is one of the given ones, when any are given.</summary>
        private static void AddIn(List<string> conditions, DataParameters parameters, string column, IEnumerable<string> values)
        {
            var list = values == null ? new List<string>() : values.ToList();
            if (list.Count == 0)
            {
                return;
            }
            conditions.Add(column + " in (" + string.Join(", ", list.Select((value, i) => "@" + column + i)) + ")");
            for (var i = 0; i < list.Count; i++)
            {
                parameters.Add(new DataParameter(column + i, list[i], DataParameterType.NVarChar, 255));
            }
        }
    }
}
