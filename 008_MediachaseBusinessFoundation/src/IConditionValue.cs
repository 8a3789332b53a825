namespace Mediachase.BusinessFoundation
{
	/// <summary>
	/// Value control for a filter condition, bound to a place and key in a filter expression tree.
	/// </summary>
	public interface IConditionValue
	{
		/// <summary>
		/// Binds the data.
		/// </summary>
		/// <param name="expressionPlace">The expression place.</param>
		/// <param name="expressionKey">The expression key.</param>
		/// <param name="node">The node.</param>
		/// <param name="condition">The condition.</param>
		void BindData(string expressionPlace, string expressionKey, FilterExpressionNode node, ConditionElement condition);

		/// <summary>
		/// Gets or sets the value.
		/// </summary>
		/// <value>The value.</value>
		object Value { get; set; }
	}
}
