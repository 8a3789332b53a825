using System.Web;

namespace Mediachase.FileUploader
{
	/// <summary>
	/// EvenHandler which is raised when thumbnail image is generated and need to be resolved to image in response.
	/// </summary>
	public delegate void ImageThumbnailResolveEventHandler(HttpResponse sender, ImageThumbnailResolveEventArgs args);
}
