/*
 * Wraps the metadata store's stored procedures in static methods that create, change, delete and
 * load meta classes, meta fields, class-to-field links, attributes, dictionary and file values,
 * and per-class object rows. Nearly every method builds a private StoredProcedure from a resource
 * key and typed DataParameter values, then runs it through DBHelper against the MetaDataContext
 * passed in. It runs either as a non-query, into a DataTable, or as a DataResult reader.
 * Object-row methods also pass the class's TableName, which is formatted into the resolved
 * procedure name, so one key serves every class table. Most write methods call
 * DataService.ThrowIfReadonlyMode before building any command. Methods that return ids or names
 * read output parameters only after execution has filled them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using EPiServer.ServiceLocation;
using Mediachase.Data.Provider;
using Mediachase.DataProvider;
using Mediachase.MetaDataPlus.Common;

namespace Mediachase.MetaDataPlus.Configurator
{
	public static class MetaDataPlusDatabase
	{
	    /// <summary>
	    /// Resolved through the EPiServer service locator when Accessor is called rather than at
	    /// type load; only MetaFieldEnsureCultureSpecific reads it, to get the long command
	    /// timeout.
	    /// </summary>
	    private static Injected<DataOptions> _dataOptions;

	    #region MetaClass

	    /// <summary>
	    /// Returns the id that the procedure writes into the Retval output parameter, so the caller
	    /// gets the new class's id without a second query.
	    /// </summary>
	    internal static int CreateMetaClass(MetaDataContext context, string metaNamespace, string name, string friendlyName,
	        string tableName, string description, int parentId, MetaClassType metaClassType)
	    {
	        DataService.ThrowIfReadonlyMode();

	        // A null description becomes DBNull so the parameter carries SQL NULL; the NVarChar
	        // size of -1 requests an unbounded (max) string.
	        object dbDesc = DBHelper.Null2DBNull(description);

            // Only System and Abstract map to flags; any other MetaClassType value sends both bits
            // as false, and the two can never both be true.
            Boolean isSystem = (metaClassType == MetaClassType.System);
			Boolean isAbstract = (metaClassType == MetaClassType.Abstract);

            // Output parameters must be marked before execution; the provider fills Value only
            // during ExecuteNonQuery.
            DataParameter pRetval = new DataParameter("Retval", DataParameterType.Int);
            pRetval.Direction = System.Data.ParameterDirection.Output;
            var proc = new StoredProcedure("SP_CreateMetaClass",
				new DataParameter("Namespace", metaNamespace, DataParameterType.NVarChar, 1024),
				new DataParameter("Name", name, DataParameterType.NVarChar, 256),
				new DataParameter("FriendlyName", friendlyName, DataParameterType.NVarChar, 256),
				new DataParameter("TableName", tableName, DataParameterType.NVarChar, 256),
                new DataParameter("Description", dbDesc, DataParameterType.NVarChar, -1),
				new DataParameter("ParentClassId", parentId, DataParameterType.Int, 4),
				new DataParameter("IsSystem", isSystem, DataParameterType.Bit),
				new DataParameter("IsAbstract", isAbstract, DataParameterType.Bit),
                pRetval);
            proc.ExecuteNonQuery(context);
            // Read after execution; the unboxing cast expects the procedure to have set an int, so
            // a DBNull here would throw InvalidCastException.
            return (int)pRetval.Value;
	    }

		/// <summary>
		/// Tag is sent as binary (Image) and converted to DBNull when null; description is passed
		/// as given, without null conversion.
		/// </summary>
		internal static void UpdateMetaClass(MetaDataContext context, int metaClassId, string metaNamespace, string name, string friendlyName, string description, object tag)
		{
			DataService.ThrowIfReadonlyMode();
			
			object dbTag = DBHelper.Null2DBNull(tag);

			var proc = new StoredProcedure("SP_UpdateMetaClass",
					new DataParameter("MetaClassId", metaClassId, DataParameterType.Int, 4),
					new DataParameter("Namespace", metaNamespace, DataParameterType.NVarChar, 1024),
					new DataParameter("Name", name, DataParameterType.NVarChar, 256),
					new DataParameter("FriendlyName", friendlyName, DataParameterType.NVarChar, 256),
					new DataParameter("Description", description, DataParameterType.NVarChar, -1),
                    new DataParameter("Tag", DBHelper.Null2DBNull(tag), DataParameterType.Image));

			proc.ExecuteNonQuery(context);
		}

		/// <summary>
		/// Removes the class by id; any cascading of fields or tables is decided by the procedure,
		/// not by this method.
		/// </summary>
		internal static void DeleteMetaClass(MetaDataContext context, int metaClassId)
		{
			DataService.ThrowIfReadonlyMode();
			
			var proc = new StoredProcedure("SP_DeleteMetaClass",
					new DataParameter("MetaClassId", metaClassId, DataParameterType.Int, 4));

			proc.ExecuteNonQuery(context);
		}

		

		/// <summary>
		/// Read-only lookups skip the read-only-mode check, so they keep working when writes are
		/// blocked.
		/// </summary>
		internal static DataTable LoadMetaClassList(MetaDataContext context)
		{
			var proc = new StoredProcedure("SP_LoadMetaClassList");
			return(proc.ExecuteDataTable(context));
		}

		/// <summary>
		/// Deep is forwarded as a bit together with the namespace; this method does no filtering of
		/// its own and returns whatever rows the procedure selects.
		/// </summary>
		internal static DataTable LoadMetaClassListByNamespace(MetaDataContext context, string metaNamespace, bool deep)
		{
			var proc = new StoredProcedure("SP_LoadMetaClassByNamespace",
					new DataParameter("Namespace", metaNamespace, DataParameterType.NVarChar, 1024),
					new DataParameter("Deep", deep, DataParameterType.Bit));

			return (proc.ExecuteDataTable(context));
		}
		
		
		internal static DataTable LoadMetaClassByName(MetaDataContext context, string name)
		{
			var proc = new StoredProcedure("SP_LoadMetaClassByName",
					new DataParameter("Name", name, DataParameterType.NVarChar, 256));

			return (proc.ExecuteDataTable(context));
		}
		

		internal static DataTable LoadMetaClassById(MetaDataContext context, int metaClassId)
		{
			var proc = new StoredProcedure("SP_LoadMetaClassById",
					new DataParameter("MetaClassId", metaClassId, DataParameterType.Int, 4));

			return (proc.ExecuteDataTable(context));
		}

		/// <summary>
		/// The parent id is sent under the parameter name MetaClassId, which is the name the
		/// procedure expects.
		/// </summary>
		internal static DataTable LoadChildMetaClassList(MetaDataContext context, int parentMetaClassId)
		{
			var proc = new StoredProcedure("SP_LoadChildMetaClassList",
					new DataParameter("MetaClassId", parentMetaClassId, DataParameterType.Int, 4));

			return (proc.ExecuteDataTable(context));
		}

		internal static DataTable LoadMetaClassListByMetaField(MetaDataContext context, int metaFieldId)
		{
			var proc = new StoredProcedure("SP_LoadMetaClassListByMetaField",
					new DataParameter("MetaFieldId", metaFieldId, DataParameterType.Int, 4));

			return (proc.ExecuteDataTable(context));
		}

        /// <summary>
        /// The script text travels in the parameter named FieldListChanged; a null script is sent
        /// as DBNull.
        /// </summary>
        internal static void UpdateMetaSqlScriptTemplate(MetaDataContext context, int metaClassId, string script)
        {
            DataService.ThrowIfReadonlyMode();
            
            object dbScript = DBHelper.Null2DBNull(script);

            var proc = new StoredProcedure("SP_UpdateMetaSqlScriptTemplate",
                    new DataParameter("MetaClassId", metaClassId, DataParameterType.Int, 4),
                    new DataParameter("FieldListChanged", dbScript, DataParameterType.NVarChar, -1));

            proc.ExecuteNonQuery(context);
        }

	    #endregion

	    #region MetaField

	    /// <summary>
	    /// The MetaDataType enum is cast to its int value for DataTypeId, so the enum's numeric
	    /// values must match the type ids stored in the database.
	    /// </summary>
	    internal static int CreateMetaField(MetaDataContext context, string metaNamespace, string name, string friendlyName, string description,
	        MetaDataType dataType, int length, bool allowNulls, bool multiLanguageValue, bool allowSearch, bool isEncrypted)
	    {
	        DataService.ThrowIfReadonlyMode();

	        DataParameter pRetval = new DataParameter("Retval", DataParameterType.Int);
	        pRetval.Direction = System.Data.ParameterDirection.Output;

	        var proc = new StoredProcedure("SP_AddMetaField",
		        new DataParameter("Namespace", metaNamespace, DataParameterType.NVarChar, 1024),
		        new DataParameter("Name", name, DataParameterType.NVarChar, 256),
		        new DataParameter("FriendlyName", friendlyName, DataParameterType.NVarChar, 256),
		        new DataParameter("Description", description, DataParameterType.NVarChar, -1),
		        new DataParameter("DataTypeId", (int)dataType, DataParameterType.Int, 4),
		        new DataParameter("Length", length, DataParameterType.Int, 4),
		        new DataParameter("AllowNulls", allowNulls, DataParameterType.Bit),
		        new DataParameter("MultiLanguageValue", multiLanguageValue, DataParameterType.Bit),
		        new DataParameter("AllowSearch", allowSearch, DataParameterType.Bit),
                new DataParameter("IsEncrypted", isEncrypted, DataParameterType.Bit),
		        pRetval
	        );
	        proc.ExecuteNonQuery(context);
	        // Like CreateMetaClass, the new field's id comes from the Retval output, which is
	        // valid only after ExecuteNonQuery returns.
	        return (int)pRetval.Value;
	    }

        /// <summary>
        /// Same shape as UpdateMetaClass without a Name parameter, so a field's name cannot change
        /// through this call; Tag again goes as binary or DBNull.
        /// </summary>
        internal static void UpdateMetaField(MetaDataContext context, int metaFieldId, string fieldNamespace, string friendlyName, string description, object tag)
		{
			DataService.ThrowIfReadonlyMode();

			var proc = new StoredProcedure("SP_UpdateMetaField",
					new DataParameter("MetaFieldId", metaFieldId, DataParameterType.Int, 4),
					new DataParameter("Namespace", fieldNamespace, DataParameterType.NVarChar, 1024),
					new DataParameter("FriendlyName", friendlyName, DataParameterType.NVarChar, 256),
					new DataParameter("Description", description, DataParameterType.NVarChar, -1),
                    new DataParameter("Tag", DBHelper.Null2DBNull(tag), DataParameterType.Image));

			proc.ExecuteNonQuery(context);
		}

		internal static void DeleteMetaField(MetaDataContext context, int metaFieldId)
		{
			DataService.ThrowIfReadonlyMode();
			
			var proc = new StoredProcedure("SP_DeleteMetaField",
					new DataParameter("MetaFieldId", metaFieldId, DataParameterType.Int, 4));

			proc.ExecuteNonQuery(context);
		}

        /// <summary>
        /// Each of the following flag setters sends one field id and one bit, and changes only that
        /// single attribute of the field.
        /// </summary>
        internal static void MetaFieldSaveHistory(MetaDataContext context, int metaFieldId, bool saveHistory)
        {
            DataService.ThrowIfReadonlyMode();

            var proc = new StoredProcedure("SP_MetaFieldSaveHistory",
                    new DataParameter("MetaFieldId", metaFieldId, DataParameterType.Int, 4),
                    new DataParameter("SaveHistory", saveHistory, DataParameterType.Bit));

            proc.ExecuteNonQuery(context);
        }

		internal static void MetaFieldAllowMultiLanguage(MetaDataContext context, int metaFieldId, bool allowMultiLanguage)
		{
			DataService.ThrowIfReadonlyMode();

			var proc = new StoredProcedure("SP_MetaFieldAllowMultiLanguage",
					new DataParameter("MetaFieldId", metaFieldId, DataParameterType.Int, 4),
					new DataParameter("MultiLanguageValue", allowMultiLanguage, DataParameterType.Bit));

			proc.ExecuteNonQuery(context);
		}

        /// <summary>
        /// Runs two literal procedure names in order through DBHelper directly, bypassing the
        /// resource-key lookup in StoredProcedure. The second runs only if the first returns
        /// without throwing, and both receive the same parameter array. It ignores any caller
        /// context and uses MetaDataContext.Instance.
        /// </summary>
        internal static void MetaFieldEnsureCultureSpecific(int metaFieldId, bool cultureSpecific)
        {
            DataParameter[] parameters = new[]
            {
                new DataParameter("MetaFieldId", metaFieldId, DataParameterType.Int),
                new DataParameter("CultureSpecific", cultureSpecific, DataParameterType.Bit)
            };

            // The long timeout from DataOptions is applied to both commands, since each may touch
            // many property rows.
            var longTimeOut = _dataOptions.Accessor().LongQueryExecutionTimeOut;

            DBHelper.ExecuteNonQuery(
                MetaDataContext.Instance,
                CommandType.StoredProcedure,
                "calretecVersionProperty_EnsureCultureSpecific",
                longTimeOut,
                parameters);
            DBHelper.ExecuteNonQuery(
                MetaDataContext.Instance,
                CommandType.StoredProcedure,
                "CatalogContentProperty_EnsureCultureSpecific",
                longTimeOut,
                parameters);
        }

        /// <summary>
        /// Toggles whether the field accepts nulls; the bit is passed straight to the procedure.
        /// </summary>
        internal static void MetaFieldAllowNulls(MetaDataContext context, int metaFieldId, bool allowNulls)
        {
            DataService.ThrowIfReadonlyMode();

            var proc = new StoredProcedure("SP_MetaFieldAllowNulls",
                    new DataParameter("MetaFieldId", metaFieldId, DataParameterType.Int, 4),
                    new DataParameter("AllowNulls", allowNulls, DataParameterType.Bit));

            proc.ExecuteNonQuery(context);
        }

		internal static void MetaFieldAllowSearch(MetaDataContext context, int metaFieldId, bool allowSearch)
		{
			DataService.ThrowIfReadonlyMode();

			var proc = new StoredProcedure("SP_MetaFieldAllowSearch",
					new DataParameter("MetaFieldId", metaFieldId, DataParameterType.Int, 4),
					new DataParameter("AllowSearch", allowSearch, DataParameterType.Bit));

			proc.ExecuteNonQuery(context);

		}


        /// <summary>
        /// Changes only the stored encryption flag for the field; no values are re-encrypted or
        /// decrypted in this method.
        /// </summary>
        internal static void MetaFieldIsEncrypted(MetaDataContext context, int metaFieldId, bool isEncrypted)
        {
            DataService.ThrowIfReadonlyMode();

            var proc = new StoredProcedure("SP_MetaFieldIsEncrypted",
                    new DataParameter("MetaFieldId", metaFieldId, DataParameterType.Int, 4),
                    new DataParameter("IsEncrypted", isEncrypted, DataParameterType.Bit));

            proc.ExecuteNonQuery(context);
        }

		internal static DataTable LoadMetaFieldList(MetaDataContext context)
		{
			var proc = new StoredProcedure("SP_LoadMetaFieldList");
			return(proc.ExecuteDataTable(context));
		}

		internal static DataTable LoadMetaFieldListByMetaClassId(MetaDataContext context, int metaClassId)
		{
			// No type or size is given for MetaClassId, unlike most parameters here, so
			// DataParameter works from the boxed int alone.
			var proc = new StoredProcedure("SP_LoadMetaFieldListByMetaClassId",
					new DataParameter("MetaClassId", metaClassId));

			return(proc.ExecuteDataTable(context));
		}
			
		internal static DataTable LoadMetaFieldListByNamespace(MetaDataContext context, string metaNamespace, bool deep)
		{
			var proc = new StoredProcedure("SP_LoadMetaFieldByNamespace",
					new DataParameter("Namespace", metaNamespace, DataParameterType.NVarChar, 1024),
					new DataParameter("Deep", deep, DataParameterType.Bit));

			return(proc.ExecuteDataTable(context));
		}
		
		internal static DataTable LoadMetaFieldByName(MetaDataContext context, string metaFieldName)
		{
			var proc = new StoredProcedure("SP_LoadMetaFieldByName",
					new DataParameter("Name", metaFieldName, DataParameterType.NVarChar, 256));

			return(proc.ExecuteDataTable(context));
		}


		internal static DataTable LoadMetaFieldById(MetaDataContext context, int metaFieldId)
		{
			var proc = new StoredProcedure("SP_LoadMetaField",
					new DataParameter("MetaFieldId", metaFieldId, DataParameterType.Int, 4));

			return(proc.ExecuteDataTable(context));
		}

		/// <summary>
		/// Asks the database for a field name not yet in use, based on the requested one; the
		/// result comes back through a 256-character output parameter.
		/// </summary>
		internal static string GetUniqueFieldName(MetaDataContext context, string name)
		{
			DataParameter uniqueName = new DataParameter("UniqueName", DataParameterType.NVarChar, 256);
			uniqueName.Direction = System.Data.ParameterDirection.Output;

			var proc = new StoredProcedure("SP_GetUniqueFieldName",
					new DataParameter("Name", name, DataParameterType.NVarChar, 256),
					uniqueName);

			proc.ExecuteNonQuery(context);

			// Read only after execution has filled the output; the cast to string expects a
			// non-null value.
			return (string)uniqueName.Value;
		}

		#endregion

		#region MetaAttribute

		internal static MetaAttributeCollection LoadMetaAttributes(MetaDataContext context, int ownerId, MetaAttributeOwnerType ownerType)
		{
			var proc = new StoredProcedure("SP_LoadMetaAttributes",
					new DataParameter("AttrOwnerId", ownerId, DataParameterType.Int, 4),
					new DataParameter("AttrOwnerType", (int)ownerType, DataParameterType.Int, 4));

			MetaAttributeCollection metaAttributes;
			// The reader is disposed as soon as the using block ends, so the
			// MetaAttributeCollection constructor must read everything it needs before returning.
			using (IDataReader reader = proc.ExecuteReader(context).DataReader)
			{
				// The owner type passed here is the same ownerType that was used for
				// the query.
				metaAttributes = new MetaAttributeCollection(context, ownerId, ownerType, reader);
			}
			return metaAttributes;
		}

		#endregion

		#region MetaFieldToMetaClass

		/// <summary>
		/// Weight is stored with the link and sets the field's position within the class.
		/// </summary>
		internal static void AddMetaFieldToMetaClass(MetaDataContext context, int metaClassId, int metaFieldId, int weight)
		{
			DataService.ThrowIfReadonlyMode();

			var proc = new StoredProcedure("SP_AddMetaFieldToMetaClass",
					new DataParameter("MetaClassId", metaClassId, DataParameterType.Int, 4),
					new DataParameter("MetaFieldId", metaFieldId, DataParameterType.Int, 4),
					new DataParameter("Weight", weight, DataParameterType.Int, 4));

			proc.ExecuteNonQuery(context);
		}

		/// <summary>
		/// Builds a two-column DataTable from the mappings and sends it as one parameter, along
		/// with the view name and class id. For example, {"Title": "nvarchar", "Old": null} yields
		/// a single row (Title, nvarchar).
		/// </summary>
		internal static void GenerateMetaClassView(MetaDataContext context, string viewName, IDictionary<string, string> columnMappings, int metaClassId)
		{
			DataService.ThrowIfReadonlyMode();

			DataTable columnMappingTable = new DataTable();
			columnMappingTable.Columns.Add("MetaFieldName", typeof(string));
			columnMappingTable.Columns.Add("DataTypeName", typeof(string));

			foreach (KeyValuePair<string, string> mapping in columnMappings)
			{
				// Entries whose data type name is null are left out of the view definition
				// entirely rather than sent as null rows.
				if (mapping.Value != null)
				{
					DataRow columnRow = columnMappingTable.NewRow();
					columnRow["MetaFieldName"] = mapping.Key;
					columnRow["DataTypeName"] = mapping.Value;
					columnMappingTable.Rows.Add(columnRow);
				}
			}

            // The literal procedure name is passed straight to DBHelper, so it is not resolved
            // through AsyncResources like the StoredProcedure calls.
            DBHelper.ExecuteNonQuery(context, System.Data.CommandType.StoredProcedure, "mdpsp_sys_CreateMetaClassView",
                               new DataParameter("ViewName", viewName),
                               new DataParameter("MetaClassId", metaClassId),
                               new DataParameter("ColumnMappings", columnMappingTable)
                               );

		}

		internal static void DeleteMetaFieldFromMetaClass(MetaDataContext context, int metaClassId, int metaFieldId)
		{
			DataService.ThrowIfReadonlyMode();

			var proc = new StoredProcedure("SP_DeleteMetaFieldFromMetaClass",
					new DataParameter("MetaClassId", metaClassId, DataParameterType.Int, 4),
					new DataParameter("MetaFieldId", metaFieldId, DataParameterType.Int, 4));

			proc.ExecuteNonQuery(context);
		}

		/// <summary>
		/// Reads only the first row; an empty result means the field is not linked to the class and
		/// yields 0.
		/// </summary>
		internal static int LoadMetaFieldWeight(MetaDataContext context, int metaClassId, int metaFieldId)
		{
			var proc = new StoredProcedure("SP_LoadMetaFieldWeight",
					new DataParameter("MetaClassId", metaClassId, DataParameterType.Int, 4),
					new DataParameter("MetaFieldId", metaFieldId, DataParameterType.Int, 4));

            int result;
			DataTable dt = proc.ExecuteDataTable(context);
			if (dt.Rows.Count == 0)
			{
				result = 0;
			}
			else
			{
                // Unboxing requires the Weight column to hold a non-null int.
                result = (int)dt.Rows[0]["Weight"];
			}
			return result;
		}

		internal static void UpdateMetaFieldWeight(MetaDataContext context, int metaClassId, int metaFieldId, int weight)
		{
			DataService.ThrowIfReadonlyMode();

			var proc = new StoredProcedure("SP_UpdateMetaFieldWeight",
					new DataParameter("MetaClassId", metaClassId, DataParameterType.Int, 4),
					new DataParameter("MetaFieldId", metaFieldId, DataParameterType.Int, 4),
					new DataParameter("Weight", weight, DataParameterType.Int, 4));

			proc.ExecuteNonQuery(context);
		}

		/// <summary>
		/// Uses the same weight-loading procedure as LoadMetaFieldWeight but reads its Enabled
		/// column. No row gives false, so an unlinked field reports as disabled.
		/// </summary>
		internal static bool LoadMetaFieldEnabled(MetaDataContext context, int metaClassId, int metaFieldId)
		{
			var proc = new StoredProcedure("SP_LoadMetaFieldWeight",
					new DataParameter("MetaClassId", metaClassId, DataParameterType.Int, 4),
					new DataParameter("MetaFieldId", metaFieldId, DataParameterType.Int, 4));

		    bool result;
			DataTable dt = proc.ExecuteDataTable(context);
			if (dt.Rows.Count == 0)
			{
			    result = false;
			}
			else
			{
			    result = (bool)dt.Rows[0]["Enabled"];
			}
		    return result;
		}

        /// <summary>
        /// Sets the enabled bit on the class-to-field link only; the link itself and its weight
        /// stay as they are.
        /// </summary>
        internal static void UpdateMetaFieldEnabled(MetaDataContext context, int metaClassId, int metaFieldId, bool enabled)
		{
			DataService.ThrowIfReadonlyMode();

			var proc = new StoredProcedure("SP_UpdateMetaFieldEnabled",
					new DataParameter("MetaClassId", metaClassId, DataParameterType.Int, 4),
					new DataParameter("MetaFieldId", metaFieldId, DataParameterType.Int, 4),
					new DataParameter("Enabled", enabled, DataParameterType.Bit));
			proc.ExecuteNonQuery(context);
		}
		#endregion

		#region MetaObject
		internal static DataTable LoadMultiValueDictionary(MetaDataContext context, int metaKey)
		{
		    var proc = new StoredProcedure("SP_LoadMultiValueDictionary",
					new DataParameter("MetaKey", metaKey));

			return(proc.ExecuteDataTable(context));
		}

		/// <summary>
		/// Treats the first column of the first row as a usage count, so a count of 3 gives true
		/// and 0 gives false. An empty result also gives false, and the reader is disposed before
		/// either return.
		/// </summary>
		internal static bool IsMultiDictionaryItemInUse(MetaDataContext context, MetaDictionaryItem item)
		{
			var proc = new StoredProcedure("SP_LoadDictionaryMultiItemUsages",
					new DataParameter("MetaDictionaryId", item.Id));

			using (IDataReader reader = proc.ExecuteReader(context).DataReader)
			{
				if (reader.Read())
				{
					return ((int)reader[0] > 0);
				}
			}

			return false;
		}

		/// <summary>
		/// Same count check as the multi-value version, but scoped by the item's owning field id as
		/// well as the dictionary item id.
		/// </summary>
		internal static bool IsSingleDictionaryItemInUse(MetaDataContext context, MetaDictionaryItem item)
		{
			var proc = new StoredProcedure("SP_LoadDictionarySingleItemUsages",
					new DataParameter("MetaFieldId", item.OwnerMetaFieldId),
					new DataParameter("MetaDictionaryId", item.Id));

			using (IDataReader reader = proc.ExecuteReader(context).DataReader)
			{
				if (reader.Read())
				{
					return ((int)reader[0] > 0);
				}
			}

			return false;
		}

		/// <summary>
		/// Loads the stored file row for one meta key; whether the file bytes come back depends on
		/// how UpdateMetaFile stored them.
		/// </summary>
		internal static DataTable LoadMetaFile(MetaDataContext context, int metaKey)
		{
			var proc = new StoredProcedure("SP_LoadMetaFile",
					new DataParameter("MetaKey", metaKey));

			return(proc.ExecuteDataTable(context));
		}
		

		internal static DataTable LoadMetaStringDictionary(MetaDataContext context, int metaKey)
		{
			var proc = new StoredProcedure("SP_LoadMetaStringDictionary",
					new DataParameter("MetaKey", metaKey));

			return(proc.ExecuteDataTable(context));
		}

		internal static DataTable LoadMetaObjectValue(MetaDataContext context, int metaKey)
		{
			var proc = new StoredProcedure("SP_LoadMetaObjectValue",
					new DataParameter("MetaKey", metaKey));

			return(proc.ExecuteDataTable(context));
		}

		/// <summary>
		/// Sends every item id as one row of a single-column table so the procedure can replace the
		/// key's whole selection in one call. An empty sequence sends an empty table, and duplicate
		/// ids are not removed.
		/// </summary>
		internal static void SaveMultiValueDictionary(MetaDataContext context, int metaKey, IEnumerable<MetaDictionaryItem> items)
		{
			DataService.ThrowIfReadonlyMode();

			DataTable valuesTable = new DataTable();
			valuesTable.Columns.Add("ID", typeof(int));
			foreach (MetaDictionaryItem item in items)
			{
				var newRow = valuesTable.NewRow();
				newRow["ID"] = item.Id;
				valuesTable.Rows.Add(newRow);
			}

			var proc = new StoredProcedure("SP_SaveMultiValueDictionary",
					new DataParameter("MetaKey", metaKey),
					new DataParameter("DictionaryValues", valuesTable));

			proc.ExecuteNonQuery(context);
		}

		/// <summary>
		/// A null dictionary still sends an empty two-column table rather than skipping the call.
		/// </summary>
		internal static void SaveStringDictionary(MetaDataContext context, int metaKey, MetaStringDictionary dictionaryValues)
		{
			DataService.ThrowIfReadonlyMode();

			DataTable valuesTable = new DataTable();
			valuesTable.Columns.Add("Key", typeof(string));
			valuesTable.Columns.Add("Value", typeof(string));
			if (dictionaryValues != null)
			{
				// Entries are read as non-generic DictionaryEntry values, so each key and value is
				// boxed as object and assigned into the string columns.
				foreach (DictionaryEntry entry in dictionaryValues)
				{
					DataRow newRow = valuesTable.NewRow();
					newRow["Key"] = entry.Key;
					newRow["Value"] = entry.Value;
					valuesTable.Rows.Add(newRow);
				}
			}

			var proc = new StoredProcedure("SP_SaveMetaStringDictionary",
					new DataParameter("MetaKey", metaKey),
					new DataParameter("DictionaryValues", valuesTable));

			proc.ExecuteNonQuery(context);
		}

		/// <summary>
		/// Deletes only the object-reference value for this meta key; the referenced object itself
		/// is not touched here.
		/// </summary>
		internal static void DeleteMetaObjectValue(MetaDataContext context, int metaKey)
		{
			DataService.ThrowIfReadonlyMode();

			var proc = new StoredProcedure("SP_DeleteMetaObjectValue",
					new DataParameter("MetaKey", metaKey));

			proc.ExecuteNonQuery(context);
		}

		/// <summary>
		/// Points the meta key at an object identified by both its class id and its object id.
		/// </summary>
		internal static void UpdateMetaObjectValue(MetaDataContext context, int metaKey, int metaClassId, int metaObjectId)
		{
			DataService.ThrowIfReadonlyMode();

			var proc = new StoredProcedure("SP_UpdateMetaObjectValue",
					new DataParameter("MetaKey", metaKey),
					new DataParameter("MetaClassId", metaClassId),
					new DataParameter("MetaObjectId", metaObjectId));

			proc.ExecuteNonQuery(context);
		}

        /// <summary>
        /// fileValue must not be null; its name, content type, size and timestamps are always sent.
        /// </summary>
        internal static void UpdateMetaFile(MetaDataContext context, int metaKey, MetaFile fileValue)
        {
            DataService.ThrowIfReadonlyMode();

            // File bytes go to the database only when the context's storage type is DataBase;
            // otherwise Data is DBNull and only the file's metadata is written.
            object fileBuffer = (context.MetaFileDataStorageType == MetaFileDataStorageType.DataBase) ? fileValue.Buffer : System.DBNull.Value;

			var proc = new StoredProcedure("SP_UpdateMetaFile",
                    new DataParameter("MetaKey", metaKey),
                    new DataParameter("FileName", fileValue.Name),
                    new DataParameter("ContentType", fileValue.ContentType),
                    new DataParameter("Size", fileValue.Size),
                    new DataParameter("Data", fileBuffer, DataParameterType.Image),
                    new DataParameter("CreationTime", fileValue.CreationTime),
                    new DataParameter("LastReadTime", fileValue.LastReadTime),
                    new DataParameter("LastWriteTime", fileValue.LastWriteTime));

			proc.ExecuteNonQuery(context);
		}

		internal static void DeleteMetaFile(MetaDataContext context, int metaKey)
		{
			DataService.ThrowIfReadonlyMode();

			var proc = new StoredProcedure("SP_DeleteMetaFile",
					new DataParameter("MetaKey", metaKey));

			proc.ExecuteNonQuery(context);
		}

		#endregion

		#region MetaObject
		/// <summary>
		/// The class's TableName selects the concrete per-class procedure. A null or empty context
		/// language is sent as DBNull rather than as an empty string.
		/// </summary>
		internal static DataTable LoadMetaObject(MetaDataContext context, MetaClass metaClass, int metaObjectId)
		{
            var proc = new StoredProcedure("SPAT_TABLE_Get",
                metaClass.TableName,
                new DataParameter("ObjectId", metaObjectId),
                new DataParameter("Language", (string.IsNullOrEmpty(context.Language))?DBNull.Value:context.Language));

			return(proc.ExecuteDataTable(context));
		}

        /// <summary>
        /// Sends the fixed audit and language parameters followed by the class-specific field
        /// values in one call. It returns the id from Retval if the procedure set one, otherwise
        /// the id passed in. For example, passing 12 returns 57 if Retval holds 57, and returns 12
        /// if Retval is DBNull.
        /// </summary>
        internal static int UpdateMetaObject(MetaDataContext context, MetaClass metaClass, int metaObjectId, string creatorId, DateTime created, string modifierId, DateTime modified, IEnumerable<DataParameter> metaParameters)
		{
			DataService.ThrowIfReadonlyMode();

			DataParameter retVal = new DataParameter("Retval", System.Data.SqlDbType.Int);
			retVal.Direction = System.Data.ParameterDirection.Output;

			var commonParams = new[]
			    {
			        new DataParameter("ObjectId", metaObjectId),
			        new DataParameter("CreatorId", (object)creatorId ?? DBNull.Value),
			        new DataParameter("Created", created),
			        new DataParameter("ModifierId", (object)modifierId ?? DBNull.Value),
			        new DataParameter("Modified", modified),
                    new DataParameter("Language", (string.IsNullOrEmpty(context.Language))?DBNull.Value:context.Language),
			        retVal
			    };

			// Common parameters come first and metaParameters are appended in their own order;
			// metaParameters must not be null or Concat throws.
			DataParameter[] parameters = commonParams.Concat(metaParameters).ToArray();

			var proc =
                new StoredProcedure("SPAT_TABLE_Update", metaClass.TableName, parameters);

			proc.ExecuteNonQuery(context);

			if (retVal.Value != DBNull.Value)
				return (int)retVal.Value;

			return metaObjectId;
		}

		/// <summary>
		/// Returns the open DataResult without disposing it, so the caller owns its reader and must
		/// dispose it.
		/// </summary>
		internal static DataResult ListMetaObjects(MetaDataContext context, MetaClass metaClass)
		{
            var proc = new StoredProcedure("SPAT_TABLE_List", metaClass.TableName);

			return(proc.ExecuteReader(context));
		}

		/// <summary>
		/// Replaces the empty params array with the caller's parameters through the settable
		/// Parameters property; the returned reader is again left for the caller to dispose.
		/// </summary>
		internal static DataResult ListMetaObjects(MetaDataContext context, MetaClass metaClass, DataParameter[] parameters)
        {
            var proc = new StoredProcedure("SPAT_TABLE_List", metaClass.TableName) { Parameters = parameters };

			return(proc.ExecuteReader(context));
		}
		
		internal static void DeleteMetaObject(MetaDataContext context, MetaClass metaClass, int metaObjectId)
		{
			DataService.ThrowIfReadonlyMode();

            // Removes one object row from the class's own table, chosen through the formatted
            // procedure name.
            var proc = new StoredProcedure("SPAT_TABLE_Delete", metaClass.TableName, new DataParameter("ObjectId", metaObjectId));

			proc.ExecuteNonQuery(context);
		}
		#endregion

        /// <summary>
        /// Holds a resolved procedure name and its parameters and forwards execution to DBHelper as
        /// a stored-procedure command in each of three result shapes.
        /// </summary>
        private class StoredProcedure
        {
            public StoredProcedure(string resourceKey, string tableName, params DataParameter[] parameters)
            {
                // The resource value is used as a format string with the table name as argument
                // {0}. If the resolved text were "P_{0}" and tableName "Orders", Name would be
                // "P_Orders".
                Name = string.Format(AsyncResources.GetConstantValue(resourceKey), tableName);
                Parameters = parameters;
            }
            public StoredProcedure(string resourceKey, params DataParameter[] parameters)
            {
                // Resolves the key directly to a procedure name, with no table formatting.
                Name = AsyncResources.GetConstantValue(resourceKey);
                Parameters = parameters;
            }
            public string Name { get; }
            /// <summary>
            /// Settable after construction so ListMetaObjects can attach parameters through an
            /// object initializer.
            /// </summary>
            public DataParameter[] Parameters { get; set; }
            public DataResult ExecuteReader(MetaDataContext context)
            {
                return DBHelper.ExecuteReader(context, CommandType.StoredProcedure, Name, Parameters);
            }
            /// <summary>
            /// The DataResult from a non-query is returned, but every caller here ignores it and
            /// reads output parameters instead.
            /// </summary>
            public DataResult ExecuteNonQuery(MetaDataContext context)
            {
                return DBHelper.ExecuteNonQuery(context, CommandType.StoredProcedure, Name, Parameters);
            }
            public DataTable ExecuteDataTable(MetaDataContext context)
            {
                return DBHelper.ExecuteDataTable(context, CommandType.StoredProcedure, Name, Parameters);
            }
        }
    }
}
