/*
 * Renders a docked panel inside an McLayout as an outer DIV, which wraps a DIV holding the dock
 * items, followed by a sibling splitter DIV. OnInit builds these children, subscribes to the
 * page's PreRender and registers the dock with its nearest McLayout ancestor, throwing if there is
 * none. At PreRender the wrapper gets its scrolling and CSS class, then pixel offsets for the
 * container and splitter are written into their styles according to Anchor, the size settings, the
 * edge offsets and InnerPadding. A separate branch for IE 6 writes countWidth/countHeight
 * expressions into attributes instead of a second edge. All settings live in ViewState.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.ComponentModel;
using System.Web.UI.HtmlControls;

namespace Mediachase.BusinessFoundation
{
	public class McDock : System.Web.UI.WebControls.WebControl
	{

		#region Constants
		/// <summary>
		/// Extent in pixels of the panel along its anchored axis when DefaultSize has not been set.
		/// </summary>
		private const int DEFAULT_SIZE = 50;
		private const int DEFAULT_BORDER_SIZE = 0;
		/// <summary>
		/// Splitter thickness used when SplitterSizer has no stored value and the splitter is
		/// enabled.
		/// </summary>
		private const int DEFAULT_SPLIT_SIZE = 4;
		#endregion

		#region Global vars

		/// <summary>
		/// The DockContainer getter may create this lazily before CreateChildControls runs;
		/// CreateChildControls then reuses that instance instead of replacing it.
		/// </summary>
		protected System.Web.UI.HtmlControls.HtmlGenericControl Container;
		/// <summary>
		/// DockItems exposes this wrapper's Controls, so items declared in markup end up inside
		/// Container once it is assembled.
		/// </summary>
		protected System.Web.UI.HtmlControls.HtmlGenericControl ControlsWrapper;
		/// <summary>
		/// Rendered as a sibling of Container, not inside it, so it can be positioned next to the
		/// panel.
		/// </summary>
		protected System.Web.UI.HtmlControls.HtmlGenericControl Splitter;

		#endregion

		#region CreateChildControls
		/// <summary>
		/// The null checks keep any instances the property getters created earlier, so controls
		/// already added to them through DockItems are not lost.
		/// </summary>
		protected override void CreateChildControls()
		{
			if (Container == null)
			{
				Container = new System.Web.UI.HtmlControls.HtmlGenericControl();
			}
			Container.TagName = "DIV";
			Container.ID = string.Format("{0}_Container", this.ClientID);

			Container.Attributes.Add("class", "DockContainer");
			Container.Attributes.Add("ibntype", "layout");

			if (ControlsWrapper == null)
			{
				ControlsWrapper = new HtmlGenericControl();
			}
			ControlsWrapper.ID = string.Format("{0}_Container_ControlsWrapper", this.ClientID);

			if (Splitter == null)
			{
				Splitter = new System.Web.UI.HtmlControls.HtmlGenericControl();
			}
			Splitter.Attributes.Add("ibntype", "layout");

			Splitter.TagName = "DIV";
			ControlsWrapper.ID = string.Format("{0}_Splitter", this.ClientID);
			ControlsWrapper.TagName = "DIV";

			// Assembling
			Container.Controls.Add(ControlsWrapper);

			// Adding to page
			this.Controls.Add(Container);
			// Added after Container, so the splitter renders after the panel it belongs to.
			this.Controls.Add(Splitter);
		}
		#endregion

		#region Public Properties

		public System.Web.UI.HtmlControls.HtmlGenericControl DockContainer
		{
			get
			{
				if (Container == null)
				{
					Container = new System.Web.UI.HtmlControls.HtmlGenericControl();
					Container.TagName = "DIV";
				}
				return Container;
			}
		}

		public System.Web.UI.HtmlControls.HtmlGenericControl DockSplitter
		{
			get
			{
				if (Splitter == null)
				{
					Splitter = new System.Web.UI.HtmlControls.HtmlGenericControl();
					Splitter.TagName = "DIV";
				}
				return Splitter;
			}
		}

		/// <summary>
		/// Used only by the IE 6 branch, as the third argument of the countWidth/countHeight
		/// expressions; empty when unset.
		/// </summary>
		public string LayoutId
		{
			get
			{
				if (this.ViewState[this.ID + "_LayoutId"] != null)
					return this.ViewState[this.ID + "_LayoutId"].ToString();
				else
					return string.Empty;
			}
			set
			{
				this.ViewState[this.ID + "_LayoutId"] = value;
			}
		}

		/// <summary>
		/// Reads Splitter directly, so it needs CreateChildControls or DockSplitter to have run
		/// first, otherwise Splitter is null.
		/// </summary>
		public string SplitterId
		{
			get
			{
				return Splitter.ClientID;
			}
		}

		/// <summary>
		/// Returns 0 whenever EnableSplitter is false, whatever value is stored; otherwise it
		/// returns the stored value or 4.
		/// </summary>
		public int SplitterSizer
		{
			get
			{
				if (!EnableSplitter)
				{
					return 0;
				}

				if (this.ViewState[this.ID + "SplitterSize"] != null)
					return int.Parse(this.ViewState[this.ID + "SplitterSize"].ToString());
				else
					return DEFAULT_SPLIT_SIZE;
			}
			set
			{
				this.ViewState[this.ID + "SplitterSize"] = value;
			}
		}

		/// <summary>
		/// Includes the border: InitSizes sizes the container to DefaultSize minus
		/// DefaultBorderSize but places the splitter a full DefaultSize from the edge. With 50 and
		/// border 2, the container is 48px and the splitter sits 50px from the anchored edge.
		/// </summary>
		public int DefaultSize
		{
			get
			{
				if (this.ViewState[this.ID + "_DefaultSize"] != null)
					return int.Parse(this.ViewState[this.ID + "_DefaultSize"].ToString());
				else
					return DEFAULT_SIZE;
			}
			set
			{
				this.ViewState[this.ID + "_DefaultSize"] = value;
			}
		}

		public int DefaultBorderSize
		{
			get
			{
				if (this.ViewState[this.ID + "_DefaultBorderSize"] != null)
					return int.Parse(this.ViewState[this.ID + "_DefaultBorderSize"].ToString());
				else
					return DEFAULT_BORDER_SIZE;
			}
			set
			{
				this.ViewState[this.ID + "_DefaultBorderSize"] = value;
			}
		}

		/// <summary>
		/// Stored value is parsed back by enum name; defaults to Left. It decides which edges and
		/// which size dimension are written during PreRender.
		/// </summary>
		[Bindable(true)]
		public McDockType Anchor
		{
			get
			{
				if (this.ViewState[this.ID + "_Anchor"] != null)
					return (McDockType)Enum.Parse(typeof(McDockType), this.ViewState[this.ID + "_Anchor"].ToString());
				else
					return McDockType.Left;
			}
			set
			{
				this.ViewState[this.ID + "_Anchor"] = value;
			}
		}

		/// <summary>
		/// Gets the dock items.
		/// </summary>
		[PersistenceMode(PersistenceMode.InnerProperty)]
		public ControlCollection DockItems
		{
			get
			{
				if (ControlsWrapper == null)
				{
					ControlsWrapper = new System.Web.UI.HtmlControls.HtmlGenericControl();
					ControlsWrapper.TagName = "DIV";
				}
				return ControlsWrapper.Controls;
			}
		}

		/// <summary>
		/// Defaults to true. When false, the splitter is hidden and SplitterSizer reports 0.
		/// </summary>
		public bool EnableSplitter
		{
			get
			{
				if (this.ViewState[this.ID + "_EnableSplitter"] != null)
					return Convert.ToBoolean(this.ViewState[this.ID + "_EnableSplitter"]);
				else
					return true; // default
			}
			set
			{
				this.ViewState[this.ID + "_EnableSplitter"] = value;
			}
		}

		/// <summary>
		/// Left, Right, Bottom and Top are pixel offsets from the layout's sides, each 0 when
		/// unset; each anchor case uses only the edges it needs.
		/// </summary>
		public int Left
		{
			get
			{
				if (this.ViewState[this.ID + "_Left"] != null)
					return int.Parse(this.ViewState[this.ID + "_Left"].ToString());
				else
					return 0;
			}
			set
			{
				this.ViewState[this.ID + "_Left"] = value;
			}
		}

		public int Right
		{
			get
			{
				if (this.ViewState[this.ID + "_Right"] != null)
					return int.Parse(this.ViewState[this.ID + "_Right"].ToString());
				else
					return 0;
			}
			set
			{
				this.ViewState[this.ID + "_Right"] = value;
			}
		}

		public int Bottom
		{
			get
			{
				if (this.ViewState[this.ID + "_Bottom"] != null)
					return int.Parse(this.ViewState[this.ID + "_Bottom"].ToString());
				else
					return 0;
			}
			set
			{
				this.ViewState[this.ID + "_Bottom"] = value;
			}
		}

		public int Top
		{
			get
			{
				if (this.ViewState[this.ID + "_Top"] != null)
					return int.Parse(this.ViewState[this.ID + "_Top"].ToString());
				else
					return 0;
			}
			set
			{
				this.ViewState[this.ID + "_Top"] = value;
			}
		}

		/// <summary>
		/// Insets both ends of the splitter in InitSizes only; the IE 6 branch ignores it.
		/// </summary>
		public int InnerPadding
		{
			get
			{
				if (this.ViewState[this.ID + "_InnerPadding"] != null)
					return int.Parse(this.ViewState[this.ID + "_InnerPadding"].ToString());
				else
					return 0;
			}
			set
			{
				this.ViewState[this.ID + "_InnerPadding"] = value;
			}
		}

		public string FriendlyName
		{
			get
			{
				if (this.ViewState[this.ID + "_FriendlyName"] != null)
					return this.ViewState[this.ID + "_FriendlyName"].ToString();
				else
					return string.Empty;
			}
			set
			{
				this.ViewState[this.ID + "_FriendlyName"] = value;
			}
		}

		/// <summary>
		/// Stored in ViewState under the ID-prefixed key rather than by the base WebControl. It is
		/// applied to the container only when non-empty.
		/// </summary>
		public override string CssClass
		{
			get
			{
				if (this.ViewState[this.ID + "_CssClass"] != null)
					return this.ViewState[this.ID + "_CssClass"].ToString();
				else
					return string.Empty;
			}
			set
			{
				this.ViewState[this.ID + "_CssClass"] = value;
			}
		}

		/// <summary>
		/// Unlike the other settings, its ViewState key has no ID prefix.
		/// </summary>
		public string InnerCssClass
		{
			get
			{
				if (this.ViewState["_InnerCssClass"] != null)
					return this.ViewState["_InnerCssClass"].ToString();
				else
					return string.Empty;
			}
			set
			{
				this.ViewState["_InnerCssClass"] = value;
			}
		}

		/// <summary>
		/// False when never set.
		/// </summary>
		public bool ShowScrolling
		{
			get
			{
				return (this.ViewState[this.ID + "_ShowScrolling"] != null
					&& Convert.ToBoolean(this.ViewState[this.ID + "_ShowScrolling"].ToString()));
			}
			set
			{
				this.ViewState[this.ID + "_ShowScrolling"] = value;
			}
		}
		#endregion		

		#region OnInit
		/// <summary>
		/// Sizing is deferred to the page's PreRender so that property values assigned after Init
		/// are honoured. EnsureChildControls guarantees that Container, ControlsWrapper and
		/// Splitter exist by then.
		/// </summary>
		protected override void OnInit(EventArgs e)
		{
			this.Page.PreRender += new EventHandler(Page_PreRender);
			EnsureChildControls();
			// Walks up from the dock itself and stops at the first McLayout, adding the dock to
			// that layout's DockedItems. The top control with no parent is never tested, and
			// failing to find a layout throws ArgumentException.
			for (Control parent = this; parent.Parent != null; parent = parent.Parent)
			{
				if (parent is McLayout)
				{
					((McLayout)parent).DockedItems.Add(this);
					return;
				}
			}
			throw new ArgumentException("McDock must be placed inside McLayout");
		}
		#endregion

		#region Page_PreRender
		protected void Page_PreRender(object sender, EventArgs e)
		{
			// Show Scrolling
			if (ShowScrolling)
			{
				ControlsWrapper.Style.Add("overflow-y", "scroll");
			}
			// The class attribute is written even when InnerCssClass is empty.
			ControlsWrapper.Attributes.Add("class", InnerCssClass);

			// Browser detection picks the sizing scheme. Only a browser reported as "IE" with
			// major version 6 takes the alternative path.
			if (System.Web.HttpContext.Current.Request.Browser.Browser == "IE" && System.Web.HttpContext.Current.Request.Browser.MajorVersion == 6)
			{
				InitSizeIE6();
			}
			else
			{
				InitSizes();
			}
		}

		/// <summary>
		/// Writes absolute offsets for the container and splitter. A disabled splitter is set
		/// invisible, so it is not rendered.
		/// </summary>
		private void InitSizes()
		{
			// find the docking mode
			if (EnableSplitter)
			{
				// Ties the splitter to its container by client id, anchor name and friendly name,
				// which the client script reads from these attributes.
				Splitter.Attributes.Add("ibntyperegion", Container.ClientID); // == Container ID

				Splitter.Attributes.Add("ibnorientation", Anchor.ToString()); // Orientation

				Splitter.Attributes.Add("ibnfriendlyname", FriendlyName); // FriendlyName

				Splitter.Style.Add("z-index", "100");
			}
			else
			{
				Splitter.Visible = false;
			}

			// Example: DefaultSize 50 and DefaultBorderSize 0 give a 50px container.
			int containerSize = DefaultSize - DefaultBorderSize;
			switch (this.Anchor)
			{
				#region Bottom
				// Bottom: the container spans from Left to Right and sits Bottom px above the
				// lower edge, with the splitter directly above it. With Bottom 10, DefaultSize 50
				// and InnerPadding 5, the splitter bottom is 60px and its left is Left+5.
				case McDockType.Bottom:
					{
						// Container
						Container.Style.Add("left", string.Format("{0}px", Left)); // LEFT
						Container.Style.Add("right", string.Format("{0}px", Right)); // RIGHT
						Container.Style.Add("bottom", string.Format("{0}px", Bottom)); // BOTTOM
						Container.Style.Add("height", string.Format("{0}px", containerSize));

						if (EnableSplitter)
						{
							// Splitter
							Splitter.Style.Add("left", string.Format("{0}px", Left + InnerPadding));
							Splitter.Style.Add("right", string.Format("{0}px", Right + InnerPadding));
							Splitter.Style.Add("bottom", string.Format("{0}px", (Bottom + DefaultSize)));
							Splitter.Style.Add("height", string.Format("{0}px", SplitterSizer));
							Splitter.Attributes.Add("class", "Splitter HorizontalSplitter");
						}
						break;
					}
				#endregion

				#region Top
				// Top mirrors Bottom: the splitter's top is Top + DefaultSize, just below the
				// panel.
				case McDockType.Top:
					{

						// Container
						Container.Style.Add("left", string.Format("{0}px", Left));
						Container.Style.Add("right", string.Format("{0}px", Right));
						Container.Style.Add("top", string.Format("{0}px", Top));
						Container.Style.Add("height", string.Format("{0}px", containerSize));

						// Splitter
						if (EnableSplitter)
						{
							Splitter.Style.Add("right", string.Format("{0}px", (Right + InnerPadding)));
							Splitter.Style.Add("top", string.Format("{0}px", (Top + DefaultSize)));
							Splitter.Style.Add("left", string.Format("{0}px", Left + InnerPadding));
							Splitter.Style.Add("height", string.Format("{0}px", SplitterSizer));
							Splitter.Attributes.Add("class", "Splitter HorizontalSplitter");
						}
						break;
					}
				#endregion

				#region Left
				// Left: the container fills from Top to Bottom with a fixed width, and a vertical
				// splitter starts at Left + DefaultSize, inset by InnerPadding at both ends.
				case McDockType.Left:
					{
						// Container
						Container.Style.Add("left", string.Format("{0}px", Left));
						Container.Style.Add("bottom", string.Format("{0}px", Bottom));
						Container.Style.Add("top", string.Format("{0}px", Top));
						Container.Style.Add("width", string.Format("{0}px", containerSize));

						// Splitter
						if (EnableSplitter)
						{
							Splitter.Style.Add("left", string.Format("{0}px", Left + DefaultSize));
							Splitter.Style.Add("top", string.Format("{0}px", Top + InnerPadding));
							Splitter.Style.Add("bottom", string.Format("{0}px", Bottom + InnerPadding));
							Splitter.Style.Add("width", string.Format("{0}px", SplitterSizer));
							Splitter.Attributes.Add("class", "Splitter VerticalSplitter");
						}
						break;
					}
				#endregion

				#region Right
				// Right mirrors Left, measuring from the right edge.
				case McDockType.Right:
					{
						// Container
						Container.Style.Add("right", string.Format("{0}px", Right));
						Container.Style.Add("bottom", string.Format("{0}px", Bottom));
						Container.Style.Add("top", string.Format("{0}px", Top));
						Container.Style.Add("width", string.Format("{0}px", containerSize));

						// Splitter
						if (EnableSplitter)
						{
							Splitter.Style.Add("right", string.Format("{0}px", Right + DefaultSize));
							Splitter.Style.Add("top", string.Format("{0}px", Top + InnerPadding));
							Splitter.Style.Add("bottom", string.Format("{0}px", Bottom + InnerPadding));
							Splitter.Style.Add("width", string.Format("{0}px", SplitterSizer));
							Splitter.Attributes.Add("class", "Splitter VerticalSplitter");
						}
						break;
					}
				#endregion
			}

			// Written last, so a non-empty CssClass replaces the "DockContainer" class set in
			// CreateChildControls.
			if (CssClass != string.Empty)
				Container.Attributes.Add("class", CssClass);
		}


		/// <summary>
		/// The IE 6 variant sets only one edge per axis and gives the other dimension as a
		/// countWidth/countHeight expression in ibnwidth or ibnheight. It uses the full DefaultSize
		/// without subtracting the border, ignores InnerPadding and CssClass, and mostly sets a
		/// cursor style instead of a splitter class.
		/// </summary>
		private void InitSizeIE6()
		{
			#region InitSizeIE6
			// find the docking mode

			Container.Attributes.Add("ibnorientation", Anchor.ToString()); // Orientation

			if (EnableSplitter)
			{
				Splitter.Attributes.Add("ibntyperegion", Container.ClientID); // == Container ID

				Splitter.Attributes.Add("ibnorientation", Anchor.ToString()); // Orientation

				Splitter.Attributes.Add("ibnfriendlyname", FriendlyName); // FriendlyName

				Splitter.Style.Add("z-index", "100");
			}
			else
			{
				Splitter.Visible = false;
			}

			// Applied whether or not the splitter is enabled.
			Splitter.Style.Add("font-size", "0px");

			switch (this.Anchor)
			{
				#region Bottom
				case McDockType.Bottom:
					{

						// Container
						Container.Style.Add("left", string.Format("{0}px", Left)); // LEFT
						Container.Style.Add("bottom", string.Format("{0}px", Bottom)); // BOTTOM
						Container.Style.Add("height", string.Format("{0}px", DefaultSize));
						// Example: Left 0, Right 200 and LayoutId "main" produce "countWidth(0,
						// 200, 'main')".
						Container.Attributes.Add("ibnwidth", string.Format("countWidth({0}, {1}, '{2}')", Left, Right, LayoutId));												

						if (EnableSplitter)
						{
							// Splitter
							Splitter.Style.Add("left", string.Format("{0}px", Left));
							Splitter.Style.Add("bottom", string.Format("{0}px", Bottom + DefaultSize));
							Splitter.Style.Add("height", string.Format("{0}px", SplitterSizer));
							Splitter.Attributes.Add("ibnwidth", string.Format("countWidth({0}, {1}, '{2}')", Left, Right, LayoutId));											
							Splitter.Style.Add("cursor", "n-resize");
						}
						break;
					}
				#endregion

				#region Top
				case McDockType.Top:
					{

						// Container
						Container.Style.Add("left", string.Format("{0}px", Left));
						Container.Style.Add("top", string.Format("{0}px", Top));
						Container.Style.Add("height", string.Format("{0}px", DefaultSize));
						Container.Attributes.Add("ibnwidth", string.Format("countWidth({0}, {1}, '{2}')", Left, Right, LayoutId));

						// Splitter
						if (EnableSplitter)
						{
							Splitter.Style.Add("top", string.Format("{0}px", Top + DefaultSize));
							Splitter.Style.Add("left", string.Format("{0}px", Left));
							Splitter.Style.Add("height", string.Format("{0}px", SplitterSizer));
							Splitter.Attributes.Add("ibnwidth", string.Format("countWidth({0}, {1}, '{2}')", Left, Right, LayoutId));							
							Splitter.Style.Add("cursor", "n-resize");
						}
						break;
					}
				#endregion

				#region Left
				// Unlike the other IE 6 cases, Left sets a class on the splitter instead of a
				// cursor.
				case McDockType.Left:
					{
						// Container
						Container.Style.Add("left", string.Format("{0}px", Left));
						Container.Style.Add("top", string.Format("{0}px", Top));
						Container.Style.Add("width", string.Format("{0}px", DefaultSize));
						Container.Attributes.Add("ibnheight", string.Format("countHeight({0}, {1}, '{2}')", Top, Bottom, LayoutId));

						// Splitter
						if (EnableSplitter)
						{
							Splitter.Style.Add("left", string.Format("{0}px", Left + DefaultSize));
							Splitter.Style.Add("top", string.Format("{0}px", Top));
							Splitter.Style.Add("width", string.Format("{0}px", SplitterSizer));
							Splitter.Attributes.Add("ibnheight", string.Format("countHeight({0}, {1}, '{2}')", Top, Bottom, LayoutId));							
							Splitter.Attributes.Add("class", "Splitter HorizontalSplitter");
						}
						break;
					}
				#endregion

				#region Right
				// Right mirrors Left, except that the splitter gets the w-resize cursor.
				case McDockType.Right:
					{

						// Container
						Container.Style.Add("right", string.Format("{0}px", Right));
						Container.Style.Add("top", string.Format("{0}px", Top));
						Container.Style.Add("width", string.Format("{0}px", DefaultSize));
						Container.Attributes.Add("ibnheight", string.Format("countHeight({0}, {1}, '{2}')", Top, Bottom, LayoutId));

						// Splitter
						if (EnableSplitter)
						{
							Splitter.Style.Add("right", string.Format("{0}px", Right + DefaultSize));
							Splitter.Style.Add("top", string.Format("{0}px", Top));
							Splitter.Style.Add("width", string.Format("{0}px", SplitterSizer));
							Splitter.Attributes.Add("ibnheight", string.Format("countHeight({0}, {1}, '{2}')", Top, Bottom, LayoutId));							
							Splitter.Style.Add("cursor", "w-resize");
						}
						break;
					}
				#endregion
			}
			#endregion
		}

		#endregion
	}
}
