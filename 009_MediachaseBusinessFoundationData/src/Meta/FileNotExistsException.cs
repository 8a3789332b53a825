/*
 * Exception raised when a file looked up by its UID is not found, as the Guid constructor of
 * FileInfo does.
 */
using System;
using System.Runtime.Serialization;

namespace Mediachase.BusinessFoundation.Data.Meta 
{
	[Serializable]
	public class FileNotExistsException : MetaException 
	{
		#region FileNotExistsException
		public FileNotExistsException()
			: base("The file not exists.")
		{
		}
		#endregion

		#region FileNotExistsException
		public FileNotExistsException(string message)
			: base(message)
		{
		}
		#endregion

		#region FileNotExistsException
		public FileNotExistsException(string message, Exception inner)
			: base(message, inner)
		{
		}
		#endregion

		#region FileNotExistsException
		/// <summary>
		/// Lets the exception be rebuilt from serialized data.
		/// </summary>
		protected FileNotExistsException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}
		#endregion
	}
}
