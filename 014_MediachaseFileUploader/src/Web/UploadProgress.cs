#region
using System;
using System.Configuration;
using System.Configuration.Provider;
using System.IO;
using System.Linq;
using System.Web;
using Mediachase.FileUploader.Web.Configuration;

#endregion

namespace Mediachase.FileUploader.Web
{
	/// <summary>
	/// Represents the collection of <see cref="Mediachase.FileUploader.Web.UploadProgressProvider"/> objects.
	/// </summary>
	public class UploadProgressProviderCollection : ProviderCollection
	{
		/// <summary>
		/// Add implementation.
		/// </summary>
		/// <param name="provider"></param>
		public override void Add(ProviderBase provider)
		{
			if (provider == null)
				throw new ArgumentNullException("provider");

			if (!(provider is UploadProgressProvider))
				throw new ArgumentException(string.Format("Provider must implement the interface '{0}'", (typeof(UploadProgressProvider)).Name), "provider");

			this.Add((UploadProgressProvider)provider);
		}

		/// <summary>
		/// Adds a <see cref="Mediachase.FileUploader.Web.UploadProgressProvider"/>.
		/// </summary>
		/// <param name="provider">A <see cref="Mediachase.FileUploader.Web.UploadProgressProvider"/>.</param>
		public void Add(UploadProgressProvider provider)
		{
			if (provider == null)
				throw new ArgumentNullException("provider");

			base.Add(provider);
		}

		/// <summary>
		/// Adds a range of <see cref="Mediachase.FileUploader.Web.UploadProgressProvider"/>(s).
		/// </summary>
		/// <param name="providerArray">An array of <see cref="Mediachase.FileUploader.Web.UploadProgressProvider"/>(s).</param>
		public void AddArray(UploadProgressProvider[] providerArray)
		{
			if (providerArray == null)
				throw new ArgumentNullException("providerArray");

			foreach (UploadProgressProvider tvp in providerArray)
			{
				// A duplicate name throws. Earlier elements of the array remain added.
				if (this[tvp.Name] != null)
					throw new ArgumentException("ProgressStateProvider already exists.");
				this.Add(tvp);
			}
		}

		/// <summary>
		/// Gets the provider with the specified name.
		/// </summary>
		/// <value>The provider with the specified name.</value>
		public new UploadProgressProvider this[string name]
		{
			get { return (UploadProgressProvider)base[name]; }
		}

	}

	/// <summary>
	/// Provides access to the state of a client <see cref="System.IO.Stream"/>(s) being uploaded via  <see cref="Mediachase.FileUploader.Web.FileUploaderHandler"/>.
	/// </summary>
	public static class UploadProgress
	{
		private static UploadProgressProvider _provider = null;
		private static volatile UploadProgressProviderCollection _providers = null;
		private static int _timeout = 60;
		private static bool _enabled = true;

		internal static void Initialize()
		{
			if (_providers == null)
			{
				// Locks on the TempFileStorage type, the same lock object that TempFileStorage
				// uses. The two initializations therefore never run at the same time.
				lock (typeof(TempFileStorage))
				{
					if (_providers == null)
					{
						UploadProgressSection config = (UploadProgressSection)ConfigurationManager.GetSection("mediachase.fileUploader/uploadProgress");

						// With no section the feature is disabled and Provider stays null.
						if (config == null)
						{
							_enabled = false;
							_providers = new UploadProgressProviderCollection();
						}
						else
						{
							_timeout = config.Timeout;
							_enabled = config.Enabled;
							config.ValidateDefaultProvider();

							UploadProgressProviderCollection providers = config.ProgressStateProviders;
							// The default provider is chosen only after the configuration has
							// validated that name.
							_provider = providers[config.DefaultProvider];
							// Made read-only so the shared collection cannot change after loading.
							providers.SetReadOnly();
							_providers = providers;
						}
					}
				}
			}
		}

