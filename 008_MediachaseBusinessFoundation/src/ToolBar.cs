/*
 * Turns toolbar item trees into a script string for a client toolbar component. McToolbarItem
 * holds the data for each button, menu, separator, text or spacer, with any nested items.
 * McToolbarJsonConvertor maps each item to a dictionary for JavaScriptSerializer. ConvertToJson
 * then rewrites marker strings in the output so that handlers and text items become script code
 * rather than quoted strings. JsToolbar puts left items, a spacer and right items in that order,
 * passes the result to the client component bound to its div, and loads the embedded script.
 * TabItem is a separate holder of tab fields.
 */
using System;
using System.Collections.Generic;
using System.Web.Script.Serialization;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Web;

namespace Mediachase.BusinessFoundation
{
	/// <summary>
	/// Toolbar item JSON Converter
	/// </summary>
	public class McToolbarJsonConvertor : JavaScriptConverter
	{
		public override object Deserialize(IDictionary<string, object> dictionary, Type type, JavaScriptSerializer serializer)
		{
			throw new Exception("The method or operation is not implemented.");
		}

		/// <summary>
		/// Splitter, Text and Spacer items return early with only their marker key. Menu,
		/// SplitButton and any other type go on to add the common fields below.
		/// </summary>
		public override IDictionary<string, object> Serialize(object obj, JavaScriptSerializer serializer)
		{
			Dictionary<string, object> result = new Dictionary<string, object>();

			if (obj is McToolbarItem)
			{
				McToolbarItem item = (McToolbarItem)obj;

				switch (item.ItemType)
				{
					case McToolbarItemType.Splitter:
						result.Add("xtype", "tbseparator");
						return result;

					case McToolbarItemType.Text:
						// The key and the "::" wrapper are markers that ConvertToJson replaces.
						// For text Hi, the output becomes new Ext.Toolbar.TextItem('...') with the
						// span markup that Text builds around Hi.
						result.Add(":changeToText:", String.Format("::{0}::", item.Text));
						return result;
					case McToolbarItemType.Menu:
						// Items is never null, so a menu always gets a list, which may be empty.
						// The serializer runs nested items through this same converter.
						result.Add("menu", item.Items);
						break;

					case McToolbarItemType.SplitButton:
						result.Add("menu", item.Items);
						result.Add("xtype", "tbsplit");
						break;

					case McToolbarItemType.Spacer:
						result.Add("xtype", "tbfill");
						return result;
				} //switch

				// A field equal to String.Empty is left out of the dictionary, so the client sees
				// no key for it.
				if (item.Id != String.Empty)
					result.Add("id", item.Id);

				if (item.Text != String.Empty)
					result.Add("text", item.Text);

				if (item.ImageUrl != String.Empty)
					result.Add("icon", item.ImageUrl);

				if (item.CssClass != String.Empty)
					result.Add("cls", item.CssClass);

				if (item.Tooltip != String.Empty)
					result.Add("tooltip", item.Tooltip);

				// The %% wrapper makes ConvertToJson strip the surrounding quotes, so the handler
				// name goes out as a bare script expression, not a string.
				if (item.Handler != String.Empty)
					result.Add("handler", String.Format("%%{0}%%", item.Handler));

				if (item.Params != String.Empty)
					result.Add("params", item.Params);
			} //if

			return result;
		}

		/// <summary>
		/// Registers the converter only for McToolbarItem, so the serializer calls Serialize for
		/// each item in the list, including nested ones.
		/// </summary>
		public override IEnumerable<Type> SupportedTypes
		{
			get
			{
				return new List<Type>(new Type[] { typeof(McToolbarItem) });
			}
		}
	}

	/// <summary>
	/// Toolbar Item
	/// </summary>
	public class McToolbarItem
	{
		private McToolbarItemType _itemType;
		private McToolbarItemAlign _itemAlign;
		private List<McToolbarItem> _items;
		
		private string _id = String.Empty;
		private string _cssClass = String.Empty;
		private string _text = String.Empty;
		private string _params = String.Empty;
		private string _imageUrl = String.Empty;
		private string _handler = String.Empty;
		private string _tooltip = String.Empty;

		/// <summary>
		/// Gets or sets the type of the item.
		/// </summary>
		/// <value>The type of the item.</value>
		public McToolbarItemType ItemType
		{
			get
			{
				return _itemType;
			}
			set
			{
				_itemType = value;
			}
		}

		/// <summary>
		/// Gets or sets the item align.
		/// </summary>
		/// <value>The item align.</value>
		public McToolbarItemAlign ItemAlign
		{
			get
			{
				return _itemAlign;
			}
			set
			{
				_itemAlign = value;
			}
		}

