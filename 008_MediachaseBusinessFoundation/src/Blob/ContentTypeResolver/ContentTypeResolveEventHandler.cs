/*
 * Declares the handler signature for events carrying ContentTypeResolveEventArgs.
 */
using Mediachase.FileUploader;

namespace Mediachase.BusinessFoundation.Blob.ContentTypeResolver
{
    public delegate void ContentTypeResolveEventHandler(object sender, ContentTypeResolveEventArgs args);
}
