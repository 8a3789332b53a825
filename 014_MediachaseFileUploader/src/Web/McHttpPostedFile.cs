/*
 * Wraps an HttpPostedFile, and when its content is exactly a FileStreamTicket, serves the file
 * from temporary storage instead; the multipart parser writes such tickets in place of file parts.
 * InputStream resolves the source lazily, once, through InitializeStream, and every other member
 * reads through it. A file can be copied to disk, written to an SQL blob column, or moved when the
 * source is a FileStream. Dispose closes the storage stream.
 */
using System;
using System.IO;
using System.Web;
using Microsoft.Data.SqlClient;

using Mediachase;
using Mediachase.BusinessFoundation.Data.Sql;

namespace Mediachase.FileUploader.Web
{
	public class McHttpPostedFile : IDisposable
	{

		public McHttpPostedFile(HttpPostedFile httpPostedFile)
		{
			this._httpPostedFile = httpPostedFile;
		}

		public string FileName
		{
			get { return Path.GetFileName(this._httpPostedFile.FileName); }
		}

		public string FullyQualifiedFileName
		{
			get { return this._httpPostedFile.FileName; }
		}

		public string ContentType
		{
			get { return this._httpPostedFile.ContentType; }
		}

		public int ContentLength
		{
			// Length of the resolved stream, so for a ticket it is the stored file's size, not the
			// ticket's size.
			get { return (int)InputStream.Length; }
		}

		public Stream InputStream
		{
			get
			{
				// initialize only ones
				InitializeStream();

				if (!this.UseExtrenalStream)
				{
					return this._httpPostedFile.InputStream;
				}

				return this._extrenalStream;
			}
		}

		private HttpPostedFile _httpPostedFile;

		private bool _bInitStream = false;
		private Stream _extrenalStream = null;

		private bool UseExtrenalStream
		{
			get
			{
				return (null != this._extrenalStream);
			}
		}

		private void InitializeStream()
		{
			if (_bInitStream)
				return;

			// The flag is set before any work, so a lookup that finds no ticket is not repeated on
			// later calls.
			_bInitStream = true;

			// look if we have external storage
			long ticketBufferSize = FileStreamTicket.TicketBufferSize;

			// Only content of exactly the ticket size is read as a possible ticket; when it is not
			// one, Position is restored to 0 and the posted stream is used as is.
			if (this._httpPostedFile.ContentLength == ticketBufferSize)
			{
				this._httpPostedFile.InputStream.Position = 0;
				if (FileStreamTicket.TryParse(new BinaryReader(this._httpPostedFile.InputStream).ReadBytes((int)ticketBufferSize), out FileStreamTicket ticket))
				{
					// this is ticket
					this._extrenalStream = FileUploaderContext.Current.TempFileStorageProvider.GetStream(ticket.Uid);
					// The storage stream is registered in the context's open streams as well as
					// being kept here.
					FileUploaderContext.Current.OpenStreams.Add(new OpenStreamInfo(this._extrenalStream, ticket.Uid));
				}
				else
					this._httpPostedFile.InputStream.Position = 0;
			}
		}

		//  Save to HDD
		public void SaveAs(string filename)
		{
			if (InputStream.Length > 0)
				InputStream.Position = 0;

			if (!(InputStream is FileStream))
			{
				// rewrite
				using (FileStream outputStream = new FileStream(filename, FileMode.Create))
				{
					WriteTo(outputStream);
				}
			}
			else
			{
				// A FileStream source is copied by file name instead of by reading; File.Copy
				// without overwrite throws if filename already exists.
				File.Copy(((FileStream)InputStream).Name, filename);
			}
		}

		private void WriteTo(Stream outputStream)
		{

			// Copies from the current position to the end in chunks of HttpPostBufferSize, which
			// is why both SaveAs overloads rewind first.
			int buffersize = FileUploaderContext.HttpPostBufferSize;
			byte[] fileData = new byte[buffersize];

			while (InputStream.Position < InputStream.Length)
			{
				int bufferSize = InputStream.Read(fileData, 0, fileData.Length);
				outputStream.Write(fileData, 0, bufferSize);
			}

			outputStream.Flush();
		}

		//  Save to SQL
		public void SaveAs(string ConnectionString, string TableName, string ColumnName, params SqlParameter[] PrimaryKeys)
		{

			if (InputStream.Length > 0)
				InputStream.Position = 0;

			using (SqlBlobStream stream = new SqlBlobStream(ConnectionString, TableName, ColumnName, SqlBlobAccess.Write, PrimaryKeys))
			{
				WriteTo(stream);
			}
		}

		public void MoveTo(string destFileName)
		{
			if (InputStream is FileStream)
			{
				string tempFileName = ((FileStream)InputStream).Name;
				// The stream is closed before the move, since its file is still open.
				InputStream.Close();
				File.Move(tempFileName, destFileName);
			}
			else
				throw new NotSupportedException("Can not use MoveTo method. The method can be used with HDD temporary storage.");
		}

		public void Dispose()
		{
			if (null != this._extrenalStream)
			{
				try
				{
					this._extrenalStream.Close();
					this._extrenalStream = null;
				}
				catch
				{
				}
			}
		}
	}
}
