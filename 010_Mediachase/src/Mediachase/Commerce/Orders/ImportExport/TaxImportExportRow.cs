/*
 * Builds one tax-rate record from a row of an imported CSV table, reading the cells by position
 * rather than by column name. The constructor fills the properties in a fixed column order,
 * converts the cells for sort order, percentage and effective date to numbers and a date, and
 * stores the effective date as UTC. A trailing tax type column is optional. The parameterless
 * constructor leaves every property at its default.
 */
using System;
using System.Data;
using System.Globalization;

namespace Mediachase.Commerce.Orders.ImportExport
{
    internal class TaxImportExportRow
    {
        #region Public Properties

        public string JurisdictionName { get; set; }

        public string StateProvinceCode { get; set; }

        public string CountryCode { get; set; }

        public string ZipPostalCodeStart { get; set; }

        public string ZipPostalCodeEnd { get; set; }

        public string City { get; set; }

        public string District { get; set; }

        public string County { get; set; }

        public string GeoCode { get; set; }

        public string JurisdictionCode { get; set; }

        public string JurisdictionGroupName { get; set; }

        public string JurisdictionGroupCode { get; set; }

        public string TaxNativeName { get; set; }

        public string TaxName { get; set; }

        public int SortOrder { get; set; }

        public string LanguageCode { get; set; }

        public string TaxCategory { get; set; }

        public double Percentage { get; set; }

        public DateTime EffectiveDate { get; set; }

        public TaxType TaxType { get; set; }

        #endregion
        #region Ctors

        public TaxImportExportRow()
        {
        }

        public TaxImportExportRow(DataRow importedCsvRow)
        {
            // The index goes up by one per read, so the properties take columns 0 to 18 in this
            // exact order; putting in or moving a read shifts every column after it.
            var i = 0;
            this.JurisdictionName = GetStringValue(importedCsvRow, i++);
            this.StateProvinceCode = GetStringValue(importedCsvRow, i++);
            this.CountryCode = GetStringValue(importedCsvRow, i++);
            this.ZipPostalCodeStart = GetStringValue(importedCsvRow, i++);
            this.ZipPostalCodeEnd = GetStringValue(importedCsvRow, i++);
            this.City = GetStringValue(importedCsvRow, i++);
            this.District = GetStringValue(importedCsvRow, i++);
            this.County = GetStringValue(importedCsvRow, i++);
            this.GeoCode = GetStringValue(importedCsvRow, i++);
            this.JurisdictionCode = GetStringValue(importedCsvRow, i++);
            this.JurisdictionGroupName = GetStringValue(importedCsvRow, i++);
            this.JurisdictionGroupCode = GetStringValue(importedCsvRow, i++);
            this.TaxNativeName = GetStringValue(importedCsvRow, i++);
            this.TaxName = GetStringValue(importedCsvRow, i++);
            // Invariant culture makes "7.25" parse the same whatever the server locale is; a
            // "null" cell turns into null here, and the parse throws.
            this.SortOrder = Int32.Parse(GetStringValue(importedCsvRow, i++), CultureInfo.InvariantCulture);
            this.LanguageCode = GetStringValue(importedCsvRow, i++);
            this.TaxCategory = GetStringValue(importedCsvRow, i++);
            this.Percentage = double.Parse(GetStringValue(importedCsvRow, i++), CultureInfo.InvariantCulture);
            this.EffectiveDate = DateTime.Parse(GetStringValue(importedCsvRow, i++), CultureInfo.InvariantCulture);
            // Here i is 19, so a table with exactly 19 columns defaults to SalesTax; otherwise
            // column 19 is parsed, and any later columns are ignored.
            this.TaxType = (i == importedCsvRow.Table.Columns.Count) ? TaxType.SalesTax : GetTaxType(GetStringValue(importedCsvRow, i++));

            // An unspecified kind is relabelled as UTC without moving the clock time, so midnight
            // stays midnight UTC; a local time is converted instead.
            if (this.EffectiveDate.Kind == DateTimeKind.Unspecified)
            {
                this.EffectiveDate = DateTime.SpecifyKind(this.EffectiveDate, DateTimeKind.Utc);
            }
            else if (this.EffectiveDate.Kind == DateTimeKind.Local)
            {
                this.EffectiveDate = this.EffectiveDate.ToUniversalTime();
            }
        }
        #endregion

        private TaxType GetTaxType(string taxTypeString)
        {
            // This overload matches names case-sensitively and also accepts numeric strings, even
            // numbers no member defines.
            if (Enum.TryParse<TaxType>(taxTypeString, out TaxType taxType))
            {
                return taxType;
            }

            throw new Exception("Invalid tax type in CSV.");
        }

        /// <summary>
        /// Maps the text "null" in any letter case to a null string; the cast throws for DBNull or
        /// cells that are not strings.
        /// </summary>
        private static string GetStringValue(DataRow importedCsvRow, int columnIndex)
        {
            var value = (string) importedCsvRow[columnIndex];
            if (string.Equals(value, "null", StringComparison.OrdinalIgnoreCase))
            {
                value = null;
            }

            return value;
        }
    }
}
