using System.Collections;

namespace Mediachase.Web.Console.Interfaces
{
	/// <summary>
	/// A tab of an edit view: saves its part of the edited object into the shared context.
	/// </summary>
	public interface IAdminTabControl
	{
		/// <summary>
		/// Saves the tab's changes into the context that the edit view shares between its tabs.
		/// </summary>
		void SaveChanges(IDictionary context);
	}

	/// <summary>
	/// A control that takes the edit view's shared context before it binds.
	/// </summary>
	public interface IAdminContextControl
	{
		/// <summary>
		/// Loads the context that the edit view shares between its tabs.
		/// </summary>
		void LoadContext(IDictionary context);
	}

	/// <summary>
	/// A control whose parameters come from the edit view's shared context (the dynamic
	/// parameters of a tab), loaded before it binds.
	/// </summary>
	public interface IDynamicParamControl
	{
		/// <summary>
		/// Loads the context that the edit view shares between its tabs.
		/// </summary>
		void LoadContext(IDictionary context);
	}

	/// <summary>
	/// A tab that writes its part into the edited object once every tab has saved into the
	/// context, just before the object is committed.
	/// </summary>
	public interface IPreCommit
	{
		/// <summary>
		/// Writes the tab's changes before the edited object is committed.
		/// </summary>
		void PreCommitChanges(IDictionary context);
	}
}
