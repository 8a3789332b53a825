using System;
using System.Data;
using System.IO;
using Mediachase.BusinessFoundation.Data.Sql;

namespace Mediachase.BusinessFoundation.Data.Meta 
{
	/// <summary>
	/// Represents a file used in transaction.
	/// </summary>
	public class FileInfo 
	{
		/// <summary>
		/// Buffer size for reading file.
		/// </summary>
		const int BufferSize = 655360;

		/// <summary>
		/// Ties a FileUID to a row id in mcmd_MetaFile; Handle is that row id.
		/// </summary>
		private System.Guid _fileUID;
		private int? _id = null;
		private string _name;
		private int _length;
		private string _contentTypeString = null;

		#region Properties

		/// <summary>
		/// Gets the uid of the file.
		/// </summary>
		/// <value>Original File's UID.</value>
		public Guid FileUID 
		{
			get
			{
				return _fileUID;
			}
		}

		public int? Handle 
		{
			get
			{
				return _id;
			}
		}

		/// <summary>
		/// Gets the name.
		/// </summary>
		/// <value>Name.</value>
		public string Name 
		{
			get { return _name; }
		}

		/// <summary>
		/// Gets the length.
		/// </summary>
		/// <value>Length of the File.</value>
		public int Length 
		{
			get { return _length; }
		}

		/// <summary>
		/// Gets the type of the content.
		/// </summary>
		/// <value>Content Type.</value>
		public string ContentType 
		{
			get
			{
				// Resolved once and cached. The query matches rows for this extension or for an
				// empty extension; a row for this extension wins over the empty-extension default.
				if (_contentTypeString == null) 
				{
					// Path.GetExtension gives "" when the name has no extension, so only the
					// empty-extension rows match.
					string contentTypeExtension = Path.GetExtension(Name);
					contentTypeExtension = contentTypeExtension.TrimStart('.');

					foreach (mcmd_MetaFileContentTypeRow row in mcmd_MetaFileContentTypeRow.List(
						new OrBlockFilterElement(
						FilterElement.EqualElement("Extension", contentTypeExtension),
						FilterElement.EqualElement("Extension", string.Empty))
						)) 
					{
						if (_contentTypeString == null || row.Extension != string.Empty) 
						{
							_contentTypeString = row.ContentTypeString;
						}
					}
				}
				return _contentTypeString;
			}
		}
		#endregion

		#region Constructors

		/// <summary>
		/// Initialize a new instance of File type.
		/// </summary>
		/// <param name="fileName">Name of the file.</param>
		public FileInfo(string fileName) 
		{
			_name = Path.GetFileName(fileName);
			_fileUID = Guid.NewGuid();
			string extension = Path.GetExtension(fileName);

			// Inserts a placeholder row with zero length straight away, so the id exists before
			// any body is written.
			mcmd_MetaFileRow row = new mcmd_MetaFileRow();
			row.FileUID = _fileUID;
			row.FileName = _name;
			row.Length = 0;

			row.Update();

			_id = row.FileId;
		}

		/// <summary>
		/// Initialize a new instance of the <see cref="Mediachase.BusinessFoundation.Data.Meta.FileInfo"/> type.
		/// </summary>
		/// <param name="fileName">Name of the file.</param>
		/// <param name="stream">Stream for reading.</param>
		public FileInfo(string fileName, Stream stream)
			: this(fileName) 
		{
			// OpenWrite throws unless a transaction is active, so the copy runs inside one and the
			// body is committed as a whole.
			using (SqlTransactionScope transaction = SqlContext.Current.BeginTransaction()) 
			{
				byte[] buffer = new byte[BufferSize];
				using (Stream fileStream = this.OpenWrite())
				{
					int bytesRead;
					do 
					{
						// The last Write is called with zero bytes when the source stream ends,
						// and that also ends the loop.
						bytesRead = stream.Read(buffer, 0, buffer.Length);
						fileStream.Write(buffer, 0, bytesRead);
					} while (bytesRead > 0);

					fileStream.Flush();
				}

				transaction.Commit();
			}
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="Mediachase.BusinessFoundation.Data.Meta.FileInfo"/> class.
		/// </summary>
		/// <param name="Handle">The handle.</param>
		internal FileInfo(int Handle) 
		{
			mcmd_MetaFileRow metaRow = new mcmd_MetaFileRow(Handle);
			
			_id = metaRow.FileId;
			_fileUID = metaRow.FileUID;
			_name = metaRow.FileName;
			_length = metaRow.Length;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="Mediachase.BusinessFoundation.Data.Meta.FileInfo"/> class.
		/// </summary>
		/// <param name="handle">The handle.</param>
		/// <param name="uid">The uid.</param>
		/// <param name="fileName">Name of the file.</param>
		/// <param name="length">The length.</param>
		internal FileInfo(int handle, Guid uid, string fileName, int length) 
		{
			_id = handle;
			_fileUID = uid;
			_name = fileName;
			_length = length;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="Mediachase.BusinessFoundation.Data.Meta.FileInfo"/> class.
		/// </summary>
		/// <param name="FileUID">The file UID.</param>
		public FileInfo(Guid FileUID) 
		{
			mcmd_MetaFileRow[] rows = mcmd_MetaFileRow.List(FilterElement.EqualElement("FileUID", FileUID));

			// Zero rows or duplicate rows for the UID both count as missing.
			if (rows.Length == 1) 
			{
				_id = rows[0].FileId;
				_fileUID = rows[0].FileUID;
				_name = rows[0].FileName;
				_length = rows[0].Length;
			}
			else 
			{
				throw new FileNotExistsException();
			}
		}
		#endregion

		/// <summary>
		/// Opens the read.
		/// </summary>
		/// <returns>Steam.</returns>
		public Stream OpenRead() 
		{
			return new SqlBlobStream("mcmd_MetaFile",
				"Body",
				SqlBlobAccess.Read,
				SqlHelper.SqlParameter("@FileId", SqlDbType.Int, _id.Value)
				);
		}

		/// <summary>
		/// Opens the write.
		/// </summary>
		/// <returns>Steam.</returns>
		public Stream OpenWrite()
		{
			// Writes need an ambient SQL transaction; reading does not.
			if (SqlContext.Current.Transaction == null)
				throw new InvalidOperationException("Transaction is not started");

			return new SqlBlobStream("mcmd_MetaFile",
				"Body",
				SqlBlobAccess.Write,
				SqlHelper.SqlParameter("@FileId", SqlDbType.Int, _id.Value)
				);
		}

		/// <summary>
		/// Opens the read write.
		/// </summary>
		/// <returns>Stream.</returns>
		public Stream OpenReadWrite() 
		{
			if (SqlContext.Current.Transaction == null)
				throw new InvalidOperationException("Transaction is not started");

			return new SqlBlobStream("mcmd_MetaFile",
				"Body",
				SqlBlobAccess.ReadWrite,
				SqlHelper.SqlParameter("@FileId", SqlDbType.Int, _id.Value)
				);
		}
	}
}
