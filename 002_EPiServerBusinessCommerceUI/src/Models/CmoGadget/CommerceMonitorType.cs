/*
 * Enumerates two commerce monitor kinds, View and Order, as enum values.
 */
namespace EPiServer.Business.Commerce.UI.Models.CmoGadget
{
	public enum CommerceMonitorType
	{
		/// <summary>
		/// View is first, so it is zero and the default value.
		/// </summary>
		View,
		Order
	}
}
