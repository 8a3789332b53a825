namespace Mediachase.Commerce.Manager.Apps.Catalog.Tabs
{
    public partial class EntryMarketEditTab
    {
        protected global::System.Web.UI.WebControls.Literal litEntryMarkets;

        protected global::Mediachase.BusinessFoundation.ListToListSelector ltlSelector;

        protected global::System.Web.UI.WebControls.Button btnSelectSourceAll;

        protected global::System.Web.UI.WebControls.ListBox lbSource;

        protected global::System.Web.UI.WebControls.Button btnMoveSelectedToTarget;

        protected global::System.Web.UI.WebControls.Button btnMoveSelectedToSource;

        protected global::System.Web.UI.WebControls.Button btnSelectTargetAll;

        protected global::System.Web.UI.WebControls.ListBox lbTarget;

        protected global::System.Web.UI.WebControls.CheckBox cbShowDisabledMarkets;

        protected global::System.Web.UI.WebControls.HiddenField hfHiddenItems;
    }
}
