using System;
using System.Web.UI;

namespace Mediachase.BusinessFoundation
{
	/// <summary>
	/// Args for Smart Table Layout events that each have one item
	/// </summary>
	public class SmartTableLayoutItemEventArgs : EventArgs
	{
		#region Item

		private SmartTableLayoutItem _item;

		/// <summary>
		/// Gets the item.
		/// </summary>
		/// <value>The item.</value>
		public SmartTableLayoutItem Item
		{
			get { return _item; }
		}

		#endregion

		/// <summary>
		/// Initializes a new instance of the <see cref="SmartTableLayoutItemEventArgs"/> class.
		/// </summary>
		/// <param name="item">The item.</param>
		public SmartTableLayoutItemEventArgs(SmartTableLayoutItem item)
		{
			// The item is passed in already attached to its cell.
			_item = item;
		}
	}
}
