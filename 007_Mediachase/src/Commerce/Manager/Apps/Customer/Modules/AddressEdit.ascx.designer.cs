namespace Mediachase.Commerce.Manager.Apps.Customer.Modules
{
	public partial class AddressEdit
	{
		protected global::System.Web.UI.WebControls.Label Messages;
		protected global::System.Web.UI.WebControls.Literal AddressTypeLabel;
		protected global::System.Web.UI.WebControls.DataGrid grdMain;
		protected global::System.Web.UI.WebControls.CustomValidator AddressTypeValidator;
		protected global::System.Web.UI.WebControls.Literal Literal1;
		protected global::System.Web.UI.WebControls.TextBox Line1Text;
		protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator1;
		protected global::System.Web.UI.WebControls.Literal Literal2;
		protected global::System.Web.UI.WebControls.TextBox Line2Text;
		protected global::System.Web.UI.WebControls.Literal Literal4;
		protected global::System.Web.UI.WebControls.TextBox CityText;
		protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator2;
		protected global::System.Web.UI.WebControls.Literal Literal3;
		protected global::System.Web.UI.WebControls.TextBox NameText;
		protected global::System.Web.UI.WebControls.RequiredFieldValidator NameTextValidator;
		protected global::System.Web.UI.WebControls.Literal Literal6;
		protected global::System.Web.UI.WebControls.DropDownList CountryList;
		protected global::System.Web.UI.WebControls.Literal Literal5;
		protected global::System.Web.UI.WebControls.TextBox FirstNameText;
		protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator3;
		protected global::System.Web.UI.WebControls.Literal Literal8;
		protected global::System.Web.UI.WebControls.DropDownList StateList;
		protected global::System.Web.UI.WebControls.TextBox StateText;
		protected global::System.Web.UI.WebControls.Literal Literal7;
		protected global::System.Web.UI.WebControls.TextBox LastNameText;
		protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator4;
		protected global::System.Web.UI.WebControls.Literal Literal10;
		protected global::System.Web.UI.WebControls.TextBox PostalCodeText;
		protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator5;
		protected global::System.Web.UI.WebControls.Literal Literal9;
		protected global::System.Web.UI.WebControls.TextBox DayPhoneText;
		protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator6;
		protected global::System.Web.UI.WebControls.Literal Literal13;
		protected global::System.Web.UI.WebControls.TextBox RegionCodeText;
		protected global::System.Web.UI.WebControls.Literal Literal11;
		protected global::System.Web.UI.WebControls.TextBox EveningPhoneText;
		protected global::System.Web.UI.WebControls.Literal Literal14;
		protected global::System.Web.UI.WebControls.TextBox RegionnameText;
		protected global::System.Web.UI.WebControls.Literal Literal12;
		protected global::System.Web.UI.WebControls.TextBox EmailText;
		protected global::System.Web.UI.WebControls.RegularExpressionValidator EmailText_RegEx;
		protected global::Mediachase.BusinessFoundation.IMButton SaveButton;
		protected global::Mediachase.BusinessFoundation.IMButton CancelButton;
	}
}
