using System;
using System.Web.UI;
using Mediachase.Web.Console.Interfaces;

namespace Mediachase.Commerce.Manager.Core.Controls
{
	/// <summary>
	/// The HTML field editor of the metadata forms: hands its text to the text editor control it
	/// holds (the HTML editor's adapter, an <see cref="ITextEditorControl"/>), and keeps it itself
	/// while it holds none.
	/// </summary>
	public class HtmlEditControl : UserControl
	{
		/// <summary>
		/// Gets or sets the name of the edited field.
		/// </summary>
		public string FieldName
		{
			get { return ViewState["FieldName"] as string ?? String.Empty; }
			set { ViewState["FieldName"] = value; }
		}

		/// <summary>
		/// Gets or sets whether the field must be filled.
		/// </summary>
		public bool IsRequired
		{
			get { return ViewState["IsRequired"] as bool? ?? false; }
			set { ViewState["IsRequired"] = value; }
		}

		/// <summary>
		/// Gets or sets the edited HTML.
		/// </summary>
		public string Text
		{
			get
			{
				ITextEditorControl editor = Editor;
				return editor != null ? editor.Text : ViewState["Text"] as string ?? String.Empty;
			}
			set
			{
				ITextEditorControl editor = Editor;
				if (editor != null)
					editor.Text = value;
				else
					ViewState["Text"] = value;
			}
		}

		private ITextEditorControl Editor
		{
			get
			{
				foreach (Control child in Controls)
				{
					ITextEditorControl editor = child as ITextEditorControl;
					if (editor != null)
						return editor;
				}
				return null;
			}
		}
	}
}
