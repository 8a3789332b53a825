using System.Configuration.Provider;

namespace Mediachase.BusinessFoundation
{
	/// <summary>
	/// Defines the base class for providers that load and save filter expressions
	/// and describe the elements, conditions and methods available to them.
	/// </summary>
	/// <remarks>
	/// This class inherits <see cref="System.Configuration.Provider.ProviderBase"/>.
	/// </remarks>
	public abstract class FilterExpressionProvider : System.Configuration.Provider.ProviderBase
	{
		/// <summary>
		/// expressionPlace names where the filter is used and expressionKey names which saved
		/// filter set to read or write.
		/// </summary>
		public abstract FilterExpressionNodeCollection LoadFilters(string expressionPlace, string expressionKey);
		public abstract void SaveFilters(string expressionPlace,  string expressionKey, FilterExpressionNodeCollection filters);

		/// <summary>
		/// Supplies the candidate nodes a user can add under parent.
		/// </summary>
		public abstract FilterExpressionNodeCollection GetNewElements(string expressionPlace, FilterExpressionNode parent);
		public abstract ConditionElementCollection GetElementConditions(string expressionPlace, FilterExpressionNode node);
		public abstract MethodElementCollection GetElementMethods(string expressionPlace, FilterExpressionNode node);

		/// <summary>
		/// Left to derived providers and callers to set; the base class never reads it.
		/// </summary>
		public virtual object DataSource { get; set; }

		/// <summary>
		/// Constructs an instance of the <see cref="FilterExpressionProvider"/> class.
		/// </summary>
		public FilterExpressionProvider()
		{

		}
	}
}
