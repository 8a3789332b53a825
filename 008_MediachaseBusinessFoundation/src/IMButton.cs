using System;
using System.Web.UI;
using System.Web.UI.HtmlControls;

namespace Mediachase.BusinessFoundation
{
	/// <summary>
	/// A button of the meta UI's dialogs: an HTML button that posts back (ServerClick) and shows
	/// its text after an optional image.
	/// </summary>
	public class IMButton : HtmlButton
	{
		/// <summary>
		/// Gets or sets the button's text.
		/// </summary>
		public string Text
		{
			get { return ViewState["Text"] as string ?? String.Empty; }
			set { ViewState["Text"] = value; }
		}

		/// <summary>
		/// Gets or sets the URL of the image shown before the text; none when empty.
		/// </summary>
		public string CustomImage
		{
			get { return ViewState["CustomImage"] as string ?? String.Empty; }
			set { ViewState["CustomImage"] = value; }
		}

		/// <inheritdoc />
		protected override void RenderChildren(HtmlTextWriter writer)
		{
			if (!String.IsNullOrEmpty(CustomImage))
			{
				writer.AddAttribute(HtmlTextWriterAttribute.Src, CustomImage);
				writer.AddAttribute(HtmlTextWriterAttribute.Alt, String.Empty);
				writer.RenderBeginTag(HtmlTextWriterTag.Img);
				writer.RenderEndTag();
			}
			writer.WriteEncodedText(Text);
			base.RenderChildren(writer);
		}
	}
}
