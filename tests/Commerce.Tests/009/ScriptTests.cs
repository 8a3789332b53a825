using System.Collections.Generic;
using System.Data;
using Mediachase.BusinessFoundation.Data;
using Mediachase.BusinessFoundation.Data.Sql;
using Mediachase.BusinessFoundation.Data.Sql.Management;
using Xunit;

namespace Commerce.Tests.Part009
{
    public class ScriptTests
    {
        private static Table CreateOrderTable()
        {
            return Table.CreateDetachedTable("Order",
                Column.CreatePrimaryKey("OrderId"),
                new Column("Name", SqlDbType.NVarChar, true, 50, string.Empty));
        }

        [Fact]
        public void CreateTableScriptListsTheColumns()
        {
            string script = Database.GenerateCreateTableScript("Order",
                Column.CreatePrimaryKey("OrderId"),
                new Column("Name", SqlDbType.NVarChar, true, 50, string.Empty));

            Assert.Equal("CREATE TABLE [dbo].[Order] (\r[OrderId] int IDENTITY(1,1) NOT NULL PRIMARY KEY,\r[Name] nvarchar(50) NULL)", script);
        }

        [Fact]
        public void TableProcedureScriptsCoverInsertUpdateDeleteAndSelect()
        {
            string[] batches = Database.GenerateTableSPCreateScript(CreateOrderTable()).Split(new[] { "\r\nGO\r\n", "\nGO\n" }, System.StringSplitOptions.None);

            Assert.Equal(4, batches.Length);
            Assert.StartsWith("CREATE PROCEDURE [dbo].[mc_OrderInsert]", batches[0]);
            Assert.Contains("@Name nvarchar(50) = NULL", batches[0]);
            Assert.Contains("@OrderId int = NULL OUTPUT", batches[0]);
            Assert.Contains("SET @OrderId = SCOPE_IDENTITY()", batches[0]);
            Assert.StartsWith("CREATE PROCEDURE [dbo].[mc_OrderUpdate]", batches[1]);
            Assert.Contains("@Name nvarchar(50) = NULL", batches[1]);
            Assert.Contains("UPDATE [Order] SET", batches[1]);
            Assert.StartsWith("CREATE PROCEDURE [dbo].[mc_OrderDelete]", batches[2]);
            Assert.StartsWith("CREATE PROCEDURE [dbo].[mc_OrderSelect]", batches[3]);
            Assert.Contains("@OrderId int = NULL", batches[3]);
            Assert.Contains("WHERE [OrderId] = @OrderId", batches[3]);

            Assert.Contains("DROP PROCEDURE [dbo].[mc_OrderSelect]", Database.GenerateTableSPCleanScript(CreateOrderTable()));
        }

        [Fact]
        public void InsertScriptBindsValuesAndReturnsTheGivenKey()
        {
            var config = new TableConfig(Table.CreateDetachedTable("Item",
                Column.CreatePrimaryKey("ItemId", SqlDbType.UniqueIdentifier, false),
                new Column("Name", SqlDbType.NVarChar, true, 50, string.Empty)));
            var key = System.Guid.NewGuid();

            using (var builder = new InsertCommandBuilder(config))
            {
                builder.Build(new Dictionary<string, object> { { "ItemId", key }, { "Name", null } });

                Assert.Equal(2, builder.Script.Parameters.Count);
                Assert.Equal(System.DBNull.Value, builder.Script.Parameters["@Name"].Value);
                Assert.Equal(new PrimaryKeyId(key), builder.PrimaryKeyId.Value);
            }
        }

        [Fact]
        public void ListScriptFiltersSortsAndPagesWithParameters()
        {
            var config = new TableConfig(CreateOrderTable());
            using (var builder = new SelectCommandBuilder(config,
                new FilterElementCollection(FilterElement.EqualElement("Name", "a")),
                new SortingElementCollection(SortingElement.Descending("Name"))))
            {
                builder.StartIndex = 10;
                builder.RecordsToRetrive = 5;
                builder.Build();

                string text = builder.Script.ToString();
                Assert.Contains("ROW_NUMBER() OVER (ORDER BY [Name] DESC)", text);
                Assert.Contains("WHERE [Name] = @AutoParam1", text);
                Assert.Contains("[__RowNumber] > 10 AND [__RowNumber] <= 15", text);
                Assert.Equal("a", builder.Script.Parameters["@AutoParam1"].Value);

                // Equal scripts give equal hashes, so the temporary procedure name stays the same.
                using (var again = new SelectCommandBuilder(config,
                    new FilterElementCollection(FilterElement.EqualElement("Name", "b")),
                    new SortingElementCollection(SortingElement.Descending("Name"))))
                {
                    again.StartIndex = 10;
                    again.RecordsToRetrive = 5;
                    again.Build();
                    Assert.Equal(builder.Script.GetHashCode(), again.Script.GetHashCode());
                }
            }
        }
    }
}
