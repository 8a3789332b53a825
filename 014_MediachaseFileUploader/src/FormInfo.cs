using System;
using System.Collections;

namespace Mediachase.FileUploader
{
	/// <summary>
	/// Upload state for one form, keyed by MediachaseUniqueID. Read-only snapshots reject every
	/// setter through ThrowIfReadOnly.
	/// </summary>
	[Serializable]
	public class FormInfo
	{
        #region CLASS PRIVATE VARIABLES
		private	bool		_ReadOnly		= false;
		private	string		_MediachaseUniqueID		=	null;
		private	int			_BytesReceived	= 0;
		private	int			_BytesTotal		= 0;
		private	bool		_IsCompleted	= false;
		[NonSerialized] internal ArrayList	TransientItems = new ArrayList();
		private ArrayList	_Fields			= null;
		private string		_CurrentFileName;
		private DateTime	_UploadStart	= DateTime.Now;
		private DateTime	_UploadEnd		= DateTime.MinValue;
		private DateTime	_LastModified	= DateTime.Now;
		private bool		_IsCanceled		= false;
		#endregion

		#region CLASS STATIC FUNCTIONS
		/// <summary>
		/// Creates the read only.
		/// </summary>
		/// <param name="sourceForm">The source form.</param>
		public static FormInfo CreateReadOnly(FormInfo sourceForm)
		{
			// Snapshot for readers outside the tracker lock. Clone gives a shallow copy, so later
			// additions to the live list are not seen here, but the FormFieldInfo objects are
			// still shared. TransientItems starts as a new empty list.
			FormInfo ret = new FormInfo(sourceForm.MediachaseUniqueID, true);
			ret._BytesReceived	= sourceForm._BytesReceived;
			ret._BytesTotal		= sourceForm._BytesTotal;
			ret._UploadStart	= sourceForm._UploadStart;
			ret._UploadEnd		= sourceForm._UploadEnd;
			ret._IsCompleted	= sourceForm._IsCompleted;
			ret._LastModified	= sourceForm._LastModified;
            ret._Fields			= (ArrayList)sourceForm._Fields.Clone();
			ret._CurrentFileName= sourceForm._CurrentFileName;
			ret._IsCanceled		= sourceForm._IsCanceled;
			return ret;
		}
        #endregion

		#region CLASS FUNCTIONS
		internal FormInfo(	):this(null, false){}

		internal FormInfo(	string MediachaseUniqueID	):this(MediachaseUniqueID, false){}

		internal FormInfo(	string MediachaseUniqueID, bool IdReadOnly)
		{
			_MediachaseUniqueID		= MediachaseUniqueID;
			_ReadOnly		= IdReadOnly;
			_BytesReceived	= 0;
			_BytesTotal		= 0;
			_IsCompleted	= false;
			_UploadStart		= DateTime.Now;
			_UploadEnd		= DateTime.MinValue;
			_LastModified	= DateTime.Now;
			_Fields			= new ArrayList();
        }

		internal void ThrowIfReadOnly()
		{
			if(IsReadOnly)
				throw new Exception("Object Mediachase.FileUploader.Form is Readonly.");
		}

		internal void AddField(FormFieldInfo fileData)
		{
			_Fields.Add(fileData);
		}

		internal void SetUniqueId(string MediachaseUniqueID)
		{
			_MediachaseUniqueID = MediachaseUniqueID;
		}
		#endregion

		#region CLASS PROPERTYS
		/// <summary>
		/// Gets the <see cref="FormFieldInfo"/> with the specified field name.
		/// </summary>
		public FormFieldInfo this[String FieldName]
		{
			// Case-insensitive match, skipping unnamed fields. The first match wins, and null is
			// returned if none matches.
			get
			{
				foreach(FormFieldInfo cur in _Fields)
				{

					if(cur.Name != null && String.Compare(cur.Name, FieldName, true) == 0)
						return cur;
				}
				return null;
			}
		}

		public bool IsCompleted
		{
			get
			{
				return _IsCompleted;
			}
			set
			{
				ThrowIfReadOnly();
				_IsCompleted = value;
			}
		}

		/// <summary>
		/// Gets a value indicating whether this instance is read only.
		/// </summary>
		public bool IsReadOnly
		{
			get
			{
				return _ReadOnly;
			}
		}

		/// <summary>
		/// Gets the Mediachase unique ID.
		/// </summary>
		/// <remarks>
		/// Unique Identifier for current progress form. Used for updating the upload progress. 
		/// </remarks>
		public string MediachaseUniqueID
		{
			get
			{
				return _MediachaseUniqueID;
			}
		}

		/// <summary>
		/// Gets the bytes received.
		/// </summary>
		public int BytesReceived
		{
			get
			{
				return _BytesReceived;
			}
			set
			{
				ThrowIfReadOnly();
				this._BytesReceived = value;
			}
		}

