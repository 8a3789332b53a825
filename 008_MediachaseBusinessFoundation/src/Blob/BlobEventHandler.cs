/*
 * Declares the handler signature for events that carry BlobEventArgs.
 */
namespace Mediachase.BusinessFoundation.Blob
{
    public delegate void BlobEventHandler(object sender, BlobEventArgs args);
}
