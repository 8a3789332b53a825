using System;
using System.Collections.Generic;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Mediachase.BusinessFoundation
{
	/// <summary>
	/// A strip of tabs rendered as a one-row table. In post mode picking a tab posts back and raises
	/// <see cref="TabChange"/>.
	/// </summary>
	public class TopTabs : WebControl, IPostBackEventHandler
	{
		public delegate void TabChangedEventHandler(object sender, TopTabsEventArgs e);

		private class TabItem
		{
			public string Text;
			public string Value;
			public int Width;
		}

		private List<TabItem> _tabs = new List<TabItem>();
		private string _selectedValue;

		/// <summary>
		/// Raised in post mode when the user picks a tab.
		/// </summary>
		public event TabChangedEventHandler TabChange;

		/// <summary>
		/// Gets or sets whether an empty cell is rendered before the first tab.
		/// </summary>
		public bool IsLeftGap { get; set; }

		/// <summary>
		/// Gets or sets whether picking a tab posts back (otherwise the tab value is a link).
		/// </summary>
		public bool IsPostMode { get; set; }

		/// <summary>
		/// Gets or sets whether each tab gets the width it was added with, in pixels.
		/// </summary>
		public bool UseTabWidth { get; set; }

		/// <summary>
		/// Adds a tab.
		/// </summary>
		/// <param name="text">The text shown.</param>
		/// <param name="value">The value passed back (post mode) or linked to.</param>
		/// <param name="width">The tab width, used when UseTabWidth is set.</param>
		public void AddTab(string text, string value, int width)
		{
			TabItem tab = new TabItem();
			tab.Text = text;
			tab.Value = value;
			tab.Width = width;
			_tabs.Add(tab);
		}

		/// <summary>
		/// Marks the tab with the given value as the selected one.
		/// </summary>
		public void SelectItem(string value)
		{
			_selectedValue = value;
		}

		public void RaisePostBackEvent(string eventArgument)
		{
			_selectedValue = eventArgument;
			if (TabChange != null)
				TabChange(this, new TopTabsEventArgs(eventArgument));
		}

		protected override HtmlTextWriterTag TagKey
		{
			get { return HtmlTextWriterTag.Table; }
		}

		protected override void RenderContents(HtmlTextWriter writer)
		{
			writer.RenderBeginTag(HtmlTextWriterTag.Tr);
			if (IsLeftGap)
			{
				writer.AddAttribute(HtmlTextWriterAttribute.Class, "tabGap");
				writer.RenderBeginTag(HtmlTextWriterTag.Td);
				writer.RenderEndTag();
			}

			foreach (TabItem tab in _tabs)
			{
				writer.AddAttribute(HtmlTextWriterAttribute.Class, tab.Value == _selectedValue ? "tabSelected" : "tab");
				if (UseTabWidth)
					writer.AddStyleAttribute(HtmlTextWriterStyle.Width, tab.Width + "px");
				writer.RenderBeginTag(HtmlTextWriterTag.Td);

				string href = IsPostMode ? Page.ClientScript.GetPostBackClientHyperlink(this, tab.Value) : tab.Value;
				writer.AddAttribute(HtmlTextWriterAttribute.Href, href);
				writer.RenderBeginTag(HtmlTextWriterTag.A);
				writer.WriteEncodedText(tab.Text);
				writer.RenderEndTag();

				writer.RenderEndTag();
			}
			writer.RenderEndTag();
		}
	}
}
