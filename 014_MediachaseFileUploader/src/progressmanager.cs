namespace Mediachase.FileUploader
{
	/// <summary>
	/// Storage-independent contract for upload progress, keyed by form ID. Implementations are
	/// selected by ProgressState.
	/// </summary>
	internal interface IFormProgressTracker
	{
		void Init(ProgressState type, int Timeout);
		/// <summary>
		/// Gets the form info.
		/// </summary>
		/// <param name="MediachaseFormID">The mediachase form ID.</param>
		FormInfo GetFormInfo(string MediachaseFormID);
		/// <summary>
		/// Cancels the upload.
		/// </summary>
		/// <param name="MediachaseFormID">The mediachase form ID.</param>
		void CancelUpload(string MediachaseFormID);
		void CompletedPostProgress(FormInfo formInfo);
		void RemoveFormInfo(string MediachaseUniqueID);
		void UpdateFormPostProgress(FormInfo formInfo, int content_received);
		void DeleteExpired();
		ProgressState GetProgressStateType();
	}

	/// <summary>
	/// FormProgressTracker accepts only InProcess.
	/// </summary>
	public enum ProgressState 
	{
		InProcess, 
		SqlServer
	}
}
