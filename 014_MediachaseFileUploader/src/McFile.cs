using System;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics;
using System.IO;
using System.Web;

namespace Mediachase.FileUploader
{
	/// <summary>
	/// Summary description for File.
	/// </summary>
	public class McFile
	{
		public static Guid NullGuid = new Guid("00000000-0000-0000-0000-000000000000");

		/// <summary>
		/// Size of internal buffer for temporary storage files.
		/// </summary>
		public static int TemporaryBufferSize = 81920;

		private McFile()
		{
		}

		/// <summary>
		/// Gets the local disk path.
		/// </summary>
		/// <param name="fileId">The file id.</param>
		public static string GetLocalDiskPath(Guid fileId) 
		{ 
			// If the configured directory does not exist as given, the path is treated as virtual
			// and mapped through the current request. Any failure, including having no
			// HttpContext, becomes InvalidTempStoragePath.
			string retVal = Path.Combine(McHttpModule.httpFileTempStoragePath, fileId.ToString());
			try 
			{
				DirectoryInfo	di	= new DirectoryInfo(McHttpModule.httpFileTempStoragePath);
				if(!di.Exists)
					retVal = HttpContext.Current.Server.MapPath(retVal); 
			} 
			catch 
            {
                throw new InvalidTempStoragePath(McHttpModule.httpFileTempStoragePath);
            }
			return retVal;
		}
		/// <summary>
		/// Opens the write.
		/// </summary>
		/// <param name="fileId">The file id.</param>
		public static Stream OpenWrite(Guid fileId) 
		{
			switch(McHttpModule.httpFileTempStorage) 
			{
				case TemporaryFileStorage.LocalDisk:
                    // File.OpenWrite does not truncate, so an existing longer file keeps its
                    // trailing bytes.
                    return File.OpenWrite(GetLocalDiskPath(fileId));
				case TemporaryFileStorage.SqlServer:
					// A row with NULL Data is inserted first. The write stream then targets that
					// row by FileId, so a repeated ID fails at the insert.
					SqlHelper.ExecuteNonQuery(
						McHttpModule.httpFileTempStorageConnectionString, 
						CommandType.Text, 
						"INSERT INTO McFile (FileId, Data) VALUES (@FileId, NULL)", 
						new SqlParameter("@FileId", SqlDbType.UniqueIdentifier) {Value=fileId} );
					return new SqlBlobStream(
						McHttpModule.httpFileTempStorageConnectionString, 
						"McFile", 
						"Data", 
						SqlBlobAccess.Write, 
						new SqlParameter("@FileId", SqlDbType.UniqueIdentifier) {Value=fileId} );
				// Storage kinds not listed here yield null, so callers must check the result.
				default:
					return null;
			}
		}
		/// <summary>
		/// Opens the read.
		/// </summary>
		/// <param name="fileId">The file id.</param>
		public static Stream OpenRead(Guid fileId) 
		{
			switch(McHttpModule.httpFileTempStorage) 
			{
				case TemporaryFileStorage.LocalDisk:
					try 
					{
						String retVal = System.IO.Path.Combine(McHttpModule.httpFileTempStoragePath, fileId.ToString());
						DirectoryInfo	di	= new DirectoryInfo(McHttpModule.httpFileTempStoragePath);
						if(!di.Exists)
							retVal = HttpContext.Current.Server.MapPath(retVal); 
						// Unlike GetLocalDiskPath, failures here are traced and return null
						// instead of throwing.
						return File.OpenRead(retVal);
					}
					catch(Exception ex) 
					{
						Trace.WriteLine(ex.ToString());
						return null;
					}
				case TemporaryFileStorage.SqlServer:
					return new SqlBlobStream(McHttpModule.httpFileTempStorageConnectionString, 
						"McFile", 
						"Data", 
						SqlBlobAccess.Read, 
						new SqlParameter("@FileId", SqlDbType.UniqueIdentifier) {Value=fileId} );
				default:
					return null;
			}
		}
		/// <summary>
		/// Deletes the specified file id.
		/// </summary>
		/// <param name="fileId">The file id.</param>
		public static void Delete(Guid fileId) 
		{
			switch(McHttpModule.httpFileTempStorage) 
			{
				case TemporaryFileStorage.LocalDisk:
					// File.Delete does not throw when the file is missing.
					File.Delete(GetLocalDiskPath(fileId));
					break;
				case TemporaryFileStorage.SqlServer:
					SqlHelper.ExecuteNonQuery(
						McHttpModule.httpFileTempStorageConnectionString, 
						CommandType.Text, 
						"DELETE FROM McFile WHERE FileId = @FileId",
						new SqlParameter("@FileId", SqlDbType.UniqueIdentifier) {Value=fileId} 
						);
					break;
			}
		}
		
