/*
 * Writes a JPEG thumbnail of a stored temporary file to the HTTP response. InnerRender first
 * raises Render, so a subscriber can produce the output itself and set Processed. Otherwise it
 * loads the image from the temp storage provider, scales the longer side to MaxThumbnailDimension
 * and saves the result to the response with storing disabled. Any exception goes to the Error
 * event along with its message, or is rethrown when no handler is attached.
 * ImageThumbnailResolveEventArgs carries the stream info, the sizing options and the handled flag
 * between InnerRender and its subscribers.
 */
using System;
using System.Web;
using System.Drawing;
using Mediachase.FileUploader.Web;

namespace Mediachase.FileUploader
{
	public static class ImageThumbnail
	{
		/// <summary>
		/// Occurs when [render].
		/// </summary>
		public static event ImageThumbnailResolveEventHandler Render;
		/// <summary>
		/// Occurs when [error].
		/// </summary>
		public static event ImageThumbnailResolveEventHandler Error;

		/// <summary>
		/// Inners the render.
		/// </summary>
		/// <param name="context">The context.</param>
		/// <param name="StreamUid">The stream uid.</param>
		/// <param name="StretchSmallImages">if set to <c>true</c> [stretch small images].</param>
		/// <param name="MaxThumbnailDimension">Height of the max thumbnail.</param>
		internal static void InnerRender(HttpContext context, Guid StreamUid, bool StretchSmallImages, int MaxThumbnailDimension)
		{
			// Fetched outside the try so the Error handler can receive the same stream info. A
			// failure at this point is not routed to Error.
			FileStreamInfo streamInfo = TempFileStorage.Provider.GetFileStreamInfo(StreamUid);
			try
			{
				// Dispatch to Non-cacheable-thumbnail
				ImageThumbnailResolveEventArgs args = new ImageThumbnailResolveEventArgs(streamInfo, StretchSmallImages, MaxThumbnailDimension, false, String.Empty);
				if (Render != null)
				{
					Render(context.Response, args);
				}

				// Process image
				if (!args.Processed)
				{
					using (System.IO.Stream imageStream = TempFileStorage.Provider.GetStream(StreamUid))
					{
					// Image.FromStream throws on data that is not an image, and that exception
					// lands in the catch below.
					Image image = Image.FromStream(imageStream);
					if (image != null)
					{
						using (image)
						{
							// GetThumbnailImage requires this delegate; the callback always
							// returns false.
							Image.GetThumbnailImageAbort callBack = new Image.GetThumbnailImageAbort(ThumbnailCallback);

							// Get images sizes
							int height = image.Height;
							int width = image.Width;
							// Scaling is based on the longer side. Example: an 800x600 image with
							// MaxThumbnailDimension 100 gives maxDimension 800, width
							// floor(100*800/800)=100 and height floor(100*600/800)=75.
							int maxDimension = height > width ? height : width;

							int thumbnailHeight = (int)Math.Floor((double)MaxThumbnailDimension * height / maxDimension);
							int thumbnailWidth = (int)Math.Floor((double)MaxThumbnailDimension * width / maxDimension);

							// An image whose longer side is already below the limit is sent
							// unscaled, unless StretchSmallImages is set; in that case it is
							// enlarged so its longer side equals the limit. The using disposes
							// whichever image was chosen.
							using (Image imageThumbnail = (maxDimension < MaxThumbnailDimension && !StretchSmallImages) ?
							  image : image.GetThumbnailImage(thumbnailWidth, thumbnailHeight, callBack, IntPtr.Zero))
							{
								// Do catching
								context.Response.Cache.SetNoStore();

								// Set output type
								context.Response.ContentType = "image/jpeg";

								// Save thumbnail
								imageThumbnail.Save(context.Response.OutputStream, System.Drawing.Imaging.ImageFormat.Jpeg);
								context.Response.OutputStream.Flush();
							}
						}
					}
					}
				}
			}
			catch (Exception ex)
			{
				// The Error handler gets fresh args with Processed false and the exception
				// message. Without a handler, the original exception is rethrown with its stack
				// intact.
				if (Error != null)
				{
					ImageThumbnailResolveEventArgs args = new ImageThumbnailResolveEventArgs(streamInfo, StretchSmallImages, MaxThumbnailDimension, false, ex.Message);
					Error(context.Response, args);
				}
				else
				{
					throw;
				}
			}
		}
		/// <summary>
		/// Images the callback.
		/// </summary>
		private static bool ThumbnailCallback()
		{
			return false;
		}
	}

	/// <summary>
	/// Passed to the Render and Error handlers. Only Processed and ErrorMessage can change after
	/// construction, and InnerRender reads Processed back once Render returns.
	/// </summary>
	public class ImageThumbnailResolveEventArgs : EventArgs
	{
		private bool _stretchSmallImages;
		/// <summary>
		/// Gets a value indicating whether [stretch small images].
		/// </summary>
		/// <value><c>true</c> if [stretch small images]; otherwise, <c>false</c>.</value>
		public bool StretchSmallImages
		{
			get
			{
				return _stretchSmallImages;
			}
		}
		private int _maxThumbnailDimension;
		/// <summary>
		/// Gets the height of the max thumbnail.
		/// </summary>
		/// <value>The height of the max thumbnail.</value>
		public int MaxThumbnailDimension
		{
			get
			{
				return _maxThumbnailDimension;
			}
		}

		private FileStreamInfo _streamInfo;
		/// <summary>
		/// Gets the stream info.
		/// </summary>
		/// <value>The stream info.</value>
		public FileStreamInfo StreamInfo
		{
			get
			{
				return _streamInfo;
			}
		}

		private bool _processed;
		/// <summary>
		/// Gets or sets a value indicating whether this <see cref="ImageThumbnailResolveEventArgs"/> is processed.
		/// </summary>
		/// <value><c>true</c> if processed; otherwise, <c>false</c>.</value>
		public bool Processed
		{
			get { return _processed; }
			set { _processed = value; }
		}

		private string _errorMessage;
		/// <summary>
		/// Gets or sets the error message.
		/// </summary>
		/// <value>The error message.</value>
		public string ErrorMessage
		{
			get { return _errorMessage; }
			set { _errorMessage = value; }
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ImageThumbnailResolveEventArgs"/> class.
		/// </summary>
		/// <param name="StreamInfo">The stream info.</param>
		/// <param name="StretchSmallImages">if set to <c>true</c> [stretch small images].</param>
		/// <param name="MaxThumbnailDimension">Height of the max thumbnail.</param>
		/// <param name="Processed">if set to <c>true</c> [processed].</param>
		/// <param name="ErrorMessage">The error message.</param>
		public ImageThumbnailResolveEventArgs(FileStreamInfo StreamInfo, bool StretchSmallImages, int MaxThumbnailDimension, bool Processed, string ErrorMessage)
			: base()
		{
			_streamInfo = StreamInfo;
			_stretchSmallImages = StretchSmallImages;
			_maxThumbnailDimension = MaxThumbnailDimension;
			_processed = Processed;
			_errorMessage = ErrorMessage;
		}
	}
}
