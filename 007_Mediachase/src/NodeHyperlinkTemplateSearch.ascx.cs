/*
 * A list view template control that keeps whatever data item it is handed and returns it
 * unchanged; its load handler does nothing.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using Mediachase.Web.Console.Interfaces;

public class Apps_Catalog_GridTemplates_NodeHyperlinkTemplateSearch : UserControl, ICalretecListViewTemplate {
	object _DataItem = null;

	protected Image Image2;
	protected HyperLink HyperLink2;

	protected void Page_Load(object sender, EventArgs e) {

	}

	#region ICalretecListViewTemplate Members

	public object DataItem {
		get {
			return _DataItem;
		}
		set {
			_DataItem = value;
		}
	}
	#endregion
}
