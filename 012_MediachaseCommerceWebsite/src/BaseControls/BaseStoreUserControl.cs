using System.Web.UI;

namespace Mediachase.Commerce.Website.BaseControls
{
	/// <summary>
	/// The base of the store web site's user controls, such as the payment method controls that
	/// <see cref="Helpers.StoreHelper.LoadPaymentPlugin"/> loads.
	/// </summary>
	public class BaseStoreUserControl : UserControl
	{
	}
}
