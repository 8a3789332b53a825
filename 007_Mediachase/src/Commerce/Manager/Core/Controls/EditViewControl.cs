using System.Collections;
using System.Web.UI;
using Mediachase.Web.Console.Interfaces;

namespace Mediachase.Commerce.Manager.Core.Controls
{
	/// <summary>
	/// The edit view of the console: holds the view's tabs and hands the edited object's context
	/// to each of them, to load it, to save into it and to write it before it is committed.
	/// </summary>
	public class EditViewControl : UserControl
	{
		/// <summary>
		/// Gives the context to every tab that takes one (<see cref="IAdminContextControl"/> or
		/// <see cref="IDynamicParamControl"/>).
		/// </summary>
		public void LoadContext(IDictionary context)
		{
			foreach (Control tab in Tabs(Controls))
			{
				IAdminContextControl contextControl = tab as IAdminContextControl;
				if (contextControl != null)
					contextControl.LoadContext(context);
				else if (tab is IDynamicParamControl)
					((IDynamicParamControl)tab).LoadContext(context);
			}
		}

		/// <summary>
		/// Has every tab (<see cref="IAdminTabControl"/>) save its changes into the context.
		/// </summary>
		public void SaveChanges(IDictionary context)
		{
			foreach (Control tab in Tabs(Controls))
			{
				IAdminTabControl tabControl = tab as IAdminTabControl;
				if (tabControl != null)
					tabControl.SaveChanges(context);
			}
		}

		/// <summary>
		/// Has every tab that writes before the commit (<see cref="IPreCommit"/>) write its changes.
		/// </summary>
		public void CommitChanges(IDictionary context)
		{
			foreach (Control tab in Tabs(Controls))
			{
				IPreCommit preCommit = tab as IPreCommit;
				if (preCommit != null)
					preCommit.PreCommitChanges(context);
			}
		}

		/// <summary>
		/// The tabs in the view, in page order: the controls that take part in editing, looked
		/// for below the controls that do not.
		/// </summary>
		private static IEnumerable Tabs(ControlCollection controls)
		{
			foreach (Control control in controls)
			{
				if (control is IAdminTabControl || control is IAdminContextControl || control is IDynamicParamControl || control is IPreCommit)
					yield return control;
				else
				{
					foreach (Control child in Tabs(control.Controls))
						yield return child;
				}
			}
		}
	}
}
