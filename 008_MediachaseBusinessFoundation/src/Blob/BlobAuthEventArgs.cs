using System;

namespace Mediachase.BusinessFoundation.Blob
{
	/// <summary>
	/// Event data carrying the key passed to authentication handlers. It is read-only once created.
	/// </summary>
	public class BlobAuthEventArgs : EventArgs
	{
		private string _authKey;

		/// <summary>
		/// Initializes a new instance of the <see cref="BlobAuthEventArgs"/> class.
		/// </summary>
		/// <param name="authKey">The auth key.</param>
		public BlobAuthEventArgs(string authKey)
		{
			this._authKey = authKey;
		}

		/// <summary>
		/// Gets the auth key.
		/// </summary>
		/// <value>The auth key.</value>
		public string AuthKey
		{
			get
			{
				return this._authKey;
			}
		}
	}
}
