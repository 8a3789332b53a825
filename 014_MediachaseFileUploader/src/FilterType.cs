namespace Mediachase.FileUploader
{
	/// <summary>
	/// Specifies what kind of logic to use to allow or deny access to special files using FileUploadControl request processing.
	/// </summary>
	public enum FilterType
	{
		/// <summary>
		/// Default option. Access is allowed to requestPath value until forbidden access is encountered.
		/// </summary>
		Allow = 1,
		/// <summary>
		/// Access is denied to requestPath value until open access is encountered.
		/// </summary>
		Deny = 2,
	}
}
