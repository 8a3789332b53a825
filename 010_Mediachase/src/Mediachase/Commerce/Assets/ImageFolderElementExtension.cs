using System;
using Mediachase.BusinessFoundation.Data;
using Mediachase.BusinessFoundation.Blob;
using System.IO;
using Mediachase.Commerce.Assets.Configuration;

namespace Mediachase.Commerce.Assets
{
	public class ImageFolderElementExtension : IFolderElementExtension
	{
		#region Constants
		public static string cardName = "ImageFolderElement";
		#endregion

		#region IFolderElementExtension Members

		public void Initialize(FolderElementExtensionElement param)
		{
		}

		/// <summary>
		/// The card is set even when the blob is missing or not a readable image.
		/// </summary>
		public void Process(FolderElementEntity element)
		{
			element.Card = cardName;

			BlobInfo blobInfo = element.GetBlobInfo();
			if (blobInfo != null)
			{
				BlobStorageProvider provider = BlobStorage.Providers[blobInfo.Provider];
				if (provider != null)
				{
					using (Stream fileStream = provider.ReadStream(blobInfo))
					{
						try
						{
							// Image.FromStream throws ArgumentException for data that is not an
							// image; that case only leaves Width and Height unset.
							System.Drawing.Image img = System.Drawing.Image.FromStream(fileStream);
							element["Width"] = img.Width;
							element["Height"] = img.Height;
						}
						catch (ArgumentException)
						{ }
					}
				}
			}
		}
		#endregion
	}
}
