using System.Data;

namespace Mediachase.Commerce.Orders.Dto
{
    /// <summary>
    /// DataSet of the return form statuses defined in the database: the ReturnFormStatus table, read by
    /// its Name column.
    /// </summary>
    public class ReturnFormStatusDto : DataSet
    {
        public ReturnFormStatusDto()
        {
            DataSetName = "ReturnFormStatusDto";
            Tables.Add("ReturnFormStatus").Columns.Add("Name", typeof(string));
        }
    }
}
