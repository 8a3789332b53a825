using System.Web.UI;

// The client scripts of the toolbar (JsToolbar) and of the grid header extenders (GridViewHeaderExtender and
// GridViewHeaderExtender2), which they reference by these names.
[assembly: WebResource("Mediachase.BusinessFoundation.Toolbar.JsToolbarExtender.js", "text/javascript")]
[assembly: WebResource("Mediachase.BusinessFoundation.Grid.GridViewHeaderBehavior.js", "text/javascript")]
[assembly: WebResource("Mediachase.BusinessFoundation.Grid.GridViewHeaderBehavior2.js", "text/javascript")]
