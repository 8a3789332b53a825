#region
using System;
using System.Configuration.Provider;
using System.IO;
using System.Collections.Specialized;
#endregion

namespace Mediachase.BusinessFoundation.Blob {
	/// <summary>
	/// Concrete backends are set up through the provider configuration model.
	/// </summary>
	public abstract class BlobStorageProvider : ProviderBase {
		#region Private Fields
		private bool _allowSearch;
		#endregion

		public abstract BlobInfo[] Search(string keyword);
		public abstract BlobInfo GetInfo(Guid uidStream);

		public abstract Stream CreateStream(BlobInfo newBlobInfo);
		public abstract Stream ReadStream(BlobInfo newBlobInfo);
		public abstract void StreamCommited(BlobInfo newBlobInfo, BlobInfo oldBlobInfo);
		public abstract void ReleaseStream(Guid uidStream);

		/// <summary>
		/// Initializes the specified name.
		/// </summary>
		/// <param name="name">The name.</param>
		/// <param name="config">The config.</param>
		public override void Initialize(String name, NameValueCollection config) {
			// AllowSearch
			if (!String.IsNullOrEmpty(config["allowSearch"])) {
				_allowSearch = bool.Parse(config["allowSearch"]);
				// Removing the key before base.Initialize keeps ProviderBase from seeing it as an
				// extra attribute. bool.Parse throws FormatException on values other than "true"
				// or "false" (any case); an absent or empty value leaves search off.
				config.Remove("allowSearch");
			}

			base.Initialize(name, config);
		}


		/// <summary>
		/// A first commit has no previous version, so the old BlobInfo is passed as null.
		/// </summary>
		public void CommitStream(BlobInfo newBlobInfo) {
			StreamCommited(newBlobInfo, null);
		}

		/// <summary>
		/// Releases the stream.
		/// </summary>
		/// <param name="blobInfo">The BLOB info.</param>
		public void ReleaseStream(BlobInfo blobInfo) {
			// A null argument throws NullReferenceException, not ArgumentNullException.
			if (blobInfo == null)
				throw new NullReferenceException("Null exception");

			ReleaseStream(blobInfo.Uid);
		}
		/// <summary>
		/// Gets a value indicating whether [allow search].
		/// </summary>
		/// <value><c>true</c> if [allow search]; otherwise, <c>false</c>.</value>
		public bool AllowSearch {
			get { return _allowSearch; }
		}
	}
}
