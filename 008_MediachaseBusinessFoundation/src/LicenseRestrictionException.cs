#region Using

using System;
using System.Runtime.Serialization;

#endregion


namespace Mediachase.BusinessFoundation
{
	/// <summary>
	/// Thrown if an operation is denied due to license or system restrictions
	/// </summary>
	[Serializable]
	public class LicenseRestrictionException : Exception
	{
		#region constructors
		/// <summary>
		/// Initializes a new instance of the LicenseRestrictionException class.
		/// </summary>
		public LicenseRestrictionException()
			: base()
		{
		}

		/// <summary>
		/// Initializes a new instance of the LicenseRestrictionException class.
		/// </summary>
		/// <param name="message">Message</param>
		public LicenseRestrictionException(string message)
			: base(message)
		{
		}

		/// <summary>
		/// Initializes a new instance of the LicenseRestrictionException class.
		/// </summary>
		/// <param name="message">Message</param>
		/// <param name="innerException">inner exception</param>
		public LicenseRestrictionException(string message, Exception innerException)
			: base(message, innerException)
		{
		}

		/// <summary>
		/// Initializes a new instance of the LicenseRestrictionException class.
		/// </summary>
		/// <param name="info">Serialized info</param>
		/// <param name="context">Serialized stream context</param>
		protected LicenseRestrictionException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}
		#endregion
	}
}
