using System.Text;

namespace Mediachase.BusinessFoundation.Blob.BlobProfileDownload
{
	/// <summary>
	/// Provides toolkit for building public url by blobInfo and profileName 
	/// </summary>
	public class DownloadFileUrlBuilder
	{
		/// <summary>
		/// Gets the URL.
		/// </summary>
		/// <param name="profileName">Name of the profile.</param>
		/// <param name="blobInfo">The BLOB info.</param>
		public static string GetUrl(string profileName, BlobInfo blobInfo)
		{
			// Stays empty, and an empty string is returned, when the profile name is unknown or
			// blobInfo is null; callers get no exception in either case.
			StringBuilder sb = new StringBuilder();
			BaseBlobProfile profile = BaseBlobProfile.GetAccessProfileByCfgName(profileName);
			if (profile != null && blobInfo != null)
			{
				// The profile's ticket comes first and the file name is appended as the last path
				// segment, so a GetAccessProfile ticket "{MagicSeq}/p/prov/uid" becomes
				// "{MagicSeq}/p/prov/uid/a.txt".
				sb.Append(profile.GetProfileTicket(blobInfo));
				sb.Append(string.Format("/{0}", blobInfo.FileName));
			}

			return sb.ToString();
		}
	}
}
