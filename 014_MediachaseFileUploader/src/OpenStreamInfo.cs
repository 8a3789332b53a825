using System;
using System.IO;

namespace Mediachase.FileUploader
{
	/// <summary>
	/// A temporary storage stream opened during a request, closed when the request ends.
	/// </summary>
	internal class OpenStreamInfo : IDisposable
	{
		private Stream _stream;
		private Guid _streamUid;

		/// <summary>
		/// Initializes a new instance of the <see cref="OpenStreamInfo"/> class.
		/// </summary>
		/// <param name="stream">The open stream.</param>
		/// <param name="streamUid">The stream uid in temporary storage.</param>
		public OpenStreamInfo(Stream stream, Guid streamUid)
		{
			_stream = stream;
			_streamUid = streamUid;
		}

		/// <summary>
		/// Closes the stream; calling it again does nothing.
		/// </summary>
		public void Dispose()
		{
			if (_stream != null)
			{
				_stream.Close();
				_stream = null;
			}
		}
	}
}
