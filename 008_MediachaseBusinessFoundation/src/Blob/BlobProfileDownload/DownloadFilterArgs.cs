using System;
using System.IO;

namespace Mediachase.BusinessFoundation.Blob.BlobProfileDownload
{
	/// <summary>
	/// Lets a subscriber replace the stream that is sent for a blob.
	/// </summary>
	public delegate void DownloadFilterHandler(object sender, DownloadFilterArgs args);

	/// <summary>
	/// Carries a blob and its stream to a download filter; a handler may swap FilteredStream for a
	/// wrapped or transformed stream.
	/// </summary>
	public class DownloadFilterArgs : EventArgs
	{
		private Stream _stream;
        private BlobInfo _blobInfo;
		/// <summary>
		/// Initializes a new instance of the <see cref="T:DownloadFilterArgs"/> class.
		/// </summary>
		/// <param name="stream">The stream.</param>
		/// <param name="blobInfo">The BLOB info.</param>
        public DownloadFilterArgs(Stream stream, BlobInfo blobInfo)
		{
			this._stream = stream;
            this._blobInfo = blobInfo;
		}

        /// <summary>
        /// Gets the BLOB info.
        /// </summary>
        /// <value>The BLOB info.</value>
        public BlobInfo BlobInfo
        {
            get { return this._blobInfo; }
        }

		/// <summary>
		/// Gets or sets the filtered stream.
		/// </summary>
		/// <value>The filtered stream.</value>
		public Stream FilteredStream
		{
			// Whatever stream is assigned here is the one a caller reads after the handlers run.
			get { return this._stream; }
			set { this._stream = value; }
		}
	}
}
