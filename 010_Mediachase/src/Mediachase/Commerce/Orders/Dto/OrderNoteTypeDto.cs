using System.Data;

namespace Mediachase.Commerce.Orders.Dto
{
    /// <summary>
    /// DataSet of the order note types defined in the database, read by their Name column.
    /// </summary>
    public class OrderNoteTypeDto : DataSet
    {
        public OrderNoteTypeDto()
        {
            DataSetName = "OrderNoteTypeDto";
            Tables.Add("OrderNoteType").Columns.Add("Name", typeof(string));
        }
    }
}
