using System;
using System.Data.SqlClient;

namespace Mediachase.FileUploader.Web
{
	/// <summary>
	/// This class contains basic properties of items stored in the <see cref="ITempFileStorageProvider">temporary HDD storage</see>.
	/// </summary>
	[Serializable]
	public class FileStreamInfo : ICloneable
	{
		/// <summary>
		/// Stored as long although every constructor takes an int size, so values set through the
		/// constructors are capped at int range.
		/// </summary>
		private long _size;
		private FileUploaderSessionType _sessionType;
		private Guid _streamUid = Guid.Empty;
		private string _name = string.Empty;
		private string _contentTypeName = string.Empty;
		/// <summary>
		/// Defaults to the local time at construction, not to when the stream was completed.
		/// </summary>
		private DateTime _created = DateTime.Now;
		private Guid _sessionUid = Guid.Empty;
		private string _providerName = string.Empty;

		/// <summary>
		/// Initializes a new instance of the <see cref="FileStreamInfo"/> class.
		/// </summary>
		public FileStreamInfo()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="FileStreamInfo"/> class.
		/// </summary>
		/// <param name="SessionUid">The session uid.</param>
		/// <param name="FileName">Name of the file.</param>
		/// <param name="StreamUid">The stream uid.</param>
		/// <param name="Size">The size.</param>
		public FileStreamInfo(Guid SessionUid, string FileName, Guid StreamUid, int Size)
		{
			this.SessionUid = SessionUid;
			this.StreamUid = StreamUid;
			this.FileName = FileName;
			this.Size = Size;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="FileStreamInfo"/> class.
		/// </summary>
		/// <param name="SessionUid">The session uid.</param>
		/// <param name="FileName">Name of the file.</param>
		/// <param name="ContentType">Type of the content.</param>
		/// <param name="StreamUid">The stream uid.</param>
		/// <param name="Size">The size.</param>
		public FileStreamInfo(Guid SessionUid, string FileName, string ContentType, Guid StreamUid, int Size)
		{
			this.SessionUid = SessionUid;
			this.StreamUid = StreamUid;
			this.FileName = FileName;
			this.Size = Size;
			// Set last so an empty or null value still falls back to the file name lookup in the
			// getter.
			this.ContentTypeName = ContentType; 
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="FileStreamInfo"/> class.
		/// </summary>
		/// <param name="FileName">Name of the file.</param>
		/// <param name="StreamUid">The stream uid.</param>
		/// <param name="Size">The size.</param>
		public FileStreamInfo(string FileName, Guid StreamUid, int Size)
		{
			// Leaves SessionUid as Guid.Empty, so this instance is not tied to any upload session.
			this.StreamUid = StreamUid;
			this.FileName = FileName;
			this.Size = Size;
		}

		/// <summary>
		/// Gets or sets the name of the provider.
		/// </summary>
		/// <value>The name of the provider.</value>
		public string ProviderName
		{
			get { return this._providerName; }
			set { this._providerName = value; }
		}

		/// <summary>
		/// Gets or sets the type of the session.
		/// </summary>
		/// <value>The type of the session.</value>
		public FileUploaderSessionType SessionType
		{
			get { return _sessionType; }
			set { _sessionType = value; }
		}

		/// <summary>
		/// Gets or sets the session uid.
		/// </summary>
		/// <value>The session uid.</value>
		public Guid SessionUid
		{
			get { return _sessionUid; }
			set { _sessionUid = value; }
		}

		/// <summary>
		/// Gets or sets the stream uid.
		/// </summary>
		/// <value>The stream uid.</value>
		public Guid StreamUid
		{
			get { return _streamUid; }
			set { _streamUid = value; }
		}

		/// <summary>
		/// Gets or sets the name of the file.
		/// </summary>
		/// <value>The name.</value>
		public string FileName
		{
			get { return _name; }
			set { _name = value; }
		}

		/// <summary>
		/// Gets or sets the size.
		/// </summary>
		/// <value>The size.</value>
		public long Size
		{
			get { return _size; }
			set { _size = value; }
		}

		/// <summary>
		/// Gets or sets the created.
		/// </summary>
		/// <value>The created.</value>
		public DateTime Created
		{
			get { return _created; }
			set { _created = value; }
		}

		/// <summary>
		/// Gets or sets the type of the content.
		/// </summary>
		/// <value>The type of the content.</value>
		public string ContentTypeName
		{
			get 
			{ 
				// Null or empty means no content type was stored; the type is derived from the
				// file name extension on each read and never cached.
				if (string.IsNullOrEmpty(_contentTypeName))
				{
					return Mediachase.FileUploader.ContentType.ResolveByPath(this.FileName);
				}

				return _contentTypeName; 
			}
			set { _contentTypeName = value; }
		}

		#region ICloneable Members

		public object Clone()
		{
			// Shallow copy; all fields are value types or immutable strings, so the clone shares
			// no mutable state with the original.
			return this.MemberwiseClone();
		}

		#endregion
	}
}
