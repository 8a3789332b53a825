using System.Collections.Generic;

namespace Mediachase.Web.Console.Interfaces
{
	/// <summary>
	/// A form shown in a dialog frame: loads its values when the dialog binds, and hands back
	/// what was entered, as command arguments, when the dialog is saved.
	/// </summary>
	public interface IFrameFormControl
	{
		/// <summary>Loads the form's values.</summary>
		void LoadControlValues(object sender);

		/// <summary>Saves the form's values and returns them as arguments of the dialog's command.</summary>
		IDictionary<string, string> SaveControlValues(object sender);

		/// <summary>Gets the validation group the dialog validates before it saves the form.</summary>
		string ValidationGroup { get; }
	}
}
