namespace Mediachase.BusinessFoundation.Data.Meta.Management
{
	/// <summary>
	/// Defines value assigned to GroupBy.Scope
	/// </summary>
	public enum MetaViewGroupByScope
	{
		/// <summary>
		/// Begin is zero and therefore the default scope.
		/// </summary>
		Begin = 0,
		End = 1
	}
}
