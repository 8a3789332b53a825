namespace Mediachase.BusinessFoundation
{
	/// <summary>
	/// Implementers let callers switch automatic system name generation on or off.
	/// </summary>
	public interface IAutogenerateSystemNames
	{
		/// <summary>
		/// Gets or sets a value indicating whether system names are generated automatically.
		/// </summary>
		bool AutogenerateSystemNames { get; set; }
	}
}
