namespace Mediachase.Commerce.Manager.Apps.Customization.Modules
{
	public partial class LeftMenuItems
	{
		protected Mediachase.Commerce.Manager.Core.Controls.CalretecListViewControl MyListView;
	}
}