		/// <summary>
		/// Gets or sets the id.
		/// </summary>
		/// <value>The id.</value>
		public string Id
		{
			get
			{
				return _id;
			}
			set
			{
				_id = value;
			}
		}

		/// <summary>
		/// Gets or sets the CSS class.
		/// </summary>
		/// <value>The CSS class.</value>
		public string CssClass
		{
			get
			{
				return _cssClass;
			}
			set
			{
				_cssClass = value;
			}
		}
		
		/// <summary>
		/// Gets or sets the text.
		/// </summary>
		/// <value>The text.</value>
		public string Text
		{
			get
			{
				// For Text items the getter wraps the stored text in a span carrying CssClass. The
				// converter returns early for Text items and never emits "cls", so this span is
				// the only place the class appears.
				return (ItemType == McToolbarItemType.Text) ? String.Format("<span class='{0}'>{1}</span>", CssClass, _text) : _text;
			}
			set
			{
				_text = value;
			}
		}

		/// <summary>
		/// Gets or sets the params.
		/// </summary>
		/// <value>The params.</value>
		public string Params
		{
			get
			{
				return _params;
			}
			set
			{
				_params = value;
			}
		}

		/// <summary>
		/// Gets or sets the image URL.
		/// </summary>
		/// <value>The image URL.</value>
		public string ImageUrl
		{
			get
			{
				return _imageUrl;
			}
			set
			{
				_imageUrl = value;
			}
		}

		/// <summary>
		/// Gets or sets the handler.
		/// </summary>
		/// <value>The handler.</value>
		public string Handler
		{
			get
			{
				return _handler;
			}
			set
			{
				_handler = value;
			}
		}
		
		/// <summary>
		/// Gets the items.
		/// </summary>
		/// <value>The items.</value>
		public List<McToolbarItem> Items
		{
			// Created on first read, so callers can add to Items without checking for null.
			get
			{
				if (_items == null)
					_items = new List<McToolbarItem>();

				return _items;
			}
		}

		/// <summary>
		/// Gets or sets the tooltip.
		/// </summary>
		/// <value>The tooltip.</value>
		public string Tooltip
		{
			get
			{
				return _tooltip;
			}
			set
			{
				_tooltip = value;
			}
		}

		/// <summary>
		/// Converts to json.
		/// </summary>
		/// <param name="items">The items.</param>
		/// <returns></returns>
		public static string ConvertToJson(List<McToolbarItem> items)
		{
			// Order matters. Quotes around %% markers go first. The text key then becomes the
			// TextItem constructor, and the "::" quote pairs become the ('...') argument list.
			return UtilHelper.JsonSerialize(items, new JavaScriptConverter[] { new McToolbarJsonConvertor() }).
				Replace("\"%%", String.Empty).
				Replace("%%\"", String.Empty).
				Replace("{\":changeToText:\":", "new Ext.Toolbar.TextItem").
				Replace("\"::", "('").
				Replace("::\"}", "')").
				Replace("{\":changeToSplitter:\":\"\"}", "new Ext.Toolbar.Separator()");
		}

		#region Constructors

		public McToolbarItem()
		{ }

		public McToolbarItem(string Text)
			: this()
		{
			this.Text = Text;
		}

		public McToolbarItem(McToolbarItemType ItemType)
			: this()
		{
			this.ItemType = ItemType;
		}

		public McToolbarItem(string Text, McToolbarItemType ItemType)
			: this(Text)
		{
			this.ItemType = ItemType;
		}

		/// <summary>
		/// Each constructor chains to the one before, so the text, the type and then the image URL
		/// are set in that order.
		/// </summary>
		public McToolbarItem(string Text, McToolbarItemType ItemType, string ImageUrl)
			: this(Text, ItemType)
		{
			this.ImageUrl = ImageUrl;
		} 
		#endregion
	}

	/// <summary>
	/// JsToolbar
	/// </summary>
	public class JsToolbar : ScriptControl
	{
		private List<McToolbarItem> _mcToolbarItems;

		#region Props

		/// <summary>
		/// Created on first read, like McToolbarItem.Items. Items are not kept in ViewState, so
		/// they must be filled again on each request.
		/// </summary>
		public List<McToolbarItem> McToolbarItems
		{
			get
			{
				if (_mcToolbarItems == null)
					_mcToolbarItems = new List<McToolbarItem>();

				return _mcToolbarItems;
			}
		}

		public string CssClassGeneral
		{
			get 
			{
				// Returns String.Empty until a value is set, so the client always receives a
				// string.
				if (ViewState["_CssClassGeneral"] == null)
					return String.Empty;
				else
					return ViewState["_CssClassGeneral"].ToString();
			}
			set 
			{ 
				ViewState["_CssClassGeneral"] = value; 
			}
		}

