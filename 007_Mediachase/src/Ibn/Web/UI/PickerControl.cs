using System;
using System.Globalization;
using System.Web.UI.WebControls;

namespace Mediachase.Ibn.Web.UI
{
	/// <summary>
	/// A date and time picker: a text box that shows and reads its date in the current culture.
	/// </summary>
	public class PickerControl : TextBox
	{
		/// <summary>
		/// Gets or sets whether a date must be given; when not, an empty box reads as
		/// DateTime.MinValue.
		/// </summary>
		public bool DateIsRequired
		{
			get { return ViewState["DateIsRequired"] as bool? ?? false; }
			set { ViewState["DateIsRequired"] = value; }
		}

		/// <summary>
		/// Gets or sets the picked date; DateTime.MinValue when the box is empty. Setting
		/// DateTime.MinValue empties the box. Text that is no date throws a FormatException.
		/// </summary>
		public DateTime SelectedDate
		{
			get
			{
				if (String.IsNullOrEmpty(Text))
					return DateTime.MinValue;
				return DateTime.Parse(Text, CultureInfo.CurrentCulture);
			}
			set
			{
				Text = value == DateTime.MinValue ? String.Empty : value.ToString("g", CultureInfo.CurrentCulture);
			}
		}
	}
}
