using System;
using System.Data;

namespace Mediachase.Commerce.Marketing.Dto
{
    /// <summary>
    /// Typed DataSet of the campaigns of the legacy marketing system: the Campaign table.
    /// </summary>
    [Obsolete("Use promotion system in EPiServer.Commerce.Marketing instead. Will be removed in a future major release, but not earlier than August 2018.")]
    public class CampaignDto : DataSet
    {
        public CampaignDto()
        {
            DataSetName = "CampaignDto";
            Tables.Add(new CampaignDataTable());
        }

        public CampaignDataTable Campaign => (CampaignDataTable)Tables["Campaign"];

        public class CampaignDataTable : TypedTableBase<CampaignRow>
        {
            public CampaignDataTable()
            {
                TableName = "Campaign";
                Columns.Add("CampaignId", typeof(int));
                Columns.Add("Name", typeof(string));
                PrimaryKey = new[] { Columns["CampaignId"] };
            }

            public int Count => Rows.Count;

            public CampaignRow this[int index] => (CampaignRow)Rows[index];

            protected override Type GetRowType() => typeof(CampaignRow);

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new CampaignRow(builder);
        }

        public class CampaignRow : DataRow
        {
            internal CampaignRow(DataRowBuilder builder) : base(builder)
            {
            }

            public int CampaignId
            {
                get => (int)this["CampaignId"];
                set => this["CampaignId"] = value;
            }

            public string Name
            {
                get => this["Name"] as string;
                set => this["Name"] = value;
            }
        }
    }
}
