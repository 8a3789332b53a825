namespace Mediachase.FileUploader.Web.UI
{
	/// <summary>
	/// Json is zero, so it is the value of an unset field.
	/// </summary>
	public enum ClientBinderProviderType
	{
		/// <summary>
		/// Represent JSON format. Used to generate and parse messages from the server.
		/// </summary>
		Json = 0,
		/// <summary>
		/// Represent XML format. Used to generate and parse messages from the server.
		/// </summary>
		Xml = 1
	}
}
