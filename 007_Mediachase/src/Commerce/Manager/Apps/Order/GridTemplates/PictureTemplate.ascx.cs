/*
 * Shows the first non-empty thumbnail of a catalog Entry in a grid cell. The image is hidden when
 * the item is not an Entry or when its attributes, image list or image array is missing or empty.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Mediachase.Commerce.Catalog.Objects;
using Mediachase.Web.Console.BaseClasses;
using Mediachase.Web.Console.Interfaces;
namespace Mediachase.Commerce.Manager.Apps.Order.GridTemplates
{
	/// <summary>
	/// Summary description for PictureTemplate
	/// </summary>
	public partial class PictureTemplate : BaseUserControl, ICalretecListViewTemplate
	{
		#region ICalretecListViewTemplate Members

		private object _DataItem;
		public object DataItem
		{
			get { return _DataItem; }
			set { _DataItem = value; }
		}
		#endregion

		protected void Page_Load(object sender, EventArgs e)
		{
			var entry = DataItem as Entry;
			// Every level is checked in order because any of them may be null, and an empty array
			// is treated like a missing one.
			if (entry != null && entry.ItemAttributes != null && entry.ItemAttributes.Images != null && entry.ItemAttributes.Images.Image != null && entry.ItemAttributes.Images.Image.Length > 0)
			{
				// When every image lacks a thumbnail URL, FirstOrDefault returns null and the
				// image stays visible with no URL.
				PictureImage.ImageUrl = entry.ItemAttributes.Images.Image.Select(img => img.ThumbnailUrl).Where(thumbUrl => !string.IsNullOrEmpty(thumbUrl)).FirstOrDefault();
			}
			else
			{
				PictureImage.Visible = false;
			}
		}
	}
}
