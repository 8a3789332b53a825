/*
 * Converts a meta class's primary key column between integer identity and GUID in place, and
 * carries every foreign key that references it along. ConvertMetaClassPK adds a temporary key
 * column of the new type. For each relationship that points at the old key, ConvertByRelationship
 * gives the foreign key table a matching temporary column, fills it by joining on the old values,
 * and swaps it in under the old name. Only then is the old key dropped, the temporary key renamed
 * and made the clustered primary key, and the relationships, stored procedures and meta field type
 * rebuilt, all inside one meta model edit scope that is saved last.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using Mediachase.BusinessFoundation.Data.Meta.Management;
using System.Globalization;
using Mediachase.BusinessFoundation.Data.Sql;
using Mediachase.BusinessFoundation.Data.Sql.Management;
using Microsoft.Data.SqlClient;

namespace Mediachase.BusinessFoundation.Data
{
    public static class PrimaryKeyUtil
    {
        /// <summary>
        /// Looks the class up by name in the current meta model and delegates to the MetaClass
        /// overload.
        /// </summary>
        public static void ConvertMetaClassPK(string metaClassName, PrimaryKeyIdValueType pkType)
        {
            ConvertMetaClassPK(DataContext.Current.MetaModel.MetaClasses[metaClassName], pkType);
        }

        public static void ConvertMetaClassPK(MetaClass mc, PrimaryKeyIdValueType pkType)
        {
            // Returns at once when the class already uses the requested key type, so nothing is
            // altered or rebuilt.
            if (mc.PrimaryKeyType == pkType)
                return;

            // Relationships are collected while their foreign keys are converted, because each one
            // is dropped then and must be recreated once both sides carry the new type.
            List<Relationship> relations = new List<Relationship>();
            // Starts with the converted class and gains each class that owns a converted foreign
            // key table, because their stored procedures must be regenerated for the changed
            // column type.
            List<MetaClass> metaClassForRebuild = new List<MetaClass>();
            metaClassForRebuild.Add(mc);

            TableConfig tc = mc.GetTableConfig();
            Column pk_old = tc.Primary.PrimaryKey;

            // Guid gives uniqueidentifier, length 16, no identity and default newid(); Integer
            // gives int, length 4, identity and no default.
            SqlDbType pkType_new = (pkType == PrimaryKeyIdValueType.Guid) ? SqlDbType.UniqueIdentifier : SqlDbType.Int;
            int nLength = (pkType == PrimaryKeyIdValueType.Guid) ? 16 : 4;
            bool bIdentity = (pkType == PrimaryKeyIdValueType.Integer);
            string strDefaultValue = (pkType == PrimaryKeyIdValueType.Guid) ? "newid()" : String.Empty;

            // The temporary column is non-nullable and is named by GetTmpPrimaryKeyName, so Id
            // becomes Id_tmp; ConvertByRelationship finds it again by that same name.
            Column pkTmp = new Column(GetTmpPrimaryKeyName(pk_old.Name), pkType_new, false, nLength, strDefaultValue, bIdentity, false);
            Table pkTable = tc.Primary;

            using (MetaClassManagerEditScope scope = DataContext.Current.MetaModel.BeginEdit())
            {
                pkTable.AddColumn(pkTmp);
                Database.ExecuteTableSPCreateScript(tc);

                // The temporary key must already exist here, because each conversion copies its
                // values into the foreign key table by joining on the old key; that is also why
                // the old key is dropped only after this loop.
                foreach (Relationship rel in FindRelationByTableColumn(tc.Primary, tc.Primary.PrimaryKey))
                {
                    // Null when no meta class uses the foreign key table as its primary or an
                    // extended table; such a table is still converted but not added for rebuild.
                    MetaClass mcReferenceToCurrent = ConvertByRelationship(rel);

                    if (mcReferenceToCurrent != null)
                        metaClassForRebuild.Add(mcReferenceToCurrent);

                    relations.Add(rel);
                }

                tc.Primary.DropColumn(pk_old);

                // Both table names are the primary table, so this goes through sp_rename and the
                // temporary column takes the old key's name.
                RenameColumn(tc.Primary.Name, pkTable.Name, pkTmp.Name, pk_old.Name);
                tc.Primary.RefreshColumns();

                pkTable.RefreshColumns();
                // Adds a clustered PK_<table> constraint on the renamed column.
                SetColumnAsPrimaryKey(tc.Primary.Name, pk_old.Name);

                // Recreates each relationship on its first foreign key column, keeping its
                // original cascade delete setting.
                foreach (Relationship rel in relations)
                    SqlContext.Current.Database.CreateRelation(SqlContext.Current.GetTable(rel.PrimaryKeyTable), SqlContext.Current.GetTable(rel.ForeignKeyTable), rel.ForeignKeyColumns[0], rel.CascadeDelete);

                foreach (MetaClass item in metaClassForRebuild)
                    Database.ExecuteTableSPCreateScript(item.GetTableConfig());

                MetaField pkField = GetPrimaryKeyMetaField(mc);

                // Updates the primary key meta field's type name to match the new key; any other
                // enum value leaves it unchanged.
                switch (pkType)
                {
                    case PrimaryKeyIdValueType.Integer:
                        pkField.TypeName = "Integer";
                        break;
                    case PrimaryKeyIdValueType.Guid:
                        pkField.TypeName = "Guid";
                        break;
                    default:
                        break;
                }

                scope.SaveChanges();
            }
        }

        /// <summary>
        /// Converts one foreign key column to the new key type and returns the meta class that owns
        /// the foreign key table, or null. For Order.CustomerId referencing Customer.Id, it adds
        /// Order.CustomerId_foreigntmp with the type and length of Id_tmp and the old column's
        /// nullability, default, identity, precision and scale. It copies Customer.Id_tmp into that
        /// column where CustomerId equals Customer.Id, then drops CustomerId and renames the
        /// temporary column to CustomerId.
        /// </summary>
        private static MetaClass ConvertByRelationship(Relationship relation)
        {
            Table tablePk = DataContext.Current.SqlContext.GetTable(relation.PrimaryKeyTable);
            Table tableFk = DataContext.Current.SqlContext.GetTable(relation.ForeignKeyTable);
            Column pkKeyColumnOld = tablePk.Columns[relation.PrimaryKeyColumns[0]];
            Column pkKeyColumnTemp = tablePk.Columns[GetTmpPrimaryKeyName(pkKeyColumnOld.Name)];
            Column fkColumnOld = tableFk.Columns[relation.ForeignKeyColumns[0]];
            Column fkColumnTmp = new Column(fkColumnOld.Name + "_foreigntmp", pkKeyColumnTemp.SqlDbType, fkColumnOld.IsNullable, pkKeyColumnTemp.Length,
                fkColumnOld.DefaultValue, fkColumnOld.Identity, false, fkColumnOld.Precision, fkColumnOld.Scale);

            // Resolved by table name before the table is changed.
            MetaClass mc = GetMetaClassByDataSource(tableFk.Name);
            // The relation is dropped before the old column, which it would otherwise keep in use;
            // ConvertMetaClassPK recreates it later.
            DataContext.Current.SqlContext.Database.DropRelation(relation);

            tableFk.AddColumn(fkColumnTmp);


            StringBuilder sql = new StringBuilder();
            // Foreign key rows with no matching key, null ones included, are skipped by the inner
            // join and keep whatever the temporary column held when it was added.
            sql.AppendFormat(CultureInfo.InvariantCulture, "UPDATE [fkt] SET [fkt].[{2}] = [pkt].[{3}] ", tableFk.Name, tablePk.Name, fkColumnTmp.Name, pkKeyColumnTemp.Name);
            sql.AppendFormat(CultureInfo.InvariantCulture, "FROM [{0}] AS [pkt] INNER JOIN [{1}] AS [fkt] ON ([fkt].[{2}] = [pkt].[{3}])", tablePk.Name, tableFk.Name, fkColumnOld.Name, pkKeyColumnOld.Name);

            SqlHelper.ExecuteNonQuery(SqlContext.Current, System.Data.CommandType.Text, sql.ToString());

            // Any index on the column would block dropping it. Such indexes are dropped first and
            // rebuilt after the rename. Primary key indexes are left to SetColumnAsPrimaryKey.
            List<TableIndex> indexesForRebuild = FindIndexByColumn(tableFk.Name, fkColumnOld.Name);
            foreach (TableIndex indexForRebuild in indexesForRebuild)
                if (!indexForRebuild.IsPrimaryKeyIndex)
                    indexForRebuild.DropIndex();
            tableFk.DropColumn(fkColumnOld);

            RenameColumn(tableFk.Name, tableFk.Name, fkColumnTmp.Name, fkColumnOld.Name);
            
            // When the old foreign key column was also its table's primary key, the constraint is
            // re-added on the renamed column.
            if (fkColumnOld.IsPrimaryKey)
                SetColumnAsPrimaryKey(tableFk.Name, fkColumnOld.Name);

            tableFk.RefreshColumns();
           
            // The index objects read before the drop still name the column by its old name, which
            // now belongs to the renamed column, so recreating them restores the indexes on the
            // new type.
            foreach (TableIndex indexForRebuild in indexesForRebuild)
                if (!indexForRebuild.IsPrimaryKeyIndex)
                    indexForRebuild.CreateIndex();

            return mc;
        }

        /// <summary>
        /// Builds, for example, ALTER TABLE Orders ADD CONSTRAINT PK_Orders PRIMARY KEY
        /// CLUSTERED(Id)WITH(...) and runs it.
        /// </summary>
        private static void SetColumnAsPrimaryKey(string tableName, string columnName)
        {
            StringBuilder sql = new StringBuilder();
            sql.Append(String.Format(CultureInfo.InvariantCulture, "ALTER TABLE {0} ", tableName));
            sql.Append(String.Format(CultureInfo.InvariantCulture, "ADD CONSTRAINT PK_{0} PRIMARY KEY CLUSTERED", tableName));
            sql.Append(String.Format(CultureInfo.InvariantCulture, "({0})", columnName));
            sql.Append(String.Format(CultureInfo.InvariantCulture, "WITH( STATISTICS_NORECOMPUTE = OFF, IGNORE_DUP_KEY = OFF)"));

            SqlHelper.ExecuteNonQuery(DataContext.Current.SqlContext, System.Data.CommandType.Text, sql.ToString());
        }

        /// <summary>
        /// Returns a meta class whose primary table, or one of whose extended tables, has the given
        /// name, or null when none does.
        /// </summary>
        private static MetaClass GetMetaClassByDataSource(string tableName)
        {
            MetaClass mc = null;
            foreach (MetaClass meta in DataContext.Current.MetaModel.MetaClasses)
            {
                if (meta.DataSource.PrimaryTable == tableName)
                {
                    mc = meta;
                    break;
                }
                else
                {
                    foreach (string item in meta.DataSource.ExtendedTables)
                    {
                        if (item == tableName)
                        {
                            mc = meta;
                            break;
                        }
                    }
                }
            }

            return mc;
        }

        /// <summary>
        /// Lazily yields the relationships in which this table is the primary side and whose first
        /// primary key column is the given column, that is, those that reference it.
        /// </summary>
        private static IEnumerable<Relationship> FindRelationByTableColumn(Table table, Column column)
        {
            foreach (Relationship rel in table.GetRelationships())
            {
                if (rel.PrimaryKeyTable == table.Name && rel.PrimaryKeyColumns[0] == column.Name)
                    yield return rel;
            }
        }

        /// <summary>
        /// Returns every index that contains the column anywhere in its keys.
        /// </summary>
        private static List<TableIndex> FindIndexByColumn(string tableName, string column)
        {
            List<TableIndex> returnIndex = new List<TableIndex>();

            foreach (TableIndex tableIndex in TableIndex.GetTableIndex(tableName))
            {
                foreach (string cell in tableIndex.IndexKeys.Keys)
                {
                    if (cell == column)
                    {
                        returnIndex.Add(tableIndex);
                        break;
                    }
                }
            }

            return returnIndex;
        }

        /// <summary>
        /// With equal table names, it renames in place through sp_rename, for example
        /// '[Orders].[Id_tmp]' to 'Id' as a COLUMN. Otherwise it adds a copy of the source column
        /// named newColl to the destination table, fills it by joining the two tables on their
        /// primary keys, and drops the source column.
        /// </summary>
        private static void RenameColumn(string dstTableName, string srcTableName, string oldColl, string newColl)
        {
            if (dstTableName == srcTableName)
            {
                SqlParameter[] pRename = new SqlParameter[]{
                        SqlHelper.SqlParameter("@objname", SqlDbType.NVarChar, String.Format(CultureInfo.InvariantCulture, "[{0}].[{1}]", dstTableName, oldColl)),
                        SqlHelper.SqlParameter("@newname", SqlDbType.NVarChar,  String.Format(CultureInfo.InvariantCulture, "{0}", newColl)),
                        SqlHelper.SqlParameter("@objtype", SqlDbType.NVarChar, "COLUMN")};

                SqlHelper.ExecuteNonQuery(SqlContext.Current, CommandType.StoredProcedure, "sp_rename", pRename);
            }
            else
            {
                Table tableSrc = DataContext.Current.SqlContext.GetTable(srcTableName);
                Table tableDst = DataContext.Current.SqlContext.GetTable(dstTableName);

                Column colSrc = tableSrc.Columns[oldColl];
                Column colDst = new Column(newColl, colSrc.SqlDbType, colSrc.IsNullable, colSrc.Length, colSrc.DefaultValue,
                    colSrc.Identity, colSrc.IsPrimaryKey, colSrc.Precision, colSrc.Scale);

                tableDst.AddColumn(colDst);

                StringBuilder sql = new StringBuilder();
                sql.AppendFormat(CultureInfo.InvariantCulture, "UPDATE [{0}] SET [{0}].[{2}] = [{1}].[{3}]", tableDst.Name, tableSrc.Name, colDst.Name, colSrc.Name);
                sql.AppendFormat(CultureInfo.InvariantCulture, "FROM [{0}] INNER JOIN [{1}] ON ([{0}].[{2}] = [{1}].[{3}])", tableSrc.Name, tableDst.Name, tableSrc.PrimaryKey.Name, tableDst.PrimaryKey.Name);

                SqlHelper.ExecuteNonQuery(DataContext.Current.SqlContext, System.Data.CommandType.Text, sql.ToString());
                tableSrc.DropColumn(colSrc);
            }
        }

        /// <summary>
        /// Used both to create the temporary key and to look it up from a relationship, so the two
        /// must agree.
        /// </summary>
        private static string GetTmpPrimaryKeyName(string pkName)
        {
            return pkName + "_tmp";
        }

        /// <summary>
        /// Returns the first field marked InPrimaryKey, or null when no field is marked.
        /// </summary>
        private static MetaField GetPrimaryKeyMetaField(MetaClass mc)
        {
            MetaField returnField = null;

            foreach (MetaField field in mc.Fields)
            {
                if (field.InPrimaryKey)
                {
                    returnField = field;
                    break;
                }
            }

            return returnField;
        }
    }
}
