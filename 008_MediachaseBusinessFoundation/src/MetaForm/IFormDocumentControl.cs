namespace Mediachase.BusinessFoundation.MetaForm
{
	/// <summary>
	/// Custom form control interface.
	/// Derive your custom form controls from this interface to get MetaForm to recognize your control and process it.
	/// </summary>
	public interface IFormDocumentControl
	{
		/// <summary>
		/// Loads the controls values.
		/// </summary>
		/// <param name="sender">The sender.</param>
		void LoadControlValues(object sender);

		/// <summary>
		/// Saves the controls values.
		/// </summary>
		/// <param name="sender">The sender.</param>
		void SaveControlValues(object sender);
	}
}
