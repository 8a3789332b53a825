using System;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Mediachase.UI.Web.Apps.MetaUI.Grid
{
	/// <summary>
	/// Creates the grid columns of a list view's configured data fields.
	/// </summary>
	public class ListColumnFactory
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="ListColumnFactory"/> class for the given view
		/// (empty for none; the columns do not depend on it).
		/// </summary>
		public ListColumnFactory(string viewName)
		{
		}

		/// <summary>
		/// Gets a column that shows the data field of each row, formatted by the format string where
		/// one is given.
		/// </summary>
		public DataControlField GetColumn(Page pageInstance, string dataField, string formatString)
		{
			BoundField field = new BoundField();
			field.DataField = dataField;
			if (!String.IsNullOrEmpty(formatString))
				field.DataFormatString = formatString;
			return field;
		}
	}
}
