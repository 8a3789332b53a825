using System;
using System.Collections;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Mediachase.UI.Web.Apps.MetaUI.Grid
{
	/// <summary>
	/// The console's entity grid: a grid view that, when <see cref="ShowCheckboxes"/> is set, puts a
	/// check box in the first cell of every row ahead of its configured columns. The check box
	/// column is not one of <see cref="GridView.Columns"/>.
	/// </summary>
	public class IbnGridView : GridView
	{
		/// <summary>
		/// The attribute of a row's check box input that holds the row's primary key string.
		/// </summary>
		public const string primaryKeyIdAttr = "primaryKeyId";

		/// <summary>
		/// Initializes a new instance of the <see cref="IbnGridView"/> class; its columns are the
		/// ones its owner adds from the view configuration, none are generated from the data.
		/// </summary>
		public IbnGridView()
		{
			AutoGenerateColumns = false;
		}

		/// <summary>
		/// Gets or sets whether the rows begin with a check box.
		/// </summary>
		public bool ShowCheckboxes
		{
			get { return ViewState["__ShowCheckboxes"] != null && (bool)ViewState["__ShowCheckboxes"]; }
			set { ViewState["__ShowCheckboxes"] = value; }
		}

		/// <summary>
		/// Gets or sets whether the pager template was reset, so the pager row holds none of the
		/// paging controls that the grid's owner fills.
		/// </summary>
		public bool ResetTemplate
		{
			get { return ViewState["__ResetTemplate"] != null && (bool)ViewState["__ResetTemplate"]; }
			set { ViewState["__ResetTemplate"] = value; }
		}

		/// <summary>
		/// Puts the check box column first when <see cref="ShowCheckboxes"/> is set.
		/// </summary>
		protected override ICollection CreateColumns(PagedDataSource dataSource, bool useDataSource)
		{
			ICollection columns = base.CreateColumns(dataSource, useDataSource);
			if (!ShowCheckboxes)
				return columns;

			ArrayList result = new ArrayList();
			TemplateField checkboxField = new TemplateField();
			checkboxField.ItemTemplate = new CheckBoxTemplate();
			result.Add(checkboxField);
			result.AddRange(columns);
			return result;
		}

		private class CheckBoxTemplate : ITemplate
		{
			public void InstantiateIn(Control container)
			{
				container.Controls.Add(new CheckBox());
			}
		}
	}
}
