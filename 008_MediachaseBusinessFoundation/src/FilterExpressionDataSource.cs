using System.Web.UI;

namespace Mediachase.BusinessFoundation
{
	/// <summary>
	/// A data source control that exposes a collection of filter expression nodes to bound controls.
	/// </summary>
	public class FilterExpressionDataSource : DataSourceControl
	{
		private FilterExpressionNodeCollection _nodes = new FilterExpressionNodeCollection();

		/// <summary>
		/// Gets or sets the nodes the data source returns.
		/// </summary>
		public FilterExpressionNodeCollection Nodes
		{
			get { return _nodes; }
			set { _nodes = value; }
		}

		protected override DataSourceView GetView(string viewName)
		{
			return new FilterExpressionDataSourceView(this, viewName, _nodes);
		}
	}
}
