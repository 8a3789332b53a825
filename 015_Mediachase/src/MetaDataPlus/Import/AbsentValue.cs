namespace Mediachase.MetaDataPlus.Import
{
	/// <summary>
	/// Thrown when a row of an import lacks a value that is required.
	/// </summary>
	public class AbsentValue : MDPImportException
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="AbsentValue"/> class.
		/// </summary>
		/// <param name="columnName">The name of the column without a value.</param>
		public AbsentValue(string columnName)
			: base("The value of '" + columnName + "' is missing.")
		{
		}
	}
}
