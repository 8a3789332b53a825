using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using Mediachase.Commerce.Orders.Managers;

namespace Mediachase.Commerce.Orders.ImportExport
{
    /// <summary>
    /// Exports the taxes to a CSV file and imports them from one: a row for each tax value of each jurisdiction of its
    /// jurisdiction group and each language of the tax, its columns in the order <see cref="TaxImportExportRow"/> reads
    /// them, after a header line. "null" stands for an empty value.
    /// </summary>
    public class TaxImportExport
    {
        private const string ExportQuery =
            "select j.DisplayName, j.StateProvinceCode, j.CountryCode, j.ZipPostalCodeStart, j.ZipPostalCodeEnd, j.City, j.District, j.County, j.GeoCode, j.Code, " +
            "g.DisplayName, g.Code, l.DisplayName, t.Name, t.SortOrder, l.LanguageCode, v.TaxCategory, v.Percentage, v.AffectiveDate, t.TaxType " +
            "from TaxValue v join Tax t on t.TaxId = v.TaxId join TaxLanguage l on l.TaxId = t.TaxId " +
            "join JurisdictionGroup g on g.JurisdictionGroupId = v.JurisdictionGroupId " +
            "join JurisdictionRelation r on r.JurisdictionGroupId = g.JurisdictionGroupId join Jurisdiction j on j.JurisdictionId = r.JurisdictionId " +
            "order by t.Name, g.Code, j.Code, l.LanguageCode";

        private static readonly string[] Columns =
        {
            "JurisdictionName", "StateProvinceCode", "CountryCode", "ZipPostalCodeStart", "ZipPostalCodeEnd", "City", "District", "County",
            "GeoCode", "JurisdictionCode", "JurisdictionGroupName", "JurisdictionGroupCode", "TaxNativeName", "TaxName", "SortOrder",
            "LanguageCode", "TaxCategory", "Percentage", "EffectiveDate", "TaxType"
        };

        /// <summary>
        /// Writes every tax of the database to the file.
        /// </summary>
        /// <param name="fileName">The CSV file to write.</param>
        public void Export(string fileName)
        {
            var lines = new List<string> { string.Join(",", Columns) };
            using (var connection = Open())
            using (var reader = new SqlCommand(ExportQuery, connection).ExecuteReader())
            {
                while (reader.Read())
                {
                    var row = new TaxImportExportRow
                    {
                        JurisdictionName = Text(reader, 0), StateProvinceCode = Text(reader, 1), CountryCode = Text(reader, 2),
                        ZipPostalCodeStart = Text(reader, 3), ZipPostalCodeEnd = Text(reader, 4), City = Text(reader, 5),
                        District = Text(reader, 6), County = Text(reader, 7), GeoCode = Text(reader, 8), JurisdictionCode = Text(reader, 9),
                        JurisdictionGroupName = Text(reader, 10), JurisdictionGroupCode = Text(reader, 11), TaxNativeName = Text(reader, 12),
                        TaxName = Text(reader, 13), SortOrder = Convert.ToInt32(reader[14], CultureInfo.InvariantCulture),
                        LanguageCode = Text(reader, 15), TaxCategory = Text(reader, 16),
                        Percentage = Convert.ToDouble(reader[17], CultureInfo.InvariantCulture),
                        EffectiveDate = Convert.ToDateTime(reader[18], CultureInfo.InvariantCulture),
                        TaxType = (TaxType)Convert.ToInt32(reader[19], CultureInfo.InvariantCulture)
                    };
                    lines.Add(string.Join(",", new[]
                    {
                        row.JurisdictionName, row.StateProvinceCode, row.CountryCode, row.ZipPostalCodeStart, row.ZipPostalCodeEnd, row.City,
                        row.District, row.County, row.GeoCode, row.JurisdictionCode, row.JurisdictionGroupName, row.JurisdictionGroupCode,
                        row.TaxNativeName, row.TaxName, row.SortOrder.ToString(CultureInfo.InvariantCulture), row.LanguageCode, row.TaxCategory,
                        row.Percentage.ToString("R", CultureInfo.InvariantCulture), row.EffectiveDate.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture),
                        row.TaxType.ToString()
                    }.Select(Field)));
                }
            }
            File.WriteAllLines(fileName, lines, Encoding.UTF8);
        }

