namespace Mediachase.Commerce.Manager.Apps.Order.Modules
{
	public partial class OrderPaymentEdit
	{
		protected global::System.Web.UI.WebControls.Label lblErrorInfo;
		protected global::System.Web.UI.UpdatePanel DialogContentPanel;
		protected global::System.Web.UI.WebControls.Label Label5;
		protected global::System.Web.UI.WebControls.DropDownList PaymentType;
		protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator1;
		protected global::System.Web.UI.WebControls.Label Label1;
		protected global::System.Web.UI.WebControls.Label Label2;
		protected global::System.Web.UI.WebControls.DropDownList PaymentMethodList;
		protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator2;
		protected global::System.Web.UI.WebControls.Label Label6;
		protected global::System.Web.UI.WebControls.Label Label7;
		protected global::System.Web.UI.WebControls.TextBox Name;
		protected global::System.Web.UI.WebControls.Label Label8;
		protected global::System.Web.UI.WebControls.Label Label9;
		protected global::System.Web.UI.WebControls.TextBox Amount;
		protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator7;
		protected global::System.Web.UI.WebControls.RangeValidator RangeValidatorAmount;
		protected global::System.Web.UI.WebControls.Label Label10;
		protected global::System.Web.UI.WebControls.Label Label11;
		protected global::System.Web.UI.WebControls.DropDownList PaymentStatus;
		protected global::System.Web.UI.WebControls.Label Label12;
		protected global::System.Web.UI.WebControls.PlaceHolder MetaPlaceHolder;
		protected global::Mediachase.Commerce.Manager.Core.MetaData.EditTab MetaDataTab;
		protected global::Mediachase.BusinessFoundation.IMButton btnSave;
		protected global::Mediachase.BusinessFoundation.IMButton btnCancel;
	}
}
