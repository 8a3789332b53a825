/*
 * Declares the single Save operation that a property page control exposes.
 */
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Mediachase.Web.Console.BaseClasses;

namespace Mediachase.Ibn.Web.UI.Layout
{
	public interface IPropertyPageControl
	{
		void Save();
	}
}
