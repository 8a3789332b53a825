namespace Mediachase.FileUploader.Web
{
	/// <summary>
	/// This enum holds what happened to uploaded file when FileUploadControl tried to save it.
	/// </summary>
	public enum UploadResult
	{
		/// <summary>
		/// File was not saved to the defines storage location
		/// </summary>
		None = 0,
		/// <summary>
		/// File is succesfully saved to specified storage location
		/// </summary>
		Succeeded = 1,
		/// <summary>
		/// There was an error when saving file to specified storage location, e.g file is larger than allowed, error saving file.
		/// </summary>
		Faulted = 2,
	}
}
