#region Using

using System;
using System.Runtime.Serialization;

#endregion

namespace Mediachase.BusinessFoundation
{
	/// <summary>
	/// Custom exception for handling license expiration
	/// </summary>
	[Serializable]
	public class LicenseExpiredException : Exception
	{
		#region constructors
		/// <summary>
		/// Initializes a new instance of the LicenseExpiredException class.
		/// </summary>
		public LicenseExpiredException()
			: base()
		{
			// Do nothing
		}

		/// <summary>
		/// Initializes a new instance of the LicenseExpiredException class.
		/// </summary>
		/// <param name="message">Message</param>
		public LicenseExpiredException(string message)
			: base(message)
		{
			// Do nothing
		}

		/// <summary>
		/// Initializes a new instance of the LicenseExpiredException class.
		/// </summary>
		/// <param name="message">Message</param>
		/// <param name="innerException">inner exception</param>
		public LicenseExpiredException(string message, Exception innerException)
			: base(message, innerException)
		{
			// Do nothing
		}

		/// <summary>
		/// Initializes a new instance of the LicenseExpiredException class.
		/// </summary>
		/// <param name="info">Serialized info</param>
		/// <param name="context">Serialized stream context</param>
		protected LicenseExpiredException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
			// Do nothing
		}
		#endregion
	}
}
