using System.Web.UI;

// The client scripts of the toolbar (JsToolbar), of the grid header extenders (GridViewHeaderExtender and
// GridViewHeaderExtender2) and of the tree panel (JsTreePanel), which they reference by these names.
[assembly: WebResource("Mediachase.BusinessFoundation.Toolbar.JsToolbarExtender.js", "text/javascript")]
[assembly: WebResource("Mediachase.BusinessFoundation.Grid.GridViewHeaderBehavior.js", "text/javascript")]
[assembly: WebResource("Mediachase.BusinessFoundation.Grid.GridViewHeaderBehavior2.js", "text/javascript")]
[assembly: WebResource("Mediachase.BusinessFoundation.TreePanel.JsTreePanelExtender.js", "text/javascript")]
