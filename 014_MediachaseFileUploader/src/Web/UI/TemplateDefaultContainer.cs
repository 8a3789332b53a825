using System.ComponentModel;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Mediachase.FileUploader.Web.UI
{
	/// <summary>
	/// Summary description for TemplateDefaultContainer.
	/// </summary>
	[DesignTimeVisible(false)]
	public class TemplateDefaultContainer: WebControl, INamingContainer
	{
		/// <summary>
		/// FileUploadProgress fills these with span placeholders, not with upload data. The client
		/// script writes the live values into those spans.
		/// </summary>
		private string uploadFileName = string.Empty;
		/// <summary>
		/// Upload file name
		/// </summary>
		public string UploadFileName
		{
			get{ return uploadFileName; }
			set{ uploadFileName = value; }
		}
		private string uploadBytesReceived = string.Empty;
		/// <summary>
		/// Transferred kbytes
		/// </summary>
		public string UploadBytesReceived
		{
			get{ return uploadBytesReceived; }
			set{ uploadBytesReceived = value; }
		}
		private string uploadBytesTotal = string.Empty;
		/// <summary>
		/// All file's size in kbytes
		/// </summary>
		public string UploadBytesTotal
		{
			get{ return uploadBytesTotal; }
			set{ uploadBytesTotal = value; }
		}
		private string uploadEstimatedTime = string.Empty;

		/// <summary>
		/// Estimated time of uploading
		/// </summary>
		public string UploadEstimatedTime
		{
			get { return uploadEstimatedTime;	}
			set { uploadEstimatedTime = value; }
		}
		
		private string uploadTimeRemaining = string.Empty;
		/// <summary>
		/// Time how much uploading continue...
		/// </summary>
		public string UploadTimeRemaining
		{
			get{ return uploadTimeRemaining; }
			set{ uploadTimeRemaining = value; }
		}
		
		private string uploadStartUpload = string.Empty;
		/// <summary>
		/// The date when uploading begin...
		/// </summary>
		public string UploadStartUpload
		{
			get { return uploadStartUpload; }
			set { uploadStartUpload = value; }
		}
		
		/// <summary>
		/// The field name is spelled as it stands. Only the property name is visible to templates.
		/// </summary>
		private string uploadEndUpload = string.Empty;
		/// <summary>
		/// the date when uploading finish...
		/// </summary>
		public string UploadEndUpload
		{
			get { return uploadEndUpload; }
			set { uploadEndUpload = value; }
		}
		
		private string uploadResult = string.Empty;
		/// <summary>
		/// 'Completed_OK' | 'Completed_FILE_EXIST' | 'Completed_TOTAL_ERROR' | 'Completed_GENERAL_ERROR' | 'Completed_FILE_BIG' | 'Completed_BAD_FILETYPE'
		/// </summary>
		public string UploadResult
		{
			get { return uploadResult; }
			set { uploadResult = value; }
		}
		
		private string uploadLastModified = string.Empty;
		/// <summary>
		/// Date when file was created on client...
		/// </summary>
		public string UploadLastModified
		{
			get { return uploadLastModified; }
			set { uploadLastModified = value; }
		}
		
		private string uploadErrorMessage = string.Empty;
		/// <summary>
		/// If some error are occured, we can show message with error info.
		/// </summary>
		public string UploadErrorMessage
		{
			get { return uploadErrorMessage; }
			set { uploadErrorMessage = value; }
		}

		private string uploadProgress = string.Empty;
		/// <summary>
		/// Act 'natalnoe' progress of uploading
		/// </summary>
		public string UploadProgress
		{
			get { return uploadProgress; }
			set { uploadProgress = value; }
		}

		private string uploadTransferRate = string.Empty;
		/// <summary>
		/// Speed of transferring data into the server
		/// </summary>
		public string UploadTransferRate
		{
			get { return uploadTransferRate; }
			set { uploadTransferRate = value; }
		}
	}
}
