using System;

namespace Mediachase.MetaDataPlus.Import
{
	/// <summary>
	/// The Exception that is thrown for existing meta object error.
	/// </summary>
	public class AlreadyExistException : MDPImportException
	{
		/// <summary>
		/// Initializes the new instance of the <see cref="AlreadyExistException"/> class.
		/// </summary>
		public AlreadyExistException() : base("Meta Object already exists")
		{
		}

	}

}
