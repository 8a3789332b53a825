/*
 * Declares a handler for grid column header change events and an interface for controls that
 * return their HTML markup.
 */
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.SessionState;

using Mediachase.Ibn.Web.UI.MetaUIEntity.Modules;

namespace Mediachase.Ibn.Web.UI
{
	public delegate void ChangingEntityGridColumnHeaderEventHandler(object sender, ChangingEntityGridColumnHeaderEventArgs e);

	public interface IGetHTML
	{
		string GetHTML();
	}
}
