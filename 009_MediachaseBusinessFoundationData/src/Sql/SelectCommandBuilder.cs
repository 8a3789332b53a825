using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Text;
using Microsoft.Data.SqlClient;
using Mediachase.BusinessFoundation.Data.Sql.Management;

namespace Mediachase.BusinessFoundation.Data.Sql
{
	/// <summary>
	/// Builds the select query of a table config. The primary table is aliased AAA; the inner select
	/// gathers the columns of the primary, extended, joined and sub tables and the computed
	/// columns, and filters, sorting and paging apply to its result by column name.
	/// </summary>
	public class SelectCommandBuilder : SqlCommandBuilder
	{
		#region Const
		/// <summary>
		/// The alias of the primary table, used by computed column expressions.
		/// </summary>
		public const string PrimaryTableAlias = "AAA";
		private const string RowNumberColumn = "__RowNumber";
		#endregion

		#region Fields
		private FilterElementCollection _filters;
		private SortingElementCollection _sorting;
		private int _startIndex;
		private int _recordsToRetrive = int.MaxValue;
		private int _maxCount;
		private string _customSelectedField;
		#endregion

		#region Constructors
		public SelectCommandBuilder(TableConfig config)
			: this(config, new FilterElementCollection(), new SortingElementCollection())
		{
		}

		public SelectCommandBuilder(string table, FilterElementCollection filters, SortingElementCollection sorting)
			: base(table)
		{
			_filters = filters ?? new FilterElementCollection();
			_sorting = sorting ?? new SortingElementCollection();
		}

		public SelectCommandBuilder(TableConfig config, FilterElementCollection filters, SortingElementCollection sorting)
			: base(config)
		{
			_filters = filters ?? new FilterElementCollection();
			_sorting = sorting ?? new SortingElementCollection();
		}
		#endregion

		#region Properties
		public FilterElementCollection Filters
		{
			get { return _filters; }
		}

		public SortingElementCollection Sorting
		{
			get { return _sorting; }
		}

		/// <summary>
		/// Gets or sets the zero-based index of the first row returned.
		/// </summary>
		public int StartIndex
		{
			get { return _startIndex; }
			set { _startIndex = value; }
		}

		/// <summary>
		/// Gets or sets the number of rows returned from <see cref="StartIndex"/>.
		/// </summary>
		public int RecordsToRetrive
		{
			get { return _recordsToRetrive; }
			set { _recordsToRetrive = value; }
		}

		/// <summary>
		/// Gets or sets the most rows returned (TOP); zero means no limit.
		/// </summary>
		public int MaxCount
		{
			get { return _maxCount; }
			set { _maxCount = value; }
		}

		/// <summary>
		/// Gets or sets an expression selected instead of the columns, e.g. "COUNT(*)".
		/// </summary>
		public string CustomSelectedField
		{
			get { return _customSelectedField; }
			set { _customSelectedField = value; }
		}
		#endregion

		#region WriteQuery
		protected override void WriteQuery()
		{
			bool paging = _startIndex > 0 || _recordsToRetrive != int.MaxValue;
			bool custom = !string.IsNullOrEmpty(_customSelectedField);

			if (paging && !custom)
			{
				Script.Append("SELECT * FROM (");
			}

			Script.Append("SELECT ");
			if (_maxCount > 0)
				Script.Append(string.Format(CultureInfo.InvariantCulture, "TOP ({0}) ", _maxCount));

			if (custom)
			{
				Script.Append(_customSelectedField);
			}
			else
			{
				Script.Append("*");
				if (paging)
				{
					Script.Append(", ROW_NUMBER() OVER (ORDER BY ");
					Script.Append(GetOrderBy());
					Script.Append(") AS [" + RowNumberColumn + "]");
				}
			}
			Script.AppendLine(" FROM (");
			WriteInnerSelect();
			Script.AppendLine(") AS [T]");

			string where = GetFilterString(this.Filters, this.Script);
			if (where.Length > 0)
			{
				Script.Append("WHERE ");
				Script.AppendLine(where);
			}

			if (paging && !custom)
			{
				Script.Append(string.Format(CultureInfo.InvariantCulture, ") AS [P] WHERE [{0}] > {1}", RowNumberColumn, _startIndex));
				if (_recordsToRetrive != int.MaxValue)
					Script.Append(string.Format(CultureInfo.InvariantCulture, " AND [{0}] <= {1}", RowNumberColumn, (long)_startIndex + _recordsToRetrive));
				Script.AppendLine();
				Script.AppendLine("ORDER BY [" + RowNumberColumn + "]");
			}
			else if (!custom && this.Sorting.Count > 0)
			{
				Script.Append("ORDER BY ");
				Script.AppendLine(GetOrderBy());
			}
		}

