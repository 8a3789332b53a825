/*
 * Serves a fixed FilterExpressionNodeCollection as the result of every select, either a given
 * collection or a single node wrapped in a one-element collection. Select exposes the protected
 * ExecuteSelect to outside callers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;

namespace Mediachase.BusinessFoundation
{
	internal class FilterExpressionDataSourceView : DataSourceView
	{
		#region FilterExpressionDataSourceView
		private FilterExpressionNodeCollection _collection = null;
		private FilterExpressionDataSource _owner = null;

		public FilterExpressionDataSourceView(FilterExpressionDataSource owner, string name, FilterExpressionNode node)
			: base(owner, name)
		{
			_owner = owner;
			this._collection = new FilterExpressionNodeCollection(new FilterExpressionNode[] { node });
		}

		public FilterExpressionDataSourceView(FilterExpressionDataSource owner, string name, FilterExpressionNodeCollection collection)
			: base(owner, name)
		{
			_owner = owner;
			this._collection = collection;
		}

		protected override IEnumerable ExecuteSelect(DataSourceSelectArguments arguments)
		{
			// Throws when the arguments ask for paging, sorting or a row count that this view does
			// not declare support for.
			arguments.RaiseUnsupportedCapabilitiesError(this);
			return _collection;
		}

		protected override void OnDataSourceViewChanged(EventArgs e)
		{
			base.OnDataSourceViewChanged(e);
		}

		public IEnumerable Select(DataSourceSelectArguments arguments)
		{
			return ExecuteSelect(arguments);
		}
		#endregion
	}
}
