/*
 * Loads currencies and their exchange rates into a CurrencyDto, and saves changes made to such a
 * DTO back through stored procedures. The three load methods fill the same two DTO tables,
 * Currency and CurrencyRate, and differ only in the filter they pass. Save turns the DTO's pending
 * row changes into two operation tables, tagging each row 'D', 'I' or 'U', and sends both in a
 * single procedure call.
 */
using System;
using System.Data;
using Mediachase.Commerce.Catalog.Dto;
using Mediachase.Commerce.Catalog.Internal;
using Mediachase.Commerce.Storage;
using Mediachase.Data.Provider;

namespace Mediachase.Commerce.Catalog.Data
{
    internal static class CurrencyAdmin
    {
        public static CurrencyDto Load()
        {
            var dtoCont = new CurrencyDto();

            var dc = CatalogDataHelper.CreateDataCommand();
            dc.CommandText = "calretec_Currency";
            dc.Parameters = new DataParameters();
            dc.DataSet = dtoCont;
            // MapTables assigns the first result set to Currency and the second to CurrencyRate,
            // so the procedure has to return them in that order.
            dc.TableMapping = DataHelper.MapTables("Currency", "CurrencyRate");
            DataService.LoadDataSet(dc);


            return dtoCont;
        }



        public static CurrencyDto LoadByCurrencyId(int currencyId)
        {
            // Constraint checking is off for the filtered loads, so the partial data they return
            // is filled without being validated against the DTO's keys and relations.
            var dtoCont = new CurrencyDto { EnforceConstraints = false };


            var dc = CatalogDataHelper.CreateDataCommand();
            dc.CommandText = "calretec_Currency_CurrencyId";
            dc.Parameters = new DataParameters();
            dc.Parameters.Add(new DataParameter("CurrencyId", currencyId, DataParameterType.Int));
            dc.DataSet = dtoCont;
            dc.TableMapping = DataHelper.MapTables("Currency", "CurrencyRate");

            DataService.LoadDataSet(dc);

            return dtoCont;
        }

        public static CurrencyDto LoadByCurrency(Currency currency)
        {
            var dtoCont = new CurrencyDto { EnforceConstraints = false };

            var dc = CatalogDataHelper.CreateDataCommand();
            dc.CommandText = "calretec_Currency_Code";
            dc.Parameters = new DataParameters();
            // The code is passed as a three-character NChar parameter.
            dc.Parameters.Add(new DataParameter("CurrencyCode", currency.CurrencyCode, DataParameterType.NChar,3));
            dc.DataSet = dtoCont;
            dc.TableMapping = DataHelper.MapTables("Currency", "CurrencyRate");

            DataService.LoadDataSet(dc);

            return dtoCont;
        }

        /// <summary>
        /// The changes are sent but AcceptChanges is not called on the DTO, so its rows keep their
        /// Added, Modified and Deleted states after the call.
        /// </summary>
        public static void Save(CurrencyDto dto)
        {
            DataTable currency, rate;
            CreateCurrencyTables(dto, out currency, out rate);

            DataCommand dc = CatalogDataHelper.CreateDataCommand();
            dc.CommandText = "calretec_Currency_Modify";
            dc.CommandType = CommandType.StoredProcedure;
            dc.Parameters.Add(new DataParameter("Currency", currency));
            dc.Parameters.Add(new DataParameter("CurrencyRate", rate));
            DataService.ExecuteNonExec(dc);
        }

        private static void CreateCurrencyTables(CurrencyDto dto, out DataTable currency, out DataTable rate)
        {
            currency = new DataTable();
            currency.Columns.Add(new DataColumn("Operation", typeof(char)));
            currency.Columns.Add(new DataColumn("CurrencyId", typeof(int)));
            currency.Columns.Add(new DataColumn("CurrencyCode", typeof(string)));
            currency.Columns.Add(new DataColumn("Name", typeof(string)));
            // The date columns use UTC mode, so the values held in them are kept as UTC.
            currency.Columns.Add(new DataColumn("ModifiedDate", typeof(DateTime)) { DateTimeMode = DataSetDateTime.Utc });

            // A deleted row's current values cannot be read directly, so a DataView filtered to
            // deleted rows is copied with ToTable, which yields their original values. Only the id
            // is sent, and the other columns stay DBNull.
            DataView dv = new DataView(dto.Currency) {RowStateFilter = DataViewRowState.Deleted};
            foreach (DataRow dr in dv.ToTable().Rows)
            {
                DataRow drNew = currency.NewRow();
                drNew["Operation"] = 'D';
                drNew["CurrencyId"] = dr["CurrencyId"];
                currency.Rows.Add(drNew);
            }

            // Unchanged rows are skipped, and deletions come before inserts and updates in the
            // table. For example, a deleted currency 5 and an edited currency 2 give ('D', 5,
            // null, null, null) and then ('U', 2, code, name, date).
            foreach (CurrencyDto.CurrencyRow row in dto.Currency.Where(r => r.RowState == DataRowState.Added || r.RowState == DataRowState.Modified))
            {
                // Values are given by position and have to follow the column order defined above.
                currency.Rows.Add(row.RowState == DataRowState.Added ? 'I' : 'U', row.CurrencyId, row.CurrencyCode, row.Name, row.ModifiedDate);
            }


            rate = new DataTable();
            rate.Columns.Add(new DataColumn("Operation", typeof(char)));
            rate.Columns.Add(new DataColumn("CurrencyRateId", typeof(int)));
            rate.Columns.Add(new DataColumn("AverageRate", typeof(double)));
            rate.Columns.Add(new DataColumn("EndOfDayRate", typeof(double)));
            rate.Columns.Add(new DataColumn("ModifiedDate", typeof(DateTime)) { DateTimeMode = DataSetDateTime.Utc });
            rate.Columns.Add(new DataColumn("FromCurrencyId", typeof(int)));
            rate.Columns.Add(new DataColumn("ToCurrencyId", typeof(int)));
            rate.Columns.Add(new DataColumn("CurrencyRateDate", typeof(DateTime)) { DateTimeMode = DataSetDateTime.Utc });

            // Rates follow the same pattern as currencies, keyed by CurrencyRateId.
            dv = new DataView(dto.CurrencyRate) { RowStateFilter = DataViewRowState.Deleted };
            foreach (DataRow dr in dv.ToTable().Rows)
            {
                DataRow drNew = rate.NewRow();
                drNew["Operation"] = 'D';
                drNew["CurrencyRateId"] = dr["CurrencyRateId"];
                rate.Rows.Add(drNew);
            }

            foreach (CurrencyDto.CurrencyRateRow row in dto.CurrencyRate.Where(r => r.RowState == DataRowState.Added || r.RowState == DataRowState.Modified))
            {
                // The values run as Operation, id, the two rates, ModifiedDate, the from and to
                // currency ids and the rate date, matching the rate column order.
                rate.Rows.Add(row.RowState == DataRowState.Added ? 'I' : 'U', row.CurrencyRateId, row.AverageRate, row.EndOfDayRate, row.ModifiedDate, row.FromCurrencyId,
                    row.ToCurrencyId, row.CurrencyRateDate);
            }
        }
    }
}
