using System;

namespace Mediachase.MetaDataPlus.Import
{
	/// <summary>
	/// The Exception that is thrown when data cannot be imported.
	/// </summary>
	[Serializable]
	public class MDPImportException : Exception
	{
		/// <summary>
		/// Initializes the new instance of the <see cref="MDPImportException"/> class.
		/// </summary>
		/// <param name="message">The message.</param>
		public MDPImportException(string message) : base(message)
		{
		}
	}
}
