using System.Web.UI;
using System.Web.UI.WebControls;

namespace Mediachase.Commerce.Manager.Apps.Common.Design
{
	/// <summary>
	/// The light header bar over a block of a page: shows the texts added to it.
	/// </summary>
	public class BlockHeaderLight : WebControl
	{
		public BlockHeaderLight()
			: base(HtmlTextWriterTag.Div)
		{
		}

		/// <summary>
		/// Adds a text to the header.
		/// </summary>
		public void AddText(string text)
		{
			Controls.Add(new LiteralControl(text));
		}
	}
}
