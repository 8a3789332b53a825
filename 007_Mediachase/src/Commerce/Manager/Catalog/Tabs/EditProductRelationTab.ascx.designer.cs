namespace Mediachase.Commerce.Manager.Catalog.Tabs
{
	public partial class EditProductRelationTab
	{
		protected global::ComponentArt.Web.UI.Grid RelationsGrid;

		protected global::ComponentArt.Web.UI.ClientTemplate EditTemplate;

		protected global::ComponentArt.Web.UI.ClientTemplate EditCommandTemplate;
	}
}