		/// <summary>
		/// Gets the UploadProgress timeout in seconds.
		/// </summary>
		/// <value>The time-out period in seconds. The default value is 60 (1 minute).</value>
		public static int Timeout
		{
			get
			{
				UploadProgress.Initialize();
				return _timeout;
			}
		}

		/// <summary>
		/// Gets the UploadProgress enabled state.
		/// </summary>
		/// <value>true if uploadProgress is enabled; otherwise false.</value>
		public static bool Enabled
		{
			get
			{
				UploadProgress.Initialize();
				return _enabled;
			}
		}

		/// <summary>
		/// Gets the default provider from configuration.
		/// </summary>
		/// <value>The default <see cref="Mediachase.FileUploader.Web.UploadProgressProvider"/> from configuration.</value>
		public static UploadProgressProvider Provider
		{
			get
			{
				UploadProgress.Initialize();
				return _provider;
			}
		}

		/// <summary>
		/// Gets the UploadProgressProviderCollection.
		/// </summary>
		/// <value>The UploadProgressProviderCollection.</value>
		public static UploadProgressProviderCollection Providers
		{
			get
			{
				UploadProgress.Initialize();
				return _providers;
			}
		}

	}

	/// <summary>
	/// Represents the upload progress state.
	/// </summary>
	[Serializable]
	public class UploadProgressInfo : ICloneable
	{
		/// <summary>
		/// The counters are int, so a single tracked upload can count no more than Int32.MaxValue
		/// bytes (about 2 GB).
		/// </summary>
		int _bytesReceived;
		int _bytesTotal;
		UploadResult _result;
		Guid _progressUid = Guid.Empty;
		/// <summary>
		/// The start and last-modified times default to construction time. The end time defaults to
		/// MinValue, which the SQL provider stores as NULL.
		/// </summary>
		DateTime _startUpload = DateTime.Now;
		DateTime _lastModified = DateTime.Now;
		DateTime _endUpload = DateTime.MinValue;
		string _errorMessage = string.Empty;
		string _currentFileName = String.Empty;

		/// <summary>
		/// Initializes a new instance of the <see cref="Mediachase.FileUploader.Web.UploadProgressInfo"/> class.
		/// </summary>
		public UploadProgressInfo()
		{

		}

