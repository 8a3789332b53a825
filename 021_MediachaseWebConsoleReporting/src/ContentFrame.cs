using System;
using Mediachase.Web.Console.BaseClasses;

namespace Mediachase.Web.Console
{
	/// <summary>
	/// The shell's content frame page (~/Apps/Shell/Pages/ContentFrame.aspx), which shows an app's view. Its form
	/// is laid out to fill the frame, so that the lists inside size to it, unless a control on it disables the layout.
	/// </summary>
	public class ContentFrame : BasePage
	{
		private bool _layoutDisabled;

		/// <summary>
		/// Leaves the frame's form in the normal flow of the page, for a control that lays itself out.
		/// </summary>
		public void DisableLayout()
		{
			_layoutDisabled = true;
		}

		protected override void OnPreRender(EventArgs e)
		{
			base.OnPreRender(e);
			if (!_layoutDisabled && Form != null)
				Form.Style["height"] = "100%";
		}
	}
}
