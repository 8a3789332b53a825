using System;
using System.Web.UI.WebControls;
using Mediachase.Commerce.Storage;
using Mediachase.MetaDataPlus;
using Mediachase.MetaDataPlus.Configurator;
using Mediachase.Web.Console.BaseClasses;
using Mediachase.Web.Console.Interfaces;

namespace Mediachase.Commerce.Manager.Core.MetaData.Controls
{
	/// <summary>
	/// Datetime MetaField Control
	/// </summary>
	public class DateTimePickerMetaControl : CoreBaseUserControl, IMetaControl
	{
		private MetaField _MetaField;
		private MetaObject _MetaObject;
		private string _LanguageCode;

		protected Label MetaLabelCtrl;
		protected Mediachase.Ibn.Web.UI.PickerControl DTClientControl1;
		protected Label MetaDescriptionCtrl;
		protected RequiredFieldValidator NameRequired;

		/// <summary>
		/// Handles the Load event of the DateTimePickerMetaControlCtrl control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		protected void Page_Load(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// Binds the data to controls.
		/// </summary>
		public override void DataBind()
		{
			// Values are set before base.DataBind so that any binding expressions in the markup
			// see them.
			BindData();
			base.DataBind();
		}

		/// <summary>
		/// Binds the data.
		/// </summary>
		private void BindData()
		{
			// Multi-language fields show the language code after the name, e.g. "Start date (en)".
			if (MetaField.MultiLanguageValue)
				MetaLabelCtrl.Text = string.Format("{0} ({1})", MetaField.FriendlyName, LanguageCode);
			else
				MetaLabelCtrl.Text = MetaField.FriendlyName;

			// With no object, or a stored value that is not a DateTime, dtCal is null and the
			// picker keeps its default date.
			DateTime? dtCal = MetaObject == null ? null : MetaObject[MetaField.Name] as DateTime?;

			if (dtCal != null)
				DTClientControl1.SelectedDate = dtCal.Value.ToLocalTime();

			MetaDescriptionCtrl.Text = MetaField.Description;
			// The validator and the picker's own required flag both follow AllowNulls, so they
			// never disagree.
			NameRequired.Enabled = !MetaField.AllowNulls;
			DTClientControl1.DateIsRequired = !MetaField.AllowNulls;
		}

		#region IMetaControl Members

		/// <summary>
		/// Gets or sets the meta field.
		/// </summary>
		/// <value>The meta field.</value>
		public MetaField MetaField
		{
			get
			{
				return this._MetaField;
			}
			set
			{
				this._MetaField = value;
			}
		}

		/// <summary>
		/// Gets or sets the meta object.
		/// </summary>
		/// <value>The meta object.</value>
		public MetaObject MetaObject
		{
			get
			{
				return this._MetaObject;
			}
			set
			{
				this._MetaObject = value;
			}
		}

		public string LanguageCode
		{
			get { return _LanguageCode; }
			set { _LanguageCode = value; }
		}

		/// <summary>
		/// Updates this instance.
		/// </summary>
		public void Update()
		{
			// The picker date is always written as UTC, reversing the ToLocalTime in BindData.
			MetaHelper.SetMetaFieldValue(MetaField.Context, MetaObject, MetaField.Name, DTClientControl1.SelectedDate.ToUniversalTime());
		}

		#endregion

		/// <summary>
		/// Gets or sets the validation group.
		/// </summary>
		/// <value>The validation group.</value>
		public string ValidationGroup
		{
			get
			{
				// The group applies only to the required validator.
				return NameRequired.ValidationGroup;
			}
			set
			{
				NameRequired.ValidationGroup = value;
			}
		}
	}
}
