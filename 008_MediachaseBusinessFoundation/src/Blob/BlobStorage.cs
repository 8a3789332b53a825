using Mediachase.BusinessFoundation.Configuration;

namespace Mediachase.BusinessFoundation.Blob
{
	/// <summary>
	/// Static hub for file storage events, plus lazily loaded provider settings from the business
	/// foundation configuration.
	/// </summary>
	public static class BlobStorage
	{
		#region Events

		/// <summary>
		/// Occurs when new blob committed.
		/// </summary>
		public static event BlobEventHandler CommitedEvent;

		/// <summary>
		/// Raises the commited event.
		/// </summary>
		/// <param name="newBlobInfo">The new BLOB info.</param>
		/// <param name="oldBlobInfo">The old BLOB info.</param>
		public static void RaiseCommitedEvent(BlobInfo newBlobInfo, BlobInfo oldBlobInfo)
		{
			OnCommited(new BlobEventArgs(newBlobInfo, oldBlobInfo));
		}

		/// <summary>
		/// Raises the <see cref="CommitedEvent"/> event.
		/// </summary>
		/// <param name="args">The <see cref="BlobEventArgs"/> instance containing the event data.</param>
		static void OnCommited(BlobEventArgs args)
		{
			// Handlers get a null sender because the class is static. The event is read twice, so
			// a handler removed between the check and the call could cause a null call.
			if (CommitedEvent != null)
				CommitedEvent(null, args);
		}

		/// <summary>
		/// Occurs before blob update performed
		/// </summary>
		public static event BlobEventHandler CommitingEvent;

		/// <summary>
		/// Raises the commiting event.
		/// </summary>
		/// <param name="newBlobInfo">The new BLOB info.</param>
		/// <param name="oldBlobInfo">The old BLOB info.</param>
		public static void RaiseCommitingEvent(BlobInfo newBlobInfo, BlobInfo oldBlobInfo)
		{
			OnCommiting(new BlobEventArgs(newBlobInfo, oldBlobInfo));
		}

		/// <summary>
		/// Raises the <see cref="CommitingEvent"/> event.
		/// </summary>
		/// <param name="args">The <see cref="BlobEventArgs"/> instance containing the event data.</param>
		static void OnCommiting(BlobEventArgs args)
		{
			if (CommitingEvent != null)
				CommitingEvent(null, args);
		}

		/// <summary>
		/// Occurs when new blob returned (i.e. stream opened)
		/// </summary>
		public static event BlobEventHandler ReadedEvent;

		/// <summary>
		/// Raises the readed event.
		/// </summary>
		/// <param name="blobInfo">The BLOB info.</param>
		public static void RaiseReadedEvent(BlobInfo blobInfo)
		{
			// Read events carry no previous descriptor, so the second argument is null.
			OnReaded(new BlobEventArgs(blobInfo, null));
		}

		/// <summary>
		/// Raises the <see cref="ReadedEvent"/> event.
		/// </summary>
		/// <param name="args">The <see cref="BlobEventArgs"/> instance containing the event data.</param>
		static void OnReaded(BlobEventArgs args)
		{
			if (ReadedEvent != null)
				ReadedEvent(null, args);
		}

		/// <summary>
		/// Occurs when reading requested (i.e. stream request - on read from the cursor made prior to this event)
		/// </summary>
		public static event BlobEventHandler ReadingEvent;

		/// <summary>
		/// Raises the reading event.
		/// </summary>
		/// <param name="blobInfo">The BLOB info.</param>
		public static void RaiseReadingEvent(BlobInfo blobInfo)
		{
			OnReading(new BlobEventArgs(blobInfo, null));
		}

		/// <summary>
		/// Raises the <see cref="ReadingEvent"/> event.
		/// </summary>
		/// <param name="args">The <see cref="BlobEventArgs"/> instance containing the event data.</param>
		static void OnReading(BlobEventArgs args)
		{
			if (ReadingEvent != null)
				ReadingEvent(null, args);
		}

		/// <summary>
		/// Occurs when new blob created.
		/// </summary>
		public static event BlobEventHandler CreatedEvent;

		/// <summary>
		/// Raises the created event.
		/// </summary>
		/// <param name="blobInfo">The BLOB info.</param>
		public static void RaiseCreatedEvent(BlobInfo blobInfo)
		{
			OnCreated(new BlobEventArgs(blobInfo, null));
		}

		/// <summary>
		/// Raises the <see cref="CreatedEvent"/> event.
		/// </summary>
		/// <param name="args">The <see cref="BlobEventArgs"/> instance containing the event data.</param>
		static void OnCreated(BlobEventArgs args)
		{
			if (CreatedEvent != null)
				CreatedEvent(null, args);
		}

		/// <summary>
		/// Occurs when new blob being created
		/// </summary>
		public static event BlobEventHandler CreatingEvent;

