/*
 * Works out which countries, regions, payment methods and markets a shipping method is linked to,
 * and writes a dual-list selection back into the typed shipping method dataset. The
 * GetSelected/GetUnselected wrappers read the method's child rows (an empty array when the method
 * row is null, so every row counts as unselected) and pass them with id selectors to two generic
 * filters. The Modify methods run ModifyDataTable, which first deletes stored rows missing from
 * the list's right side and then adds rows for right-side items not yet stored. Stored ids and
 * list item values are matched as invariant text, ignoring case.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web.UI.WebControls;
using Mediachase.Commerce.Orders.Dto;
using Mediachase.Web.Console.Controls;
using DualList = Mediachase.Web.Console.Controls.DualList;

namespace Mediachase.Commerce.Manager.Apps.Order.Tabs
{
    public partial class ShippingMethodsHelper
    {
        public IEnumerable<CountryDto.CountryRow> GetSelectedCountries(CountryDto.CountryRow[] countryRows, ShippingMethodDto.ShippingMethodRow shippingRow)
        {
            // Country rows are matched to the method's country restriction rows on CountryId.
            return GetSelectedList(countryRows, x => x.CountryId, shippingRow?.GetShippingCountryRows() ?? new ShippingMethodDto.ShippingCountryRow[0], x => x.CountryId);
        }

        public IEnumerable<CountryDto.StateProvinceRow> GetSelectedRegions(CountryDto.StateProvinceRow[] stateProvinceRowsRows, ShippingMethodDto.ShippingMethodRow shippingRow)
        {
            return GetSelectedList(stateProvinceRowsRows, x => x.StateProvinceId, shippingRow?.GetShippingRegionRows() ?? new ShippingMethodDto.ShippingRegionRow[0], x => x.StateProvinceId);
        }

        public IEnumerable<PaymentMethodDto.PaymentMethodRow> GetSelectedPayments(PaymentMethodDto.PaymentMethodRow[] paymentMethodRows, ShippingMethodDto.ShippingMethodRow shippingRow)
        {
            var selected = shippingRow?.GetShippingPaymentRestrictionRows() ?? new ShippingMethodDto.ShippingPaymentRestrictionRow[0];
            return GetSelectedList(paymentMethodRows, x => x.PaymentMethodId, selected, x => x.PaymentMethodId);
        }

        public IEnumerable<KeyValuePair<string, string>> GetSelectedMarkets(KeyValuePair<string, string>[] marketRows, ShippingMethodDto.ShippingMethodRow shippingRow)
        {
            // The pair's Key is treated as the market id and matched against MarketId on the
            // method's market rows.
            return GetSelectedList(marketRows, x => x.Key, shippingRow?.GetMarketShippingMethodsRows() ?? new ShippingMethodDto.MarketShippingMethodsRow[0], x => x.MarketId);
        }

        /// <summary>
        /// Keeps the rows whose id appears among the selected rows. Ids in selectedRows with no
        /// matching row are ignored, and rows sharing an id are all kept. The result is lazy, so
        /// both sequences are read when it is enumerated.
        /// </summary>
        public IEnumerable<TRow> GetSelectedList<TRow, TRestrictedRow, TProperty>(IList<TRow> rows, Func<TRow, TProperty> idProperty, IList<TRestrictedRow> selectedRows, Func<TRestrictedRow, TProperty> selectedIdProperty)
        {
            // Example: row ids {1,2,3} and selected ids {2,5} give unselectedIds {1,3}, so only
            // row 2 is returned. Except also drops repeated ids.
            var unselectedIds = rows.Select(idProperty)
                .Except(selectedRows.Select(selectedIdProperty));
            // unselectedIds is a deferred Except query, so each Contains call runs it again over
            // both inputs.
            return rows.Where(row => !unselectedIds.Contains(idProperty(row)));
        }

        public IEnumerable<CountryDto.CountryRow> GetUnselectedCountries(CountryDto.CountryRow[] countryRows, ShippingMethodDto.ShippingMethodRow shippingRow)
        {
            return GetUnselectedList(countryRows, x => x.CountryId, shippingRow?.GetShippingCountryRows() ?? new ShippingMethodDto.ShippingCountryRow[0], x => x.CountryId);
        }

        public IEnumerable<CountryDto.StateProvinceRow> GetUnselectedRegions(CountryDto.StateProvinceRow[] stateProvinceRowsRows, ShippingMethodDto.ShippingMethodRow shippingRow)
        {
            return GetUnselectedList(stateProvinceRowsRows, x => x.StateProvinceId, shippingRow?.GetShippingRegionRows() ?? new ShippingMethodDto.ShippingRegionRow[0], x => x.StateProvinceId);
        }

        public IEnumerable<PaymentMethodDto.PaymentMethodRow> GetUnselectedPayments(PaymentMethodDto.PaymentMethodRow[] paymentMethodRows, ShippingMethodDto.ShippingMethodRow shippingRow)
        {
            var selected = shippingRow?.GetShippingPaymentRestrictionRows() ?? new ShippingMethodDto.ShippingPaymentRestrictionRow[0];
            return GetUnselectedList(paymentMethodRows, x => x.PaymentMethodId, selected, x => x.PaymentMethodId);
        }

        public IEnumerable<KeyValuePair<string, string>> GetUnselectedMarkets(KeyValuePair<string, string>[] marketRows, ShippingMethodDto.ShippingMethodRow shippingRow)
        {
            return GetUnselectedList(marketRows, x => x.Key, shippingRow?.GetMarketShippingMethodsRows() ?? new ShippingMethodDto.MarketShippingMethodsRow[0], x => x.MarketId);
        }

        /// <summary>
        /// The complement of GetSelectedList over the same ids. With row ids {1,2,3} and selected
        /// ids {2,5} it returns rows 1 and 3.
        /// </summary>
        public IEnumerable<TRow> GetUnselectedList<TRow, TRestrictedRow, TProperty>(IList<TRow> rows, Func<TRow, TProperty> idProperty, IList<TRestrictedRow> selectedRows, Func<TRestrictedRow, TProperty> selectedIdProperty)
        {
            IEnumerable<TProperty> unselectedIds = rows.Select(idProperty)
                .Except(selectedRows.Select(selectedIdProperty));
            return rows.Where(row => unselectedIds.Contains(idProperty(row)));
        }

        public void ModifyPaymentRestrictions(ShippingMethodDto.ShippingMethodRow shippingRow, ShippingMethodDto dto, DualList paymentsList)
        {
            // Right-hand items are the chosen payment methods; each one not yet stored becomes a
            // restriction row with RestrictShippingMethods set to false.
            ModifyDataTable(dto.ShippingPaymentRestriction,
                x => x.PaymentMethodId,
                shippingRow.GetShippingPaymentRestrictionRows,
                paymentsList.RightItems,
                item =>
                {
                    var methodRestriction = dto.ShippingPaymentRestriction.NewShippingPaymentRestrictionRow();
                    // new Guid throws a FormatException if the item value is not a GUID string.
                    methodRestriction.PaymentMethodId = new Guid(item.Value);
                    methodRestriction.ShippingMethodId = shippingRow.ShippingMethodId;
                    methodRestriction.RestrictShippingMethods = false;
                    return methodRestriction;
                });
        }

        public void ModifyRegions(ShippingMethodDto.ShippingMethodRow shippingRow, ShippingMethodDto dto, DualList regionList)
        {
            ModifyDataTable(dto.ShippingRegion,
                x => x.StateProvinceId,
                shippingRow.GetShippingRegionRows,
                regionList.RightItems,
                item =>
                {
                    var methodRestriction = dto.ShippingRegion.NewShippingRegionRow();
                    // int.Parse throws on a non-numeric item value, before any row is added for
                    // that item.
                    methodRestriction.StateProvinceId = int.Parse(item.Value);
                    methodRestriction.ShippingMethodId = shippingRow.ShippingMethodId;
                    return methodRestriction;
                });
        }

        public void ModifyCountries(ShippingMethodDto.ShippingMethodRow shippingRow, ShippingMethodDto dto, DualList countryList)
        {
            ModifyDataTable(dto.ShippingCountry,
                x => x.CountryId,
                shippingRow.GetShippingCountryRows,
                countryList.RightItems,
                item =>
                {
                    var methodRestriction = dto.ShippingCountry.NewShippingCountryRow();
                    methodRestriction.CountryId = int.Parse(item.Value);
                    methodRestriction.ShippingMethodId = shippingRow.ShippingMethodId;
                    return methodRestriction;
                });
        }

        public void ModifyMarkets(ShippingMethodDto.ShippingMethodRow shippingRow, ShippingMethodDto dto, DualList marketList)
        {
            ModifyDataTable(dto.MarketShippingMethods,
                x => x.MarketId,
                shippingRow.GetMarketShippingMethodsRows,
                marketList.RightItems,
                item =>
                {
                    var marketMethodRow = dto.MarketShippingMethods.NewMarketShippingMethodsRow();
                    // Market ids are stored as the item text itself, with no parsing.
                    marketMethodRow.MarketId = item.Value;
                    marketMethodRow.ShippingMethodId = shippingRow.ShippingMethodId;
                    return marketMethodRow;
                });
        }

        /// <summary>
        /// Brings the table in line with selectedItems: stored rows whose id is not among the items
        /// are deleted, then rows are created for items with no stored row. An empty selection
        /// deletes every stored row and adds none.
        /// </summary>
        public void ModifyDataTable<TRow, TProperty>(TypedTableBase<TRow> dataTable, Func<TRow, TProperty> rowIdentityProperty, Func<IList<TRow>> storedDataRows, ListItemCollection selectedItems, Func<ListItem, TRow> createNewRow)
            where TRow: DataRow
        {
            // The selection is copied once so that both passes see the same items.
            var listItems = selectedItems.Cast<ListItem>().ToList();
            DeleteNotSelectedItems(rowIdentityProperty, storedDataRows(), listItems);
            // storedDataRows is called again so that the existence check runs against the child
            // rows as they stand after the deletions.
            CreateNewIfNotExist(rowIdentityProperty, storedDataRows(), listItems, dataTable, createNewRow);
        }

        public virtual void DeleteRow(DataRow row)
        {
            // DataRow.Delete removes a newly added row from its table at once. A row that was
            // loaded earlier is only marked Deleted until changes are accepted. Subclasses can
            // override this step.
            row.Delete();
        }

        private void DeleteNotSelectedItems<TRow, TProperty>(Func<TRow, TProperty> property, IEnumerable<TRow> items, IEnumerable<ListItem> selectedList)
            where TRow : DataRow
        {
            // A stored row is kept only when at least one list item value equals its id under
            // Compare.
            foreach (TRow row in items.Where(row => !ItemIsSelected(property(row), selectedList)))
            {
                DeleteRow(row);
            }
        }

        private bool ItemIsSelected<TProperty>(TProperty itemValue, IEnumerable<ListItem> selectedList)
        {
            return selectedList.Any(listItem => Compare(itemValue, listItem.Value));
        }

        private void CreateNewIfNotExist<TRow, TProperty>(Func<TRow, TProperty> property, IList<TRow> items, IEnumerable<ListItem> selectedList, TypedTableBase<TRow> dataTable, Func<ListItem, TRow> createNewRow)
            where TRow: DataRow
        {
            foreach (ListItem item in selectedList)
            {
                // Skips items that already have a stored row, so an item that stays selected is
                // not added twice. Repeated item values are also added only once, because the
                // check runs against the stored list captured before the loop.
                if (!items.Any(row => Compare(property(row), item.Value)))
                {
                    TRow methodRestriction = createNewRow(item);
                    dataTable.Rows.Add(methodRestriction);
                }
            }
        }

        /// <summary>
        /// Whether a stored id is the value of a list item, compared as invariant text (ids, market ids).
        /// </summary>
        private static bool Compare<TProperty>(TProperty itemValue, string listItemValue)
        {
            // Example: a Guid id is written as lowercase hex with hyphens, so ignoring case lets
            // it match the same GUID written in upper case. An int id 12 becomes "12" whatever the
            // current culture.
            return string.Equals(Convert.ToString(itemValue, System.Globalization.CultureInfo.InvariantCulture), listItemValue, StringComparison.OrdinalIgnoreCase);
        }
    }
}