		public string BlankImageUrl
		{
			get
			{
				if (ViewState["_BlankImageUrl"] == null)
					return String.Empty;
				else
					return ViewState["_BlankImageUrl"].ToString();
			}
			set 
			{ 
				ViewState["_BlankImageUrl"] = value; 
			}
		}
		#endregion

		#region Methods
		private List<McToolbarItem> GetLeftToolbarItems()
		{
			List<McToolbarItem> newItems = new List<McToolbarItem>();

			foreach (McToolbarItem item in McToolbarItems)
			{
				if (item.ItemAlign == McToolbarItemAlign.Left)
					newItems.Add(item);
			}

			return newItems;
		}

		private List<McToolbarItem> GetRightToolbarItems()
		{
			List<McToolbarItem> newItems = new List<McToolbarItem>();

			foreach (McToolbarItem item in McToolbarItems)
			{
				if (item.ItemAlign == McToolbarItemAlign.Right)
					newItems.Add(item);
			}

			return newItems;
		}

		/// <summary>
		/// Items whose ItemAlign is neither Left nor Right are dropped. The spacer is always
		/// inserted, even with no right items, so right items are pushed to the far end.
		/// </summary>
		private List<McToolbarItem> GetAllToolbarItems()
		{
			List<McToolbarItem> newItems = new List<McToolbarItem>();

			foreach (McToolbarItem item in GetLeftToolbarItems())
			{
				newItems.Add(item);
			}

			newItems.Add(new McToolbarItem(McToolbarItemType.Spacer));

			foreach (McToolbarItem item in GetRightToolbarItems())
			{
				newItems.Add(item);
			}

			return newItems;
		}
		#endregion

		#region ScriptControl Members
		protected override IEnumerable<ScriptDescriptor> GetScriptDescriptors()
		{
			// The client component is bound to ClientID, which is the id that Render writes on the
			// wrapping div.
			ScriptControlDescriptor descriptor = new ScriptControlDescriptor("Mediachase.JsToolbar", this.ClientID);
			// The toolbar string is rebuilt from the current items each time descriptors are
			// requested.
			descriptor.AddProperty("toolbarItems", McToolbarItem.ConvertToJson(GetAllToolbarItems()));
			descriptor.AddProperty("cssClassGeneral", CssClassGeneral);
			descriptor.AddProperty("blankImageUrl", BlankImageUrl);

			return new ScriptDescriptor[] { descriptor };
		}

		protected override IEnumerable<ScriptReference> GetScriptReferences()
		{
			ScriptReference reference = new ScriptReference();
			// The resource name must match a script embedded in this assembly under exactly this
			// name.
			reference.Path = Page.ClientScript.GetWebResourceUrl(GetType(),
				"Mediachase.BusinessFoundation.Toolbar.JsToolbarExtender.js");

			return new ScriptReference[] { reference };
		}
		#endregion
		
		#region Control Members
		protected override void OnLoad(EventArgs e)
		{
			// Gives the control an ID before descriptors and Render read ClientID. The descriptor
			// and the div must share the same element id.
			if (this.ID == null)
				this.ID = String.Format("JsToolbar_{0}", Guid.NewGuid().ToString("N"));

			base.OnLoad(e);
		}

		/// <summary>
		/// Wraps the base output in a div carrying ClientID, which the client component looks up.
		/// </summary>
		protected override void Render(HtmlTextWriter writer)
		{
			writer.AddAttribute("id", this.ClientID);
			writer.RenderBeginTag("div");
			base.Render(writer);
			writer.RenderEndTag();
		}
		#endregion
	}

	/// <summary>
	/// TabItem
	/// </summary>
	public class TabItem
	{
		/// <summary>
		/// Fields are public. Every constructor sets row, which defaults to 1. isDeleted stays
		/// false unless the five-argument constructor with a bool is used.
		/// </summary>
		public string text;
		public string link;
		public bool selected;
		public string key;
		public int row;
		public bool isDeleted;

		public TabItem(string _text, string _link, bool _selected)
		{
			text = _text;
			link = _link;
			selected = _selected;
			// The three-argument constructor sets key to an empty string rather than leaving it
			// null.
			key = "";
			row = 1;
		}

		public TabItem(string _text, string _link, bool _selected, string _key)
		{
			text = _text;
			link = _link;
			selected = _selected;
			key = _key;
			row = 1;
		}

		public TabItem(string _text, string _link, bool _selected, string _key, bool _isDeleted)
		{
			text = _text;
			link = _link;
			selected = _selected;
			key = _key;
			row = 1;
			isDeleted = _isDeleted;
		}

		/// <summary>
		/// This overload sets row but never sets isDeleted, so it stays false.
		/// </summary>
		public TabItem(string _text, string _link, bool _selected, string _key, int _row)
		{
			text = _text;
			link = _link;
			selected = _selected;
			key = _key;
			row = _row;
		}
	}
}
