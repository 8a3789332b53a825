using System;

namespace Mediachase.FileUploader
{
	/// <summary>
	/// Event data passed when a form field is reached during upload. Cancel starts false unless the
	/// caller passes true. A handler sets it to true to ask that the upload be cancelled.
	/// </summary>
	public class CancelUploadEventArgs : EventArgs
	{
		private FormFieldInfo _FieldInfo = null;
		private bool _Cancel = false;

		/// <summary>
		/// Initializes a new instance of the <see cref="CancelUploadEventArgs"/> class.
		/// </summary>
		/// <param name="fieldInfo">The field info.</param>
		public CancelUploadEventArgs(FormFieldInfo fieldInfo) : this(fieldInfo, false) {}

		/// <summary>
		/// Initializes a new instance of the <see cref="CancelUploadEventArgs"/> class.
		/// </summary>
		/// <param name="fieldInfo">The field info.</param>
		/// <param name="cancel">if set to <c>true</c> [cancel].</param>
		public CancelUploadEventArgs(FormFieldInfo fieldInfo, bool cancel)
		{			
			_FieldInfo	= fieldInfo;
			_Cancel		= cancel;
		}

		/// <summary>
		/// Gets or sets a value indicating whether this <see cref="CancelUploadEventArgs"/> is cancel.
		/// </summary>
		/// <value><c>true</c> if cancel; otherwise, <c>false</c>.</value>
		public bool Cancel
		{
			get
			{
				return _Cancel;
			}
			set
			{
				_Cancel = value;
			}
		}

		/// <summary>
		/// Gets the field info.
		/// </summary>
		/// <value>The field info.</value>
		public FormFieldInfo FieldInfo
		{
			get
			{
				return _FieldInfo;
			}
		}
	}
}