		/// <summary>
		/// Initializes a new instance of the <see cref="Mediachase.FileUploader.Web.UploadProgressInfo"/> class.
		/// </summary>
		/// <param name="ProgressUid">The unique identifier for the UploadProgress.</param>
		public UploadProgressInfo(Guid ProgressUid)
		{
			this._progressUid = ProgressUid;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="Mediachase.FileUploader.Web.UploadProgressInfo"/> class.
		/// </summary>
		/// <param name="ProgressUid">The unique identifier for the UploadProgress.</param>
		/// <param name="BytesTotal">Total bytes to upload.</param>
		public UploadProgressInfo(Guid ProgressUid, int BytesTotal)
		{
			this._progressUid = ProgressUid;
			this.BytesTotal = BytesTotal;
		}

		/// <summary>
		/// Gets or sets the UploadProgress id.
		/// </summary>
		/// <value>The UploadProgress id.</value>
		public Guid ProgressUid
		{
			get
			{
				return _progressUid;
			}
			set
			{
				_progressUid = value;
			}
		}

		/// <summary>
		/// Gets or sets the bytes received.
		/// </summary>
		/// <value>The bytes received.</value>
		public int BytesReceived
		{
			get
			{
				return _bytesReceived;
			}
			set
			{
				_bytesReceived = value;
			}
		}

		/// <summary>
		/// Gets or sets the bytes total.
		/// </summary>
		/// <value>The bytes total.</value>
		public int BytesTotal
		{
			get
			{
				return _bytesTotal;
			}
			set
			{
				_bytesTotal = value;
			}
		}

		/// <summary>
		/// Gets or sets the result.
		/// </summary>
		/// <value>The result.</value>
		public UploadResult Result
		{
			get
			{
				return _result;
			}
			set
			{
				_result = value;
			}
		}

		/// <summary>
		/// Gets or sets the upload start date/time.
		/// </summary>
		/// <value>The date/time the upload was started.</value>
		public DateTime StartUpload
		{
			get
			{
				return _startUpload;
			}
			set
			{
				_startUpload = value;
			}
		}

		/// <summary>
		/// Gets or sets the upload end date/time.
		/// </summary>
		/// <value>The date/time the upload was completed.</value>
		public DateTime EndUpload
		{
			get
			{
				return _endUpload;
			}
			set
			{
				_endUpload = value;
			}
		}

		/// <summary>
		/// Gets or sets the last modification date/time..
		/// </summary>
		/// <value>The date/time the upload progress was last updated.</value>
		public DateTime LastModified
		{
			get
			{
				return _lastModified;
			}
			set
			{
				_lastModified = value;
			}
		}

		/// <summary>
		/// Gets the current name of the file being uploaded.
		/// </summary>
		/// <value>Name of the file being uploaded.</value>
		public string CurrentFileName
		{
			get
			{
				return _currentFileName;
			}
			set
			{
				_currentFileName = value;
			}
		}

		/// <summary>
		/// Gets or sets the error message.
		/// </summary>
		/// <value>The upload error message.</value>	
		public string ErrorMessage
		{
			set
			{
				_errorMessage = value;
			}
			get
			{
				return _errorMessage;
			}
		}

		/// <summary>
		/// Gets the current upload progress as a percentage.
		/// </summary>
		/// <value>progress percentage.</value>
		public int Progress
		{
			get
			{
				// Guards against division by zero before the total is known. The result is
				// truncated, so 999 of 1,000 bytes gives 99, not 100.
				if (BytesTotal == 0)
					return 0;
				return (int)(BytesReceived * 100.0 / BytesTotal);
			}
		}

		/// <summary>
		/// Average transfer rate.
		/// </summary>
		public double TransferRate
		{
			get
			{
				// Averaged over the whole span from start to the last update. For example, 500,000
				// bytes over 10 seconds gives 50,000 bytes/s. If no time has passed, the division
				// gives Infinity or NaN rather than throwing.
				TimeSpan ts = LastModified.Subtract(StartUpload);
				return BytesReceived / ts.TotalSeconds;
			}
		}

		/// <summary>
		/// Sumary estimated time / total time.
		/// </summary>
		public TimeSpan EstimatedTime
		{
			get
			{
				// With nothing received yet, no rate exists to extrapolate from, so the estimate
				// is zero.
				if (BytesReceived == 0)
					return TimeSpan.Zero;
				TimeSpan timeUsed = LastModified.Subtract(StartUpload);
				// Scales the elapsed time by total/received. For example, 4 seconds for 25 of 100
				// bytes gives 16 seconds in total. The product is computed in double, so the int
				// total does not overflow.
				DateTime estimatedTime = StartUpload.AddSeconds(BytesTotal * timeUsed.TotalSeconds / BytesReceived);
				return estimatedTime.Subtract(StartUpload);
			}
		}

		/// <summary>
		/// Estimated time remaining.
		/// </summary>
		public TimeSpan TimeRemaining
		{
			get
			{
				if (BytesReceived == 0)
					return TimeSpan.Zero;
				TimeSpan timeUsed = LastModified.Subtract(StartUpload);
				// Uses the same extrapolated finish time as EstimatedTime, measured from the last
				// update. With 16 seconds in total and 4 seconds elapsed, 12 seconds remain.
				DateTime estimatedTime = StartUpload.AddSeconds(BytesTotal * timeUsed.TotalSeconds / BytesReceived);
				return estimatedTime.Subtract(LastModified);
			}
		}

		/// <summary>
		/// Clones this instance.
		/// </summary>
		/// <returns></returns>
		public object Clone()
		{
			// A shallow copy is enough because every field is a value type or an immutable string.
			return this.MemberwiseClone();
		}

	}
}
