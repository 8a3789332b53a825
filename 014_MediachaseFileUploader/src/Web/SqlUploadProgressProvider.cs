#region
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Configuration.Provider;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics;
using System.Threading;
using System.Web;

#endregion

namespace Mediachase.FileUploader.Web
{
	/// <summary>
	/// Represents an extention of the <see cref="Mediachase.FileUploader.Web.UploadProgressProvider"/> class that implements a storage service using SQL Server to store upload progress.
	/// </summary>
	public class SqlUploadProgressProvider : UploadProgressProvider, IDisposable
	{
		/// <summary>
		/// Empty until Initialize copies the "connectionString" attribute. All progress reads and
		/// writes use it.
		/// </summary>
		private string _connectionString = string.Empty;
		private Timer _cleanUpTimer;

		#region Properties
		/// <summary>
		/// Gets or sets the provider connection string.
		/// </summary>
		/// <value>The provider connection string.</value>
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
		/// Initializes the <see cref="Mediachase.FileUploader.Web.SqlUploadProgressProvider"/>. 
		/// This sets the <see cref="Mediachase.FileUploader.Web.SqlUploadProgressProvider.ConnectionString"/> property using the connection string specified in the config attribute.
		/// </summary>
		/// <param name="name">The provider name.</param>
		/// <param name="config">A collection of the name/value pairs representing the provider-specific attributes specified in the configuration for this provider.</param>		    
		public override void Initialize(string name, NameValueCollection config)
		{
			// Removed before the base call so the base provider only sees attributes it expects.
			if (config["connectionString"] != null)
			{
				this.ConnectionString = config["connectionString"];
				config.Remove("connectionString");
			}

			base.Initialize(name, config);

			StartCleanUpTimer();
		}

		/// <summary>
		/// This is the timer callback and runs off the request thread. Errors are written to trace
		/// and dropped so the periodic cleanup keeps running.
		/// </summary>
		private void Cleanup(object state)
		{
			try
			{
				// The state is always this provider, so the configured UploadProgress.Timeout
				// applies. The 60-second value is used only when the state is null.
				SqlHelper.ExecuteNonQuery(this.ConnectionString, CommandType.StoredProcedure, "mcfu_UploadProgressCleanUp",
					new SqlParameter("@Timeout", state == null ? 60 : UploadProgress.Timeout));
			}
			catch (Exception e)
			{
				System.Diagnostics.Trace.WriteLine(e.ToString(), "SqlUploadProgressProvider");
			}
		}

		private void StartCleanUpTimer()
		{
			// The first cleanup runs one minute (60 * 1000 ms) after initialization and then
			// repeats every minute.
			_cleanUpTimer = new Timer(Cleanup, this, 60 * 1000, 60 * 1000);
		}

		/// <summary>
		/// Gets information about progress for a session.
		/// </summary>
		/// <param name="ProgressUid">The UploadProgress unique identifier.</param>
		/// <returns>A <see cref="Mediachase.FileUploader.Web.UploadProgressInfo"/> object.</returns>
		public override UploadProgressInfo GetInfo(Guid ProgressUid)
		{
			// Created up front with default times of now. It is replaced by null if no row exists,
			// so callers must check for null.
			UploadProgressInfo info = new UploadProgressInfo(ProgressUid);

			using (IDataReader reader = SqlHelper.ExecuteReader(
				this.ConnectionString,
				CommandType.StoredProcedure,
				"mcfu_UploadProgressGet",
				new SqlParameter("@ProgressUid", ProgressUid)))
			{
				if (reader.Read())
				{
					// The counters are parsed from text into int. A value above Int32.MaxValue
					// (about 2 GB) would make the parse throw.
					info.BytesReceived = int.Parse(reader["BytesReceived"].ToString());
					info.BytesTotal = int.Parse(reader["BytesTotal"].ToString());
					info.CurrentFileName = reader["CurrentFileName"].ToString();
					// A NULL date column leaves the constructor default in place: Now for start
					// and last-modified, MinValue for the end time.
					if (reader["EndUpload"] != DBNull.Value)
					{
						info.EndUpload = (DateTime)reader["EndUpload"];
					}
					if (reader["StartUpload"] != DBNull.Value)
					{
						info.StartUpload = (DateTime)reader["StartUpload"];
					}
					if (reader["LastModified"] != DBNull.Value)
					{
						info.LastModified = (DateTime)reader["LastModified"];
					}
					info.ErrorMessage = reader["ErrorMessage"].ToString();
					if (reader["UploadResult"] != DBNull.Value)
					{
						info.Result = (UploadResult)int.Parse(reader["UploadResult"].ToString());
					}
				}
				else
				{
					info = null;
				}
			}
			return info;
		}

		/// <summary>
		/// Updates the information for a UploadProgress.
		/// </summary>
		/// <param name="info">A <see cref="Mediachase.FileUploader.Web.UploadProgressInfo"/> to update the information with.</param>
		public override void Update(UploadProgressInfo info)
		{
			SqlHelper.ExecuteNonQuery(
				this.ConnectionString,
				CommandType.StoredProcedure,
				"mcfu_UploadProgressAddUpdate",
				new SqlParameter("@BytesReceived", info.BytesReceived),
				new SqlParameter("@BytesTotal", info.BytesTotal),
				new SqlParameter("@CurrentFileName", info.CurrentFileName),

				new SqlParameter("@EndUpload", (info.EndUpload == DateTime.MinValue) ? DBNull.Value : (object)info.EndUpload),
				new SqlParameter("@ErrorMessage", info.ErrorMessage),
				new SqlParameter("@LastModified", (info.LastModified == DateTime.MinValue) ? DBNull.Value : (object)info.LastModified),
				new SqlParameter("@ProgressUid", info.ProgressUid),
				new SqlParameter("@StartUpload", (info.StartUpload == DateTime.MinValue) ? DBNull.Value : (object)info.StartUpload),
				new SqlParameter("@Result", (int)info.Result)
			);
		}
		#endregion

		public void Dispose()
		{
			if (_cleanUpTimer != null)
				_cleanUpTimer.Dispose();

			_cleanUpTimer = null;
		}
	}
}
