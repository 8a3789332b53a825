/*
 * Reports upload progress for posted forms through one static progress provider that is shared by
 * every caller. The provider is created on first use, either in-process or backed by SQL Server
 * depending on McHttpModule.ProgressStateMode, and is initialized with the module's mode and
 * timeout. Public methods read or cancel progress for a form ID. The internal methods let the HTTP
 * module update, complete and remove progress entries.
 */
#region

using System.Web;

#endregion

namespace Mediachase.FileUploader
{
	/// <summary>
	/// This class provides access to form progress information.
	/// </summary>
	public class McFormProgress
	{
		internal McFormProgress()
		{
		}

		#region Provider

		/// <summary>
		/// Holds the one provider used by every static method in this class; it stays null until
		/// Provider is first read.
		/// </summary>
		private static IProgressProvider _provider = null;
		internal static IProgressProvider Provider
		{
			get
			{
				// The mode and timeout are read from McHttpModule only at this first access, so
				// later changes to them do not affect the existing provider.
				if (_provider == null)
				{
					switch (McHttpModule.ProgressStateMode)
					{
						case ProgressState.InProcess:
							_provider = new InProcessProgressProvider();
							break;
						case ProgressState.SqlServer:
							_provider = new SqlProgressProvider(McHttpModule.ProgressStateSqlConnectionString);
							break;
					}

					// Initialize form progress
					_provider.Init(McHttpModule.ProgressStateMode,
						McHttpModule.ProgressStateTimeout);
				}
				return _provider;
			}
		}
		#endregion

		#region GetFormInfo
		/// <summary>
		/// Returns FormInfo object addociated with the form progress information
		/// </summary>
		public static FormInfo GetFormInfo(string MediachaseFormID)
		{
			return Provider.GetFormInfo(MediachaseFormID);
		}
		#endregion

		#region GetFormPostProgress
		/// <summary>
		/// Get upload progress of the file.
		/// </summary>
		public static void GetFormPostProgress(string MediachaseFormID,
			out int content_received, out int content_length, out bool bPostCompleted)
		{
			// These defaults are what callers get when no FormInfo exists for the ID.
			content_received = 0;
			content_length = 0;
			bPostCompleted = false;

			FormInfo info = Provider.GetFormInfo(MediachaseFormID);
			if (info != null)
			{
				content_received = info.BytesReceived;
				content_length = info.BytesTotal;
				bPostCompleted = info.IsCompleted;
			}
		}

		/// <summary>
		/// Returns upload progress of the file.
		/// </summary>
		public static void GetFormPostProgress(string MediachaseFormID,
			out int progress, out bool bPostCompleted)
		{
			int content_length;
			int content_received;
			GetFormPostProgress(MediachaseFormID, out content_received, out content_length, out bPostCompleted);
			// Multiplying by the double 100.0 avoids integer overflow, and the cast truncates, so
			// 512 of 2048 bytes gives 25. A length of zero yields 0 instead of dividing by zero.
			progress = content_length > 0 ? (int)((content_received * 100.0) / content_length) : 0;
		}

		/// <summary>
		/// Cancels file upload progress.
		/// </summary>
		public static void CancelUpload(string MediachaseFormID)
		{
			Provider.CancelUpload(MediachaseFormID);
		}
		#endregion

		#region McHttpModule
		internal static void EndRequest(FormInfo info)
		{
			// Expired entries are purged on each request end, before this form is marked
			// completed.
			Provider.DeleteExpired();
			Provider.CompletedPostProgress(info);
		}

		internal static void RemoveFormInfo(string MediachaseFormID)
		{
			Provider.RemoveFormInfo(MediachaseFormID);
		}
		internal static void UpdateFormPostProgress(FormInfo info, int content_received)
		{
			Provider.UpdateFormPostProgress(info, content_received);
		}
		#endregion
	}
}
