using System;
using System.Collections.Generic;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Mediachase.BusinessFoundation.DateTimePicker
{
	/// <summary>
	/// Extends a TextBox with the client time picker script; all settings travel as descriptor
	/// properties.
	/// </summary>
	[TargetControlType(typeof(TextBox))]
	public class TimePickerExtender : ExtenderControl
	{
		/// <summary>
		/// Gets or sets the selected time value.
		/// </summary>
		/// <value>The selected time value.</value>
		public string TimeValue
		{
			get
			{
				// Keys are prefixed with this.ID; changing the ID between requests loses values
				// kept in view state.
				if (ViewState[this.ID + "_TimeValue"] != null)
				{
					return ViewState[this.ID + "_TimeValue"].ToString();
				}
				return String.Empty;
			}
			set
			{
				ViewState[this.ID + "_TimeValue"] = value;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether this <see cref="TimePickerExtender"/> is enabled.
		/// </summary>
		/// <value><c>true</c> if enabled; otherwise, <c>false</c>.</value>
		public bool Enabled
		{
			get
			{
				// Enabled by default when never set; IsAM, by contrast, defaults to false.
				if (ViewState[this.ID + "_Enabled"] == null)
					return true;
				else
					return (bool)ViewState[this.ID + "_Enabled"];
			}
			set
			{
				ViewState[this.ID + "_Enabled"] = value;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether this instance is AM.
		/// </summary>
		/// <value><c>true</c> if this instance is AM; otherwise, <c>false</c>.</value>
		public bool IsAM
		{
			get
			{
				return (ViewState[this.ID + "_IsAM"] != null && (bool)ViewState[this.ID + "_IsAM"]);
			}
			set
			{
				ViewState[this.ID + "_IsAM"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the CSS class.
		/// </summary>
		/// <value>The CSS class.</value>
		public string CssClass
		{
			get
			{
				if (ViewState[this.ID + "_CssClass"] != null)
				{
					return ViewState[this.ID + "_CssClass"].ToString();
				}
				return String.Empty;
			}
			set
			{
				ViewState[this.ID + "_CssClass"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the calendar id.
		/// </summary>
		/// <value>The calendar id.</value>
		public string CalendarId
		{
			get
			{
				if (ViewState[this.ID + "_CalendarId"] != null)
				{
					return ViewState[this.ID + "_CalendarId"].ToString();
				}
				return String.Empty;
			}
			set
			{
				ViewState[this.ID + "_CalendarId"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the update element id.
		/// </summary>
		/// <value>The update element id.</value>
		public string UpdateElementId
		{
			get
			{
				if (ViewState[this.ID + "_UpdateElementId"] != null)
				{
					return ViewState[this.ID + "_UpdateElementId"].ToString();
				}
				return String.Empty;
			}
			set
			{
				ViewState[this.ID + "_UpdateElementId"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the default time value.
		/// </summary>
		/// <value>The default time value.</value>
		public string DefaultTimeValue
		{
			get
			{
				if (ViewState[this.ID + "_DefaultTimeValue"] != null)
				{
					return ViewState[this.ID + "_DefaultTimeValue"].ToString();
				}
				return String.Empty;
			}
			set
			{
				ViewState[this.ID + "_DefaultTimeValue"] = value;
			}
		}

		protected override IEnumerable<ScriptDescriptor> GetScriptDescriptors(Control targetControl)
		{
			ScriptControlDescriptor descriptor = new ScriptControlDescriptor("Ibn.TimePickerExtender", targetControl.ClientID);

			descriptor.AddProperty("timeValue", this.TimeValue);
			descriptor.AddProperty("enabled", this.Enabled);
			descriptor.AddProperty("isAM", this.IsAM);
			descriptor.AddProperty("divCssClass", this.CssClass);
			descriptor.AddProperty("updateElement", this.UpdateElementId);

			// The calendar is linked as a client component by id, and only when an id has been
			// given.
			if (!String.IsNullOrEmpty(this.CalendarId))
				descriptor.AddComponentProperty("calendar", this.CalendarId);

			// The default time is sent as storeValue, and only when it is not empty.
			if (!String.IsNullOrEmpty(this.DefaultTimeValue))
				descriptor.AddProperty("storeValue", this.DefaultTimeValue);

			return new ScriptDescriptor[] { descriptor };
		}

		protected override IEnumerable<ScriptReference> GetScriptReferences()
		{
			ScriptReference reference = new ScriptReference();
			reference.Path = Page.ClientScript.GetWebResourceUrl(this.GetType(), "Mediachase.BusinessFoundation.DateTimePicker.TimePickerExtender.js");
			return new ScriptReference[] { reference };
		}

	}
}
