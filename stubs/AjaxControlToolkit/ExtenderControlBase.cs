// Stand-in for AjaxControlToolkit.ExtenderControlBase: the base of the toolkit's extender controls.
using System.Web.UI;

namespace AjaxControlToolkit
{
	/// <summary>
	/// An ASP.NET AJAX extender that can be switched off; a disabled extender still renders but
	/// its behaviour is left to the extender.
	/// </summary>
	public abstract class ExtenderControlBase : ExtenderControl
	{
		/// <summary>
		/// Gets or sets whether the extender is enabled (true unless set otherwise).
		/// </summary>
		public bool Enabled
		{
			get { return ViewState["Enabled"] == null || (bool)ViewState["Enabled"]; }
			set { ViewState["Enabled"] = value; }
		}
	}
}
