namespace Mediachase.FileUploader
{
	/// <summary>
	/// Specifies how a Stream object should be temporarily cached.
	/// </summary>
	public enum TemporaryFileStorage
	{
		/// <summary>
		/// Stream objects are not cached.
		/// </summary>
		None = 0,
		/// <summary>
		/// Stream objects are cached to a local file on the server.
		/// </summary>
		LocalDisk = 1,
		/// <summary>
		/// Stream objects are cached to SQL Server or MSDE.
		/// </summary>
		SqlServer = 2
	}
}
