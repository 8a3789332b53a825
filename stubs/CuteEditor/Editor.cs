// Stand-in for the CuteEditor HTML editor's Editor control: an HTML editor rendered as a plain
// text area whose text is kept across postbacks (the posted value wins over view state), with
// the members the back office's editor adapter uses (Text, and the sizes of WebControl).
using System;
using System.Collections.Specialized;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace CuteEditor
{
	/// <summary>
	/// An HTML editor over a text area.
	/// </summary>
	public class Editor : WebControl, IPostBackDataHandler, ITextControl
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="Editor"/> class.
		/// </summary>
		public Editor() : base(HtmlTextWriterTag.Textarea)
		{
		}

		/// <summary>
		/// Gets or sets the edited HTML.
		/// </summary>
		public string Text
		{
			get { return ViewState["Text"] as string ?? String.Empty; }
			set { ViewState["Text"] = value; }
		}

		/// <inheritdoc />
		protected override void OnPreRender(EventArgs e)
		{
			base.OnPreRender(e);
			if (Page != null)
				Page.RegisterRequiresPostBack(this);
		}

		/// <inheritdoc />
		protected override void AddAttributesToRender(HtmlTextWriter writer)
		{
			writer.AddAttribute(HtmlTextWriterAttribute.Name, UniqueID);
			base.AddAttributesToRender(writer);
		}

		/// <inheritdoc />
		protected override void RenderContents(HtmlTextWriter writer)
		{
			writer.WriteEncodedText(Text);
		}

		/// <summary>
		/// Takes the posted text; true if it differs from the text before the postback.
		/// </summary>
		public bool LoadPostData(string postDataKey, NameValueCollection postCollection)
		{
			string posted = postCollection[postDataKey];
			if (posted == null || posted == Text)
				return false;
			Text = posted;
			return true;
		}

		/// <summary>
		/// The editor raises no change event.
		/// </summary>
		public void RaisePostDataChangedEvent()
		{
		}
	}
}
