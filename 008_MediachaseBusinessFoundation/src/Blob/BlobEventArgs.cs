using System;

namespace Mediachase.BusinessFoundation.Blob
{
	/// <summary>
	/// Carries the blob a storage event is about and, for commits, its previous version (else null).
	/// </summary>
	public class BlobEventArgs : EventArgs
	{
		private BlobInfo _newBlobInfo;
		private BlobInfo _oldBlobInfo;

		public BlobEventArgs(BlobInfo newBlobInfo, BlobInfo oldBlobInfo)
		{
			this._newBlobInfo = newBlobInfo;
			this._oldBlobInfo = oldBlobInfo;
		}

		public BlobInfo NewBlobInfo
		{
			get { return this._newBlobInfo; }
		}

		public BlobInfo OldBlobInfo
		{
			get { return this._oldBlobInfo; }
		}
	}
}