		/// <summary>
		/// Determines whether the specified file id exists.
		/// </summary>
		/// <param name="fileId">The file id.</param>
		/// <returns>
		/// 	<c>true</c> if the specified file id exists; otherwise, <c>false</c>.
		/// </returns>
		public static Boolean Exists(Guid fileId) 
		{ 
			switch(McHttpModule.httpFileTempStorage) 
			{
				case TemporaryFileStorage.LocalDisk:
					return File.Exists(GetLocalDiskPath(fileId));
				case TemporaryFileStorage.SqlServer:
					try 
					{
						using(IDataReader dr = SqlHelper.ExecuteReader(
							McHttpModule.httpFileTempStorageConnectionString, 
							CommandType.Text, 
							"SELECT * FROM McFile WHERE FileId = @FileId",
							new SqlParameter("@FileId", SqlDbType.UniqueIdentifier) {Value=fileId} 
							))
						{
							if(dr.Read())
								return true;
						}
					}
					catch 
					{
					}
					break;
			}
			return false; 
		}

		/// <summary>
		/// Copies from source stream to local file.
		/// </summary>
		/// <param name="sourceStream">The source stream.</param>
		/// <param name="destFileName">Name of the dest file.</param>
		/// <param name="overwrite">if set to <c>true</c> [overwrite].</param>
		public static void Copy(Stream sourceStream, String destFileName, Boolean overwrite) 
		{
			if(sourceStream is FileStream) 
			{
				// A file source is copied by path, which ignores its current position and copies
				// the whole file.
				File.Copy(((FileStream)sourceStream).Name, destFileName, overwrite);
				return;
			}

			using(FileStream writer = new FileStream(destFileName, overwrite ? FileMode.Create : FileMode.CreateNew))
			{
				byte[] buffer = new byte[McFile.TemporaryBufferSize];
				// The source must be seekable. Copying starts at the current position and runs to
				// the end.
				while(sourceStream.Position < sourceStream.Length) 
				{
					int	csent = sourceStream.Read(buffer, 0, buffer.Length);
					writer.Write(buffer, 0, csent);
					writer.Flush();
				}
				writer.Flush();
			}
		}
		/// <summary>
		/// Copies the specified source stream.
		/// </summary>
		/// <param name="sourceStream">The source stream.</param>
		/// <param name="ConnectionString">The connection string.</param>
		/// <param name="TableName">Name of the table.</param>
		/// <param name="ColumnName">Name of the column.</param>
		/// <param name="PrimaryKeys">The primary keys.</param>
		public static void Copy(Stream sourceStream, String ConnectionString, String TableName, String ColumnName, params SqlParameter[] PrimaryKeys) 
		{ 
			using(SqlBlobStream writer = new SqlBlobStream(ConnectionString, TableName, ColumnName, SqlBlobAccess.Write, PrimaryKeys)) 
			{ 
				byte[] buffer = new byte[McFile.TemporaryBufferSize]; 
				while(sourceStream.Position < sourceStream.Length) 
				{
					int cbread = sourceStream.Read(buffer, 0, buffer.Length); 
					writer.Write(buffer, 0, cbread); 
					writer.Flush(); 
				} 
				writer.Flush(); 
			} 
		}

		/// <summary>
		/// Moves the specified source stream.
		/// </summary>
		/// <param name="sourceStream">The source stream.</param>
		/// <param name="destFileName">Name of the dest file.</param>
		public static void Move(Stream sourceStream, String destFileName) 
		{
			if(sourceStream is FileStream) 
			{
				// The handle is closed first so the file can be moved. Name is still readable
				// after Close.
				sourceStream.Close();
				File.Move(((FileStream)sourceStream).Name, destFileName);
				return;
			}
			// Other sources are copied with overwrite, and the source data is left in place.
			McFile.Copy(sourceStream, destFileName, true);
		}
	}
}