		private string GetOrderBy()
		{
			if (this.Sorting.Count == 0)
				return "(SELECT 0)";

			StringBuilder sb = new StringBuilder();
			foreach (SortingElement sort in this.Sorting)
			{
				if (sb.Length > 0)
					sb.Append(", ");
				sb.Append(QuoteSource(sort.Source));
				sb.Append(sort.Type == SortingElementType.Desc ? " DESC" : " ASC");
			}
			return sb.ToString();
		}

		private void WriteInnerSelect()
		{
			List<string> columns = new List<string>();
			StringBuilder joins = new StringBuilder();
			AddConfig(TableConfig, PrimaryTableAlias, string.Empty, columns, joins);

			Script.Append("SELECT ");
			Script.AppendLine(string.Join(", ", columns.ToArray()));
			Script.Append("FROM [");
			Script.Append(TableConfig.Primary.Name);
			Script.Append("] AS ");
			Script.AppendLine(PrimaryTableAlias);
			Script.Append(joins.ToString());
		}

		/// <summary>
		/// Adds the columns and joins of a config whose primary table has the alias given. Columns
		/// of a sub config are named prefix + "_" + column.
		/// </summary>
		private static void AddConfig(TableConfig config, string alias, string prefix, List<string> columns, StringBuilder joins)
		{
			foreach (Column column in config.Primary.Columns)
				columns.Add(SelectColumn(alias, column.Name, prefix + column.Name));

			string pkName = config.Primary.PrimaryKey != null ? config.Primary.PrimaryKey.Name : null;
			int extIndex = 0;
			foreach (Table ext in config.Extended)
			{
				string extAlias = alias + "_E" + (extIndex++).ToString(CultureInfo.InvariantCulture);
				foreach (Column column in ext.Columns)
				{
					if (!column.IsPrimaryKey)
						columns.Add(SelectColumn(extAlias, column.Name, prefix + column.Name));
				}
				joins.AppendFormat(CultureInfo.InvariantCulture, "LEFT JOIN [{0}] AS [{1}] ON [{1}].[{2}] = [{3}].[{4}]",
					ext.Name, extAlias, ext.PrimaryKey.Name, alias, pkName);
				joins.AppendLine();
			}

			int joinIndex = 0;
			foreach (JoinedTable joined in config.Joined)
			{
				string joinAlias = alias + "_J" + (joinIndex++).ToString(CultureInfo.InvariantCulture);
				Relationship rel = joined.Relation;
				string fkAlias = GetTableAlias(config, alias, rel.ForeignKeyTable);
				foreach (JoinedColumn column in joined.Columns)
					columns.Add(SelectColumn(joinAlias, column.Name, prefix + column.Alias));

				joins.AppendFormat(CultureInfo.InvariantCulture, "LEFT JOIN [{0}] AS [{1}] ON ", rel.PrimaryKeyTable, joinAlias);
				for (int i = 0; i < rel.PrimaryKeyColumns.Length; i++)
				{
					if (i > 0)
						joins.Append(" AND ");
					joins.AppendFormat(CultureInfo.InvariantCulture, "[{0}].[{1}] = [{2}].[{3}]", joinAlias, rel.PrimaryKeyColumns[i], fkAlias, rel.ForeignKeyColumns[i]);
				}
				joins.AppendLine();
			}

			foreach (ComputedColumn computed in config.ComputedColumns)
			{
				columns.Add(string.Format(CultureInfo.InvariantCulture, "({0}) AS [{1}]",
					alias == PrimaryTableAlias ? computed.Expression : computed.Expression.Replace(PrimaryTableAlias + ".", "[" + alias + "].") , prefix + computed.Name));
			}

			foreach (SubTableConfig sub in config.SubConfigs)
			{
				string subAlias = sub.Prefix;
				Relationship rel = sub.Relationship;
				string ownerAlias = GetTableAlias(config, alias, rel.PrimaryKeyTable);

				joins.AppendFormat(CultureInfo.InvariantCulture, "LEFT JOIN [{0}] AS [{1}] ON ", sub.TableConfig.Primary.Name, subAlias);
				for (int i = 0; i < rel.PrimaryKeyColumns.Length; i++)
				{
					if (i > 0)
						joins.Append(" AND ");
					joins.AppendFormat(CultureInfo.InvariantCulture, "[{0}].[{1}] = [{2}].[{3}]", subAlias, rel.ForeignKeyColumns[i], ownerAlias, rel.PrimaryKeyColumns[i]);
				}
				if (!string.IsNullOrEmpty(sub.AdditionalJoinCondition))
				{
					joins.Append(" ");
					joins.Append(string.Format(CultureInfo.InvariantCulture, sub.AdditionalJoinCondition, subAlias));
				}
				joins.AppendLine();

				AddConfig(sub.TableConfig, subAlias, prefix + subAlias + "_", columns, joins);
			}
		}

