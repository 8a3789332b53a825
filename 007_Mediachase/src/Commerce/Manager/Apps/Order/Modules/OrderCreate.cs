namespace Mediachase.Commerce.Manager.Apps.Order.Modules
{
	/// <summary>
	///		The main part of the order-create view (<see cref="OrderCreateContainer"/>, as "OrderCreateMain1"): the
	///		form of the new order that its container reloads on the command "cmdNeedReload".
	/// </summary>
	public class OrderCreate : System.Web.UI.UserControl
	{
	}
}
