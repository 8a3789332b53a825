#region
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Web;
using Mediachase.BusinessFoundation.Data.Sql;

#endregion

namespace Mediachase.FileUploader.Web
{
	/// <summary>
	/// Represents an extention of the <see cref="Mediachase.FileUploader.Web.TempFileStorageProvider"/> class that implements a storage service using SQL Server to store temporary files.
	/// </summary>
	public class SqlTempFileStorageProvider : TempFileStorageProvider, IDisposable
	{
		/// <summary>
		/// Empty until Initialize copies the "connectionString" attribute from configuration; every
		/// stored procedure call uses this value.
		/// </summary>
		private string _connectionString = string.Empty;
		private Timer _cleanUpTimer;

		#region Properties
		/// <summary>
		/// Gets or sets the provider connection string.
		/// </summary>
		/// <value>A string to use as the SQL Server connection.</value>
		public string ConnectionString
		{
			get
			{
				return _connectionString;
			}
			set
			{
				_connectionString = value;
			}
		}
		#endregion

		#region Methods

		/// <summary>
		/// Initializes the <see cref="Mediachase.FileUploader.Web.SqlTempFileStorageProvider"/>.
		/// </summary>
		/// <param name="name">The SqlTempFileStorage name.</param>
		/// <param name="config">A collection of the name/value pairs representing the provider-specific attributes specified in the configuration for this provider.</param>		    
		public override void Initialize(string name, NameValueCollection config)
		{
			// The attribute is taken out of the collection before the base call sees it. If left
			// in, the base provider would receive a key it does not expect.
			if (config["connectionString"] != null)
			{
				this.ConnectionString = config["connectionString"];
				config.Remove("connectionString");
			}

			base.Initialize(name, config);

			// The cleanup timer starts only after the base initialization has finished. A provider
			// that is never initialized never cleans up.
			this.StartCleanUpTimer();
		}

		private void StartCleanUpTimer()
		{
			// The first run comes 60,000 ms (one minute) after start and then repeats every
			// minute. The provider is passed as the state, so the state is never null here.
			_cleanUpTimer = new Timer(CleanUp, this, 60 * 1000, 60 * 1000);
		}

		/// <summary>
		/// Runs on a thread-pool thread with no request context. Any exception is logged to trace
		/// and swallowed, so a failed database call cannot kill the timer thread.
		/// </summary>
		private void CleanUp(object state)
		{
			try
			{
				// A null state would fall back to a 60-second timeout. From the timer, the state
				// is always the provider, so the configured TempFileStorage.Timeout is used.
				SqlHelper.ExecuteNonQuery(this.ConnectionString, CommandType.StoredProcedure, "mcfu_FileStreamCleanUp",
					new SqlParameter("@Timeout", state == null ? 60 : TempFileStorage.Timeout));
			}
			catch (Exception e)
			{
				System.Diagnostics.Trace.WriteLine(e.ToString(), "SqlTempFileStorageProvider");
			}
		}

		/// <summary>
		/// Creates a Stream for storing a file.
		/// </summary>
		/// <param name="SessionUid">A FileUploaderSession unique identifier.</param>
		/// <param name="FileName">The name of the file.</param>
		/// <param name="ContentType">The content type of the file.</param>
		/// <param name="StreamUid">The unique identifier for the Stream.</param>
		/// <returns>A <see cref="System.IO.Stream"/>.</returns>
		public override Stream CreateStream(Guid SessionUid, string FileName, string ContentType, out Guid StreamUid)
		{
			// Registers the file row first; the procedure's scalar result is the new stream id. A
			// null result would make this cast throw.
			StreamUid = (Guid)SqlHelper.ExecuteScalar(
				this.ConnectionString,
				CommandType.StoredProcedure,
				"mcfu_FileStreamAdd",
				new SqlParameter("@SessionUid", SessionUid),
				new SqlParameter("@FileName", FileName)
			);

			// The integer row key is looked up separately because the blob stream addresses the
			// row by @FileId, not by the Guid.
			int FileId = (int)SqlHelper.ExecuteScalar(
				this.ConnectionString,
				CommandType.StoredProcedure,
				"mcfu_FileStreamGetFileId",
				new SqlParameter("@FileUid", StreamUid)
			);

			// return the FileStream as a blob
			return new SqlBlobStream(
				this.ConnectionString,
				"mcfu_UploadedFiles",
				"FileStream",
				SqlBlobAccess.Write,
				new Microsoft.Data.SqlClient.SqlParameter("@FileId", FileId));
		}

		/// <summary>
		/// Completes the stream.
		/// </summary>
		/// <param name="StreamUid">The unique identifier for the Stream.</param>
		public override void CompleteStream(Guid StreamUid)
		{
			// Marks the row as finished before it is read back, so the info below reflects the
			// completed state.
			SqlHelper.ExecuteNonQuery(
				this.ConnectionString,
				CommandType.StoredProcedure,
				"mcfu_FileStreamUpdateCreated",
				new SqlParameter("@FileUid", StreamUid)
			);
			FileStreamInfo info = this.GetFileStreamInfo(StreamUid);
			// A part with no file name and no bytes is treated as an empty upload field and
			// deleted at once, so only real files stay stored.
			if (info.FileName == string.Empty && info.Size == 0)
			{
				this.ReleaseStream(StreamUid);
			}
		}

