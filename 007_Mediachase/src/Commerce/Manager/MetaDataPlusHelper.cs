/*
 * Flattens the meta fields of the given namespaces into a seven-column "MetaFields" table, one row
 * per field, for use as a data source. Enum data types are reported under dictionary names.
 */
using System.Data;
using Mediachase.MetaDataPlus;
using Mediachase.MetaDataPlus.Configurator;
using System;

namespace Mediachase.Commerce.Manager
{
	public static class MetaDataPlusHelper
	{
		public static DataTable GetMetaFieldsDataSource(MetaDataContext context, params string[] namespaces)
		{
			//create datasource
			DataTable dataSource = new DataTable("MetaFields");
			dataSource.Columns.Add(new DataColumn("Id", typeof(int)));
			dataSource.Columns.Add(new DataColumn("Name", typeof(string)));
			dataSource.Columns.Add(new DataColumn("DataType", typeof(string)));
			dataSource.Columns.Add(new DataColumn("MultiLanguage", typeof(bool)));
			dataSource.Columns.Add(new DataColumn("Compare", typeof(bool)));
			dataSource.Columns.Add(new DataColumn("Search", typeof(bool)));
            dataSource.Columns.Add(new DataColumn("FriendlyName", typeof(string)));

			foreach (MetaField field in MetaField.GetList(context, namespaces)) {

				// Compare is true only when the field has a "UseInComparing" attribute whose text
				// parses as true. A value that bool.Parse cannot read throws FormatException.
				bool displayCompare = field.Attributes.ContainsKey("UseInComparing") && bool.Parse(field.Attributes["UseInComparing"]);

				string datatype;
				// Only the two enum types are renamed; for example, EnumMultiValue becomes
				// DictionaryMultiValue. Other types keep their enum name as text.
				if(field.DataType.ToString().Equals("EnumSingleValue")) {
					datatype = "DictionarySingleValue";
				} else if (field.DataType.ToString().Equals("EnumMultiValue")) {
					datatype = "DictionaryMultiValue";
				} else {
					datatype = field.DataType.ToString();
				}

				DataRow row = dataSource.NewRow();
				row["Id"] = field.Id;
				row["Name"] = field.Name;
				row["DataType"] = datatype;
				row["MultiLanguage"] = field.MultiLanguageValue;
				row["Compare"] = displayCompare;
				row["Search"] = field.SafeAllowSearch;
                row["FriendlyName"] = field.FriendlyName;

				dataSource.Rows.Add(row);
			}
			return dataSource;
		}
	}
}
