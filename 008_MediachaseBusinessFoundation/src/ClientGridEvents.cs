/*
 * Client grid events: row selection, edit, double click and click.
 */
namespace Mediachase.BusinessFoundation
{
	public enum ClientGridEvents
	{
		RowSelect,
		OnEdit,
		OnDblClick,
		OnClick
	}
}
