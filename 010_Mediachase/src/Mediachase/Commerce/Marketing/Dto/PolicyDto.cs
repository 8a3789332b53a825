using System;
using System.Data;

namespace Mediachase.Commerce.Marketing.Dto
{
    /// <summary>
    /// Typed DataSet of the policies of the legacy marketing system: the Policy table.
    /// </summary>
    [Obsolete("Use promotion system in EPiServer.Commerce.Marketing instead. Will be removed in a future major release, but not earlier than August 2018.")]
    public class PolicyDto : DataSet
    {
        public PolicyDto()
        {
            DataSetName = "PolicyDto";
            Tables.Add(new PolicyDataTable());
        }

        public PolicyDataTable Policy => (PolicyDataTable)Tables["Policy"];

        public class PolicyDataTable : TypedTableBase<PolicyRow>
        {
            public PolicyDataTable()
            {
                TableName = "Policy";
                Columns.Add("PolicyId", typeof(int));
                Columns.Add("Name", typeof(string));
                PrimaryKey = new[] { Columns["PolicyId"] };
            }

            public int Count => Rows.Count;

            public PolicyRow this[int index] => (PolicyRow)Rows[index];

            protected override Type GetRowType() => typeof(PolicyRow);

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new PolicyRow(builder);
        }

        public class PolicyRow : DataRow
        {
            internal PolicyRow(DataRowBuilder builder) : base(builder)
            {
            }

            public int PolicyId
            {
                get => (int)this["PolicyId"];
                set => this["PolicyId"] = value;
            }

            public string Name
            {
                get => this["Name"] as string;
                set => this["Name"] = value;
            }
        }
    }
}
