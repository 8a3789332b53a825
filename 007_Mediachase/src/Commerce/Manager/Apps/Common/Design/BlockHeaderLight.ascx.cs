using System;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Mediachase.Commerce.Manager.Apps.Common.Design
{
	/// <summary>
	/// The light header drawn above a block of an order view; the modules add their title text to it.
	/// </summary>
	public class BlockHeaderLight : UserControl
	{
		/// <summary>
		/// Adds a piece of text to the header.
		/// </summary>
		/// <param name="text">The text.</param>
		public void AddText(string text)
		{
			Controls.Add(new Literal { Text = text });
		}
	}
}
