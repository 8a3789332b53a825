using System;
using System.Web.UI.WebControls;

namespace Mediachase.Ibn.Web.UI
{
	/// <summary>
	/// The data of the event raised when the header of an entity grid's column is set: the column
	/// and the field it shows.
	/// </summary>
	public class ChangingEntityGridColumnHeaderEventArgs : EventArgs
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="ChangingEntityGridColumnHeaderEventArgs"/> class.
		/// </summary>
		public ChangingEntityGridColumnHeaderEventArgs(DataControlField column, string fieldName)
		{
			Column = column;
			FieldName = fieldName;
		}

		/// <summary>Gets the column whose header is set.</summary>
		public DataControlField Column { get; private set; }

		/// <summary>Gets the name of the field the column shows.</summary>
		public string FieldName { get; private set; }
	}
}
