namespace Mediachase.BusinessFoundation
{
	/// <summary>
	/// Element is a leaf; the blocks join child nodes with OR or AND, or apply a method.
	/// </summary>
	public enum FilterExpressionNodeType
	{
		Element = 0,
		OrBlock = 1,
		AndBlock = 2,
		MethodBlock = 3
	}
}