		/// <summary>
		/// Raises the creating event.
		/// </summary>
		/// <param name="blobInfo">The BLOB info.</param>
		public static void RaiseCreatingEvent(BlobInfo blobInfo)
		{
			OnCreating(new BlobEventArgs(blobInfo, null));
		}

		/// <summary>
		/// Raises the <see cref="CreatingEvent"/> event.
		/// </summary>
		/// <param name="args">The <see cref="BlobEventArgs"/> instance containing the event data.</param>
		static void OnCreating(BlobEventArgs args)
		{
			if (CreatingEvent != null)
				CreatingEvent(null, args);
		}

		/// <summary>
		/// Occurs when BLOB storage requires authentication key.
		/// </summary>
		public static event BlobAuthEventHandler AuthenticateEvent;

		/// <summary>
		/// Raises the authenticate event.
		/// </summary>
		/// <param name="authKey">The auth key.</param>
		public static void RaiseAuthenticateEvent(string authKey)
		{
			OnAuthenticate(new BlobAuthEventArgs(authKey));
		}

		/// <summary>
		/// Raises the <see cref="AuthenticateEvent"/> event.
		/// </summary>
		/// <param name="args">The <see cref="BlobAuthEventArgs"/> instance containing the event data.</param>
		static void OnAuthenticate(BlobAuthEventArgs args)
		{
			// Handlers decide what to do with the key. Nothing here inspects the outcome after
			// raising.
			if (AuthenticateEvent != null)
				AuthenticateEvent(null, args);
		}

		/// <summary>
		/// Event handler that would allow external systems to determine whether the file linked to a BLOB can be
		/// opened in a new browser window instead of Save As dialog.
		/// </summary>
		public static event BlobResolveOpenInNewWindowEventHandler ResolveOpenInNewWindowEvent;

		/// <summary>
		/// Raises the resolve open in new window event.
		/// </summary>
		/// <param name="blobInfo">The BLOB info.</param>
		/// <returns></returns>
		public static bool RaiseResolveOpenInNewWindowEvent(BlobInfo blobInfo)
		{
			// Handlers set OpenInNewWindow on the shared args. The value left by the last handler
			// wins, and it is the args default when no handler is attached.
			var args = new BlobResolveOpenInNewWindowEventArgs(blobInfo);
			OnResolveOpenInNewWindow(args);
			return args.OpenInNewWindow;
		}

		/// <summary>
		/// Raises the <see cref="ResolveOpenInNewWindowEvent"/> event.
		/// </summary>
		/// <param name="args">The <see cref="BlobResolveOpenInNewWindowEventArgs"/> instance containing the event data.</param>
		static void OnResolveOpenInNewWindow(BlobResolveOpenInNewWindowEventArgs args)
		{
			if (ResolveOpenInNewWindowEvent != null)
				ResolveOpenInNewWindowEvent(null, args);
		}

		#endregion

		#region AddIn support
		private static bool _enabled = true;
		private static volatile BlobStorageProviderCollection _providers;
		private static BlobStorageProvider _defaultProvider;

		internal static void Initialize()
		{
			// Double-checked locking. The outer check skips the lock after first use, and the
			// inner check stops two threads from loading twice.
			if (_providers == null)
			{
				// Locks on the type object, so any other code locking the same type shares this
				// lock.
				lock (typeof(BlobStorage))
				{
					if (_providers == null)
					{
						_enabled = true;
                        BlobStorageProviderCollection providers = BusinessFoundationConfigurationSection.Instance.BlobConfiguration.BlobStorageProviders;
                        _defaultProvider = BusinessFoundationConfigurationSection.Instance.BlobConfiguration.DefaultStorageProvider;

						// Made read-only so callers of Providers cannot change the shared
						// collection; published last, so no thread sees it before the default.
						providers.SetReadOnly();
						_providers = providers;
					}
				}
			}
		}
		#endregion

		/// <summary>
		/// Gets a value indicating whether this <see cref="BlobStorage"/> is enabled.
		/// </summary>
		/// <value><c>true</c> if enabled; otherwise, <c>false</c>.</value>
		public static bool Enabled
		{
			get
			{
				// Every accessor initializes first, so configuration is read on first use rather
				// than at type load.
				Initialize();
				return _enabled;
			}
		}

		/// <summary>
		/// Gets the providers.
		/// </summary>
		/// <value>The providers.</value>
		public static BlobStorageProviderCollection Providers
		{
			get
			{
				Initialize();
				return _providers;
			}
		}

		/// <summary>
		/// Gets the provider.
		/// </summary>
		/// <value>The provider.</value>
		public static BlobStorageProvider Provider
		{
			get
			{
				Initialize();
				return _defaultProvider;
			}
		}
	}
}
