using System;
using System.Data;

namespace Mediachase.Commerce.Orders.Dto
{
    /// <summary>
    /// Typed DataSet of countries and their states or provinces: the Country table and the
    /// StateProvince table, related by CountryId.
    /// </summary>
    public class CountryDto : DataSet
    {
        public CountryDto()
        {
            DataSetName = "CountryDto";
            Tables.Add(new CountryDataTable());
            Tables.Add(new StateProvinceDataTable());
            Relations.Add("Country_StateProvince", Country.Columns["CountryId"], StateProvince.Columns["CountryId"], false);
        }

        public CountryDataTable Country => (CountryDataTable)Tables["Country"];

        public StateProvinceDataTable StateProvince => (StateProvinceDataTable)Tables["StateProvince"];

        public class CountryDataTable : TypedTableBase<CountryRow>
        {
            public CountryDataTable()
            {
                TableName = "Country";
                Columns.Add("CountryId", typeof(int));
                Columns.Add("Code", typeof(string));
                Columns.Add("Name", typeof(string));
            }

            public int Count => Rows.Count;

            public CountryRow this[int index] => (CountryRow)Rows[index];

            protected override Type GetRowType() => typeof(CountryRow);

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new CountryRow(builder);
        }

        public class StateProvinceDataTable : TypedTableBase<StateProvinceRow>
        {
            public StateProvinceDataTable()
            {
                TableName = "StateProvince";
                Columns.Add("StateProvinceId", typeof(int));
                Columns.Add("CountryId", typeof(int));
                Columns.Add("Name", typeof(string));
            }

            public int Count => Rows.Count;

            protected override Type GetRowType() => typeof(StateProvinceRow);

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new StateProvinceRow(builder);
        }

        public class CountryRow : DataRow
        {
            internal CountryRow(DataRowBuilder builder) : base(builder)
            {
            }

            public int CountryId => (int)this["CountryId"];
            public string Code => this["Code"] as string;
            public string Name => this["Name"] as string;
        }

        public class StateProvinceRow : DataRow
        {
            internal StateProvinceRow(DataRowBuilder builder) : base(builder)
            {
            }

            public int StateProvinceId => (int)this["StateProvinceId"];
            public int CountryId => (int)this["CountryId"];
            public string Name => this["Name"] as string;
        }
    }
}
