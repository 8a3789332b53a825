using System;
using System.Collections;

namespace Mediachase.FileUploader
{
	/// <summary>
	/// Holds one multipart part's header attributes as string pairs. Keys are case-sensitive and
	/// match the Post* constants.
	/// </summary>
	[Serializable]
	public class FormFieldInfo
	{
		public const string PostContentDisposition = "Content-Disposition";
		public const string PostContentType = "Content-Type";
		public const string PostName = "name";
		public const string PostFileName = "filename";
		public const string PostDataLength = "Post-Data-Length";

		private Hashtable _Attributes = new Hashtable();

		/// <summary>
		/// Not serialized, so a deserialized copy always comes back unlocked.
		/// </summary>
		[NonSerialized] private bool _IsLocked = false;

		internal FormFieldInfo()
		{
		}

		internal void NotifyFieldName(string fieldName)
		{
		}

		/// <summary>
		/// Hashtable.Add throws ArgumentException if the same key is added twice.
		/// </summary>
		internal void AddField(String Key, String Value)
		{
			_Attributes.Add(Key, Value);
		}

		#region CLASS PROPERTYS
		/// <summary>
		/// Gets the <see cref="System.String"/> with the specified name.
		/// </summary>
		public string this[String Name]
		{
			// Returns null when the key is absent, never throws.
			get
			{
				return (string)_Attributes[Name];
			}
		}

		/// <summary>
		/// Gets the content disposition.
		/// </summary>
		/// <value>The content disposition.</value>
		public string ContentDisposition
		{
			get
			{
				return this[PostContentDisposition];
			}
		}

		/// <summary>
		/// Gets the type of the content.
		/// </summary>
		/// <value>The type of the content.</value>
		public string ContentType
		{
			get
			{
				return this[PostContentType];
			}
		}

		/// <summary>
		/// Gets the name.
		/// </summary>
		/// <value>The name.</value>
		public string Name
		{
			get
			{
				return this[PostName];
			}
		}

		/// <summary>
		/// Gets the name of the file.
		/// </summary>
		/// <value>The name of the file.</value>
		public string FileName
		{
			get
			{
				return this[PostFileName];
			}
		}

		/// <summary>
		/// Gets the length of the data.
		/// </summary>
		/// <value>The length of the data.</value>
		public int DataLength
		{
			// Zero for plain form items and for files with no length attribute. A value that is
			// present but not numeric makes int.Parse throw FormatException.
			get
			{
				if(this[PostFileName]==null || this[PostDataLength]==null)
				return 0;
				else
                    return int.Parse(this[PostDataLength]);
			}
		}

		public int Count
		{
			get
			{
				return _Attributes.Count;
			}
		}

		public ICollection Keys
		{
			get
			{
				return _Attributes.Keys;
			}
		}

		public ICollection Values
		{
			get
			{
				return _Attributes.Values;
			}
		}

		/// <summary>
		/// Determines whether the specified key has key.
		/// </summary>
		/// <param name="Key">The key.</param>
		/// <returns>
		/// 	<c>true</c> if the specified key has key; otherwise, <c>false</c>.
		/// </returns>
		public bool ContainsKey(String Key)
		{
			return _Attributes.ContainsKey(Key);
		}

		/// <summary>
		/// Determines whether the specified value has value.
		/// </summary>
		/// <param name="Value">The value.</param>
		/// <returns>
		/// 	<c>true</c> if the specified value has value; otherwise, <c>false</c>.
		/// </returns>
		public bool ContainsValue(String Value)
		{
			return _Attributes.ContainsValue(Value);
		}

		/// <summary>
		/// Determines whether the specified key contains key.
		/// </summary>
		/// <param name="Key">The key.</param>
		/// <returns>
		/// 	<c>true</c> if the specified key contains key; otherwise, <c>false</c>.
		/// </returns>
		public bool Contains(String Key)
		{
			return _Attributes.Contains(Key);
		}

		/// <summary>
		/// Gets a value indicating whether this instance is file.
		/// </summary>
		/// <value><c>true</c> if this instance is file; otherwise, <c>false</c>.</value>
		public bool IsFile
		{
			// Any filename attribute makes this a file, even an empty one. IsFile and IsFormItem
			// are always opposite.
			get
			{
				return (this[PostFileName] != null);
			}
		}

		/// <summary>
		/// Gets a value indicating whether this instance is form item.
		/// </summary>
		/// <value><c>true</c> if this instance is form item; otherwise, <c>false</c>.</value>
		public bool IsFormItem
		{
			get
			{
				return (this[PostFileName] == null);
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether this <see cref="FormFieldInfo"/> is locked.
		/// </summary>
		/// <value><c>true</c> if locked; otherwise, <c>false</c>.</value>
		internal bool IsLocked
		{
			get
			{
				return _IsLocked;
			}
			// The flag is only stored here. This class never checks it.
			set
			{
				_IsLocked = value;
			}
		}
		#endregion
	}
}
