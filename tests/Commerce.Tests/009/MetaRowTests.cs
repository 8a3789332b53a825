using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using Commerce.Tests.Part015;
using Mediachase.BusinessFoundation.Data;
using Xunit;

namespace Commerce.Tests.Part009
{
    /// <summary>
    /// The meta model's row classes: a new row saved by Update, changed and saved again through the same instance, is
    /// stored once with the changed value.
    /// </summary>
    [Collection("ServiceLocator")]
    public class MetaRowTests
    {
        [Fact]
        public void A_new_row_saved_changed_and_saved_again_is_stored_once_with_the_change()
        {
            using (new DatabaseHost())
            {
                DataContext.Current = new DataContext(DatabaseHost.ConnectionString);
                string mark = Guid.NewGuid().ToString("N").Substring(0, 8);
                Guid key = Guid.NewGuid();

                SavedTwice("Management.SqlSerialization.mcmd_MetaClassRow", "mcmd_MetaClass", "Name", mark, "FriendlyName", "Order", "Orders");
                SavedTwice("Management.SqlSerialization.mcmd_MetaFieldTypeRow", "mcmd_MetaFieldType", "Name", mark, "FriendlyName", "Text", "Texts");
                SavedTwice("Management.SqlSerialization.mcmd_MetaFieldRow", "mcmd_MetaField", "Name", mark, "FriendlyName", "Title", "Titles");
                SavedTwice("Management.SqlSerialization.mcmd_MetaViewRow", "mcmd_MetaView", "Name", mark, "FriendlyName", "List", "Lists");
                SavedTwice("Management.SqlSerialization.mcmd_MetaFieldMapRow", "mcmd_MetaFieldMap", "Name", mark, "DestMetaClassId", 1, 2);
                SavedTwice("Management.SqlSerialization.mcmd_MetaClassDataSourceRow", "mcmd_MetaClassDataSource", "PrimaryTable", mark, "XSExtendedTables", "a", "b");
                SavedTwice("Management.SqlSerialization.mcmd_MetaEnumRow", "mcmd_MetaEnum", "TypeName", mark, "FriendlyName", "Size", "Sizes");
                SavedTwice("mcmd_MetaFileRow", "mcmd_MetaFile", "FileUID", key, "FileName", "a.txt", "b.txt");
                SavedTwice("mcmd_SelectedEnumValueRow", "mcmd_SelectedEnumValue", "Key", key, "Id", 1, 2);
            }
        }

        private static void SavedTwice(string rowType, string table, string markColumn, object mark, string column, object first, object second)
        {
            Type type = typeof(DataContext).Assembly.GetType("Mediachase.BusinessFoundation.Data.Meta." + rowType, true);
            object row = Activator.CreateInstance(type);
            type.GetProperty(markColumn).SetValue(row, mark);
            var stored = new List<string>();
            using (var connection = new SqlConnection(DatabaseHost.ConnectionString))
            {
                connection.Open();
                try
                {
                    type.GetProperty(column).SetValue(row, first);
                    type.GetMethod("Update", Type.EmptyTypes).Invoke(row, null);
                    type.GetProperty(column).SetValue(row, second);
                    type.GetMethod("Update", Type.EmptyTypes).Invoke(row, null);

                    var command = new SqlCommand("SELECT [" + column + "] FROM [" + table + "] WHERE [" + markColumn + "] = @mark", connection);
                    command.Parameters.AddWithValue("@mark", mark);
                    using (var reader = command.ExecuteReader())
                        while (reader.Read())
                            stored.Add(Convert.ToString(reader[0]));
                }
                finally
                {
                    // The meta model loads every row of its tables, so the made-up ones go again.
                    var command = new SqlCommand("DELETE FROM [" + table + "] WHERE [" + markColumn + "] = @mark", connection);
                    command.Parameters.AddWithValue("@mark", mark);
                    command.ExecuteNonQuery();
                }
            }
            Assert.Equal(new[] { Convert.ToString(second) }, stored);
        }
    }
}
