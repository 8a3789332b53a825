using System.Web.UI;

namespace Mediachase.Web.Console.BaseClasses
{
	/// <summary>
	/// Base class of the back office's pages.
	/// </summary>
	public class BasePage : Page
	{
	}
}