		/// <summary>
		/// Gets the file stream info.
		/// </summary>
		/// <param name="StreamUid">The unique identifier for the Stream.</param>
		/// <returns></returns>
		public override FileStreamInfo GetFileStreamInfo(Guid StreamUid)
		{
			// Stays null when no row matches, so callers get null for an unknown or already
			// released stream. CompleteStream would then throw on info.FileName.
			FileStreamInfo info = null;

			using (IDataReader reader = SqlHelper.ExecuteReader(
				this.ConnectionString,
				CommandType.StoredProcedure,
				"mcfu_FileStreamGet",
				new SqlParameter("@FileUid", StreamUid)))
			{
				if (reader.Read())
				{
					info = new FileStreamInfo();

					info.StreamUid = StreamUid;
					info.SessionUid = (Guid)reader["SessionUid"];
					info.ProviderName = this.Name;
					info.FileName = reader["FileName"].ToString();
					info.Created = (DateTime)reader["Created"];
					// The session type comes from the current request context, not from the
					// database row. Calling this outside a request context depends on
					// FileUploaderContext.Current being available.
					info.SessionType = FileUploaderContext.Current.SessionType;
					// A NULL length is reported as 0, which CompleteStream uses to recognise empty
					// parts.
					if (reader["FileLength"] != DBNull.Value)
					{
						info.Size = Int64.Parse(reader["FileLength"].ToString());
					}
					else
					{
						info.Size = 0;
					}
					return info;
				}
			}
			return info;
		}

		/// <summary>
		/// Gets the file stream infos for session.
		/// </summary>
		/// <param name="SessionUid">A FileUploaderSession unique identifier.</param>
		/// <returns></returns>
		public override FileStreamInfo[] GetFileStreamInfos(Guid SessionUid)
		{
			List<FileStreamInfo> ret = new List<FileStreamInfo>();
			using (IDataReader reader = SqlHelper.ExecuteReader(
				this.ConnectionString,
				CommandType.StoredProcedure,
				"mcfu_FileStreamGetBySessionUid",
				new SqlParameter("@SessionUid", SessionUid)))
			{
				// Every row for the session is mapped the same way as GetFileStreamInfo. An
				// unknown session returns an empty array, not null.
				while (reader.Read())
				{
					FileStreamInfo info = new FileStreamInfo();

					info.StreamUid = (Guid)reader["FileUid"];
					info.SessionUid = (Guid)reader["SessionUid"];
					info.ProviderName = this.Name;
					info.FileName = reader["FileName"].ToString();
					info.Created = (DateTime)reader["Created"];
					info.SessionType = FileUploaderContext.Current.SessionType;
					if (reader["FileLength"] != DBNull.Value)
					{
						info.Size = Int64.Parse(reader["FileLength"].ToString());
					}
					else
					{
						info.Size = 0;
					}
					ret.Add(info);
				}
				return ret.ToArray();
			}
		}

		/// <summary>
		/// Gets a Stream for reading a file.
		/// </summary>
		/// <param name="StreamUid">The unique identifier for the Stream.</param>
		/// <returns>A stream for reading a file.</returns>
		public override Stream GetStream(Guid StreamUid)
		{
			// Same id lookup as CreateStream, but the blob is opened for reading.
			int FileId = (int)SqlHelper.ExecuteScalar(
				this.ConnectionString,
				CommandType.StoredProcedure,
				"mcfu_FileStreamGetFileId",
				new SqlParameter("@FileUid", StreamUid)
			);

			// return the FileStream as a blob
			return new SqlBlobStream(
				this.ConnectionString,
				"mcfu_UploadedFiles",
				"FileStream",
				SqlBlobAccess.Read,
				new Microsoft.Data.SqlClient.SqlParameter("@FileId", FileId));
		}

		/// <summary>
		/// Releases the stream.
		/// </summary>
		/// <param name="StreamUid">The unique identifier for the Stream.</param>
		public override void ReleaseStream(Guid StreamUid)
		{
			SqlHelper.ExecuteNonQuery(
				this.ConnectionString,
				CommandType.StoredProcedure,
				"mcfu_FileStreamDelete",
				new SqlParameter("@FileUid", StreamUid)
			);
		}

		/// <summary>
		/// Releases the session.
		/// </summary>
		/// <param name="SessionUid">The session UID.</param>
		public override void ReleaseSession(Guid SessionUid)
		{
			SqlHelper.ExecuteNonQuery(
				this.ConnectionString,
				CommandType.StoredProcedure,
				"mcfu_FileStreamDeleteBySessionUid",
				new SqlParameter("@SessionUid", SessionUid)
			);
		}
		#endregion

		/// <summary>
		/// Stops the cleanup timer. Calling Dispose more than once is harmless because the field is
		/// cleared and null-checked.
		/// </summary>
		public void Dispose()
		{
			if (_cleanUpTimer != null)
				_cleanUpTimer.Dispose();

			_cleanUpTimer = null;
		}
	}
}
