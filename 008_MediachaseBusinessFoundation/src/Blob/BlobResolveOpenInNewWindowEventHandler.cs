namespace Mediachase.BusinessFoundation.Blob
{
	/// <summary>
	/// Represents the method that will handle an event raised by <see cref="BlobStorage"/>
	/// </summary>
	/// <param name="sender">The sender.</param>
	/// <param name="args">The <see cref="BlobResolveOpenInNewWindowEventArgs"/> instance containing the event data.</param>
	public delegate void BlobResolveOpenInNewWindowEventHandler(object sender, BlobResolveOpenInNewWindowEventArgs args);
}
