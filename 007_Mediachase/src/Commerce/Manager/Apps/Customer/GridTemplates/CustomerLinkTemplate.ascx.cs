/*
 * Grid cell template that holds the row object it is given as DataItem. Page_Load does nothing.
 */
using Mediachase.Web.Console.BaseClasses;
using Mediachase.Web.Console.Interfaces;
using Mediachase.BusinessFoundation.Data;
using Mediachase.Web.Console.Controls;

namespace Mediachase.Commerce.Manager.Apps.Customer.GridTemplates
{
	public partial class CustomerLinkTemplate : BaseUserControl, ICalretecListViewTemplate
	{
		protected System.Web.UI.WebControls.HyperLink HyperLink1;

		#region ICalretecListViewTemplate Members
		/// <summary>
		/// The setter stores the value unchanged, with no type check.
		/// </summary>
		object _dataItem;
		public object DataItem
		{
			get { return _dataItem; }
			set { _dataItem = value; }
		}
		#endregion

		protected void Page_Load(object sender, System.EventArgs e)
		{
		}
	}
}
