using System.Web.UI;
using System.Web.UI.WebControls;
using Mediachase.BusinessFoundation.Data.Meta.Management;
using Mediachase.BusinessFoundation.Data.Modules;

namespace Mediachase.Ibn.Web.UI.MetaUI
{
	/// <summary>
	/// Creates the grid column that shows the given meta field on the given page.
	/// </summary>
	public interface IFactory
	{
        /// <summary>
        /// Gets the column.
        /// </summary>
        /// <param name="PageInstance">The page instance.</param>
        /// <param name="Field">The field.</param>
        /// <returns></returns>
		DataControlField GetColumn(Page PageInstance, MetaField Field);
	}
}
