namespace Mediachase.BusinessFoundation
{
	/// <summary>
	/// Like IConditionValue, but the value is the parameter set of a method node.
	/// </summary>
	public interface IFunctionValue
	{
		/// <summary>
		/// Binds the function data.
		/// </summary>
		/// <param name="expressionPlace">The expression place.</param>
		/// <param name="expressionKey">The expression key.</param>
		/// <param name="node">The node.</param>
		void BindData(string expressionPlace, string expressionKey, FilterExpressionNode node);

		/// <summary>
		/// Gets or sets the value.
		/// </summary>
		/// <value>The value.</value>
		MethodElementParams Value { get; set; }
	}
}
