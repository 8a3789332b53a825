namespace Mediachase.FileUploader.Web.UI
{
	/// <summary>
	/// Specifies that is the form mode and where it should be rendered
	/// </summary>
	public enum FileUploadControlMode
	{
		/// <summary>
		/// Specifies that you can embedd FileUploadControlMode in HTML document without using stylesheets
		/// </summary>
		Embedded = 0,
		/// <summary>
		/// Specifies that form will use IFrame internally to display the control
		/// </summary>
		IFrame = 1,
		/// <summary>
		/// Specifies that form will use popup window to display the control
		/// </summary>
		PopUp = 2
	}
}
