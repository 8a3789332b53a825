using System;
using System.Configuration.Provider;

namespace Mediachase.FileUploader.Web
{
	/// <summary>
	/// Defines the contract for a storage service that keeps the progress of uploads.
	/// </summary>
	public abstract class UploadProgressProvider : ProviderBase
	{
		/// <summary>
		/// Gets information about progress for a session.
		/// </summary>
		/// <param name="ProgressUid">The UploadProgress unique identifier.</param>
		/// <returns>A <see cref="Mediachase.FileUploader.Web.UploadProgressInfo"/> object, or null if none is stored.</returns>
		public abstract UploadProgressInfo GetInfo(Guid ProgressUid);

		/// <summary>
		/// Updates the information for a UploadProgress.
		/// </summary>
		/// <param name="info">A <see cref="Mediachase.FileUploader.Web.UploadProgressInfo"/> to update the information with.</param>
		public abstract void Update(UploadProgressInfo info);

		/// <summary>
		/// Updates the bytes received of a stored UploadProgress; an unknown one is left alone.
		/// </summary>
		/// <param name="ProgressUid">The UploadProgress unique identifier.</param>
		/// <param name="BytesReceived">The bytes received so far.</param>
		public virtual void UpdateBytesReceived(Guid ProgressUid, int BytesReceived)
		{
			UploadProgressInfo info = this.GetInfo(ProgressUid);
			if (info == null)
				return;

			info.BytesReceived = BytesReceived;
			info.LastModified = DateTime.Now;
			this.Update(info);
		}

		/// <summary>
		/// Marks a stored UploadProgress as faulted with the given error message.
		/// </summary>
		/// <param name="ProgressUid">The UploadProgress unique identifier.</param>
		/// <param name="ErrorMessage">The error message.</param>
		public virtual void SetUploadError(Guid ProgressUid, string ErrorMessage)
		{
			UploadProgressInfo info = this.GetInfo(ProgressUid);
			if (info == null)
				return;

			info.ErrorMessage = ErrorMessage;
			info.Result = UploadResult.Faulted;
			info.EndUpload = info.LastModified = DateTime.Now;
			this.Update(info);
		}
	}
}
