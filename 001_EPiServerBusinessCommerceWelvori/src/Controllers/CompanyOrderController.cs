using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using EPiServer.Business.Commerce.Welvoria.Objects;
using Mediachase.Commerce;
using Mediachase.Commerce.Customers;
using Mediachase.Commerce.Orders;
using Mediachase.Commerce.Orders.Search;

namespace EPiServer.Business.Commerce.Welvoria.Controllers
{
    /// <summary>
    /// Lists purchase orders placed by any contact in the signed-in customer's organization, one
    /// page at a time.
    /// </summary>
    public class CompanyOrderController
    {
        #region Public Methods

        /// <summary>
        /// Gets the company orders.
        /// </summary>
        /// <param name="startingRecord">The starting record.</param>
        /// <param name="recordsToRetrieve">The records to retrieve.</param>
        /// <returns></returns>
        /// <exception cref="System.ArgumentOutOfRangeException">startingRecord</exception>
        /// <exception cref="System.ArgumentOutOfRangeException">recordsToRetrieve</exception>
        public CompanyOrderResult GetCompanyOrders(int startingRecord, int recordsToRetrieve)
        {
            // startingRecord is zero-based; a page must hold at least one record.
            if (startingRecord < 0) throw new ArgumentOutOfRangeException("startingRecord");
            if (recordsToRetrieve < 1) throw new ArgumentOutOfRangeException("recordsToRetrieve");

            var result = new CompanyOrderResult { IsSuccess = false, Items = null, TotalCount = 0 };

            // Anonymous visitors and contacts without an organization get IsSuccess false with
            // null Items, which differs from the empty list returned on success.
            if (CustomerContext.Current.CurrentContact == null || CustomerContext.Current.CurrentContact.ContactOrganization == null)
                return result;

            // create a search based on organization contacts
            var companyPurchaseOrderSearch = BuildOrderSearch(startingRecord, recordsToRetrieve);

            int totalCount;
            // totalCount counts all matching orders, not only this page, so the view can page; for
            // example 45 orders with 10 per page gives 5 pages.
            var companyPurchaseOrders = PurchaseOrder.Search(companyPurchaseOrderSearch, out totalCount).ToArray();

            result.TotalCount = totalCount;

            // Both checks are needed because a start beyond the last match can give a positive
            // total with an empty page.
            if (totalCount > 0 && companyPurchaseOrders.Length > 0)
            {
                result.Items = GetCompanyOrderItems(companyPurchaseOrders);
            }
            else
            {
                // add an empty list if no orders are found, so the view can output that information
                result.Items = new List<CompanyOrderItem>();
            }

            result.IsSuccess = true;
            return result;
        }

        #endregion

        #region Helper Methods

        /// <summary>
        /// Builds an order search object using the provided search parameter values.
        /// </summary>
        /// <param name="startingRecord"></param>
        /// <param name="recordsToRetrieve"></param>
        /// <returns></returns>
        protected virtual OrderSearch BuildOrderSearch(int startingRecord, int recordsToRetrieve)
        {
            var organization = CustomerContext.Current.CurrentContact.ContactOrganization;
            // The "(1=1)" seed lets every further condition be appended with a leading AND.
            var sqlBuilder = new StringBuilder("(1=1)");
            // Builds a quoted, comma-separated list of contact keys such as 'a','b' for the IN
            // clause; the keys are Guids, so they carry no quotes of their own.
            var contactPrimaryKeys = string.Join(
                              ",",
                               organization.Contacts.Select(c => string.Format(CultureInfo.InvariantCulture, "'{0}'", c.PrimaryKeyId.Value)).ToArray());

            // select all orders made by member contacts of this organization
            sqlBuilder.AppendFormat(" AND (CustomerId  IN ({0}))", contactPrimaryKeys);

            // Newest orders come first, since OrderGroupId grows as orders are created.
            var orderByClause = "OrderGroupId DESC"; // order by OrderGroupId Descending

            // build a search object using the values provided
            var orderSearchOptions = new OrderSearchOptions
            {
                StartingRecord = startingRecord,
                RecordsToRetrieve = recordsToRetrieve,
                CacheResults = true
            };

            // Limits the search to purchase orders so carts and other order groups are left out.
            orderSearchOptions.Classes.Add("PurchaseOrder");

            var orderSearchParameters = new OrderSearchParameters
            {
                SqlWhereClause = sqlBuilder.ToString(),
                OrderByClause = orderByClause
            };

            return new OrderSearch
            {
                SearchOptions = orderSearchOptions,
                SearchParameters = orderSearchParameters
            };
        }

        /// <summary>
        /// Converts an array of PurchaseOrders to ViewModel
        /// </summary>
        private IEnumerable<CompanyOrderItem> GetCompanyOrderItems(PurchaseOrder[] companyPurchaseOrders)
        {
            var companyOrderItems = new List<CompanyOrderItem>();

            foreach (var order in companyPurchaseOrders)
            {
                var item = ToCompanyOrderItem(order);

                if (item != null)
                {
                    companyOrderItems.Add(item);
                }
            }

            return companyOrderItems;
        }

        /// <summary>
        /// Converts a PurchaseOrder to a CompanyOrderItem
        /// </summary>
        protected virtual CompanyOrderItem ToCompanyOrderItem(PurchaseOrder order)
        {
            if (order == null)
            {
                return null;
            }

            return new CompanyOrderItem
            {
                OrderDate = string.Format(CultureInfo.CurrentCulture, "{0:dddd dd MMMM yyyy}", order.Created),
                OrderGroupId = order.OrderGroupId,
                Total = new Money(order.Total, new Currency(order.BillingCurrency)).ToString(),
                TrackingNumber = order.TrackingNumber
            };
        }

        #endregion
    }
}
