using System;
using System.Linq;
using Mediachase.BusinessFoundation.XmlObjectModel;

namespace Mediachase.Web.Console.Config
{
	/// <summary>
	/// A column of a console view's grid, read from the view configuration.
	/// </summary>
	public class ViewColumn
	{
		private readonly Column _column;

		/// <summary>
		/// Initializes a new instance of the <see cref="ViewColumn"/> class over a grid column of
		/// the view configuration.
		/// </summary>
		public ViewColumn(Column column)
		{
			if (column == null)
				throw new ArgumentNullException("column");
			_column = column;
		}

		/// <summary>
		/// Gets whether the list may be sorted by the column: when the configuration says so, or,
		/// when it says nothing, for a column bound to a data field.
		/// </summary>
		public bool AllowSorting
		{
			get
			{
				if (_column.allowSortingSpecified)
					return _column.allowSorting;
				return !String.IsNullOrEmpty(GetSortExpression());
			}
		}

		/// <summary>
		/// Gets the expression the list is sorted by for the column: its sort expression, else its
		/// data field.
		/// </summary>
		public string GetSortExpression()
		{
			return String.IsNullOrEmpty(_column.sortExpression) ? _column.dataField : _column.sortExpression;
		}

		/// <summary>
		/// Gets the field of the row that the column shows.
		/// </summary>
		public string DataField
		{
			get { return _column.dataField; }
		}

		/// <summary>
		/// Gets the column's heading.
		/// </summary>
		public string HeadingText
		{
			get { return _column.headingText; }
		}

		/// <summary>
		/// Gets the format of the URL that the column's text links to, or null for plain text.
		/// </summary>
		public string NavigateUrlFormatString
		{
			get { return _column.dataNavigateUrlFormatString; }
		}

		/// <summary>
		/// Gets the composite format that the column's value is shown in (as {0:F2}), or null for the value as it is.
		/// </summary>
		public string FormatString
		{
			get { return _column.formatString; }
		}

		/// <summary>
		/// Gets the path of the user control (an <see cref="Mediachase.Web.Console.Interfaces.ICalretecListViewTemplate"/>)
		/// that renders the column's cell, or null for a data field.
		/// </summary>
		public string TemplateUrl
		{
			get { return _column.templateUrl; }
		}

		/// <summary>
		/// Gets the commands of an action column (column type Action), none for another column.
		/// </summary>
		public Item[] ActionItems
		{
			get { return _column.columnType == ColumnType.Action.ToString() && _column.Items != null ? _column.Items.OfType<Item>().ToArray() : new Item[0]; }
		}

		/// <summary>
		/// Gets the comma-separated fields of the row that fill the navigate URL's format.
		/// </summary>
		public string NavigateUrlFields
		{
			get { return _column.dataNavigateUrlFields; }
		}
	}
}
