using System;
using System.Collections.Generic;
using System.Globalization;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Mediachase.BusinessFoundation
{
	/// <summary>
	/// A layout container whose size the layout extender keeps fitted to the window, less its margins; its markup
	/// holds the docks and the controls laid out among them.
	/// </summary>
	[ParseChildren(false)]
	[PersistChildren(true)]
	public class McLayout : WebControl
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="McLayout"/> class, rendered as a div.
		/// </summary>
		public McLayout()
			: base(HtmlTextWriterTag.Div)
		{
		}

		private List<McDock> _dockedItems = new List<McDock>();

		/// <summary>
		/// Gets the docks placed inside the layout; each McDock adds itself on init.
		/// </summary>
		public List<McDock> DockedItems
		{
			get { return _dockedItems; }
		}

		/// <summary>
		/// Gets the client id of the element the layout script sizes.
		/// </summary>
		public string ContainerId
		{
			get { return this.ClientID; }
		}

		public int marginLeft
		{
			get { return GetInt("_marginLeft", 0); }
			set { ViewState["_marginLeft"] = value; }
		}

		public int marginRight
		{
			get { return GetInt("_marginRight", 0); }
			set { ViewState["_marginRight"] = value; }
		}

		public int marginTop
		{
			get { return GetInt("_marginTop", 0); }
			set { ViewState["_marginTop"] = value; }
		}

		public int marginBottom
		{
			get { return GetInt("_marginBottom", 0); }
			set { ViewState["_marginBottom"] = value; }
		}

		/// <summary>
		/// Gets or sets the width of the split borders in pixels.
		/// </summary>
		public int BorderSize
		{
			get { return GetInt("_BorderSize", 0); }
			set { ViewState["_BorderSize"] = value; }
		}

		/// <summary>
		/// Gets or sets the name of the client function called after a resize.
		/// </summary>
		public string ClientOnResize
		{
			get { return ViewState["_ClientOnResize"] != null ? ViewState["_ClientOnResize"].ToString() : String.Empty; }
			set { ViewState["_ClientOnResize"] = value; }
		}

		private int GetInt(string key, int defaultValue)
		{
			if (ViewState[key] != null)
				return Convert.ToInt32(ViewState[key].ToString(), CultureInfo.InvariantCulture);
			return defaultValue;
		}
	}
}
