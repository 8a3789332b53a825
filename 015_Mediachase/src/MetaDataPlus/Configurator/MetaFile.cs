using System;
using System.IO;

namespace Mediachase.MetaDataPlus.Configurator
{
	/// <summary>
	/// The file a File or ImageFile meta field holds; its data is kept in the database or on local
	/// disk, as the context says.
	/// </summary>
	public class MetaFile
	{
		private readonly MetaDataContext _context;
		private byte[] _buffer;
		private bool _bufferRead;

		/// <summary>
		/// Initializes a new file, to be given a value and saved with a meta object; its times are those of its making.
		/// </summary>
		public MetaFile()
		{
			CreationTime = LastReadTime = LastWriteTime = DateTime.UtcNow;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="MetaFile"/> class from a stored file.
		/// </summary>
		/// <param name="context">The context.</param>
		/// <param name="column">Reads a column of the stored file by name.</param>
		internal MetaFile(MetaDataContext context, Func<string, object> column)
		{
			_context = context;
			Id = (int)column("MetaKey");
			Name = column("FileName") as string;
			ContentType = column("ContentType") as string;
			Size = column("Size") as int? ?? 0;
			CreationTime = column("CreationTime") as DateTime? ?? DateTime.MinValue;
			LastReadTime = column("LastReadTime") as DateTime? ?? DateTime.MinValue;
			LastWriteTime = column("LastWriteTime") as DateTime? ?? DateTime.MinValue;
			if (context.MetaFileDataStorageType == MetaFileDataStorageType.DataBase)
			{
				_buffer = column("Data") as byte[];
				_bufferRead = true;
			}
		}

		/// <summary>
		/// Gets the meta key the file is stored under; 0 for a file not stored yet.
		/// </summary>
		public int Id { get; private set; }

		/// <summary>
		/// Gets or sets the file name.
		/// </summary>
		public string Name { get; set; }

		/// <summary>
		/// Gets or sets the content type.
		/// </summary>
		public string ContentType { get; set; }

		/// <summary>
		/// Gets or sets the size in bytes.
		/// </summary>
		public int Size { get; set; }

		/// <summary>
		/// Gets or sets the creation time.
		/// </summary>
		public DateTime CreationTime { get; set; }

		/// <summary>
		/// Gets or sets the last read time.
		/// </summary>
		public DateTime LastReadTime { get; set; }

		/// <summary>
		/// Gets or sets the last write time.
		/// </summary>
		public DateTime LastWriteTime { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether the file was changed since it was stored.
		/// </summary>
		public bool HasChanges { get; set; }

		/// <summary>
		/// Gets or sets the data; setting it marks the file as changed.
		/// </summary>
		public byte[] Buffer
		{
			get
			{
				if (!_bufferRead)
				{
					string path = Path.Combine(_context.LocalDiskStorage, string.Format("{0}.mdpdata", Id));
					_buffer = File.Exists(path) ? File.ReadAllBytes(path) : null;
					_bufferRead = true;
				}
				return _buffer;
			}
			set
			{
				_buffer = value;
				_bufferRead = true;
				Size = value == null ? 0 : value.Length;
				HasChanges = true;
			}
		}

		/// <summary>
		/// Sets the meta key the file was stored under.
		/// </summary>
		/// <param name="id">The meta key.</param>
		internal void SetId(int id)
		{
			Id = id;
		}
	}
}
