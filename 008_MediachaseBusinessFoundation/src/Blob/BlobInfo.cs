using System;
using System.IO;

namespace Mediachase.BusinessFoundation.Blob
{
	/// <summary>
	/// Descriptor for a stored file. Serializable, and copied field by field in Clone.
	/// </summary>
	[Serializable]
	public class BlobInfo : ICloneable
	{
		private Guid _uid;
		private bool _allowSearch;
		private string _ownerType;
		private string _ownerKey;
		private string _provider;
		private string _contentType;
		private long _contentSize;
		private DateTime _created;
		private string _fileName;

		/// <summary>
		/// Initializes a new instance of the <see cref="BlobInfo"/> class.
		/// </summary>
		public BlobInfo()
		{
			// Guid.Empty marks an instance with no identifier assigned yet.
			this._uid = Guid.Empty;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="BlobInfo"/> class.
		/// </summary>
		/// <param name="uid">The uid.</param>
		public BlobInfo(Guid uid)
		{
			this._uid = uid;
		}

		/// <summary>
		/// Gets or sets the uid.
		/// </summary>
		/// <value>The uid.</value>
		public Guid Uid
		{
			get
			{
				return this._uid;
			}
			set
			{
				this._uid = value;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether [allow search].
		/// </summary>
		/// <value><c>true</c> if [allow search]; otherwise, <c>false</c>.</value>
		public bool AllowSearch
		{
			get
			{
				return this._allowSearch;
			}
			set
			{
				this._allowSearch = value;
			}
		}

		/// <summary>
		/// Gets or sets the type of the content.
		/// </summary>
		/// <value>The type of the content.</value>
		public string ContentType
		{
			get
			{
				return this._contentType;
			}
			set
			{
				this._contentType = value;
			}
		}

		/// <summary>
		/// Gets or sets the provider.
		/// </summary>
		/// <value>The provider.</value>
		public string Provider
		{
			get
			{
				return this._provider;
			}
			set
			{
				this._provider = value;
			}
		}

		/// <summary>
		/// Gets or sets the owner key.
		/// </summary>
		/// <value>The owner key.</value>
		public string OwnerKey
		{
			get
			{
				return this._ownerKey;
			}
			set
			{
				this._ownerKey = value;
			}
		}

		/// <summary>
		/// Gets or sets the type of the owner.
		/// </summary>
		/// <value>The type of the owner.</value>
		public string OwnerType
		{
			get
			{
				return this._ownerType;
			}
			set
			{
				this._ownerType = value;
			}
		}

		/// <summary>
		/// Gets or sets the size of the content.
		/// </summary>
		/// <value>The size of the content.</value>
		public long ContentSize
		{
			get
			{
				return this._contentSize;
			}
			set
			{
				this._contentSize = value;
			}
		}

		/// <summary>
		/// Gets or sets the created.
		/// </summary>
		/// <value>The created.</value>
		public DateTime Created
		{
			get
			{
				return this._created;
			}
			set
			{
				this._created = value;
			}
		}

		/// <summary>
		/// Gets or sets the name of the file.
		/// </summary>
		/// <value>The name of the file.</value>
		public string FileName
		{
			get
			{
				return this._fileName;
			}
			set
			{
				// Strips any directory part, so only the bare file name is kept. For example,
				// "C:\\a\\b.txt" becomes "b.txt".
				this._fileName = Path.GetFileName(value);
			}
		}

		/// <summary>
		/// Creates a new object that is a copy of the current instance.
		/// </summary>
		/// <returns>
		/// A new object that is a copy of this instance.
		/// </returns>
		public object Clone()
		{
			BlobInfo blobInfo = new BlobInfo(this._uid);
			blobInfo.Provider = this._provider;
			blobInfo.OwnerType = this._ownerType;
			blobInfo.OwnerKey = this._ownerKey;
			// Copies the field directly, since the value was already reduced to a bare name and
			// does not need the setter again.
			blobInfo._fileName = this._fileName;
			blobInfo.Created = this._created;
			blobInfo.ContentType = this._contentType;
			blobInfo.ContentSize = this._contentSize;
			blobInfo.AllowSearch = this._allowSearch;

			// Shallow copy. All fields are value types or strings, so the clone shares no mutable
			// state.
			return blobInfo;
		}
	}
}
