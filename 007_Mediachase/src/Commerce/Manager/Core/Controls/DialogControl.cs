using System.Collections;
using System.Web.UI;
using Mediachase.Web.Console.Interfaces;

namespace Mediachase.Commerce.Manager.Core.Controls
{
	/// <summary>
	/// A dialog that a tab opens to edit one of its rows: hands the tab's context on to the
	/// controls it holds.
	/// </summary>
	public class DialogControl : UserControl
	{
		/// <summary>
		/// Gives the context to every control of the dialog that takes one.
		/// </summary>
		public void LoadContext(IDictionary context)
		{
			LoadContext(Controls, context);
		}

		private static void LoadContext(ControlCollection controls, IDictionary context)
		{
			foreach (Control control in controls)
			{
				IAdminContextControl contextControl = control as IAdminContextControl;
				if (contextControl != null)
					contextControl.LoadContext(context);
				else
					LoadContext(control.Controls, context);
			}
		}
	}
}
