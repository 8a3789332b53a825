namespace Mediachase.FileUploader
{
	/// <summary>
	/// Zero is None, so an unset value means session management has not been initialized.
	/// </summary>
	public enum FileUploaderSessionType
	{
		/// <summary>
		/// Session management is not initialized
		/// </summary>
		None = 0,
		/// <summary>
		/// Global sessions are shared among all FileUploadControl
		/// </summary>
		Global = 1,
		/// <summary>
		/// Internal sessions are only used to serve request from one FileUploadControl onlyd.
		/// </summary>
		Internal = 2,
	}
}
