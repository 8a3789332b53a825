using System;
using System.Globalization;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Mediachase.Commerce.Manager.Core.Controls
{
	/// <summary>
	/// A date (and time) field of the console's forms: a text box that holds the date, read back as
	/// <see cref="Value"/>; an empty or unreadable text gives <see cref="DateTime.MinValue"/>.
	/// </summary>
	public class CalendarDatePicker : UserControl
	{
		private readonly TextBox _dateText = new TextBox { ID = "DateText" };

		public CalendarDatePicker()
		{
			Controls.Add(_dateText);
		}

		/// <summary>
		/// Gets or sets the date shown.
		/// </summary>
		public DateTime Value
		{
			get
			{
				DateTime value;
				return DateTime.TryParse(_dateText.Text, CultureInfo.CurrentCulture, DateTimeStyles.None, out value) ? value : DateTime.MinValue;
			}
			set { _dateText.Text = value.ToString(CultureInfo.CurrentCulture); }
		}

		/// <summary>
		/// Gets or sets whether the date can be changed.
		/// </summary>
		public bool Enabled
		{
			get { return _dateText.Enabled; }
			set { _dateText.Enabled = value; }
		}

		/// <summary>
		/// Empties the field.
		/// </summary>
		public void Clear()
		{
			_dateText.Text = String.Empty;
		}
	}
}
