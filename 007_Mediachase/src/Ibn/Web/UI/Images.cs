using System;
using System.IO;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Mediachase.FileUploader.Web;
using Image=System.Drawing.Image;
using System.Drawing.Imaging;

namespace  Mediachase.Ibn.Web.UI
{
	public class Images
	{
		public Images()
		{
		}


		#region ProcessImage
		/// <summary>
		/// Processes the image.
		/// </summary>
		/// <param name="file">The file.</param>
		/// <param name="extension">The extension.</param>
		/// <returns></returns>
		public static Image ProcessImage(McHttpPostedFile file, out string extension)
		{
			// Default bounds are 150 by 150 pixels.
			return ProcessImage(file, 150, 150, out extension);
		}

		/// <summary>
		/// Processes the image.
		/// </summary>
		/// <param name="file">The file.</param>
        /// <param name="maxWidth">The maximum width.</param>
        /// <param name="maxHeight">The maximum height.</param>
        /// <param name="extension">The extension.</param>
        /// <returns>
		/// </returns>
		public static Image ProcessImage(McHttpPostedFile file, int maxWidth, int maxHeight, out string extension)
		{
			int dotIndex = file.FileName.LastIndexOf(".");
			// The extension keeps its leading dot, so "photo.png" gives ".png". A name with no dot
			// gives an empty extension.
			extension = dotIndex >= 0 ? file.FileName.Substring(dotIndex) : string.Empty;

			//Load original image
            Image img = Image.FromStream(file.InputStream);

			//if needed save resized image
			if(img.Height > maxHeight || img.Width > maxWidth)
			{
				Stream ms = new MemoryStream();
				var codec = GetEncoderInfo("image/jpeg");

				// Create an Encoder object based on the GUID

				// for the Quality parameter category.
				var myEncoder = Encoder.Quality;

				// Create an EncoderParameters object.

				// An EncoderParameters object has an array of EncoderParameter

				// objects. In this case, there is only one

				// EncoderParameter object in the array.
				var myEncoderParameters = new EncoderParameters(1);

				// Save the bitmap as a JPEG file with quality level 100.
				myEncoderParameters.Param[0] = new EncoderParameter(myEncoder, 100L);

				CorrectImageSize(maxWidth, maxHeight, img).Save(ms, codec, myEncoderParameters);
				// The image is reloaded from the encoded stream so the caller gets the JPEG
				// result, not the unencoded bitmap.
				img = Image.FromStream(ms);
				// Resized output is always JPEG, whatever the upload format was, so the reported
				// extension is replaced.
				extension = ".jpg";
			}

			// An image within both bounds is returned as loaded, with its original extension.
			return img;
		}

		/// <summary>
		/// Matches the MIME type by exact string comparison.
		/// </summary>
		private static ImageCodecInfo GetEncoderInfo(String mimeType)
		{
			// Get image codecs for all image formats
			var codecs = ImageCodecInfo.GetImageEncoders();

			// Find the correct image codec
			for (var i = 0; i < codecs.Length; i++)
				if (codecs[i].MimeType == mimeType)
					return codecs[i];
			return null;
		}


		/// <summary>
		/// Corrects the size of the image.
		/// </summary>

        /// <param name="maxWidth">The maximum width.</param>
        /// <param name="maxHeight">The maximum height.</param>
        /// <param name="img">The img.</param>
        /// <returns></returns>
		public static Image CorrectImageSize( int maxWidth, int maxHeight, Image img) 
		{
			// The ratio stays 1 when the image fits. Otherwise the larger of the height and width
			// ratios wins so both sides fit. For example, 600x300 into 150x150 gives a height
			// ratio of 2 and a width ratio of 4, so 4 is used and the result is 150x75.
			decimal ratio = 1;

			if(img.Height > maxHeight)
			{
				ratio = (Convert.ToDecimal(img.Height) / Convert.ToDecimal(maxHeight));
			}

			if (img.Width > maxWidth)
			{
				var curRatio = (Convert.ToDecimal(img.Width) / Convert.ToDecimal(maxWidth));
				if( curRatio > ratio)
					ratio = Convert.ToDecimal(img.Width) / Convert.ToDecimal(maxWidth);
			}

			// Rounds to whole pixels with decimal.Round's default to-even rule, so 150.5 becomes
			// 150.
			var newWidth = decimal.Round(img.Width / ratio, 0);
			var newHeight = decimal.Round(img.Height / ratio, 0);

			return new System.Drawing.Bitmap(img, (int)newWidth, (int)newHeight);
		}
		#endregion

	}
}
