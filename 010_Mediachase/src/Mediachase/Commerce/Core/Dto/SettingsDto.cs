using System;
using System.Data;

namespace Mediachase.Commerce.Core.Dto
{
    /// <summary>
    /// Typed DataSet of the commerce-wide settings: the CommonSettings table of name/value pairs.
    /// </summary>
    public class SettingsDto : DataSet
    {
        public SettingsDto()
        {
            DataSetName = "SettingsDto";
            Tables.Add(new CommonSettingsDataTable());
        }

        public CommonSettingsDataTable CommonSettings => (CommonSettingsDataTable)Tables["CommonSettings"];

        public class CommonSettingsDataTable : TypedTableBase<CommonSettingsRow>
        {
            public CommonSettingsDataTable()
            {
                TableName = "CommonSettings";
                Columns.Add("Name", typeof(string));
                Columns.Add("Value", typeof(string));
                PrimaryKey = new[] { Columns["Name"] };
            }

            protected override Type GetRowType() => typeof(CommonSettingsRow);

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new CommonSettingsRow(builder);
        }

        public class CommonSettingsRow : DataRow
        {
            internal CommonSettingsRow(DataRowBuilder builder) : base(builder)
            {
            }

            public string Value
            {
                get => this["Value"] as string;
                set => this["Value"] = value;
            }
        }
    }
}
