using System.Web.UI;

namespace Mediachase.Commerce.Manager.Apps.Core.Controls.GridTemplates
{
	/// <summary>
	/// Interface that represents custom template used in listview
	/// </summary>
    public interface ICalretecListViewCustomTemplate
	{
		/// <summary>
		/// Gets or sets the data item.
		/// </summary>
		/// <value>The data item.</value>
		object DataItem { get; set; }
		/// <summary>
		/// Gets or sets the control URL.
		/// </summary>
		/// <value>The control URL.</value>
		string ControlUrl { get; set; }
	}
}