		private static string GetTableAlias(TableConfig config, string alias, string tableName)
		{
			int extIndex = 0;
			foreach (Table ext in config.Extended)
			{
				if (string.Equals(ext.Name, tableName, StringComparison.OrdinalIgnoreCase))
					return alias + "_E" + extIndex.ToString(CultureInfo.InvariantCulture);
				extIndex++;
			}
			return alias;
		}

		private static string SelectColumn(string tableAlias, string column, string columnAlias)
		{
			if (column == columnAlias)
				return string.Format(CultureInfo.InvariantCulture, "[{0}].[{1}]", tableAlias, column);
			return string.Format(CultureInfo.InvariantCulture, "[{0}].[{1}] AS [{2}]", tableAlias, column, columnAlias);
		}
		#endregion

		#region Filters
		/// <summary>
		/// Gets the SQL condition of a filter element with its values written as literals, for use
		/// inside another filter's subquery.
		/// </summary>
		public static string GetFilterElementString(FilterElement element)
		{
			if (element == null)
				throw new ArgumentNullException("element");
			return GetFilterString(element, null);
		}

		/// <summary>
		/// Joins the conditions of the elements with AND; an empty collection gives an empty string.
		/// </summary>
		private static string GetFilterString(FilterElementCollection filters, SqlAppendable script)
		{
			List<string> parts = new List<string>();
			foreach (FilterElement element in filters)
			{
				string part = GetFilterString(element, script);
				if (part.Length > 0)
					parts.Add(part);
			}
			return string.Join(" AND ", parts.ToArray());
		}

		private static string GetFilterString(FilterElement element, SqlAppendable script)
		{
			if (element == null || element.Type == FilterElementType.Abstract)
				return string.Empty;

			string source = QuoteSource(element.Source);
			object value = element.Value;

			switch (element.Type)
			{
				case FilterElementType.OrBlock:
				case FilterElementType.AndBlock:
					{
						List<string> parts = new List<string>();
						foreach (FilterElement child in element.ChildElements)
						{
							string part = GetFilterString(child, script);
							if (part.Length > 0)
								parts.Add(part);
						}
						if (parts.Count == 0)
							return "(1 = 1)";
						return "(" + string.Join(element.Type == FilterElementType.OrBlock ? " OR " : " AND ", parts.ToArray()) + ")";
					}
				case FilterElementType.Between:
				case FilterElementType.IsBetween:
					{
						object start = element.ChildElements.Count > 0 ? element.ChildElements[0].Value : null;
						object end = element.ChildElements.Count > 1 ? element.ChildElements[1].Value : value;
						return string.Format(CultureInfo.InvariantCulture, "({0} BETWEEN {1} AND {2})", source, GetValue(start, script), GetValue(end, script));
					}
				case FilterElementType.IsNull:
					return source + " IS NULL";
				case FilterElementType.IsNotNull:
					return source + " IS NOT NULL";
				case FilterElementType.Equal:
					return value == null ? source + " IS NULL" : source + " = " + GetValue(value, script);
				case FilterElementType.NotEqual:
					return value == null ? source + " IS NOT NULL" : source + " <> " + GetValue(value, script);
				case FilterElementType.Less:
				case FilterElementType.LessThan:
					return source + " < " + GetValue(value, script);
				case FilterElementType.LessOrEqual:
				case FilterElementType.LessThanOrEqual:
					return source + " <= " + GetValue(value, script);
				case FilterElementType.Greater:
				case FilterElementType.GreaterThan:
					return source + " > " + GetValue(value, script);
				case FilterElementType.GreaterOrEqual:
				case FilterElementType.GreaterThanOrEqual:
					return source + " >= " + GetValue(value, script);
				case FilterElementType.Like:
					return source + " LIKE " + GetValue(value, script);
				case FilterElementType.NotLike:
					return source + " NOT LIKE " + GetValue(value, script);
				case FilterElementType.Contains:
					return source + " LIKE " + GetValue("%" + EscapeLike(value) + "%", script);
				case FilterElementType.NotContains:
					return source + " NOT LIKE " + GetValue("%" + EscapeLike(value) + "%", script);
				case FilterElementType.StartsWith:
					return source + " LIKE " + GetValue(EscapeLike(value) + "%", script);
				case FilterElementType.NotStartsWith:
					return source + " NOT LIKE " + GetValue(EscapeLike(value) + "%", script);
				case FilterElementType.EndsWith:
					return source + " LIKE " + GetValue("%" + EscapeLike(value), script);
				case FilterElementType.NotEndsWith:
					return source + " NOT LIKE " + GetValue("%" + EscapeLike(value), script);
				case FilterElementType.In:
				case FilterElementType.NotIn:
					{
						string op = element.Type == FilterElementType.In ? " IN " : " NOT IN ";
						// A string value is a subquery; any other sequence is a list of values.
						if (value is string)
							return source + op + "(" + (string)value + ")";
						if (value is SelectCommandBuilderParameter)
							return source + op + "(" + GetValue(value, script) + ")";

						List<string> items = new List<string>();
						IEnumerable list = value as IEnumerable;
						if (list != null)
						{
							foreach (object item in list)
								items.Add(GetValue(item, script));
						}
						else if (value != null)
						{
							items.Add(GetValue(value, script));
						}
						if (items.Count == 0)
							return element.Type == FilterElementType.In ? "(1 = 0)" : "(1 = 1)";
						return source + op + "(" + string.Join(", ", items.ToArray()) + ")";
					}
				case FilterElementType.Exists:
					return "EXISTS (" + Convert.ToString(value, CultureInfo.InvariantCulture) + ")";
				case FilterElementType.NotExists:
					return "NOT EXISTS (" + Convert.ToString(value, CultureInfo.InvariantCulture) + ")";
				case FilterElementType.Custom:
					return "(" + Convert.ToString(value, CultureInfo.InvariantCulture) + ")";
				default:
					throw new NotSupportedException(string.Format(CultureInfo.InvariantCulture, "Filter Element '{0}' doesn't supported.", element.Type));
			}
		}

