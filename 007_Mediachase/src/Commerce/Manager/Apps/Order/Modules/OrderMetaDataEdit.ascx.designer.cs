namespace Mediachase.Commerce.Manager.Apps.Order.Modules {
	public partial class OrderMetaDataEdit {
		protected global::Mediachase.Commerce.Manager.Core.MetaData.EditTab MetaDataTab;
		protected global::Mediachase.BusinessFoundation.IMButton btnSave;
		protected global::Mediachase.BusinessFoundation.IMButton btnCancel;
	}
}