		/// <summary>
		/// Gets the bytes total.
		/// </summary>
		public int BytesTotal
		{
			get
			{
				return this._BytesTotal;
			}
			set
			{
				ThrowIfReadOnly();
				this._BytesTotal = value;
			}
		}

		/// <summary>
		/// Gets or sets the upload start.
		/// </summary>
		public DateTime StartUpload
		{
			get
			{
				return this._UploadStart;
			}
			set
			{
				ThrowIfReadOnly();
				this._UploadStart = value;
			}
		}

		/// <summary>
		/// Gets or sets the upload end.
		/// </summary>
		public DateTime EndUpload
		{
			get
			{
				return this._UploadEnd;
			}
			set
			{
				ThrowIfReadOnly();
				this._UploadEnd = value;
			}
		}
		/// <summary>
		/// Gets or sets the last modified.
		/// </summary>
		public DateTime LastModified
		{
			get
			{
				return this._LastModified;
			}
			set
			{
				ThrowIfReadOnly();
				this._LastModified = value;
			}
		}

		/// <summary>
		/// Gets or sets the name of the current file.
		/// </summary>
		public string CurrentFileName
		{
			get
			{
				return this._CurrentFileName;
			}
			set
			{
				ThrowIfReadOnly();
				this._CurrentFileName = value;
			}
		}

		/// <summary>
		/// Gets the fields.
		/// </summary>
		public FormFieldInfo[] Fields
		{
			get
			{
				FormFieldInfo[]	ret = new FormFieldInfo[_Fields.Count];
				for(int cur=0; cur<_Fields.Count; cur++)
				{
					ret[cur] = (FormFieldInfo)_Fields[cur];
				}
				return ret;
			}
		}

		/// <summary>
		/// Gets the files.
		/// </summary>
		public FormFieldInfo[] Files
		{
			get
			{
				ArrayList files = new ArrayList();
				foreach(FormFieldInfo cur in _Fields)
				{
					if(!cur.IsFile)
						continue;
					files.Add(cur);
				}

				FormFieldInfo[]	ret = new FormFieldInfo[files.Count];
				for(int cur=0; cur<files.Count; cur++)
				{
					ret[cur] = (FormFieldInfo)files[cur];
				}
				return ret;
			}
		}

		/// <summary>
		/// Gets the progress.
		/// </summary>
		public int Progress
		{
			get
            {
                // BytesTotal must be non-zero. For example, 2500 of 10000 bytes gives 25.
                return (int)((BytesReceived * 100.0) / BytesTotal);
			}
		}

		/// <summary>
		/// Gets the transfer rate.
		/// </summary>
		public double TransferRate
		{
			get
			{
				// Bytes per second, with LastModified as the end of the interval. For example,
				// 5000 bytes over 10 s gives 500.
				TimeSpan elapsed	= LastModified.Subtract(StartUpload);
				return  (this.BytesReceived/elapsed.TotalSeconds);
			}
		}

		/// <summary>
		/// Gets the estimated time.
		/// </summary>
		/// <remarks>
		/// Displays estimated time of file transfer in hh:mm:ss format
		/// </remarks>
		public TimeSpan EstimatedTime
		{
			get
			{
				TimeSpan		elapsed		= LastModified.Subtract(StartUpload);
				// Projects the total duration from the average rate so far. For example, 2500 of
				// 10000 bytes after 10 s gives 40 s. BytesReceived must be non-zero.
				double			totalSec	= BytesTotal*elapsed.TotalSeconds/BytesReceived;
				DateTime		estimated	= StartUpload.AddSeconds(totalSec);
				return			estimated.Subtract(this.StartUpload);
			}
		}		

        /// <summary>
		/// Gets the time remaining.
		/// </summary>
		/// <remarks>
		/// Displays time remaining for file transfer in hh:mm:ss format
		/// </remarks>
		public TimeSpan TimeRemaining
		{
			get
			{
				TimeSpan		elapsed		= LastModified.Subtract(StartUpload);
				// Same projection as EstimatedTime, measured from the last update. For example, a
				// 40 s projected total with 10 s elapsed leaves 30 s.
				double			totalSec	= BytesTotal*elapsed.TotalSeconds/BytesReceived;
				DateTime		estimated	= StartUpload.AddSeconds(totalSec);
				return			estimated.Subtract(LastModified);
			}
		}

		/// <summary>
		/// Gets a value indicating whether this instance is canceled.
		/// </summary>
		/// <value><c>true</c> if this instance is canceled; otherwise, <c>false</c>.</value>
		public bool IsCanceled
		{
			get
			{
				return _IsCanceled;
			}
		}

		/// <summary>
		/// Cancels this instance.
		/// </summary>
		public void Cancel()
		{
			// Setting the flag on a snapshot would not reach the live form, so a snapshot forwards
			// the cancel by ID instead.
			if(IsReadOnly)
				McFormProgress.CancelUpload(this.MediachaseUniqueID);
			else
				this._IsCanceled = true;
		}
		#endregion
	}
}