		/// <summary>
		/// A plain name is put in brackets; a name already in brackets or an expression is written
		/// as it is.
		/// </summary>
		private static string QuoteSource(string source)
		{
			if (string.IsNullOrEmpty(source))
				return source;
			foreach (char c in source)
			{
				if (!(char.IsLetterOrDigit(c) || c == '_'))
					return source;
			}
			return "[" + source + "]";
		}

		private static string EscapeLike(object value)
		{
			string text = Convert.ToString(value, CultureInfo.InvariantCulture) ?? string.Empty;
			return text.Replace("[", "[[]").Replace("%", "[%]").Replace("_", "[_]");
		}

		/// <summary>
		/// Writes the value: as a parameter of the script, or as a literal without a script.
		/// </summary>
		private static string GetValue(object value, SqlAppendable script)
		{
			SelectCommandBuilderParameter parameter = value as SelectCommandBuilderParameter;
			if (parameter != null)
			{
				if (script != null)
				{
					foreach (SqlParameter p in parameter.Parameters)
					{
						if (!script.Parameters.Contains(p.ParameterName))
							script.Parameters.Add(p);
					}
				}
				return parameter.Query;
			}

			if (value is PrimaryKeyId)
				value = SqlHelper.Null2DBNull(value);
			if (value is Enum)
				value = Convert.ToInt32(value, CultureInfo.InvariantCulture);

			if (script != null)
				return script.AddParameter(GetSqlDbType(value), value);

			return GetLiteral(value);
		}

		private static SqlDbType GetSqlDbType(object value)
		{
			if (value is int) return SqlDbType.Int;
			if (value is long) return SqlDbType.BigInt;
			if (value is short) return SqlDbType.SmallInt;
			if (value is byte) return SqlDbType.TinyInt;
			if (value is bool) return SqlDbType.Bit;
			if (value is decimal) return SqlDbType.Decimal;
			if (value is double) return SqlDbType.Float;
			if (value is float) return SqlDbType.Real;
			if (value is DateTime) return SqlDbType.DateTime;
			if (value is Guid) return SqlDbType.UniqueIdentifier;
			if (value is byte[]) return SqlDbType.VarBinary;
			return SqlDbType.NVarChar;
		}

		private static string GetLiteral(object value)
		{
			if (value == null || value == DBNull.Value)
				return "NULL";
			if (value is string)
				return "N'" + ((string)value).Replace("'", "''") + "'";
			if (value is bool)
				return (bool)value ? "1" : "0";
			if (value is DateTime)
				return "'" + ((DateTime)value).ToString("yyyy-MM-ddTHH:mm:ss.fff", CultureInfo.InvariantCulture) + "'";
			if (value is Guid)
				return "'" + value.ToString() + "'";
			if (value is int || value is long || value is short || value is byte || value is decimal || value is double || value is float)
				return Convert.ToString(value, CultureInfo.InvariantCulture);
			return "N'" + Convert.ToString(value, CultureInfo.InvariantCulture).Replace("'", "''") + "'";
		}
		#endregion
	}
}
