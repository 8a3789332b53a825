/*
 * Saves, loads and deletes the field values of catalog meta objects through stored procedures. To
 * save, each object's changed fields (or all fields) become rows of a typed property table, one
 * row per field value, with the value placed in a column chosen by the field's data type. A second
 * table holds one creation and modification row per object, and both tables go to the save
 * procedure in a single call. To load, the first result table is read as one row per field, whose
 * value is taken from the first non-null typed column, and the second as creation and modification
 * data; both are merged into name-to-value dictionaries. Every path derives the object type id by
 * the same entry-or-node rule, and the DisableVersionSync option can turn off version sync.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using EPiServer.ServiceLocation;
using Mediachase.Data.Provider;
using Mediachase.MetaDataPlus.Common;
using Mediachase.MetaDataPlus.Extensions;
using DBHelper = Mediachase.MetaDataPlus.Common.DBHelper;

namespace Mediachase.MetaDataPlus.Configurator
{
    /// <summary>
    /// Static and stateless: each method takes a MetaDataContext, and its Language chooses the
    /// language that is saved or loaded.
    /// </summary>
    internal static class MetaObjectDB
    {
        /// <summary>
        /// Column names used for the property table built by CreateContentPropertyTableStructure
        /// and for the result sets of the load procedures; columns are looked up by these strings,
        /// so they must match on both sides.
        /// </summary>
        private const string ObjectIdColumnName = "ObjectId";
        private const string ObjectTypeIdColumnName = "ObjectTypeId";
        private const string MetaFieldIdColumnName = "MetaFieldId";
        private const string MetaClassIdColumnName = "MetaClassId";
        private const string MetaFieldNameColumnName = "MetaFieldName";
        private const string LanguageNameColumnName = "LanguageName";
        private const string CultureSpecificColumnName = "CultureSpecific";
        private const string IsEncryptedColumnName = "IsEncrypted";
        private const string BooleanColumnName = "Boolean";
        private const string NumberColumnName = "Number";
        private const string FloatNumberColumnName = "FloatNumber";
        private const string MoneyColumnName = "Money";
        private const string DecimalColumnName = "Decimal";
        private const string DateColumnName = "Date";
        private const string BinaryColumnName = "Binary";
        private const string StringColumnName = "String";
        private const string LongStringColumnName = "LongString";
        private const string GuidColumnName = "Guid";
        private const string IsNullColumnName = "IsNull";
        private const string CreatedByColumnName = "CreatedBy";
        private const string CreatedColumnName = "Created";
        private const string ModifiedByColumnName = "ModifiedBy";
        private const string ModifiedColumnName = "Modified";
        /// <summary>
        /// Parameter names handed to the stored procedures; they must match the names the
        /// procedures declare.
        /// </summary>
        private const string ObjectIdParameterName = "ObjectId";
        private const string ObjectTypeIdParameterName = "ObjectTypeId";
        private const string LanguageNameParameterName = "LanguageName";
        private const string MetaClassIdParameterName = "MetaClassId";
        private const string LanguageParameterName = "Language";
        private const string ContentPropertyParameterName = "ContentProperty";
        private const string ContentExDataParameterName = "ContentExData";
        private const string SyncVersionParameterName = "SyncVersion";
        private const string ContentDraftPropertyParameterName = "ContentDraftProperty";
        private const string DataParameterName = "Data";
        private const string PropertyReferencesParameterName = "PropertyReferences";
        /// <summary>
        /// Keys under which object id and creation/modification values are stored in the
        /// dictionaries filled by LoadBatchOfMetaObjectData.
        /// </summary>
        private const string ObjectIdFieldName = "ObjectId";
        private const string CreatorIdFieldName = "CreatorId";
        private const string CreatedFieldName = "Created";
        private const string ModifierIdFieldName = "ModifierId";
        private const string ModifiedFieldName = "Modified";

        /// <summary>
        /// Saves a single object in the context's language by reusing the batch table builder and
        /// calling CatalogContentProperty_Save once, then returns the object's existing Id
        /// unchanged.
        /// </summary>
        public static int UpdateMetaObject(MetaDataContext context, MetaObject metaObject)
        {
            // A one-entry batch keyed by the context language lets
            // CreateBatchOfContentPropertyTable build the rows for this single object.
            var metaObjectsByLanguage =
                new Dictionary<string, IEnumerable<MetaObject>>
                    {
                        { context.Language, new[] { metaObject } }
                    };
            IList<MetaObjectInfo> objectInfos;
            var contentPropertyTable = CreateBatchOfContentPropertyTable(context, metaObjectsByLanguage, false, out objectInfos);

            // Sync is on only when the global option does not disable it and the object itself
            // does not set DisableSync.
            var syncVersion = !IsDisableVersionSync();
            if (metaObject.DisableSync)
            {
                syncVersion = false;
            }

            // Built after the property table because objectInfos is only filled as an out value of
            // that call.
            var contentExTable = CreateContentExTable(objectInfos);

            DBHelper.ExecuteNonQuery(
                context,
                CommandType.StoredProcedure,
                "CatalogContentProperty_Save",
                new DataParameter(ContentPropertyParameterName, contentPropertyTable),
                new DataParameter(ObjectIdParameterName, objectInfos[0].ObjectId),
                new DataParameter(ObjectTypeIdParameterName, objectInfos[0].ObjectTypeId),
                new DataParameter(LanguageNameParameterName, context.Language),
                new DataParameter(ContentExDataParameterName, contentExTable),
                new DataParameter(SyncVersionParameterName, syncVersion));

            return metaObject.Id;
        }

        /// <summary>
        /// Runs the default-individual-publish-status procedure for the object and its
        /// entry-or-node type id; returns null when no row comes back, otherwise wraps the first
        /// row.
        /// </summary>
        public static PublishStatusData GetDefaultIndividualPublishStatusValue(MetaDataContext context, MetaObject metaObject)
        {
            var metaClassObjectTypeId = GetObjectTypeId(metaObject.MetaClass);
            var data = DBHelper.ExecuteDataTable(
                context,
                CommandType.StoredProcedure,
                "CatalogContent_GetDefaultIndividualPublishStatus",
                new DataParameter(ObjectIdParameterName, metaObject.Id),
                new DataParameter("ObjectTypeId", metaClassObjectTypeId)).Rows;
            if (data.Count <= 0)
            {
                return null;
            }

            return new PublishStatusData(data[0]);
        }

        /// <summary>
        /// Builds the property table for every language group. Unchanged objects are skipped unless
        /// saveAll is set, each distinct object gets one MetaObjectInfo, and one row is added per
        /// field value that passes the null rule. Example: an Added object with field A = 5 and
        /// field B = null that allows nulls gives one row for A with IsNull false; B is dropped. If
        /// the same object were Modified with B changed to null, B would also get a row with IsNull
        /// true and no value column set.
        /// </summary>
        private static DataTable CreateBatchOfContentPropertyTable(
            MetaDataContext context,
           IDictionary<string, IEnumerable<MetaObject>> metaObjectsByLanguage,
            bool saveAll,
            out IList<MetaObjectInfo> objectInfos)
        {
            // Infos are keyed first by object type id and then by object id. An entry and a node
            // with the same id stay apart, and an object saved in several languages gets a single
            // info.
            var metaObjectInfosByObjectTypeId = new Dictionary<int, IDictionary<int, MetaObjectInfo>>();
            var table = CreateContentPropertyTableStructure();

            // Columns are resolved once, so that row assignments below do not look columns up by
            // name for each row.
            var objectIdColumn = table.Columns[ObjectIdColumnName];
            var objectTypeIdColumn = table.Columns[ObjectTypeIdColumnName];
            var metaFieldIdColumn = table.Columns[MetaFieldIdColumnName];
            var metaClassIdColumn = table.Columns[MetaClassIdColumnName];
            var metaFieldNameColumn = table.Columns[MetaFieldNameColumnName];
            var cultureSpecificColumn = table.Columns[CultureSpecificColumnName];
            var languageNameColumn = table.Columns[LanguageNameColumnName];
            var isEncryptedColumn = table.Columns[IsEncryptedColumnName];
            var isNullColumn = table.Columns[IsNullColumnName];

            foreach (var x in metaObjectsByLanguage)
            {
                // Null objects are dropped, and a group that ends up empty is skipped before the
                // context is cloned.
                var metaObjectsGroup = x.Value.Where(x => x != null).ToList();
                if (!metaObjectsGroup.Any())
                {
                    continue;
                }

                var language = x.Key;
                // The context is replaced by a clone for this group's language and passed on to
                // GetUpdateParameters. The reassignment also carries over, so the next group
                // clones from this clone.
                context = context.Clone(language);
                foreach (var metaObject in metaObjectsGroup)
                {
                    // Unchanged objects contribute neither rows nor an info entry, unless all are saved.
                    if (metaObject.ObjectState == MetaObjectState.Unchanged && !saveAll)
                    {
                        continue;
                    }

                    var metaObjectId = metaObject.Id;

                    var objectTypeId = GetObjectTypeId(metaObject.MetaClass);

                    // Get existed value and meta info. If not exists create and add to storage
                    // by object type and id.
                    IDictionary<int, MetaObjectInfo> metaObjectInfos;
                    if (!metaObjectInfosByObjectTypeId.TryGetValue(objectTypeId, out metaObjectInfos))
                    {
                        metaObjectInfos = new Dictionary<int, MetaObjectInfo>();
                        metaObjectInfosByObjectTypeId.Add(objectTypeId, metaObjectInfos);
                    }

                    // Only the first occurrence records an info, so the same object seen in a
                    // later language keeps the info taken from its first occurrence.
                    if (!metaObjectInfos.ContainsKey(metaObjectId))
                    {
                        metaObjectInfos.Add(metaObjectId, new MetaObjectInfo(metaObject));
                    }

                    foreach (var updateParameter in GetUpdateParameters(context, metaObject))
                    {
                        var metaField = updateParameter.Key;
                        var value = updateParameter.Value;

                        // Both a CLR null and DBNull.Value count as null here.
                        var isNull = value == null || value == DBNull.Value;

                        // A null produces a row only for a Modified object whose field allows
                        // nulls, which records that the value is now null. Every other null value
                        // is left out of the batch.
                        if (isNull && !(metaObject.ObjectState == MetaObjectState.Modified && metaField.AllowNulls))
                        {
                            continue;
                        }

                        var dr = table.NewRow();

                        dr[objectIdColumn] = metaObjectId;
                        dr[objectTypeIdColumn] = objectTypeId;
                        dr[metaFieldIdColumn] = metaField.Id;
                        dr[metaClassIdColumn] = metaObject.MetaClass.Id;
                        dr[metaFieldNameColumn] = metaField.Name;
                        dr[languageNameColumn] = language;
                        dr[isEncryptedColumn] = metaField.IsEncrypted;
                        dr[isNullColumn] = isNull;
                        // CultureSpecific is filled from the field's MultiLanguageValue flag.
                        dr[cultureSpecificColumn] = metaField.MultiLanguageValue;

                        // Normalize DateTime values to "Gregorian / 0001/1/1-9999/12/31" range for SQL server save sql.
                        if (!isNull)
                        {
                            // If GetColumnName returns null for the data type, the row is still
                            // added, carrying only the key columns, the flags and IsNull false.
                            var columnName = MetaDataTypes.GetColumnName(metaField.DataType);
                            if (columnName != null)
                            {
                                // Date values are converted to UTC before being truncated. The
                                // loaders later mark Date values read back as DateTimeKind.Utc to
                                // match.
                                dr[columnName] = metaField.DataType.IsDateTimeType()
                                    ? ((DateTime)value).ToUniversalTime().TruncateToSqlDateTimeRange()
                                    : value;
                            }
                        }

                        table.Rows.Add(dr);
                    }
                }
            }

            // Unified all meta infos by fetch all value from object type collections.
            objectInfos = metaObjectInfosByObjectTypeId.Values.SelectMany(x => x.Values).ToList();

            return table;
        }

        /// <summary>
        /// Returns a value for each user field of the class that should be saved. A Modified object
        /// contributes only the fields named in MetaFieldChanges; any other state contributes every
        /// user field. Values are converted with GetDatabaseValue under the given context.
        /// </summary>
        private static Dictionary<MetaField, object> GetUpdateParameters(MetaDataContext context, MetaObject metaObject)
        {
            var parameters = new Dictionary<MetaField, object>();

            foreach (var metaField in metaObject.MetaClass.GetUserMetaFields())
            {
                var fieldName = metaField.Name;
                // Fields left unchanged on a Modified object are skipped entirely, so their stored
                // values are left untouched.
                if (metaObject.ObjectState == MetaObjectState.Modified && !metaObject.MetaFieldChanges.ContainsKey(fieldName))
                {
                    continue;
                }

                var value = MetaDataTypes.GetDatabaseValue(context, metaObject, metaField, metaObject[fieldName]);

                // Only for a new object: a null value in a field that does not allow nulls is
                // replaced by the type's default, so that the object still gets a row for it.
                if (value == DBNull.Value && metaObject.ObjectState == MetaObjectState.Added && !metaField.AllowNulls)
                {
                    // If we have New object state for meta object and the value is null we need to insert default value
                    // based on field data type.
                    value = MetaDataTypes.GetDefaultValue(metaField.DataType);
                }

                parameters.Add(metaField, value);
            }

            return parameters;
        }

        /// <summary>
        /// Saves many objects across languages in one CatalogContentProperty_SaveBatch call. The
        /// call is made only when at least one row was built, but the infos are returned either
        /// way.
        /// </summary>
        public static IEnumerable<MetaObjectInfo> UpdateBatchOfMetaObject(
            MetaDataContext context,
            IDictionary<string, IEnumerable<MetaObject>> metaObjectsByLanguage,
            bool syncDraft,
            bool saveAll = false)
        {
            var table = CreateBatchOfContentPropertyTable(context, metaObjectsByLanguage, saveAll, out var objectInfos);

            if (table.Rows.Count > 0)
            {
                var contentExTable = CreateContentExTable(objectInfos);
                // Sync needs both the caller's syncDraft flag and the global option not disabling
                // it; a per-object DisableSync is not consulted on this path.
                var syncVersion = syncDraft && !IsDisableVersionSync();

                DBHelper.ExecuteNonQuery(
                    context,
                    CommandType.StoredProcedure,
                    "CatalogContentProperty_SaveBatch",
                    new DataParameter(ContentPropertyParameterName, table),
                    new DataParameter(DataParameterName, contentExTable),
                    new DataParameter(SyncVersionParameterName, syncVersion));
            }

            return objectInfos;
        }

        /// <summary>
        /// Loads field values for every object in the load set in the context's language. The first
        /// result table supplies field rows and the second supplies creation/modification data.
        /// Only objects for which the load set hands out a dictionary are filled, and the result is
        /// whatever GetAllLoadedData returns.
        /// </summary>
        public static IDictionary<MetaClass, IEnumerable<IDictionary<string, object>>> LoadBatchOfMetaObjectData(
            MetaDataContext context,
            CatalogMetaObjectLoadSet loadSet)
        {
            var language = context.Language;

            var propertyReferencesTable = loadSet.CreateParameterTable(language);

            var dataSet = DBHelper.ExecuteDataSet(
                context,
                CommandType.StoredProcedure,
                "CatalogContentProperty_LoadBatch",
                new DataParameter(PropertyReferencesParameterName, propertyReferencesTable)).DataSet;

            var table = dataSet.Tables[0];
            var objectIdColumn = table.Columns[ObjectIdColumnName];
            var objectTypeIdColumn = table.Columns[ObjectTypeIdColumnName];
            var metaFieldNameColumn = table.Columns[MetaFieldNameColumnName];
            var booleanColumn = table.Columns[BooleanColumnName];
            var numberColumn = table.Columns[NumberColumnName];
            var floatNumberColumn = table.Columns[FloatNumberColumnName];
            var moneyColumn = table.Columns[MoneyColumnName];
            var decimalColumn = table.Columns[DecimalColumnName];
            var dateColumn = table.Columns[DateColumnName];
            var binaryColumn = table.Columns[BinaryColumnName];
            var stringColumn = table.Columns[StringColumnName];
            var longStringColumn = table.Columns[LongStringColumnName];
            var guidColumn = table.Columns[GuidColumnName];

            foreach (DataRow dataRow in table.Rows)
            {
                var objectId = (int)dataRow[objectIdColumn];
                var objectTypeId = (int)dataRow[objectTypeIdColumn];

                IDictionary<string, object> data;
                if (loadSet.TryGetOrCreateObjectData(objectTypeId, objectId, out data))
                {
                    // An empty dictionary means this object is seen for the first time, so
                    // ObjectId is added before any field value.
                    if (data.Count == 0)
                    {
                        data.Add(ObjectIdFieldName, objectId);
                    }

                    var metaFieldName = (string)dataRow[metaFieldNameColumn];
                    // The value comes from the first non-null column in a fixed order, from
                    // Boolean through Guid. Dates are marked UTC, and a row whose typed columns
                    // are all null yields null.
                    var value =
                        !dataRow.IsNull(booleanColumn) ? dataRow[booleanColumn] :
                        !dataRow.IsNull(numberColumn) ? dataRow[numberColumn] :
                        !dataRow.IsNull(floatNumberColumn) ? dataRow[floatNumberColumn] :
                        !dataRow.IsNull(moneyColumn) ? dataRow[moneyColumn] :
                        !dataRow.IsNull(decimalColumn) ? dataRow[decimalColumn] :
                        !dataRow.IsNull(dateColumn) ? DateTime.SpecifyKind((DateTime)dataRow[dateColumn], DateTimeKind.Utc) :
                        !dataRow.IsNull(binaryColumn) ? dataRow[binaryColumn] :
                        !dataRow.IsNull(stringColumn) ? dataRow[stringColumn] :
                        !dataRow.IsNull(longStringColumn) ? dataRow[longStringColumn] :
                        !dataRow.IsNull(guidColumn) ? dataRow[guidColumn] : null;

                    data.Add(metaFieldName, value);
                }
            }

            var staticInfoTable = dataSet.Tables[1];
            objectIdColumn = staticInfoTable.Columns["ObjectId"];
            objectTypeIdColumn = staticInfoTable.Columns[ObjectTypeIdColumnName];
            var createdByColumn = staticInfoTable.Columns[CreatedByColumnName];
            var createdColumn = staticInfoTable.Columns[CreatedColumnName];
            var modifiedByColumn = staticInfoTable.Columns[ModifiedByColumnName];
            var modifiedColumn = staticInfoTable.Columns[ModifiedColumnName];

            foreach (DataRow dataRow in staticInfoTable.Rows)
            {
                var objectTypeId = (int)dataRow[objectTypeIdColumn];
                var objectId = (int)dataRow[objectIdColumn];

                IDictionary<string, object> data;
                if (loadSet.TryGetOrCreateObjectData(objectTypeId, objectId, out data))
                {
                    if (data.Count == 0)
                    {
                        data.Add(ObjectIdFieldName, objectId);
                    }

                    // The indexer overwrites, so these four values replace any entries already
                    // stored under the same keys.
                    data[CreatorIdFieldName] = dataRow[createdByColumn];
                    data[CreatedFieldName] = dataRow[createdColumn];
                    data[ModifierIdFieldName] = dataRow[modifiedByColumn];
                    data[ModifiedFieldName] = dataRow[modifiedColumn];
                }
            }

            return loadSet.GetAllLoadedData();
        }

        /// <summary>
        /// Loads one object's fields in the context's language with CatalogContentProperty_Load. It
        /// merges the field rows with the object's creation and modification data into a single
        /// dictionary.
        /// </summary>
        public static Dictionary<string, object> LoadMetaObjectData(MetaDataContext context, int metaObjectId, MetaClass metaClass, string fallbackLanguage)
        {
            var objectTypeId = GetObjectTypeId(metaClass);

            var dataSet = DBHelper.ExecuteDataSet(
                context,
                CommandType.StoredProcedure,
                "CatalogContentProperty_Load",
                new DataParameter(ObjectIdParameterName, metaObjectId),
                new DataParameter(ObjectTypeIdParameterName, objectTypeId),
                new DataParameter(MetaClassIdParameterName, metaClass.Id),
                new DataParameter(LanguageParameterName, context.Language)).DataSet;

            var table = dataSet.Tables[0];
            var metaFieldNameColumn = table.Columns[MetaFieldNameColumnName];
            var booleanColumn = table.Columns[BooleanColumnName];
            var numberColumn = table.Columns[NumberColumnName];
            var floatNumberColumn = table.Columns[FloatNumberColumnName];
            var moneyColumn = table.Columns[MoneyColumnName];
            var decimalColumn = table.Columns[DecimalColumnName];
            var dateColumn = table.Columns[DateColumnName];
            var binaryColumn = table.Columns[BinaryColumnName];
            var stringColumn = table.Columns[StringColumnName];
            var longStringColumn = table.Columns[LongStringColumnName];
            var guidColumn = table.Columns[GuidColumnName];

            // A plain Dictionary with the default comparer, so field names are case-sensitive here
            // and a repeated name makes Add throw ArgumentException.
            var objectFields = new Dictionary<string, object>();
            foreach (DataRow dataRow in table.Rows)
            {
                var metaFieldName = (string)dataRow[metaFieldNameColumn];
                var value =
                    !dataRow.IsNull(booleanColumn) ? dataRow[booleanColumn] :
                    !dataRow.IsNull(numberColumn) ? dataRow[numberColumn] :
                    !dataRow.IsNull(floatNumberColumn) ? dataRow[floatNumberColumn] :
                    !dataRow.IsNull(moneyColumn) ? dataRow[moneyColumn] :
                    !dataRow.IsNull(decimalColumn) ? dataRow[decimalColumn] :
                    !dataRow.IsNull(dateColumn) ? DateTime.SpecifyKind((DateTime)dataRow[dateColumn], DateTimeKind.Utc) :
                    !dataRow.IsNull(binaryColumn) ? dataRow[binaryColumn] :
                    !dataRow.IsNull(stringColumn) ? dataRow[stringColumn] :
                    !dataRow.IsNull(longStringColumn) ? dataRow[longStringColumn] :
                    !dataRow.IsNull(guidColumn) ? dataRow[guidColumn] : null;

                objectFields.Add(metaFieldName, value);
            }

            // Dynamic static object data
            var staticInfoTable = dataSet.Tables[1];
            var objectIdColumn = staticInfoTable.Columns["ObjectId"];
            var createdByColumn = staticInfoTable.Columns[CreatedByColumnName];
            var createdColumn = staticInfoTable.Columns[CreatedColumnName];
            var modifiedByColumn = staticInfoTable.Columns[ModifiedByColumnName];
            var modifiedColumn = staticInfoTable.Columns[ModifiedColumnName];

            // If several static rows come back, the last one wins; with no rows, the ObjectId and
            // audit keys are absent.
            foreach (DataRow dataRow in staticInfoTable.Rows)
            {
                objectFields["ObjectId"] = dataRow[objectIdColumn];
                objectFields["CreatorId"] = dataRow[createdByColumn];
                objectFields["Created"] = dataRow[createdColumn];
                objectFields["ModifierId"] = dataRow[modifiedByColumn];
                objectFields["Modified"] = dataRow[modifiedColumn];
            }

            return objectFields;
        }

        /// <summary>
        /// Loads all languages with one procedure call and then splits the rows per requested
        /// language in memory. Each language dictionary holds that language's rows plus every
        /// non-culture-specific field, and shared values override language rows with the same name.
        /// </summary>
        public static Dictionary<string, Dictionary<string, object>> LoadMetaObjectData(MetaDataContext context, int metaObjectId, MetaClass metaClass, IEnumerable<string> languages)
        {
            var objectTypeId = GetObjectTypeId(metaClass);

            var result = DBHelper.ExecuteDataSet(
                context,
                CommandType.StoredProcedure,
                "CatalogContentProperty_LoadAllLanguages",
                new DataParameter(ObjectIdParameterName, metaObjectId),
                new DataParameter(ObjectTypeIdParameterName, objectTypeId),
                new DataParameter(MetaClassIdParameterName, metaClass.Id));

            var ds = result.DataSet;

            var table = ds.Tables[0];
            var metaFieldNameColumn = table.Columns[MetaFieldNameColumnName];
            var booleanColumn = table.Columns[BooleanColumnName];
            var numberColumn = table.Columns[NumberColumnName];
            var floatNumberColumn = table.Columns[FloatNumberColumnName];
            var moneyColumn = table.Columns[MoneyColumnName];
            var decimalColumn = table.Columns[DecimalColumnName];
            var dateColumn = table.Columns[DateColumnName];
            var binaryColumn = table.Columns[BinaryColumnName];
            var stringColumn = table.Columns[StringColumnName];
            var longStringColumn = table.Columns[LongStringColumnName];
            var guidColumn = table.Columns[GuidColumnName];

            // A local function that reads the column variables captured above. Its keys are
            // case-insensitive, and a later row with the same field name overwrites an earlier
            // one.
            Dictionary<string, object> GetFieldData(DataRow[] rows)
            {
                var data = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

                foreach (DataRow dataRow in rows)
                {
                    var metaFieldName = (string)dataRow[metaFieldNameColumn];
                    var value =
                        !dataRow.IsNull(booleanColumn) ? dataRow[booleanColumn] :
                        !dataRow.IsNull(numberColumn) ? dataRow[numberColumn] :
                        !dataRow.IsNull(floatNumberColumn) ? dataRow[floatNumberColumn] :
                        !dataRow.IsNull(moneyColumn) ? dataRow[moneyColumn] :
                        !dataRow.IsNull(decimalColumn) ? dataRow[decimalColumn] :
                        !dataRow.IsNull(dateColumn) ? DateTime.SpecifyKind((DateTime)dataRow[dateColumn], DateTimeKind.Utc) :
                        !dataRow.IsNull(binaryColumn) ? dataRow[binaryColumn] :
                        !dataRow.IsNull(stringColumn) ? dataRow[stringColumn] :
                        !dataRow.IsNull(longStringColumn) ? dataRow[longStringColumn] :
                        !dataRow.IsNull(guidColumn) ? dataRow[guidColumn] : null;

                    data[metaFieldName] = value;
                }

                return data;
            }

            // Dynamic static object data
            var staticInfoTable = ds.Tables[1];
            var objectIdColumn = staticInfoTable.Columns["ObjectId"];
            var createdByColumn = staticInfoTable.Columns[CreatedByColumnName];
            var createdColumn = staticInfoTable.Columns[CreatedColumnName];
            var modifiedByColumn = staticInfoTable.Columns[ModifiedByColumnName];
            var modifiedColumn = staticInfoTable.Columns[ModifiedColumnName];

            // Rows with CultureSpecific = 0 form the shared set, which is copied into every
            // language below.
            var objectFields = GetFieldData(table.Select("CultureSpecific = 0"));

            var fieldsByLanguage = new Dictionary<string, Dictionary<string, object>>();

            foreach (var language in languages)
            {
                // Single quotes in the language are doubled to escape them in the DataTable.Select
                // filter; for example, a quote inside a name becomes two quotes inside the quoted
                // literal.
                var languageFields = GetFieldData(table.Select("LanguageName = '" + language?.Replace("'", "''") + "'"));

                // Applied after the language rows, so a shared value replaces any same-named
                // culture-specific value.
                foreach (var x in objectFields)
                {
                    languageFields[x.Key] = x.Value;
                }

                foreach (DataRow dataRow in staticInfoTable.Rows)
                {
                    languageFields["ObjectId"] = dataRow[objectIdColumn];
                    languageFields["CreatorId"] = dataRow[createdByColumn];
                    languageFields["Created"] = dataRow[createdColumn];
                    languageFields["ModifierId"] = dataRow[modifiedByColumn];
                    languageFields["Modified"] = dataRow[modifiedColumn];
                }

                // Dictionary.Add throws ArgumentException if the same language appears twice in
                // languages.
                fieldsByLanguage.Add(language, languageFields);
            }

            return fieldsByLanguage;
        }

        /// <summary>
        /// Deletes the stored property values of the object, identified by its id and entry-or-node
        /// type id. The DataTable returned by the call is ignored.
        /// </summary>
        public static void DeleteMetaObject(MetaDataContext context, MetaObject metaObject)
        {
            var objectTypeId = GetObjectTypeId(metaObject.MetaClass);

            var parameters = new List<DataParameter>();
            parameters.Add(new DataParameter(ObjectIdParameterName, metaObject.Id));
            parameters.Add(new DataParameter(ObjectTypeIdParameterName, objectTypeId));

            DBHelper.ExecuteDataTable(context, CommandType.StoredProcedure, "CatalogContentProperty_DeleteByObjectId", parameters.ToArray());
        }

        /// <summary>
        /// Builds one row per info holding the object's id, type id, creator, creation time,
        /// modifier and modification time, as captured when the info was built.
        /// </summary>
        private static DataTable CreateContentExTable(IEnumerable<MetaObjectInfo> objectInfos)
        {
            var table = new DataTable();
            var objectIdColumn = table.Columns.Add(ObjectIdColumnName, typeof(int));
            var objectTypeIdColumn = table.Columns.Add(ObjectTypeIdColumnName, typeof(int));
            var createdByColumn = table.Columns.Add(CreatedByColumnName, typeof(string));
            var createdColumn = table.Columns.Add(CreatedColumnName, typeof(DateTime));
            var modifiedByColumn = table.Columns.Add(ModifiedByColumnName, typeof(string));
            var modifiedColumn = table.Columns.Add(ModifiedColumnName, typeof(DateTime));

            foreach (var objectInfo in objectInfos)
            {
                var dataRow = table.NewRow();
                dataRow[objectIdColumn] = objectInfo.ObjectId;
                dataRow[objectTypeIdColumn] = objectInfo.ObjectTypeId;
                dataRow[createdByColumn] = objectInfo.CreatorId;
                dataRow[modifiedByColumn] = objectInfo.ModifierId;
                dataRow[createdColumn] = objectInfo.Created;
                dataRow[modifiedColumn] = objectInfo.Modified;

                table.Rows.Add(dataRow);
            }

            return table;
        }

        /// <summary>
        /// Catalog entry meta classes map to CatalogEntry and all other classes to Node;
        /// MetaObjectInfo applies the same rule.
        /// </summary>
        private static int GetObjectTypeId(MetaClass metaClass)
        {
            return metaClass.IsCatalogEntryMetaClass ? (int)CatalogMetaObjectType.CatalogEntry : (int)CatalogMetaObjectType.Node;
        }

        /// <summary>
        /// Reads MetaDataOptions through the service locator on every call, so a changed option
        /// value is seen on the next save.
        /// </summary>
        private static bool IsDisableVersionSync()
        {
            return ServiceLocator.Current.GetInstance<Microsoft.Extensions.Options.IOptions<MetaDataOptions>>().Value.DisableVersionSync;
        }

        /// <summary>
        /// Defines the schema of the property table sent to the save procedures, with invariant
        /// locale. PropertyId and WorkId are never set in this class, so they stay DBNull in every
        /// row.
        /// </summary>
        private static DataTable CreateContentPropertyTableStructure()
        {
            return new DataTable
            {
                Locale = CultureInfo.InvariantCulture,
                Columns =
                        {
                            {"PropertyId", typeof(long)},
                            {ObjectIdColumnName, typeof(int)},
                            {ObjectTypeIdColumnName, typeof(int)},
                            {"WorkId", typeof(int)},
                            {MetaFieldIdColumnName, typeof(int)},
                            {MetaClassIdColumnName, typeof(int)},
                            {MetaFieldNameColumnName, typeof(string)},
                            {LanguageNameColumnName, typeof(string)},
                            {CultureSpecificColumnName, typeof(bool)},
                            {BooleanColumnName, typeof(bool)},
                            {NumberColumnName, typeof(int)},
                            {FloatNumberColumnName, typeof(double)},
                            {MoneyColumnName, typeof(decimal)},
                            {DecimalColumnName, typeof(decimal)},
                            {DateColumnName, typeof(DateTime)},
                            {BinaryColumnName, typeof(byte[])},
                            {StringColumnName, typeof(string)},
                            {LongStringColumnName, typeof(string)},
                            {GuidColumnName, typeof(Guid)},
                            {IsNullColumnName, typeof(bool)},
                            {IsEncryptedColumnName, typeof(bool)}
                        }
            };
        }
    }
}
