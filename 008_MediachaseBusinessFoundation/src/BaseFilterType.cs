/*
 * Empty user control base class; it adds only a parameterless constructor to UserControl for its
 * subclasses.
 */
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

namespace Mediachase.BusinessFoundation
{
	/// <summary>
	/// Summary description for BaseFilterType
	/// </summary>
	public class BaseFilterType : System.Web.UI.UserControl
    {
        public BaseFilterType()
		{
		}
	}
}
