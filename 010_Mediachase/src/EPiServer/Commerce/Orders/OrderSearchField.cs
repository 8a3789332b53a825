/*
 * Selects which order field a search value is matched against; None is 0.
 */
namespace EPiServer.Commerce.Orders
{
	public enum OrderSearchField
	{
		None,
		OrderNumber,
		CustomerName,
		Email
	}
}
