using System;
using System.Data;

namespace Mediachase.Commerce.Core.Dto
{
    /// <summary>
    /// Typed DataSet of the commerce applications: the Application table.
    /// </summary>
    public class AppDto : DataSet
    {
        public AppDto()
        {
            DataSetName = "AppDto";
            Tables.Add(new ApplicationDataTable());
        }

        public ApplicationDataTable Application => (ApplicationDataTable)Tables["Application"];

        public class ApplicationDataTable : TypedTableBase<ApplicationRow>
        {
            public ApplicationDataTable()
            {
                TableName = "Application";
                Columns.Add("ApplicationId", typeof(Guid));
                Columns.Add("Name", typeof(string));
                Columns.Add("IsActive", typeof(bool));
                PrimaryKey = new[] { Columns["ApplicationId"] };
            }

            public int Count => Rows.Count;

            public ApplicationRow this[int index] => (ApplicationRow)Rows[index];

            public ApplicationRow NewApplicationRow() => (ApplicationRow)NewRow();

            public void AddApplicationRow(ApplicationRow row) => Rows.Add(row);

            protected override Type GetRowType() => typeof(ApplicationRow);

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new ApplicationRow(builder);
        }

        public class ApplicationRow : DataRow
        {
            internal ApplicationRow(DataRowBuilder builder) : base(builder)
            {
            }

            public Guid ApplicationId
            {
                get => (Guid)this["ApplicationId"];
                set => this["ApplicationId"] = value;
            }

            public string Name
            {
                get => this["Name"] as string;
                set => this["Name"] = value;
            }

            public bool IsActive
            {
                get => (bool)this["IsActive"];
                set => this["IsActive"] = value;
            }
        }
    }
}
