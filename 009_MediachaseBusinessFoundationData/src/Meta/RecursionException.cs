namespace Mediachase.BusinessFoundation.Data.Meta
{
	/// <summary>
	/// Recursion instance in the tables structure was detected.
	/// </summary>
	public class RecursionException : MetaObjectException
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="RecursionException"/> class.
		/// </summary>
		public RecursionException()
			: base("The recursion was detected.")
		{
		}
	}
}