        /// <summary>
        /// Adds the taxes of the file: jurisdictions and groups are found by code and taxes by name (made when missing),
        /// the tax's name in the row's language is set, and its value for the group, category and date is set or added.
        /// </summary>
        /// <param name="fileName">The CSV file to read.</param>
        public void Import(string fileName)
        {
            var table = new DataTable();
            var lines = File.ReadAllLines(fileName).Where(line => line.Length > 0).ToList();
            foreach (var column in Parse(lines[0]))
            {
                table.Columns.Add(column);
            }
            foreach (var line in lines.Skip(1))
            {
                table.Rows.Add(Parse(line).Cast<object>().ToArray());
            }

            using (var connection = Open())
            using (var transaction = connection.BeginTransaction())
            {
                foreach (DataRow dataRow in table.Rows)
                {
                    var row = new TaxImportExportRow(dataRow);
                    int groupId = FindOrAdd(connection, transaction, "select JurisdictionGroupId from JurisdictionGroup where Code = @Code",
                        "insert into JurisdictionGroup (DisplayName, JurisdictionType, Code) values (@Name, @Type, @Code)",
                        "@Code", row.JurisdictionGroupCode, "@Name", row.JurisdictionGroupName, "@Type", (int)JurisdictionManager.JurisdictionType.Tax);
                    int jurisdictionId = FindOrAdd(connection, transaction, "select JurisdictionId from Jurisdiction where Code = @Code",
                        "insert into Jurisdiction (DisplayName, StateProvinceCode, CountryCode, JurisdictionType, ZipPostalCodeStart, ZipPostalCodeEnd, City, District, County, GeoCode, Code) " +
                        "values (@Name, @State, @Country, @Type, @ZipStart, @ZipEnd, @City, @District, @County, @GeoCode, @Code)",
                        "@Code", row.JurisdictionCode, "@Name", row.JurisdictionName, "@State", row.StateProvinceCode, "@Country", row.CountryCode,
                        "@Type", (int)JurisdictionManager.JurisdictionType.Tax, "@ZipStart", row.ZipPostalCodeStart, "@ZipEnd", row.ZipPostalCodeEnd,
                        "@City", row.City, "@District", row.District, "@County", row.County, "@GeoCode", row.GeoCode);
                    FindOrAdd(connection, transaction, "select JurisdictionId from JurisdictionRelation where JurisdictionId = @Jurisdiction and JurisdictionGroupId = @Group",
                        "insert into JurisdictionRelation (JurisdictionId, JurisdictionGroupId) values (@Jurisdiction, @Group)",
                        "@Jurisdiction", jurisdictionId, "@Group", groupId);
                    int taxId = FindOrAdd(connection, transaction, "select TaxId from Tax where Name = @Name",
                        "insert into Tax (TaxType, Name, SortOrder) values (@Type, @Name, @SortOrder)",
                        "@Name", row.TaxName, "@Type", (int)row.TaxType, "@SortOrder", row.SortOrder);
                    int languageId = FindOrAdd(connection, transaction, "select TaxLanguageId from TaxLanguage where TaxId = @Tax and LanguageCode = @Language",
                        "insert into TaxLanguage (DisplayName, LanguageCode, TaxId) values (@Name, @Language, @Tax)",
                        "@Tax", taxId, "@Language", row.LanguageCode, "@Name", row.TaxNativeName);
                    Execute(connection, transaction, "update TaxLanguage set DisplayName = @Name where TaxLanguageId = @Id", "@Name", row.TaxNativeName, "@Id", languageId);
                    int valueId = FindOrAdd(connection, transaction,
                        "select TaxValueId from TaxValue where TaxId = @Tax and JurisdictionGroupId = @Group and TaxCategory = @Category and AffectiveDate = @Date",
                        "insert into TaxValue (Percentage, TaxId, TaxCategory, JurisdictionGroupId, AffectiveDate) values (@Percentage, @Tax, @Category, @Group, @Date)",
                        "@Tax", taxId, "@Group", groupId, "@Category", row.TaxCategory, "@Date", row.EffectiveDate, "@Percentage", row.Percentage);
                    Execute(connection, transaction, "update TaxValue set Percentage = @Percentage where TaxValueId = @Id", "@Percentage", row.Percentage, "@Id", valueId);
                }
                transaction.Commit();
            }
            OrderCache.Clear();
        }

        private static SqlConnection Open()
        {
            var connection = new SqlConnection(OrderDataHelper.CreateConfigDataCommand().ConnectionString);
            connection.Open();
            return connection;
        }

        private static string Text(IDataRecord record, int index)
        {
            return record.IsDBNull(index) ? null : Convert.ToString(record[index], CultureInfo.InvariantCulture);
        }

        /// <summary>A CSV field: "null" for no value, quoted when it holds a comma, a quote or a line break.</summary>
        private static string Field(string value)
        {
            if (value == null)
            {
                return "null";
            }
            return value.IndexOfAny(new[] { ',', '"', '\r', '\n' }) < 0 ? value : "\"" + value.Replace("\"", "\"\"") + "\"";
        }

        /// <summary>The fields of a CSV line, quoted ones unquoted.</summary>
        private static List<string> Parse(string line)
        {
            var fields = new List<string>();
            var field = new StringBuilder();
            bool quoted = false;
            for (int i = 0; i < line.Length; i++)
            {
                char c = line[i];
                if (quoted && c == '"' && i + 1 < line.Length && line[i + 1] == '"')
                {
                    field.Append('"');
                    i++;
                }
                else if (c == '"')
                {
                    quoted = !quoted;
                }
                else if (c == ',' && !quoted)
                {
                    fields.Add(field.ToString());
                    field.Clear();
                }
                else
                {
                    field.Append(c);
                }
            }
            fields.Add(field.ToString());
            return fields;
        }

        /// <summary>
        /// The id the select finds, or that of the row the insert adds; the parameters are name and value pairs.
        /// </summary>
        private static int FindOrAdd(SqlConnection connection, SqlTransaction transaction, string select, string insert, params object[] parameters)
        {
            var found = Command(connection, transaction, select, parameters).ExecuteScalar();
            if (found != null && found != DBNull.Value)
            {
                return Convert.ToInt32(found, CultureInfo.InvariantCulture);
            }
            return Convert.ToInt32(Command(connection, transaction, insert + "; select scope_identity()", parameters).ExecuteScalar(), CultureInfo.InvariantCulture);
        }

        private static void Execute(SqlConnection connection, SqlTransaction transaction, string sql, params object[] parameters)
        {
            Command(connection, transaction, sql, parameters).ExecuteNonQuery();
        }

        private static SqlCommand Command(SqlConnection connection, SqlTransaction transaction, string sql, object[] parameters)
        {
            var command = new SqlCommand(sql, connection, transaction);
            for (int i = 0; i < parameters.Length; i += 2)
            {
                command.Parameters.AddWithValue((string)parameters[i], parameters[i + 1] ?? DBNull.Value);
            }
            return command;
        }
    }
}
