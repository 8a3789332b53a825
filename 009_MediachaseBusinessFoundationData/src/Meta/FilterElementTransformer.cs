/*
 * Rewrites filter trees written against meta-class field names into filters against storage
 * columns. Callers fill MetaClassFilters and set OwnerMetaClass, then call Transform, which clears
 * RowFilters and adds one rewritten element per source element. PushMetaClassFilterElement walks
 * each tree, rebuilding Between, Or and And blocks and passing leaf comparisons to
 * CreateFilterElement. That method resolves templates, maps field names to columns, and turns
 * multivalue enum and link filters into IN subqueries over mcmd_SelectedEnumValue and
 * mcmd_MetaLink. Named date ranges in Between templates are expanded by GetBetweenValueByTemplate.
 */
namespace Mediachase.BusinessFoundation.Data.Meta 
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Globalization;
    using System.Text;
	using Mediachase.BusinessFoundation.Data;
	using Mediachase.BusinessFoundation.Data.Meta.Management;
	using Mediachase.BusinessFoundation.Data.Sql;

	public class FilterElementTransformer
	{
		/// <summary>
		/// Source filters, expressed in field names; read by Transform and never changed by it
		/// apart from template flags on Between children.
		/// </summary>
		private FilterElementCollection _mcFilters = new FilterElementCollection();
		/// <summary>
		/// Output filters in column terms; Transform rebuilds this collection from scratch on each
		/// call.
		/// </summary>
		private FilterElementCollection _rowFilters = new FilterElementCollection();
		/// <summary>
		/// Used by CreateFilterElement to look up fields, so it must be set before Transform runs
		/// on any leaf comparison; the parameterless constructor leaves it null.
		/// </summary>
		private MetaClass _ownerMetaClass;
		private int _resolvedTemplateValue = 0;

		/// <summary>
		/// Initializes a new instance of the <see cref="FilterElementTransformer"/> class.
		/// </summary>
		public FilterElementTransformer()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="FilterElementTransformer"/> class.
		/// </summary>
		/// <param name="ownerMetaClass">The owner meta class.</param>
		public FilterElementTransformer(MetaClass ownerMetaClass)
		{
			_ownerMetaClass = ownerMetaClass;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="FilterElementTransformer"/> class.
		/// </summary>
		/// <param name="ownerMetaClass">The owner meta class.</param>
		/// <param name="metaClassFilters">The meta class filters.</param>
		public FilterElementTransformer(MetaClass ownerMetaClass, FilterElement[] metaClassFilters)
		{
			_ownerMetaClass = ownerMetaClass;
			// Elements are added to any already in the collection; a null array is passed straight
			// to AddRange.
			this.MetaClassFilters.AddRange(metaClassFilters);
		}

		#region OwnerMetaClass
		public MetaClass OwnerMetaClass
		{
			get
			{
				return _ownerMetaClass;
			}
			set
			{
				_ownerMetaClass = value;
			}
		}
		#endregion

		#region MetaClassFilters
		/// <summary>
		/// Gets the meta class filters.
		/// </summary>
		/// <value>The meta class filters.</value>
		public FilterElementCollection MetaClassFilters
		{
			get
			{
				return _mcFilters;
			}
		}
		#endregion

		#region RowFilters
		/// <summary>
		/// Gets the row filters.
		/// </summary>
		/// <value>The row filters.</value>
		public FilterElementCollection RowFilters
		{
			get
			{
				return _rowFilters;
			}
		}
		#endregion

		protected int ResolvedTemplateValueIndex
		{
			get
			{
				return _resolvedTemplateValue;
			}
			set
			{
				_resolvedTemplateValue = value;
			}
		}

		/// <summary>
		/// Transforms this instance.
		/// </summary>
		public void Transform()
		{
			// Clearing first makes repeated calls idempotent instead of appending duplicates; the
			// output keeps the source order, one element per source element.
			RowFilters.Clear();
			foreach (FilterElement srcItem in this.MetaClassFilters)
			{
				// validating src items
				if (srcItem == null)
					throw new ArgumentNullException("srcItem");

				FilterElement resultItem = PushMetaClassFilterElement(srcItem);
				RowFilters.Add(resultItem);
			}
		}

		#region PushMetaClassFilterElement
		private FilterElement PushMetaClassFilterElement(FilterElement srcItem)
		{
			// The Empty element passes through unchanged and is not rewritten as a column filter.
			if (srcItem == FilterElement.Empty)
				return FilterElement.Empty;

			switch (srcItem.Type)
			{
				case FilterElementType.Between:
                    // For a templated Between, both bounds are marked as templates on the source
                    // so CreateFilterElement resolves them. If the resolved start still begins
                    // with "[", it names a date range, and both interval ends are replaced by that
                    // range's computed bounds.
                    if (srcItem.ValueIsTemplate)
                    {
                        srcItem.ChildElements[0].ValueIsTemplate = true;
                        srcItem.ChildElements[1].ValueIsTemplate = true;
                        IntervalFilterElement ifelem = new IntervalFilterElement(PushMetaClassFilterElement(srcItem.ChildElements[0]), PushMetaClassFilterElement(srcItem.ChildElements[1]));

                        if (ifelem.StartOfInterval.ToString().StartsWith("["))
                        {
                            object startOfInterval;
                            object endOfInterval;

                            GetBetweenValueByTemplate((string)ifelem.StartOfInterval, out startOfInterval, out endOfInterval);

                            ifelem.StartOfInterval = startOfInterval;
                            ifelem.EndOfInterval = endOfInterval;
                        }

                        return ifelem;
                    }
                    else
					    return new IntervalFilterElement(
						    PushMetaClassFilterElement(srcItem.ChildElements[0]),
						    PushMetaClassFilterElement(srcItem.ChildElements[1])
					    );

				// Or and And blocks are rebuilt with each child rewritten recursively; a block
				// with no children becomes an empty block of the same kind.
				case FilterElementType.OrBlock:
					FilterElementCollection orChildElementsCol = new FilterElementCollection();

					if (srcItem.HasChildElements)
					{
						foreach (FilterElement childElem in srcItem.ChildElements)
							orChildElementsCol.Add(PushMetaClassFilterElement(childElem));
					}
					return new OrBlockFilterElement(orChildElementsCol.ToArray());

				case FilterElementType.AndBlock:
					FilterElementCollection andChildElementsCol = new FilterElementCollection();

					if (srcItem.HasChildElements)
					{
						foreach (FilterElement childElem in srcItem.ChildElements)
							andChildElementsCol.Add(PushMetaClassFilterElement(childElem));
					}
					return new AndBlockFilterElement(andChildElementsCol.ToArray());

				// Every leaf comparison type goes through the same column and value rewriting.
				case FilterElementType.Equal:
				case FilterElementType.NotEqual:
				case FilterElementType.Less:
				case FilterElementType.LessOrEqual:
				case FilterElementType.Greater:
				case FilterElementType.GreaterOrEqual:
				case FilterElementType.IsNull:
				case FilterElementType.IsNotNull:
                case FilterElementType.In:
                case FilterElementType.NotIn:
                case FilterElementType.Like:
				case FilterElementType.Exists:
				case FilterElementType.NotExists:
                case FilterElementType.Custom:
                case FilterElementType.Contains:
                case FilterElementType.NotContains:
                case FilterElementType.StartsWith:
                case FilterElementType.NotStartsWith:
                case FilterElementType.EndsWith:
                case FilterElementType.NotEndsWith:
                case FilterElementType.GreaterThan:
                case FilterElementType.GreaterThanOrEqual:
                case FilterElementType.LessThan:
                case FilterElementType.LessThanOrEqual:
					return CreateFilterElement(srcItem);

				default:
					// The message names the element's CLR type, not its FilterElementType.
					throw new NotSupportedException(string.Format(CultureInfo.InvariantCulture, "Filter Element '{0}' doesn't supported.", srcItem.GetType()));
			}
		}
		#endregion

		/// <summary>
		/// Ranges are inclusive to the last second, except this week, which ends at midnight
		/// tomorrow. Dates are computed from local today. An unrecognised template leaves both ends
		/// null.
		/// </summary>
		private static void GetBetweenValueByTemplate(string templateValue, out object start, out object finish)
		{
			start = null;
			finish = null;
			switch (templateValue)
			{
				case "[DateTimeToday]":
					start = DateTime.Today;
					finish = DateTime.Today.AddDays(1).AddSeconds(-1);
					break;
				case "[DateTimeYesterday]":
					start = DateTime.Today.AddDays(-1);
					finish = DateTime.Today.AddSeconds(-1);
					break;
				case "[DateTimeThisWeek]":
					// DayOfWeek counts Sunday as 0, so weeks start on Monday: on Wednesday (3),
					// start is today minus 2 days. On Sunday the start is the Monday six days
					// before. This week ends at midnight tomorrow, not at 23:59:59.
					start = DateTime.Today.AddDays(-(((int)DateTime.Now.DayOfWeek + 6) % 7));
					finish = DateTime.Today.AddDays(1);
					break;
				case "[DateTimeLastWeek]":
					// Last week runs from the Monday seven days before this week's Monday to one
					// second before this week's Monday. On a Wednesday the offset is 2, so it
					// spans today minus 9 days to today minus 2 days, less one second.
					start = DateTime.Today.AddDays(-(((int)DateTime.Now.DayOfWeek + 6) % 7) - 7);
					finish = DateTime.Today.AddDays(-(((int)DateTime.Now.DayOfWeek + 6) % 7)).AddSeconds(-1);
					break;
				case "[DateTimeThisMonth]":
					// AddDays(1 - Day) steps back to the 1st; on the 15th it subtracts 14. The
					// month end is the 1st of next month minus one second.
					start = DateTime.Today.AddDays(1 - DateTime.Now.Day);
					finish = DateTime.Today.AddDays(1 - DateTime.Now.Day).AddMonths(1).AddSeconds(-1);
					break;
				case "[DateTimeLastMonth]":
					start = DateTime.Today.AddDays(1 - DateTime.Now.Day).AddMonths(-1);
					finish = DateTime.Today.AddDays(1 - DateTime.Now.Day).AddSeconds(-1);
					break;
				case "[DateTimeThisYear]":
					// DayOfYear is used the same way to find the first day of the year.
					start = DateTime.Today.AddDays(1 - DateTime.Now.DayOfYear);
					finish = DateTime.Today.AddDays(1 - DateTime.Now.DayOfYear).AddYears(1).AddSeconds(-1);
					break;
				case "[DateTimeLastYear]":
					start = DateTime.Today.AddDays(1 - DateTime.Now.DayOfYear).AddYears(-1);
					finish = DateTime.Today.AddDays(1 - DateTime.Now.DayOfYear).AddSeconds(-1);
					break;
				default:
					break;
			}
		}


		/// <summary>
		/// Creates the filter element.
		/// </summary>
		/// <param name="srcItem">The src item.</param>
		/// <returns></returns>
		private FilterElement CreateFilterElement(FilterElement srcItem)
		{
			MetaField mf;
			string columnName;
			string referencedColumn;

			FilterElementType origType = srcItem.Type;
			FilterElementType type = srcItem.Type;
			object value = srcItem.Value;

            // A value wrapped in braces is resolved as a single template. Any other text goes
            // through ResolveAll, which works on text containing templates.
            if (srcItem.ValueIsTemplate)
            {
                string tmpVal = value.ToString().Trim();
                if (tmpVal.StartsWith("{") && tmpVal.EndsWith("}"))
                {
                    value = TemplateResolver.Resolve(value.ToString());
                }
                else
                {
                    value = TemplateResolver.ResolveAll(value.ToString());
                }
            }
            
            #region Modify Member Parameters if Exists
            // "Field:Column" splits into the field to filter and, for link fields, the column
            // inside the linked table to test.
            int semicPos = srcItem.Source.IndexOf(':');
			if (semicPos != -1)
			{
				columnName = srcItem.Source.Substring(0, semicPos);
				referencedColumn = srcItem.Source.Substring(semicPos + 1);
			}
			else
			{
				columnName = srcItem.Source;
				referencedColumn = null;
			}

			// Handle primary key
			if (columnName == "PrimaryKeyId")
			{
				// PrimaryKeyId becomes the name of the first owner field whose data source is in
				// the primary key; if there is none, the name stays PrimaryKeyId.
				foreach (Management.MetaField qmf in OwnerMetaClass.Fields)
				{
					if (qmf.DataSource.InPrimaryKey)
					{
						columnName = qmf.Name;
						break;
					}
				}
			}

            if (columnName.Contains("."))
            {
                string[] fqColumnName = columnName.Split('.');
                mf = OwnerMetaClass.Fields[fqColumnName[0]];

                // For an aggregation, each prefix segment becomes aggrX_ and the last segment is
                // kept: "A.B.C" builds aggrA_, then aggrB_, then C, giving aggrA_aggrB_C. Clearing
                // mf skips the enum, link and time-zone rewrites below.
                if (mf != null && mf.IsAggregation)
                {
                    #region Build FQ Aggregation Column Name
                    StringBuilder sbName = new StringBuilder();

                    for (int i = 0; i < fqColumnName.Length-1; i++)
                    {
                        sbName.Append("aggr");
                        sbName.Append(fqColumnName[i]);
                        sbName.Append('_');
                    }
                    sbName.Append(fqColumnName[fqColumnName.Length - 1]);
                    columnName = sbName.ToString();

                    mf = null;
                    #endregion
                }
                else
                {
                    mf = OwnerMetaClass.Fields[columnName];
                    // An unknown field falls back to the raw Source text, including any ":"
                    // suffix, used as the column name.
                    columnName = (mf != null) ? GetColumnNameByField(mf) : srcItem.Source;
                }
            }
            else
            {
                mf = OwnerMetaClass.Fields[columnName];
                columnName = (mf != null) ? GetColumnNameByField(mf) : srcItem.Source;
            }

            #endregion

            #region Modify member parameters if field is MultivalueEnum
            if (mf != null && mf.IsMultivalueEnum)
			{
				// Any operator other than In, NotIn, IsNull or IsNotNull becomes In, because the
				// value turns into a subquery of selected keys.
				if (type != FilterElementType.In && type != FilterElementType.NotIn
					&& type != FilterElementType.IsNull && type != FilterElementType.IsNotNull)
                    type = FilterElementType.In;

                // Strings and scalars give a single Id test. A collection gives Ids joined by OR,
                // so {2, 5} gives "[Id] = 2 OR [Id] = 5". An empty collection gives "1 <> 1", so
                // the subquery returns no rows.
                if (srcItem.Value is string || !(srcItem.Value is IEnumerable))
				    value = string.Format("SELECT [Key] FROM mcmd_SelectedEnumValue WHERE [Id] = {0}", FormatEnumId(srcItem.Value));
                else
                {
                    bool isFirst = true;
                    StringBuilder sb = new StringBuilder(256);
                    sb.Append("SELECT [Key] FROM mcmd_SelectedEnumValue WHERE ");
                    foreach (object valItem in (IEnumerable)srcItem.Value)
                    {
                        if (!isFirst)
                            sb.Append(" OR ");
                        else
                            isFirst = false;
                        sb.AppendFormat("[Id] = {0}", FormatEnumId(valItem));
                    }
                    if (isFirst)
                        sb.AppendFormat("1 <> 1");
                    value = sb.ToString();
                }

				// NotIn also matches rows whose column is null, so records with no selected values
				// pass the filter.
				if (type == FilterElementType.NotIn)
				{
					return new OrBlockFilterElement(
						new FilterElement(columnName, type, value),
						new FilterElement(columnName, FilterElementType.IsNull, string.Empty)
						);
				}
            }
            #endregion

            #region Modify member parameters if field is Link/Reference
            // The original operator and source value are applied to the referenced column inside
            // mcmd_MetaLink, and the field column must be in the matching LinkId set.
            if (mf != null && mf.IsLink && (!string.IsNullOrEmpty(referencedColumn)))
            {
                type = FilterElementType.In;
                FilterElement linkFilterElement = new FilterElement(referencedColumn, origType, srcItem.Value);

                value = string.Format(CultureInfo.InvariantCulture, "SELECT [LinkId] FROM mcmd_MetaLink WHERE {0}",
                    SelectCommandBuilder.GetFilterElementString(linkFilterElement));
            }
            #endregion

            #region Comparison between DateTime and DateTime with UseUserTimeZone
            // For DateTime fields with UseUserTimeZone true, the value is treated as the current
            // user's local time and converted to UTC before comparison.
            if (mf != null && value is DateTime 
                && mf.GetMetaType().McDataType == Mediachase.BusinessFoundation.Data.Meta.Management.McDataType.DateTime 
                && mf.Attributes.ContainsKey("UseUserTimeZone") && mf.Attributes.GetValue<bool>("UseUserTimeZone"))
            {
                value = DataContext.Current.CurrentUserTimeZone.ToUniversalTime((DateTime)value);
            }

            #endregion

            return new FilterElement(columnName, type, value);
		}

		/// <summary>
		/// Formats the enum value id as an integer literal.
		/// </summary>
		/// <param name="enumId">The enum value id.</param>
		/// <returns></returns>
		private static string FormatEnumId(object enumId)
		{
			int id;
			// The id is inserted into SQL text, so only values that read as an invariant integer
			// are kept: 7 or "7" gives 7, and 3.0 gives 3. Values such as 3.5, "abc" or null give
			// NULL.
			if (enumId != null && int.TryParse(Convert.ToString(enumId, CultureInfo.InvariantCulture), NumberStyles.Integer, CultureInfo.InvariantCulture, out id))
				return id.ToString(CultureInfo.InvariantCulture);
			return "NULL";
		}
		
		/// <summary>
		/// Gets the name of the column by field.
		/// </summary>
		/// <param name="mf">The mf.</param>
		/// <returns></returns>
		private string GetColumnNameByField(MetaField mf)
		{
			// A field with an expression uses that expression as its column, with every "AAA."
			// removed.
			if (mf.Expression != string.Empty)
				return mf.Expression.Replace("AAA.", "");

			// Referenced fields filter by their own name rather than by a data-source column.
			if (mf.GetOriginalMetaType().McDataType == McDataType.ReferencedField)
				return mf.Name;

			// validate the Field Data Source's columns not empty
			if (mf.DataSource.Columns.Count == 0)
				throw new NotSupportedException(string.Format(CultureInfo.InvariantCulture, "Column data source of '{0}' field is empty.", mf.Name));

			// validate the Field Data Source has a single column
			if (mf.DataSource.Columns.Count > 1)
				throw new NotSupportedException(string.Format(CultureInfo.InvariantCulture, "Multi-column field '{0}' doesn't supported.", mf.Name));

			// Only fields backed by exactly one column get here; zero or several columns have
			// already thrown.
			return mf.DataSource.Columns[0];
		}
	}
}
