using System;

namespace Mediachase.BusinessFoundation.Blob
{
	/// <summary>
	/// Lets handlers decide whether a blob opens in a new window; false unless a handler sets it.
	/// </summary>
	public class BlobResolveOpenInNewWindowEventArgs : EventArgs
	{
		private BlobInfo _blobInfo;

		public BlobResolveOpenInNewWindowEventArgs(BlobInfo blobInfo)
		{
			this._blobInfo = blobInfo;
		}

		public BlobInfo BlobInfo
		{
			get { return this._blobInfo; }
		}

		public bool OpenInNewWindow { get; set; }
	}
}
