using System;
using System.Web;
using System.Web.UI;
using Mediachase.Web.Console.Controls;

namespace Mediachase.Ibn.Web.UI
{
	/// <summary>
	/// The console's grid of business-foundation entities. Its rows carry check boxes whose keys
	/// ("id::class") the page posts back as the console's list views do.
	/// </summary>
	public static class EntityGrid
	{
		/// <summary>
		/// Gets the keys of the grid's checked rows posted with the page's request, in the order
		/// posted; empty when none is checked.
		/// </summary>
		public static string[] GetCheckedCollection(Page page, string gridId)
		{
			HttpRequest request = HttpContext.Current != null ? HttpContext.Current.Request : null;
			string posted = request != null ? request.Form[gridId + CalretecListView.CheckedItemsFieldSuffix] : null;
			if (String.IsNullOrEmpty(posted))
				return new string[0];
			return posted.Split(new char[] { CalretecListView.CheckedItemsSeparator }, StringSplitOptions.RemoveEmptyEntries);
		}
	}
}
