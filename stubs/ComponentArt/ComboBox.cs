// Stand-in for ComponentArt's ComboBox web control: a drop-down list whose items and selection
// are kept in view state across postbacks and whose selected value is posted back; a callback
// (the posted "<UniqueID>_filter", "_start" and "_count" fields) asks the page for a page of
// items through DataRequested.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace ComponentArt.Web.UI
{
	/// <summary>
	/// An item of a combo box.
	/// </summary>
	[Serializable]
	public class ComboBoxItem
	{
		/// <summary>Initializes a new, empty item.</summary>
		public ComboBoxItem()
		{
		}

		/// <summary>Initializes a new item whose text and value are the text.</summary>
		public ComboBoxItem(string text)
		{
			Text = text;
			Value = text;
		}

		/// <summary>Gets or sets the text shown.</summary>
		public string Text { get; set; }

		/// <summary>Gets or sets the value posted.</summary>
		public string Value { get; set; }

		private readonly Dictionary<string, string> _properties = new Dictionary<string, string>();

		/// <summary>Gets or sets a custom property of the item (such as its icon), null when unset.</summary>
		public string this[string name]
		{
			get { string value; return _properties.TryGetValue(name, out value) ? value : null; }
			set { _properties[name] = value; }
		}
	}

	/// <summary>
	/// The items of a combo box.
	/// </summary>
	[Serializable]
	public class ComboBoxItemCollection : List<ComboBoxItem>
	{
		/// <summary>Finds the item with the value, or null.</summary>
		public ComboBoxItem FindByValue(string value)
		{
			return Find(item => item.Value == value);
		}
	}

	/// <summary>
	/// The data of a combo box's request for a page of items.
	/// </summary>
	public class ComboBoxDataRequestedEventArgs : EventArgs
	{
		/// <summary>Initializes a new instance.</summary>
		public ComboBoxDataRequestedEventArgs(string filter, int startIndex, int numItems)
		{
			Filter = filter;
			StartIndex = startIndex;
			NumItems = numItems;
		}

		/// <summary>Gets the text typed into the box.</summary>
		public string Filter { get; private set; }

		/// <summary>Gets the index of the first item asked for.</summary>
		public int StartIndex { get; private set; }

		/// <summary>Gets how many items are asked for.</summary>
		public int NumItems { get; private set; }
	}

	/// <summary>
	/// A combo box.
	/// </summary>
	public class ComboBox : WebControl, IPostBackDataHandler
	{
		/// <summary>Handles a combo box's request for a page of items.</summary>
		public delegate void DataRequestedEventHandler(object sender, ComboBoxDataRequestedEventArgs args);

		/// <summary>Raised on a callback that asks for a page of items.</summary>
		public event DataRequestedEventHandler DataRequested;

		/// <summary>Initializes a new instance of the combo box.</summary>
		public ComboBox() : base(HtmlTextWriterTag.Select)
		{
		}

		/// <summary>Gets the items, kept across postbacks.</summary>
		public ComboBoxItemCollection Items
		{
			get
			{
				ComboBoxItemCollection items = ViewState["Items"] as ComboBoxItemCollection;
				if (items == null)
					ViewState["Items"] = items = new ComboBoxItemCollection();
				return items;
			}
		}

		/// <summary>Gets or sets the selected item; null when none is.</summary>
		public ComboBoxItem SelectedItem
		{
			get
			{
				int index = SelectedIndex;
				return index >= 0 && index < Items.Count ? Items[index] : null;
			}
			set { SelectedIndex = value == null ? -1 : Items.IndexOf(value); }
		}

		/// <summary>Gets the selected item's value, or an empty string.</summary>
		public string SelectedValue
		{
			get { return SelectedItem != null ? SelectedItem.Value ?? String.Empty : String.Empty; }
		}

		private int SelectedIndex
		{
			get { return ViewState["SelectedIndex"] as int? ?? -1; }
			set { ViewState["SelectedIndex"] = value; }
		}

		/// <summary>Gets or sets how many items one page of the drop-down shows.</summary>
		public int DropDownPageSize
		{
			get { return ViewState["DropDownPageSize"] as int? ?? 10; }
			set { ViewState["DropDownPageSize"] = value; }
		}

		/// <summary>Gets or sets how many items there are in all (beyond those loaded).</summary>
		public int ItemCount
		{
			get { return ViewState["ItemCount"] as int? ?? Items.Count; }
			set { ViewState["ItemCount"] = value; }
		}

		/// <summary>Gets whether this request is the combo box's callback for items.</summary>
		public bool CausedCallback { get; private set; }

		/// <inheritdoc />
		protected override void OnInit(EventArgs e)
		{
			base.OnInit(e);
			if (Page != null)
				Page.RegisterRequiresPostBack(this);
		}

		/// <summary>
		/// Takes the posted selection, and raises DataRequested when the post is a callback.
		/// </summary>
		public bool LoadPostData(string postDataKey, NameValueCollection postCollection)
		{
			string filter = postCollection[UniqueID + "_filter"];
			if (filter != null)
			{
				CausedCallback = true;
				int start, count;
				Int32.TryParse(postCollection[UniqueID + "_start"], NumberStyles.Integer, CultureInfo.InvariantCulture, out start);
				if (!Int32.TryParse(postCollection[UniqueID + "_count"], NumberStyles.Integer, CultureInfo.InvariantCulture, out count))
					count = DropDownPageSize;
				if (DataRequested != null)
					DataRequested(this, new ComboBoxDataRequestedEventArgs(filter, start, count));
			}
			string posted = postCollection[postDataKey];
			if (posted == null)
				return false;
			ComboBoxItem item = Items.FindByValue(posted);
			if (item == SelectedItem)
				return false;
			SelectedItem = item;
			return true;
		}

		/// <summary>The combo box raises no change event.</summary>
		public void RaisePostDataChangedEvent()
		{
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
			ComboBoxItem selected = SelectedItem;
			foreach (ComboBoxItem item in Items)
			{
				writer.AddAttribute(HtmlTextWriterAttribute.Value, item.Value ?? String.Empty);
				if (item == selected)
					writer.AddAttribute(HtmlTextWriterAttribute.Selected, "selected");
				writer.RenderBeginTag(HtmlTextWriterTag.Option);
				writer.WriteEncodedText(item.Text ?? String.Empty);
				writer.RenderEndTag();
			}
		}
	}
}
