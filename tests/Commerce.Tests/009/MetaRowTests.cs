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
        // The link, identifier and content type rows' procedures are in no script (nothing that the program runs
        // reaches them); these plain ones store what the rows send.
        private static readonly string[] Procedures =
        {
            "CREATE TABLE [dbo].[mcmd_MetaLink] ([LinkId] int IDENTITY(1,1) NOT NULL PRIMARY KEY, [MetaClassName] nvarchar(50) NULL, [MetaObjectId] int NULL, [UID] ntext NULL)",
            "CREATE PROCEDURE [dbo].[mc_mcmd_MetaLinkInsert] @LinkId int OUTPUT, @MetaClassName nvarchar(50), @MetaObjectId int, @UID ntext AS BEGIN SET NOCOUNT ON; INSERT INTO [dbo].[mcmd_MetaLink] ([MetaClassName], [MetaObjectId], [UID]) VALUES (@MetaClassName, @MetaObjectId, @UID);\n SET @LinkId = SCOPE_IDENTITY();\n END",
            "CREATE PROCEDURE [dbo].[mc_mcmd_MetaLinkUpdate] @LinkId int, @MetaClassName nvarchar(50), @MetaObjectId int, @UID ntext AS UPDATE [dbo].[mcmd_MetaLink] SET [MetaClassName] = @MetaClassName, [MetaObjectId] = @MetaObjectId, [UID] = @UID WHERE [LinkId] = @LinkId",
            "CREATE TABLE [dbo].[mcmd_MetaIdentifier] ([IdentifierId] int IDENTITY(1,1) NOT NULL PRIMARY KEY, [PeriodKey] varchar(10) NULL, [TypeName] nvarchar(50) NULL, [MetaClassName] nvarchar(50) NULL, [MetaFieldName] nvarchar(50) NULL, [Value] nvarchar(255) NULL)",
            "CREATE PROCEDURE [dbo].[mc_mcmd_MetaIdentifierInsert] @IdentifierId int OUTPUT, @PeriodKey varchar(10), @TypeName nvarchar(50), @MetaClassName nvarchar(50), @MetaFieldName nvarchar(50), @MaskLength int, @Value nvarchar(255) OUTPUT AS BEGIN SET NOCOUNT ON; INSERT INTO [dbo].[mcmd_MetaIdentifier] ([PeriodKey], [TypeName], [MetaClassName], [MetaFieldName], [Value]) VALUES (@PeriodKey, @TypeName, @MetaClassName, @MetaFieldName, @Value);\n SET @IdentifierId = SCOPE_IDENTITY();\n END",
            "CREATE PROCEDURE [dbo].[mc_mcmd_MetaIdentifierUpdate] @IdentifierId int, @Value nvarchar(255) AS UPDATE [dbo].[mcmd_MetaIdentifier] SET [Value] = @Value WHERE [IdentifierId] = @IdentifierId",
            "CREATE PROCEDURE [dbo].[mc_mcmd_MetaFileContentTypeInsert] @ContentTypeId int, @Extension nvarchar(10), @ContentTypeString nvarchar(255), @FriendlyName nvarchar(50) AS INSERT INTO [dbo].[mcmd_MetaFileContentType] ([ContentTypeId], [Extension], [ContentTypeString], [FriendlyName]) VALUES (@ContentTypeId, @Extension, @ContentTypeString, @FriendlyName)",
            "CREATE PROCEDURE [dbo].[mc_mcmd_MetaFileContentTypeUpdate] @ContentTypeId int, @Extension nvarchar(10), @ContentTypeString nvarchar(255), @FriendlyName nvarchar(50) AS UPDATE [dbo].[mcmd_MetaFileContentType] SET [Extension] = @Extension, [ContentTypeString] = @ContentTypeString, [FriendlyName] = @FriendlyName WHERE [ContentTypeId] = @ContentTypeId",
        };

        [Fact]
        public void A_new_row_saved_changed_and_saved_again_is_stored_once_with_the_change()
        {
            using (new DatabaseHost())
            {
                DataContext.Current = new DataContext(DatabaseHost.ConnectionString);
                using (var connection = new SqlConnection(DatabaseHost.ConnectionString))
                {
                    connection.Open();
                    if (Convert.ToInt32(new SqlCommand("SELECT COUNT(*) FROM sysobjects WHERE name = 'mcmd_MetaLink'", connection).ExecuteScalar()) == 0)
                        foreach (string procedure in Procedures)
                            new SqlCommand(procedure, connection).ExecuteNonQuery();
                }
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
                SavedTwice("mcmd_MetaLinkRow", "mcmd_MetaLink", "MetaClassName", mark, "MetaObjectId", 1, 2);
                SavedTwice("mcmd_MetaIdentifierRow", "mcmd_MetaIdentifier", "MetaFieldName", mark, "Value", "1", "2");
                SavedTwice("mcmd_MetaFileContentTypeRow", "mcmd_MetaFileContentType", "Extension", mark, "FriendlyName", "Text", "Texts",
                    "ContentTypeId", 1000 + new Random().Next(100000), "ContentTypeString", "text/plain");
            }
        }

        private static void SavedTwice(string rowType, string table, string markColumn, object mark, string column, object first, object second, params object[] others)
        {
            Type type = typeof(DataContext).Assembly.GetType("Mediachase.BusinessFoundation.Data.Meta." + rowType, true);
            object row = Activator.CreateInstance(type);
            type.GetProperty(markColumn).SetValue(row, mark);
            for (int i = 0; i < others.Length; i += 2)
                type.GetProperty((string)others[i]).SetValue(row, others[i + 1]);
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
