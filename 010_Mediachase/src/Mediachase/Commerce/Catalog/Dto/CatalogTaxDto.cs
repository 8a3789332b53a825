using System;
using System.Data;

namespace Mediachase.Commerce.Catalog.Dto
{
    /// <summary>
    /// Typed DataSet of tax categories.
    /// </summary>
    [Serializable]
    public class CatalogTaxDto : DataSet
    {
        public CatalogTaxDto()
        {
            DataSetName = "CatalogTaxDto";
            Tables.Add(new TaxCategoryDataTable());
        }

        public TaxCategoryDataTable TaxCategory => (TaxCategoryDataTable)Tables["TaxCategory"];

        public class TaxCategoryDataTable : TypedTableBase<TaxCategoryRow>
        {
            public TaxCategoryDataTable()
            {
                TableName = "TaxCategory";
                var taxCategoryId = Columns.Add("TaxCategoryId", typeof(int));
                taxCategoryId.AutoIncrement = true;
                taxCategoryId.AutoIncrementSeed = -1;
                taxCategoryId.AutoIncrementStep = -1;
                Columns.Add("Name", typeof(string));
                PrimaryKey = new[] { Columns["TaxCategoryId"] };
            }

            public int Count => Rows.Count;

            public TaxCategoryRow this[int index] => (TaxCategoryRow)Rows[index];

            public TaxCategoryRow NewTaxCategoryRow() => (TaxCategoryRow)NewRow();

            public void AddTaxCategoryRow(TaxCategoryRow row) => Rows.Add(row);

            public TaxCategoryRow FindByTaxCategoryId(int taxCategoryId) => (TaxCategoryRow)Rows.Find(taxCategoryId);

            protected override Type GetRowType() => typeof(TaxCategoryRow);

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new TaxCategoryRow(builder);
        }

        public class TaxCategoryRow : DataRow
        {
            internal TaxCategoryRow(DataRowBuilder builder) : base(builder)
            {
            }

            public int TaxCategoryId { get => (int)this["TaxCategoryId"]; set => this["TaxCategoryId"] = value; }
            public string Name { get => this["Name"] as string; set => this["Name"] = value; }
        }
    }
}
