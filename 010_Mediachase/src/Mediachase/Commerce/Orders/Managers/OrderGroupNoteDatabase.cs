using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using Mediachase.Data.Provider;

namespace Mediachase.Commerce.Orders.Managers
{
    /// <summary>
    /// Saves the notes of an order group to the OrderGroupNote table.
    /// </summary>
    internal static class OrderGroupNoteDatabase
    {
        /// <summary>
        /// Makes the stored notes of the order group those given: notes with a negative or no id are inserted,
        /// changed notes are updated, and stored notes not given are deleted.
        /// </summary>
        /// <param name="orderGroupId">The order group id.</param>
        /// <param name="notes">The notes.</param>
        public static void Save(int orderGroupId, IEnumerable<OrderNote> notes)
        {
            var list = notes.ToList();

            var keep = list.Where(n => n.OrderNoteId > 0).Select(n => n.OrderNoteId.Value).ToList();
            var delete = CreateCommand("delete from OrderGroupNote where OrderGroupId = @OrderGroupId" +
                (keep.Count == 0 ? string.Empty : " and OrderNoteId not in (" + string.Join(", ", keep.Select((id, i) => "@Keep" + i.ToString(CultureInfo.InvariantCulture))) + ")"));
            delete.Parameters.Add(new DataParameter("OrderGroupId", orderGroupId, DataParameterType.Int));
            for (int i = 0; i < keep.Count; i++)
            {
                delete.Parameters.Add(new DataParameter("Keep" + i.ToString(CultureInfo.InvariantCulture), keep[i], DataParameterType.Int));
            }
            DataService.ExecuteNonExec(delete);

            foreach (var note in list)
            {
                bool isNew = !(note.OrderNoteId > 0);
                if (!isNew && !note.IsModified)
                {
                    continue;
                }

                var command = CreateCommand(isNew
                    ? "insert into OrderGroupNote (OrderGroupId, CustomerId, Title, Type, Detail, Created, LineItemId) values (@OrderGroupId, @CustomerId, @Title, @Type, @Detail, @Created, @LineItemId); select cast(scope_identity() as int);"
                    : "update OrderGroupNote set CustomerId = @CustomerId, Title = @Title, Type = @Type, Detail = @Detail, Created = @Created, LineItemId = @LineItemId where OrderNoteId = @OrderNoteId");
                command.Parameters.Add(new DataParameter("OrderGroupId", orderGroupId, DataParameterType.Int));
                command.Parameters.Add(new DataParameter("CustomerId", note.CustomerId, DataParameterType.UniqueIdentifier));
                command.Parameters.Add(new DataParameter("Title", (object)note.Title ?? DBNull.Value, DataParameterType.NVarChar, 255));
                command.Parameters.Add(new DataParameter("Type", (object)note.Type ?? DBNull.Value, DataParameterType.NVarChar, 50));
                command.Parameters.Add(new DataParameter("Detail", (object)note.Detail ?? DBNull.Value, DataParameterType.NVarChar, -1));
                command.Parameters.Add(new DataParameter("Created", note.Created, DataParameterType.DateTime));
                command.Parameters.Add(new DataParameter("LineItemId", (object)note.LineItemId ?? DBNull.Value, DataParameterType.Int));
                if (isNew)
                {
                    note.OrderNoteId = Convert.ToInt32(DataService.ExecuteScalar(command).Scalar, CultureInfo.InvariantCulture);
                }
                else
                {
                    command.Parameters.Add(new DataParameter("OrderNoteId", note.OrderNoteId.Value, DataParameterType.Int));
                    DataService.ExecuteNonExec(command);
                }
                note.OrderGroupId = orderGroupId;
                note.IsModified = false;
            }
        }

        private static DataCommand CreateCommand(string sql)
        {
            var command = OrderDataHelper.CreateTranDataCommand();
            command.CommandType = CommandType.Text;
            command.CommandText = sql;
            command.Parameters = new DataParameters();
            return command;
        }
    }
}
