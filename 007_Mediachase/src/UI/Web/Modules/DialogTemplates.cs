using System.Web.UI;

namespace Mediachase.UI.Web.Modules
{
	/// <summary>
	/// The layout of the console's dialog pages: the frame (title, body, buttons) that the page's
	/// markup fills.
	/// </summary>
	public class DialogTemplateLayout : UserControl
	{
	}

	/// <summary>
	/// The layout of the console's dialogs whose buttons go on to a next step or to a new item.
	/// </summary>
	public class DialogTemplateNextNew : UserControl
	{
	}
}
