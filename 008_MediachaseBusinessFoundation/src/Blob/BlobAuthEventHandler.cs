namespace Mediachase.BusinessFoundation.Blob
{
	/// <summary>
	/// Provides data for <see cref="Blob"/> auth event
	/// </summary>
	/// <param name="sender">The sender.</param>
	/// <param name="args">The <see cref="Mediachase.BusinessFoundation.Blob.BlobAuthEventArgs"/> instance containing the event data.</param>
    public delegate void BlobAuthEventHandler(object sender, BlobAuthEventArgs args);
}
