using System.Web.UI;

namespace Mediachase.BusinessFoundation
{
	/// <summary>
	/// Summary description for MCDataBoundControl.
	/// </summary>
	public class MCDataBoundControl : UserControl
	{
		/// <summary>
		/// Base for user controls that render one data item set by the owner.
		/// </summary>
		private object dataItem;
        /// <summary>
        /// Gets or sets the data item.
        /// </summary>
        /// <value>The data item.</value>
		public virtual object DataItem
		{
			get
			{
				return this.dataItem;
			}
			set
			{
				this.dataItem = value;
			}
		}

        /// <summary>
        /// Checks the visibility.
        /// </summary>
        /// <param name="dataItem">The data item.</param>
        /// <returns></returns>
		public virtual bool CheckVisibility(object dataItem)
		{
			// The default shows the control for every item; derived controls override to hide it.
			return true;
		}

        /// <summary>
        /// Gets or sets a value indicating whether [show system info].
        /// </summary>
        /// <value><c>true</c> if [show system info]; otherwise, <c>false</c>.</value>
		public bool ShowSystemInfo
		{
			get
			{
				// Defaults to true when never set; the value is kept in ViewState so it survives
				// postbacks.
				bool retVal = true;
				if (ViewState["ShowSystemInfo"] != null)
				{
					retVal = (bool)ViewState["ShowSystemInfo"];
				}
				return retVal;
			}
			set
			{
				ViewState["ShowSystemInfo"] = value;
			}
		}
	}
}
