namespace Mediachase.BusinessFoundation
{
	/// <summary>
	/// Element (also named Node) is a leaf; the blocks join child nodes with OR or AND, or apply a
	/// method; Composite is the root that holds the loaded filters.
	/// </summary>
	public enum FilterExpressionNodeType
	{
		Element = 0,
		OrBlock = 1,
		AndBlock = 2,
		MethodBlock = 3,
		Composite = 4,
		Node = Element
	}
}
