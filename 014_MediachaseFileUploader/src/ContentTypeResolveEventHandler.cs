using System;

namespace Mediachase.FileUploader {
	/// <summary>
	/// This EventHandler will be raised when FileUploadControl needs to resolve Content Type using the configuration
	/// </summary>
	public delegate void ContentTypeResolveEventHandler (object sender, ContentTypeResolveEventArgs args);
}
