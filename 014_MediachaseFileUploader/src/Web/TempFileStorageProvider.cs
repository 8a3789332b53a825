using System;
using System.Configuration.Provider;
using System.IO;

namespace Mediachase.FileUploader.Web
{
	/// <summary>
	/// Defines the contract for a storage service that keeps the files of an upload session while
	/// the request is being parsed and until the session is released.
	/// </summary>
	public abstract class TempFileStorageProvider : ProviderBase
	{
		/// <summary>
		/// Creates a Stream for storing a file.
		/// </summary>
		/// <param name="SessionUid">A FileUploaderSession unique identifier.</param>
		/// <param name="FileName">The name of the file.</param>
		/// <param name="ContentType">The content type of the file.</param>
		/// <param name="StreamUid">The unique identifier for the Stream.</param>
		/// <returns>A <see cref="System.IO.Stream"/>.</returns>
		public abstract Stream CreateStream(Guid SessionUid, string FileName, string ContentType, out Guid StreamUid);

		/// <summary>
		/// Completes the stream.
		/// </summary>
		/// <param name="StreamUid">The unique identifier for the Stream.</param>
		public abstract void CompleteStream(Guid StreamUid);

		/// <summary>
		/// Gets the file stream info.
		/// </summary>
		/// <param name="StreamUid">The unique identifier for the Stream.</param>
		/// <returns>The info, or null for an unknown stream.</returns>
		public abstract FileStreamInfo GetFileStreamInfo(Guid StreamUid);

		/// <summary>
		/// Gets the file stream infos for session.
		/// </summary>
		/// <param name="SessionUid">A FileUploaderSession unique identifier.</param>
		/// <returns>The infos of the session's files.</returns>
		public abstract FileStreamInfo[] GetFileStreamInfos(Guid SessionUid);

		/// <summary>
		/// Gets a Stream for reading a file.
		/// </summary>
		/// <param name="StreamUid">The unique identifier for the Stream.</param>
		/// <returns>A stream for reading a file.</returns>
		public abstract Stream GetStream(Guid StreamUid);

		/// <summary>
		/// Releases the stream.
		/// </summary>
		/// <param name="StreamUid">The unique identifier for the Stream.</param>
		public abstract void ReleaseStream(Guid StreamUid);

		/// <summary>
		/// Releases the session.
		/// </summary>
		/// <param name="SessionUid">The session UID.</param>
		public abstract void ReleaseSession(Guid SessionUid);
	}
}
