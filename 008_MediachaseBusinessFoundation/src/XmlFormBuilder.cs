/*
 * Renders a form layout defined in XML as a tree of ASP.NET controls. CreateChildControls calls
 * GenerateStructure, which loads a Form object model for the class, place and layout type, notes
 * which block the Tab value selects, and passes the top-level blocks to BindBlocks. Each leaf
 * block becomes a three-row table whose four cells are filled with controls created by type or
 * loaded from a user-control path and configured through reflection. Depending on LayoutMode,
 * blocks are rendered in sequence, as TopTabs tabs, as a left menu of links carrying a Tab query
 * parameter, or with jQuery header divs. Visibility comes from enable handlers or
 * MCDataBoundControl.CheckVisibility against CheckVisibleTab and is cached in ViewState per block
 * id. Fields such as the current block, tab strip, menu table and its cells are shared state for
 * one build pass, and a parallel set of overloads does the same work over XPathNavigator nodes.
 */
#region

using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Xml.XPath;
using Mediachase.BusinessFoundation.XmlObjectModel;
using Mediachase.BusinessFoundation.Data;

#endregion

namespace Mediachase.BusinessFoundation
{
	/// <summary>
	/// Контрол для отображения UI по XML формам
	/// </summary>
	public class XmlFormBuilder : CompositeDataBoundControl
	{
		/// <summary>
		/// Occurs after the child controls are data bound.
		/// </summary>
		public event InnerDataBindEventHandler InnerDataBind;

		/// <summary>
		/// Raises InnerDataBind with this control as sender, whatever sender it is given, so
		/// handlers receive the builder and not the data source that CreateChildControls passes in.
		/// Nothing happens when no handler is attached.
		/// </summary>
		protected virtual void OnInnerDataBind(object sender, EventArgs e)
		{
			if (InnerDataBind != null)
				InnerDataBind(this, e);
		}

		/// <summary>
		/// Gets or sets a value indicating whether [select tab by postback].
		/// </summary>
		/// <value><c>true</c> if [select tab by postback]; otherwise, <c>false</c>.</value>
		public bool SelectTabByPostback
		{
			// When true, the TopTabs built in BindBlocks is put in post mode and its TabChange
			// event goes to tt_TabChange.
			get
			{
				// Getters of this kind write their default into ViewState on first read, so from
				// then on the value travels with the page like an explicitly set one.
				if (ViewState["__selectTabByPostback"] == null)
					ViewState["__selectTabByPostback"] = false;

				return (bool)ViewState["__selectTabByPostback"];
			}
			set { ViewState["__selectTabByPostback"] = value; }
		}

		/// <summary>
		/// Типа макета
		/// </summary>
		public LayoutType LayoutType
		{
			// Defaults to Custom. Its text is the first selector part and part of the form name
			// looked up in GenerateStructure, so changing it selects a different layout
			// definition.
			get
			{
				if (ViewState["__layoutType"] == null)
					ViewState["__layoutType"] = LayoutType.Custom;
				return (LayoutType)ViewState["__layoutType"];
			}
			set { ViewState["__layoutType"] = value; }
		}

		/// <summary>
		/// Режим макета
		/// </summary>
		public LayoutMode LayoutMode
		{
			// Defaults to Default, which renders every block directly. WithTabs and LeftMenu turn
			// top-level blocks from index TopBlocksCount onward into tabs or menu items;
			// JQueryMode adds a header and extra class to named, visible blocks.
			get
			{
				if (ViewState["__layoutMode"] == null)
					ViewState["__layoutMode"] = LayoutMode.Default;
				return (LayoutMode)ViewState["__layoutMode"];
			}
			set { ViewState["__layoutMode"] = value; }
		}

		/// <summary>
		/// Gets or sets the name of the class.
		/// </summary>
		/// <value>The name of the class.</value>
		public string ClassName
		{
			// With LayoutType Custom and ClassName Contact, GenerateStructure first looks for the
			// form named Contact-Custom within PlaceName.
			get
			{
				if (ViewState["__className"] == null)
					ViewState["__className"] = "";
				return ViewState["__className"].ToString();
			}
			set { ViewState["__className"] = value; }
		}

		/// <summary>
		/// Gets or sets the name of the place.
		/// </summary>
		/// <value>The name of the place.</value>
		public string PlaceName
		{
			// Used as the place argument of the first form lookup and as the third selector part;
			// the fallback lookup does not use it.
			get
			{
				if (ViewState["__placeName"] == null)
					ViewState["__placeName"] = "";
				return ViewState["__placeName"].ToString();
			}
			set { ViewState["__placeName"] = value; }
		}

		/// <summary>
		/// Gets or sets the CSS class for tab blocks.
		/// </summary>
		/// <value>The CSS class.</value>
		public string TabBlockCssClass
		{
			// Applied only to the table of the selected tab's block, which is rendered after all
			// tabs or menu items are built.
			get
			{
				if (ViewState["__tabBlockCssClass"] == null)
					ViewState["__tabBlockCssClass"] = "";
				return ViewState["__tabBlockCssClass"].ToString();
			}
			set { ViewState["__tabBlockCssClass"] = value; }
		}

		/// <summary>
		/// Gets or sets a value indicating whether [tab left gap].
		/// </summary>
		/// <value><c>true</c> if [tab left gap]; otherwise, <c>false</c>.</value>
		public bool TabLeftGap
		{
			// Defaults to true and is copied to TopTabs.IsLeftGap when the tab strip is created.
			get
			{
				if (ViewState["__tabLeftGap"] == null)
					ViewState["__tabLeftGap"] = true;
				return (bool)ViewState["__tabLeftGap"];
			}
			set { ViewState["__tabLeftGap"] = value; }
		}

		/// <summary>
		/// Gets or sets the CSS class for block when only single block is present.
		/// </summary>
		/// <value>The CSS class.</value>
		public string SingleBlockCssClass
		{
			// Used for blocks rendered directly: those before the first tab block, or every block
			// when tabs mode is off.
			get
			{
				if (ViewState["__singleBlockCssClass"] == null)
					ViewState["__singleBlockCssClass"] = "";
				return ViewState["__singleBlockCssClass"].ToString();
			}
			set { ViewState["__singleBlockCssClass"] = value; }
		}

		/// <summary>
		/// Held in a field, not ViewState, so it is null on each request until assigned again. When
		/// set, CheckBlockVisibility tests each control against it and recomputes every time, and
		/// BindBlock runs MCDataBoundControl.CheckVisibility; when null, only enable handlers count
		/// and results come from the ViewState cache.
		/// </summary>
		object _checkVisibleTab = null;
		/// <summary>
		/// Gets or sets visible criteria.
		/// </summary>
		/// <value>The check visible criteria.</value>
		public object CheckVisibleTab
		{
			get { return _checkVisibleTab; }
			set { _checkVisibleTab = value; }
		}

		#region Properties for LeftMenu Layout

		/// <summary>
		/// State for one build pass: the tab strip, the block chosen as current tab in either
		/// representation, the layout being bound and the left-menu table. The methods below set
		/// and read these in sequence during CreateChildControls.
		/// </summary>
		TopTabs topTabs = null;
		XPathNavigator currentBlock;
		Block currentBlockOm;
		FormLayout currentFormLayout;
		Table menuTable = null;

		/// <summary>
		/// Ids of blocks equal to Tab, filled by GetSelectedTabsOM before BindBlocks; GenerateTab
		/// makes a matching block current. tt_TabChange replaces it with an empty list.
		/// </summary>
		List<string> selectedTabs = new List<string>();
		/// <summary>
		/// Gets or sets the tab identifier.
		/// </summary>
		/// <value>The tab identifier.</value>
		protected string Tab
		{
			// On first read takes the request's Tab value, or empty, and keeps it in ViewState, so
			// later postbacks use the stored value rather than the URL. BindBlocks fills it with
			// the shown tab's id when empty, and tt_TabChange overwrites it.
			get
			{
				if (ViewState["__Tab"] == null)
					if (Page.Request["Tab"] != null)
						ViewState["__Tab"] = Page.Request["Tab"].ToString();
					else
						ViewState["__Tab"] = "";
				return ViewState["__Tab"].ToString();
			}
			set { ViewState["__Tab"] = value; }
		}

		/// <summary>
		/// Gets or sets the width of the menu.
		/// </summary>
		/// <value>The width of the menu.</value>
		public int MenuWidth
		{
			// Defaults to 200 and becomes the pixel width of the left menu cell.
			get
			{
				if (ViewState["__menuWidth"] == null)
					ViewState["__menuWidth"] = 200;
				return (int)ViewState["__menuWidth"];
			}
			set { ViewState["__menuWidth"] = value; }
		}

		/// <summary>
		/// Cells of the left-menu table, set by GenerateMenuTable and otherwise null. contentCell
		/// receives the rendered block in LeftMenu mode; tabCell shows the selected item's title.
		/// </summary>
		TableCell tabCell = null;
		TableCell contentCell = null;
		TableCell leftMenuCell = null;
		/// <summary>
		/// The tab cell identifier.
		/// </summary>
		/// <value>The tab cell identifier.</value>
		public string TabCellId
		{
			// ClientID of the title cell once the menu table exists, otherwise null; ContentCellId
			// and LeftMenuCellId below work the same way.
			get
			{
				string cellId = null;
				if (this.tabCell != null)
					cellId = this.tabCell.ClientID;
				return cellId;
			}
		}
		/// <summary>
		/// The content cell identifier.
		/// </summary>
		/// <value>The content cell identifier.</value>
		public string ContentCellId
		{
			get
			{
				string cellId = null;
				if (this.contentCell != null)
					cellId = this.contentCell.ClientID;
				return cellId;
			}
		}

		/// <summary>
		/// The left menu cell identifier.
		/// </summary>
		/// <value>The left menu cell identifier.</value>
		public string LeftMenuCellId
		{
			get
			{
				string cellId = null;
				if (this.leftMenuCell != null)
					cellId = this.leftMenuCell.ClientID;
				return cellId;
			}
		}

		/// <summary>
		/// Gets or sets the top tabs count.
		/// </summary>
		/// <value>The top count of the blocks.</value>
		public int TopBlocksCount
		{
			// Index of the first top-level block treated as a tab, default 1. With four top-level
			// blocks, block 0 renders directly and blocks 1 to 3 become tabs; with 0 every block
			// is a tab. Tabs mode needs the GetAllBlocks count to exceed this value.
			get
			{
				if (ViewState["TopBlocksCount"] == null)
					ViewState["TopBlocksCount"] = 1;
				return (int)ViewState["TopBlocksCount"];
			}
			set { ViewState["TopBlocksCount"] = value; }
		}


		#endregion

		/// <summary>
		/// Initializes a new instance of the <see cref="XmlFormBuilder"/> class.
		/// </summary>
		public XmlFormBuilder()
		{
		}

		/// <summary>
		/// Gets or sets the additional params.
		/// </summary>
		/// <value>The additional params.</value>
		public string[] AdditionalParams
		{
			// Defaults to an empty array. Only an array of exactly two items is used, appended as
			// the fourth and fifth selector parts; any other length is ignored.
			get
			{
				if (ViewState["__additionalParams"] == null)
					ViewState["__additionalParams"] = new String[] { };

				return (string[])ViewState["__additionalParams"];
			}
			set { ViewState["__additionalParams"] = value; }
		}

		/// <summary>
		/// Gets or sets the CSS class for block with JQery mode is enabled.
		/// </summary>
		/// <value>The CSS class.</value>
		public string JQueryModeBlockCssClass
		{
			// Appended after a space to a block table's class in JQueryMode; both this and
			// JQueryModeHeaderCssClass must be non-empty for either to apply.
			get
			{
				if (ViewState["__JQueryModeBlockCssClass"] == null)
					ViewState["__JQueryModeBlockCssClass"] = "";
				return ViewState["__JQueryModeBlockCssClass"].ToString();
			}
			set { ViewState["__JQueryModeBlockCssClass"] = value; }
		}

		/// <summary>
		/// Gets or sets the CSS class for block header with JQeury mode is enabled.
		/// </summary>
		/// <value>The CSS class.</value>
		public string JQueryModeHeaderCssClass
		{
			get
			{
				if (ViewState["__JQueryModeHeaderCssClass"] == null)
					ViewState["__JQueryModeHeaderCssClass"] = "";
				return ViewState["__JQueryModeHeaderCssClass"].ToString();
			}
			set { ViewState["__JQueryModeHeaderCssClass"] = value; }
		}

		#region "CreateChildControls"
		/// <summary>
		/// Creates the child controls.
		/// </summary>
		/// <param name="dataSource">The data source.</param>
		/// <param name="dataBinding">if set to <c>true</c> [data binding].</param>
		/// <returns></returns>
		protected override int CreateChildControls(IEnumerable dataSource, bool dataBinding)
		{
			// Always reports 0 items. The structure is built whether or not dataBinding is set,
			// but InnerDataBind is raised only on a binding call, so a rebuild by the base class
			// without binding does not raise it.
			int rowCount = 0;

			// Обнуляем
			this.contentCell = null;

			GenerateStructure();

			if (dataBinding)
			{
				OnInnerDataBind(dataSource, new EventArgs());
			}

			return rowCount;
		}

		/// <summary>
		/// Generates the structure.
		/// </summary>
		private void GenerateStructure()
		{
			// Загружаем данные
			Selector[] selectors;

			// Only exactly two additional parameters extend the selector to five parts; otherwise
			// it has three: layout type, class name and place name.
			if (AdditionalParams.Length > 0 && AdditionalParams.Length == 2)
				selectors = new Selector[] { new Selector(new string[] { this.LayoutType.ToString(), ClassName, PlaceName, AdditionalParams[0], AdditionalParams[1] }) };
			else
				selectors = new Selector[] { new Selector(new string[] { this.LayoutType.ToString(), ClassName, PlaceName }) };

			XmlBuilder.GetXml(StructureType.Layout, selectors).CreateNavigator().SelectSingleNode("Layout");

			// If this form has no blocks, or reading form.Layout.Block throws (a null form or
			// layout included), the lookup is repeated with LayoutType and ClassName as its two
			// arguments.
			Form form = XmlModelHelper.GetForm(String.Format("{0}-{1}", ClassName, this.LayoutType.ToString()), PlaceName);
			try
			{
				if (form.Layout.Block == null)
					form = XmlModelHelper.GetForm(this.LayoutType.ToString(), ClassName);
			}
			catch
			{
				form = XmlModelHelper.GetForm(this.LayoutType.ToString(), ClassName);
			}

			// Nothing is rendered when even the fallback form lacks blocks. currentFormLayout and
			// selectedTabs must be set before BindBlocks reads them.
			if (form != null && form.Layout != null && form.Layout.Block != null)
			{
				currentFormLayout = form.Layout;
				GetSelectedTabsOM(form);
				BindBlocks(form, TopBlocksCount);
			}
		}

		/// <summary>
		/// Adds the id of every block from GetAllBlocks that equals Tab, once per matching block.
		/// With Tab empty the list stays empty and the first visible tab becomes current.
		/// </summary>
		private void GetSelectedTabsOM(Form form)
		{
			if (!String.IsNullOrEmpty(Tab))
			{
				foreach (Block block in form.Layout.GetAllBlocks())
				{
					if (block.id == Tab)
						selectedTabs.Add(block.id);
				}
			}
		}

		/// <summary>
		/// Walks only the top-level blocks in order. Blocks before firstTabBlockNumber, or all when
		/// tabs mode is off, are rendered in place; at the first tab index the strip or menu table
		/// is created once, and each block from there on becomes a tab or menu item. The block left
		/// as current is rendered after the loop. GenerateBlock calls this with 0 for nested tabs,
		/// making every child a tab.
		/// </summary>
		private void BindBlocks(Form form, int firstTabBlockNumber)
		{
			// With WithTabs, TopBlocksCount 1 and one block from GetAllBlocks, 1 > 1 is false, so
			// that block renders plainly with no tab strip.
			bool tabsMode = (this.LayoutMode == LayoutMode.WithTabs || this.LayoutMode == LayoutMode.LeftMenu)
				&& (form.Layout.GetAllBlocks().Length > firstTabBlockNumber);

			int blockCount = 0;
			foreach (Block block in form.Layout.Block)
			{
				// Если не вкладки - обычный вывод блоков 
				if (blockCount < firstTabBlockNumber || !tabsMode)
				{
					// In LeftMenu mode these blocks come before the menu table exists, so they
					// land in this control's collection.
					GenerateBlock(block, SingleBlockCssClass);
				}
				else
				{
					// Если это самая главная вкладка - создаём TopTab и обнуляем переменные, чтобы не перегонять сюда блоки ниже по дереву, если такие будут
					if (blockCount == firstTabBlockNumber)
					{
						// Created at the first tab block and added after the plainly rendered
						// blocks, so it appears below them.
						if (this.LayoutMode == LayoutMode.WithTabs)
						{
							topTabs = new TopTabs();
							topTabs.IsLeftGap = TabLeftGap;
							if (SelectTabByPostback)
							{
								topTabs.IsPostMode = true;
								topTabs.TabChange += new TopTabs.TabChangedEventHandler(tt_TabChange);
							}
							topTabs.UseTabWidth = false;
							this.Controls.Add(topTabs);
						}
						else if (this.LayoutMode == LayoutMode.LeftMenu)
						{
							GenerateMenuTable(form);
							this.Controls.Add(menuTable);
						}

						// Обнуляем, чтобы не обрабатывались блоки ниже.
						currentBlockOm = null;
					}


					// формируем вкладки и/или меню
					if (this.LayoutMode == LayoutMode.WithTabs)
					{
						// GenerateTab and GenerateMenuItem set currentBlockOm as a side effect;
						// whatever they leave there is the block rendered after the loop.
						GenerateTab(block);
					}
					else if (this.LayoutMode == LayoutMode.LeftMenu)
					{
						GenerateMenuItem(block, 0);
					}
				}
				blockCount++;
			}

			// Если вкладки присутствуют - отображаем выбранную вкладку
			if (tabsMode && currentBlockOm != null)
			{
				// Runs only if some tab or menu item was visible; if all are hidden, no tab
				// content is rendered. In WithTabs the strip highlights the same id that is
				// rendered.
				string tabId = currentBlockOm.id;

				if (this.LayoutMode == LayoutMode.WithTabs)
				{
					// переносим выделение в TopTabs
					topTabs.SelectItem(tabId);
				}

				GenerateBlock(currentBlockOm, TabBlockCssClass);

				// Storing the shown id keeps the same tab on postback, because the Tab getter
				// reads ViewState before the request.
				if (String.IsNullOrEmpty(Tab))
					this.Tab = tabId;
			}
		}

		/// <summary>
		/// A block with child blocks is a container: in WithTabs mode its children are bound as a
		/// nested tab set, in other modes nothing is rendered for it. A block without child blocks
		/// becomes a table filled by BindBlock and added to contentCell in LeftMenu mode, otherwise
		/// to this control.
		/// </summary>
		private void GenerateBlock(Block block, string cssClass)
		{
			// The child blocks of the block, as a form of their own for BindBlocks.
			Form subTabControls = new Form { Layout = new FormLayout { Block = Array.ConvertAll(Array.FindAll(block.Items, o => o is Block), o => (Block)o) } };

			int count = 0;
			foreach (object obj in block.Items)
			{
				if (obj is Block)
					count++;
			}

			currentFormLayout.GetAllBlocks();

			if (count <= 0)
			{
				// isBlockVisible only gates the jQuery header and class; the table is built and
				// added either way, with its controls filtered one by one in BindBlock.
				string blockName = string.IsNullOrEmpty(block.name) ? string.Empty : block.name;

				// Проверяем видимость блока
				bool isBlockVisible = CheckBlockVisibility(block);

				// Генерируем заголовок в случае JQuery mode
				if (isBlockVisible && this.LayoutMode == LayoutMode.JQueryMode && !string.IsNullOrEmpty(blockName)
					&& !string.IsNullOrEmpty(this.JQueryModeBlockCssClass) && !string.IsNullOrEmpty(this.JQueryModeHeaderCssClass))
				{
					// Added before the table so the header renders directly above it.
					HtmlGenericControl h1 = new HtmlGenericControl("div");
					h1.InnerText = blockName;
					h1.Attributes.Add("class", JQueryModeHeaderCssClass);
					this.Controls.Add(h1);
				}

				// генерируем блок
				Table blockTable = GetBlockTable(cssClass);

				// В случае JQuery mode добавляем css-класс
				if (isBlockVisible && this.LayoutMode == LayoutMode.JQueryMode && !string.IsNullOrEmpty(blockName)
					&& !string.IsNullOrEmpty(this.JQueryModeBlockCssClass) && !string.IsNullOrEmpty(this.JQueryModeHeaderCssClass))
				{
					blockTable.CssClass = blockTable.CssClass + " " + this.JQueryModeBlockCssClass;
				}

				BindBlock(block, blockTable);
				// contentCell is set only after GenerateMenuTable, so blocks rendered before that
				// point fall through to this control's collection.
				if (this.LayoutMode == LayoutMode.LeftMenu && this.contentCell != null)
				{
					this.contentCell.Controls.Add(blockTable);
				}
				else
				{
					this.Controls.Add(blockTable);
				}
			}
			else
			{
				if (this.LayoutMode == LayoutMode.WithTabs)
					BindBlocks(subTabControls, 0);
			}
		}

		/// <summary>
		/// For each Placeholder among the block's items, creates each listed control, drops those
		/// rejected by an enable handler or by MCDataBoundControl visibility, then configures it
		/// and places it in the cell chosen from the placeholder id. Items that are not Placeholder
		/// objects are skipped here.
		/// </summary>
		private void BindBlock(Block block, Table blockTable)
		{
			foreach (object obj in block.Items)
			{
				Placeholder p = obj as Placeholder;
				if (p != null)
				{
					string placeId = string.IsNullOrEmpty(p.id) ? string.Empty : p.id;

					// Добавляем контролы
					if (p.Control != null)
					{
						foreach (ControlXmlFormBuilder c in p.Control)
						{
							bool enabled = true;
							// controlName starts as the control's type and is replaced by the type
							// of any EnableHandler item; with several, the last wins.
							string controlId = string.IsNullOrEmpty(c.id) ? string.Empty : c.id;
							string controlName = string.IsNullOrEmpty(c.type) ? string.Empty : c.type;

							// Find EnableHandler tag
							if (c.Items != null)
							{
								foreach (object o in c.Items)
								{
									ControlEnableHandler eh;
									eh = o as ControlEnableHandler;
									if (eh != null)
									{
										controlName = eh.type;
									}
								}
							}

							if (!string.IsNullOrEmpty(controlName))
							{
								// The loaded object acts as a handler only if it implements
								// ICommandEnableHandler; otherwise the control is kept. A handler
								// returning false skips the control before it is created.
								ICommandEnableHandler handler = AssemblyUtil.LoadObject(controlName) as ICommandEnableHandler;
								if (handler != null)
								{
									enabled = handler.IsEnable(this, null);
									if (!enabled)
										continue;
								}
							}

							string type = string.IsNullOrEmpty(c.type) ? string.Empty : c.type;
							string path = string.IsNullOrEmpty(c.path) ? string.Empty : c.path;

							Control control = null;


							// When both type and path are set, path wins because it is loaded
							// second and overwrites the result; a type whose object is not a
							// Control gives null and nothing is added.
							if (!String.IsNullOrEmpty(type))
							{
								control = AssemblyUtil.LoadObject(type) as Control;
							}

							if (!string.IsNullOrEmpty(path))
							{
								control = this.Page.LoadControl(path);
							}

							if (control != null)
							{
								// Properties are set here so CheckVisibility sees the configured
								// values; BindControl sets them again later. A property name the
								// type lacks makes GetProperty return null and the next use of it
								// throws.
								if (control is MCDataBoundControl && this.CheckVisibleTab != null)
								{
									Type controlType = control.GetType();

									// Set properties
									if (c.Items != null)
									{
										foreach (object o in c.Items)
										{
											ControlProperty cp = o as ControlProperty;
											if (cp != null)
											{
												string propertyName = string.IsNullOrEmpty(cp.name) ? string.Empty : cp.name;
												string propertyValue = string.IsNullOrEmpty(cp.value) ? string.Empty : cp.value;
												if (!String.IsNullOrEmpty(propertyName) && !String.IsNullOrEmpty(propertyValue))
												{
													PropertyInfo pi = controlType.GetProperty(propertyName);
													Object value = AssemblyUtil.GetValueFromString(pi.PropertyType, propertyValue);
													pi.SetValue(control, value, null);
												}
											}
										}
									}

									// Check visibility
									enabled = ((MCDataBoundControl)control).CheckVisibility(this.CheckVisibleTab);
								}

								// BindControl runs before the control is added, so it joins the
								// tree already carrying its ID and property values.
								if (enabled)
								{
									BindControl(control, controlId, c, blockTable, placeId);

									GetContainerByPlaceName(blockTable, placeId).Controls.Add(control);
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Sets the control's ID, possibly empty, and assigns each Property item that has both a
		/// name and a value, converting the string with AssemblyUtil.GetValueFromString to the
		/// property's type. Entries missing either part are ignored.
		/// </summary>
		private static void BindControl(Control control, String controlId, ControlXmlFormBuilder controlNode, Table blockTable, string placeId)
		{
			if (control != null)
			{
				control.ID = controlId;
				Type controlType = control.GetType();
				if (controlNode.Items != null)
					foreach (object o in controlNode.Items)
					{
						ControlProperty property =
							o as ControlProperty;
						if (property != null)
						{
							string propertyName = string.IsNullOrEmpty(property.name) ? string.Empty : property.name;
							string propertyValue = string.IsNullOrEmpty(property.value) ? string.Empty : property.value;
							if (!String.IsNullOrEmpty(propertyName) && !String.IsNullOrEmpty(propertyValue))
							{
								PropertyInfo pi = controlType.GetProperty(propertyName);
								Object value = AssemblyUtil.GetValueFromString(pi.PropertyType, propertyValue);
								pi.SetValue(control, value, null);
							}
						}
					}
			}
		}

		/// <summary>
		/// Only visible blocks get a tab, labelled with the block name through
		/// UtilHelper.GetResFileString. The current block ends as the last visible block found in
		/// selectedTabs, or the first visible one if none match: with tabs A, B, C and Tab B, A is
		/// taken first, B replaces it, C leaves B.
		/// </summary>
		private void GenerateTab(Block block)
		{
			string blockId = string.IsNullOrEmpty(block.id) ? String.Empty : block.id;
			string blockName = string.IsNullOrEmpty(block.name) ? String.Empty : block.name;

			if (CheckBlockVisibility(block))
			{
				// Пополняем TopTabs
				this.topTabs.AddTab(UtilHelper.GetResFileString(blockName), blockId, 1);

				if (this.selectedTabs.Contains(blockId))
					this.currentBlockOm = block;

				// По умолчанию "первый по списку Item" - тоже главная вкладка 
				if (this.currentBlockOm == null)
					this.currentBlockOm = block;
			}
		}

		/// <summary>
		/// Adds one indented div per visible block to the left menu cell and recurses into child
		/// blocks at level + 1, so a hidden container hides its whole subtree. Leaves get a link
		/// that reloads the page with Tab set to their id; containers get a bold label instead.
		/// </summary>
		private void GenerateMenuItem(Block block, int level)
		{
			string blockId = string.IsNullOrEmpty(block.id) ? string.Empty : block.id;
			string blockName = string.IsNullOrEmpty(block.name) ? string.Empty : block.name;


			if (CheckBlockVisibility(block))
			{
				HtmlGenericControl h = new HtmlGenericControl("div");
				// 15px per level plus 2: level 0 gives 2px, level 2 gives 32px.
				int indent = (level * 15) + 2;
				h.Style.Add(HtmlTextWriterStyle.Padding, "2px");
				h.Style.Add(HtmlTextWriterStyle.PaddingLeft, indent.ToString(CultureInfo.InvariantCulture) + "px");

				int count = 0;
				if (block.Items != null)
					foreach (object obj in block.Items)
					{
						if (obj is Block)
							count++;
					}

				if (count == 0)
				{
					// Создаём ссылку
					HyperLink hLink = new HyperLink();
					hLink.Text = UtilHelper.GetResFileString(blockName);
					HttpRequest request = HttpContext.Current.Request;
					string navUrl = request.Url.AbsolutePath;
					int i = 0;
					// Rebuilds the query without Tab and SubTab, then appends Tab: for
					// /page.aspx?Id=5&Tab=Old and block General the link is
					// /page.aspx?Id=5&Tab=General; with no other parameters it is
					// /page.aspx?Tab=General.
					for (int j = 0; j < request.QueryString.Count; j++)
					{
						// Если сущность контейнер, то его самого во вкладки не запихиваем
						if (request.QueryString.Keys[j] != "Tab" && request.QueryString.Keys[j] != "SubTab")
						{
							if (i == 0)
								navUrl += "?";
							else
								navUrl += "&";

							navUrl += request.QueryString.Keys[j] + "=" + request.QueryString[j];
							i++;
						}
					}
					if (navUrl.IndexOf("?") >= 0)
						navUrl += "&Tab=";
					else
						navUrl += "?Tab=";

					navUrl += blockId;

					hLink.NavigateUrl = navUrl;
					h.Controls.Add(hLink);

					// Highlights the item matching Tab or, with Tab empty, the first leaf reached
					// while nothing is current yet; its localized name also goes into the title
					// cell above the content.
					if (blockId == this.Tab || (String.IsNullOrEmpty(this.Tab) && this.currentBlockOm == null))
					{
						h.Style.Add(HtmlTextWriterStyle.BorderStyle, "solid");
						h.Style.Add(HtmlTextWriterStyle.BorderWidth, "1px");
						h.Style.Add(HtmlTextWriterStyle.BorderColor, "#2254B1");
						h.Style.Add(HtmlTextWriterStyle.BackgroundColor, "#FEE197");
						if (this.tabCell != null)
							tabCell.Text = String.Format(CultureInfo.InvariantCulture, "&nbsp;{0}&nbsp;", UtilHelper.GetResFileString(blockName));
					}
				}
				else
				{
					Label l = new Label();
					l.Text = UtilHelper.GetResFileString(blockName);
					l.Font.Bold = true;
					l.ForeColor = System.Drawing.Color.FromArgb(0x15, 0x42, 0x8B);
					h.Controls.Add(l);
				}

				// Items go into the first cell of the menu table's only row, so the table must
				// already exist, which BindBlocks ensures at the first tab index.
				this.menuTable.Rows[0].Cells[0].Controls.Add(h);

				if (block.Items != null)
					foreach (object obj in block.Items)
					{
						Block blockItem = obj as Block;
						if (blockItem != null)
							GenerateMenuItem(blockItem, level + 1);
					}


				// These run after the children, so with Tab empty the first visible leaf found
				// depth-first becomes current and its containers keep it. If Tab matches no block,
				// that first leaf is still rendered but not highlighted.
				if (!String.IsNullOrEmpty(this.Tab) && Tab == blockId)
					this.currentBlockOm = block;

				// По умолчанию "первый по списку Item" - тоже главный объект 
				if (this.currentBlockOm == null)
					this.currentBlockOm = block;
			}
		}

		/// <summary>
		/// Builds a one-row table: a left cell of MenuWidth pixels for menu items, and a right cell
		/// holding a nested table whose first row has the title cell and a filler and whose second
		/// row, spanning both, is the content cell. The cells are kept in fields for
		/// GenerateMenuItem, GenerateBlock and the cell id properties.
		/// </summary>
		private void GenerateMenuTable(Form form)
		{
			this.menuTable = new Table();
			this.menuTable.CellPadding = 0;
			this.menuTable.CellSpacing = 3;
			this.menuTable.Style.Add("table-layout", "fixed");
			this.menuTable.BackColor = System.Drawing.Color.FromArgb(0xD6, 0xE8, 0xFF);
			this.menuTable.Width = Unit.Percentage(100);

			// Создаем строку
			TableRow tr = new TableRow();

			// Создаем Ячейку
			TableCell tc = new TableCell();
			tc.ID = "LeftMenuCell";
			tc.Attributes.Add("mc_autoresizer", "1");
			tc.Attributes.Add("mc_autoresizer_generateDiv", "1");
			tc.Width = Unit.Pixel(MenuWidth);
			tc.VerticalAlign = VerticalAlign.Top;
			tc.BackColor = System.Drawing.Color.White;
			tc.BorderColor = System.Drawing.Color.FromArgb(187, 212, 246);
			tc.BorderStyle = BorderStyle.Solid;
			tc.BorderWidth = Unit.Pixel(1);
			tc.Style.Add(HtmlTextWriterStyle.Padding, "3px");
			tr.Cells.Add(tc);
			this.leftMenuCell = tc;

			TableCell tc2 = new TableCell();
			tc2.VerticalAlign = VerticalAlign.Top;
			tc2.BackColor = System.Drawing.Color.White;
			Table tabsContentTable = new Table();
			tabsContentTable.CellPadding = 0;
			tabsContentTable.CellSpacing = 0;
			tabsContentTable.Width = Unit.Percentage(100);
			TableRow tcRow = new TableRow();

			// Добавляем "таб"
			TableCell tcTab = new TableCell();
			tcTab.ID = "TopTabCell";
			tcTab.Style.Add("border-left", "1px solid #BBD4F6");
			tcTab.Style.Add("border-top", "1px solid #BBD4F6");
			tcTab.Style.Add("border-right", "1px solid #BBD4F6");
			tcTab.Style.Add(HtmlTextWriterStyle.Padding, "2px");
			tcTab.Style.Add(HtmlTextWriterStyle.FontFamily, "verdana");
			tcTab.Style.Add(HtmlTextWriterStyle.FontSize, "12px");

			tcTab.Font.Bold = true;
			tcTab.ForeColor = System.Drawing.Color.FromArgb(0xCE, 0x34, 0x31);
			tcTab.Wrap = false;
			tcRow.Cells.Add(tcTab);

			this.tabCell = tcTab;

			// Добавляем ячейку заполнитель до конца страницы
			TableCell tcTabFiller = new TableCell();
			tcTabFiller.Width = Unit.Percentage(100);
			tcTabFiller.Text = "&nbsp;";
			tcTabFiller.Style.Add("border-bottom", "1px solid #BBD4F6");
			tcTabFiller.BackColor = System.Drawing.Color.FromArgb(0xD6, 0xE8, 0xFF);
			tcRow.Cells.Add(tcTabFiller);

			tabsContentTable.Rows.Add(tcRow);

			TableRow tcTabs = new TableRow();
			TableCell cellEmpty = new TableCell();
			cellEmpty.ID = "ContentCell";
			cellEmpty.VerticalAlign = VerticalAlign.Top;
			cellEmpty.ColumnSpan = 2;
			cellEmpty.Style.Add("border-left", "1px solid #BBD4F6");
			cellEmpty.Style.Add("border-bottom", "1px solid #BBD4F6");
			cellEmpty.Style.Add("border-right", "1px solid #BBD4F6");
			tcTabs.Cells.Add(cellEmpty);
			this.contentCell = cellEmpty;

			tabsContentTable.Rows.Add(tcTabs);

			//Добавляем в таблицу вкладок в ячейку
			tc2.Controls.Add(tabsContentTable);

			// Добавляем <ячейку> != вкладки
			tr.Cells.Add(tc2);

			// Добавляем Строку в таблицу
			this.menuTable.Rows.Add(tr);

			return;
		}

		/// <summary>
		/// Checks the block visibility.
		/// </summary>
		/// <param name="block">The block.</param>
		/// <returns></returns>
		private bool CheckBlockVisibility(Block block)
		{
			// A block is visible when some control in its placeholders passes. With
			// CheckVisibleTab set, a control must pass its enable handler, if any, and then, if it
			// is an MCDataBoundControl, its own CheckVisibility; other controls pass. Without it,
			// only enable handlers count and a control without one passes. A block with no
			// controls is hidden, and the result is stored in ViewState under XmlFormBuilder_ plus
			// the block id.
			string blockId = block.id;

			bool isVisible = false;

			if (this.CheckVisibleTab != null)
			{
				// Если прошли просмотр всех
				if (!isVisible)
					foreach (Placeholder ph in block.GetAllPlaceHolders())
					{
						if (ph.Control != null)
						{
							foreach (ControlXmlFormBuilder c in ph.Control)
							{
								string enableHandler = string.Empty;
								ControlEnableHandler eh = null;

								if (c.Items != null)
								{
									foreach (object o in c.Items)
									{
										eh = o as ControlEnableHandler;
										if (eh != null)
										{
											enableHandler = eh.type;
											break;
										}
									}
								}

								// Check Enable Handler first
								if (!string.IsNullOrEmpty(enableHandler))
								{
									// Each handler item is read as a key and value and the
									// dictionary reaches the handler through CommandParameters; a
									// repeated key makes Dictionary.Add throw.
									var ds = new Dictionary<string, string>();
									if (eh != null && eh.Items != null)
									{
										foreach (ControlEnableHandlerParam param in eh.Items)
										{
											string key = string.IsNullOrEmpty(param.key) ? string.Empty : param.key;
											string val = string.IsNullOrEmpty(param.value) ? string.Empty : param.value;
											ds.Add(key, val);
										}
									}

									// A handler type that does not load as ICommandEnableHandler
									// is passed over and the control is judged on its own; a
									// handler returning false skips the control.
									ICommandEnableHandler handler = AssemblyUtil.LoadObject(enableHandler) as ICommandEnableHandler;
									if (handler != null)
									{
										isVisible = handler.IsEnable(this, new CommandParameters(String.Empty, ds));
										if (!isVisible)
											continue;
									}
								}

								string controlType = string.IsNullOrEmpty(c.type) ? string.Empty : c.type;
								string path = string.IsNullOrEmpty(c.path) ? string.Empty : c.path;

								Control control = null;
								// Here type takes priority and path is used only when type is
								// empty. The direct cast throws when the loaded object is not a
								// Control.
								if (!string.IsNullOrEmpty(controlType))
								{
									control = (Control)AssemblyUtil.LoadObject(controlType);
								}
								else if (!string.IsNullOrEmpty(path))
								{
									control = this.Page.LoadControl(path);
								}

								if (control != null)
								{
									if (control is MCDataBoundControl)
									{
										Type t = control.GetType();

										// Set properties
										if (c.Items != null)
										{
											foreach (object o in c.Items)
											{
												ControlProperty cp = o as ControlProperty;
												if (cp != null)
												{
													string propertyName = string.IsNullOrEmpty(cp.name) ? string.Empty : cp.name;
													string propertyValue = string.IsNullOrEmpty(cp.value) ? string.Empty : cp.value;
													if (!String.IsNullOrEmpty(propertyName) && !String.IsNullOrEmpty(propertyValue))
													{
														PropertyInfo pi = t.GetProperty(propertyName);
														Object value = AssemblyUtil.GetValueFromString(pi.PropertyType, propertyValue);
														pi.SetValue(control, value, null);
													}
												}
											}
										}

										// Check visibility
										isVisible = ((MCDataBoundControl)control).CheckVisibility(this.CheckVisibleTab);
									}
									else
										isVisible = true;

									// A visible control ends the scan of this placeholder's
									// controls; the remaining placeholders are still visited.
									if (isVisible)
										break;
								}
							}
						}
					}

				// Store ViewState cache
				ViewState["XmlFormBuilder_" + blockId] = isVisible;
			}
			else
			{
				// Если не проверяем на видимость блоки, то проверяем только на энэйбл хэндлеры

				// Проверяем если мы уже кэшировали результат - просто отдаем результат из кэша
				if (ViewState["XmlFormBuilder_" + blockId] != null)
				{
					// The cached value is read before any handler runs and, being in ViewState,
					// survives postbacks, so handlers for this block id run once while the view
					// state is kept. Blocks sharing an id share the entry.
					isVisible = (bool)ViewState["XmlFormBuilder_" + blockId];
				}
				else
				{
					// Если прошли просмотр всех
					if (!isVisible)
						foreach (Placeholder ph in block.GetAllPlaceHolders())
						{
							if (ph.Control != null)
							{
								foreach (ControlXmlFormBuilder c in ph.Control)
								{
									string enableHandler = string.Empty;

									if (c.Items != null)
									{
										foreach (object o in c.Items)
										{
											ControlEnableHandler eh = o as ControlEnableHandler;
											if (eh != null)
											{
												enableHandler = eh.type;
												break;
											}
										}
									}

									// Check Enable Handler first
									if (!string.IsNullOrEmpty(enableHandler))
									{
										// A handler that cannot be loaded, or returns false, moves
										// on to the next control; the first control whose handler
										// returns true, or that has none, makes the block visible.
										// Handlers false then true give visible; a single false
										// handler gives hidden.
										ICommandEnableHandler handler = AssemblyUtil.LoadObject(enableHandler) as ICommandEnableHandler;
										if (handler == null)
											continue;

										isVisible = handler.IsEnable(this, null);
										if (!isVisible)
											continue;
										break;
									}

									// Control does not contain enablehandler - so it means that it's always visible
									isVisible = true;
									break;
								}
							}
						}

					// Store ViewState cache
					ViewState["XmlFormBuilder_" + blockId] = isVisible;
				}
			}

			return isVisible;
		}
		#endregion

		#region TopTabs

		/// <summary>
		/// Bind the blocks recursively
		/// </summary>
		/// <param name="layout"></param>
		private void BindBlocks(XPathNavigator layout, int firstTabBlockNumber)
		{
			// Same flow as the object model overload, but over the Block child elements of the
			// given node, whose count alone decides tabs mode; the chosen block is kept in
			// currentBlock.
			XPathNodeIterator systemBlockCount = layout.SelectChildren("Block", string.Empty);

			bool tabsMode = (this.LayoutMode == LayoutMode.WithTabs || this.LayoutMode == LayoutMode.LeftMenu)
				&& (systemBlockCount.Count > firstTabBlockNumber);

			int blockCount = 0;
			foreach (XPathNavigator block in systemBlockCount)
			{
				// Если не вкладки - обычный вывод блоков 
				if (blockCount < firstTabBlockNumber || !tabsMode)
				{
					GenerateBlock(block, SingleBlockCssClass);
				}
				else
				{
					// Если это самая главная вкладка - создаём TopTab и обнуляем переменные, чтобы не перегонять сюда блоки ниже по дереву, если такие будут
					if (blockCount == firstTabBlockNumber)
					{
						if (this.LayoutMode == LayoutMode.WithTabs)
						{
							topTabs = new TopTabs();
							topTabs.IsLeftGap = TabLeftGap;
							if (SelectTabByPostback)
							{
								topTabs.IsPostMode = true;
								topTabs.TabChange += new TopTabs.TabChangedEventHandler(tt_TabChange);
							}
							topTabs.UseTabWidth = false;
							this.Controls.Add(topTabs);
						}
						else if (this.LayoutMode == LayoutMode.LeftMenu)
						{
							GenerateMenuTable(layout);
							this.Controls.Add(menuTable);
						}

						// Обнуляем, чтобы не обрабатывались блоки ниже.
						currentBlock = null;
					}


					// формируем вкладки и/или меню
					if (this.LayoutMode == LayoutMode.WithTabs)
					{
						GenerateTab(block);
					}
					else if (this.LayoutMode == LayoutMode.LeftMenu)
					{
						GenerateMenuItem(block, 0);
					}
				}
				blockCount++;
			}

			// Если вкладки присутствуют - отображаем выбранную вкладку
			if (tabsMode && currentBlock != null)
			{
				// The id attribute is empty when absent, so an id-less current block selects an
				// empty tab id.
				string tabId = currentBlock.GetAttribute("id", string.Empty);

				if (this.LayoutMode == LayoutMode.WithTabs)
				{
					// переносим выделение в TopTabs
					topTabs.SelectItem(tabId);
				}

				GenerateBlock(currentBlock, TabBlockCssClass);

				if (String.IsNullOrEmpty(Tab))
					this.Tab = tabId;
			}
		}

		#region Event Handlers

		/// <summary>
		/// Handles a tab click in post mode: stores the tab's ServerStorageValue in Tab, resets the
		/// chosen node and selection list, removes every child control and calls DataBind so the
		/// structure is built again for the new tab. currentBlockOm needs no reset here because
		/// BindBlocks clears it at the first tab block.
		/// </summary>
		void tt_TabChange(object sender, TopTabsEventArgs e)
		{
			this.Tab = e.ServerStorageValue;
			currentBlock = null;
			this.selectedTabs = new List<string>();

			// Clear Child Controls, We will create them again.
			this.Controls.Clear();
			this.DataBind();
		}

		#endregion

		#region Sub Methods
		/// <summary>
		/// Same selection rule as the object model overload, with id and name read as attributes.
		/// </summary>
		private void GenerateTab(XPathNavigator block)
		{
			string blockId = block.GetAttribute("id", string.Empty);
			string blockName = block.GetAttribute("name", string.Empty);

			if (CheckBlockVisibility(block))
			{
				// Пополняем TopTabs
				this.topTabs.AddTab(UtilHelper.GetResFileString(blockName), blockId, 1);

				if (this.selectedTabs.Contains(blockId))
					this.currentBlock = block;

				// По умолчанию "первый по списку Item" - тоже главная вкладка 
				if (this.currentBlock == null)
					this.currentBlock = block;
			}
		}

		/// <summary>
		/// Same as the object model overload; child blocks are the node's Block child elements,
		/// selected once for both the leaf test and the recursion.
		/// </summary>
		private void GenerateMenuItem(XPathNavigator block, int level)
		{
			string blockId = block.GetAttribute("id", string.Empty);
			string blockName = block.GetAttribute("name", string.Empty);


			if (CheckBlockVisibility(block))
			{
				HtmlGenericControl h = new HtmlGenericControl("div");
				int indent = (level * 15) + 2;
				h.Style.Add(HtmlTextWriterStyle.Padding, "2px");
				h.Style.Add(HtmlTextWriterStyle.PaddingLeft, indent.ToString(CultureInfo.InvariantCulture) + "px");

				XPathNodeIterator blockItems = block.SelectChildren("Block", string.Empty);
				if (blockItems.Count == 0)
				{
					// Создаём ссылку
					HyperLink hLink = new HyperLink();
					hLink.Text = UtilHelper.GetResFileString(blockName);
					HttpRequest request = HttpContext.Current.Request;
					string navUrl = request.Url.AbsolutePath;
					int i = 0;
					for (int j = 0; j < request.QueryString.Count; j++)
					{
						// Если сущность контейнер, то его самого во вкладки не запихиваем
						if (request.QueryString.Keys[j] != "Tab" && request.QueryString.Keys[j] != "SubTab")
						{
							if (i == 0)
								navUrl += "?";
							else
								navUrl += "&";

							navUrl += request.QueryString.Keys[j] + "=" + request.QueryString[j];
							i++;
						}
					}
					if (navUrl.IndexOf("?") >= 0)
						navUrl += "&Tab=";
					else
						navUrl += "?Tab=";

					navUrl += blockId;

					hLink.NavigateUrl = navUrl;
					h.Controls.Add(hLink);

					if (blockId == this.Tab || (String.IsNullOrEmpty(this.Tab) && this.currentBlock == null))
					{
						h.Style.Add(HtmlTextWriterStyle.BorderStyle, "solid");
						h.Style.Add(HtmlTextWriterStyle.BorderWidth, "1px");
						h.Style.Add(HtmlTextWriterStyle.BorderColor, "#2254B1");
						h.Style.Add(HtmlTextWriterStyle.BackgroundColor, "#FEE197");
						if (this.tabCell != null)
							tabCell.Text = String.Format(CultureInfo.InvariantCulture, "&nbsp;{0}&nbsp;", UtilHelper.GetResFileString(blockName));
					}
				}
				else
				{
					Label l = new Label();
					l.Text = UtilHelper.GetResFileString(blockName);
					l.Font.Bold = true;
					l.ForeColor = System.Drawing.Color.FromArgb(0x15, 0x42, 0x8B);
					h.Controls.Add(l);
				}

				this.menuTable.Rows[0].Cells[0].Controls.Add(h);

				// это последний элемент - исчерпываем ветвление
				foreach (XPathNavigator blockItem in blockItems)
				{
					GenerateMenuItem(blockItem, level + 1);
				}

				if (!String.IsNullOrEmpty(this.Tab) && Tab == blockId)
					this.currentBlock = block;

				// По умолчанию "первый по списку Item" - тоже главный объект 
				if (this.currentBlock == null)
					this.currentBlock = block;
			}
		}

		/// <summary>
		/// A node with Block children recurses into BindBlocks in WithTabs mode and renders nothing
		/// otherwise; a leaf becomes a block table as in the object model overload.
		/// </summary>
		private void GenerateBlock(XPathNavigator block, string cssClass)
		{
			XPathNodeIterator blockItems = block.SelectChildren("Block", string.Empty);
			if (blockItems.Count <= 0)
			{
				string blockName = block.GetAttribute("name", string.Empty);

				// Проверяем видимость блока
				bool isBlockVisible = CheckBlockVisibility(block);

				// Генерируем заголовок в случае JQuery mode
				if (isBlockVisible && this.LayoutMode == LayoutMode.JQueryMode && !string.IsNullOrEmpty(blockName)
					&& !string.IsNullOrEmpty(this.JQueryModeBlockCssClass) && !string.IsNullOrEmpty(this.JQueryModeHeaderCssClass))
				{
					HtmlGenericControl h1 = new HtmlGenericControl("div");
					h1.InnerText = blockName;
					h1.Attributes.Add("class", JQueryModeHeaderCssClass);
					this.Controls.Add(h1);
				}

				// генерируем блок
				Table blockTable = GetBlockTable(cssClass);

				// В случае JQuery mode добавляем css-класс
				if (isBlockVisible && this.LayoutMode == LayoutMode.JQueryMode && !string.IsNullOrEmpty(blockName)
					&& !string.IsNullOrEmpty(this.JQueryModeBlockCssClass) && !string.IsNullOrEmpty(this.JQueryModeHeaderCssClass))
				{
					blockTable.CssClass = blockTable.CssClass + " " + this.JQueryModeBlockCssClass;
				}

				BindBlock(block, blockTable);
				if (this.LayoutMode == LayoutMode.LeftMenu && this.contentCell != null)
				{
					this.contentCell.Controls.Add(blockTable);
				}
				else
				{
					this.Controls.Add(blockTable);
				}
			}
			else
			{
				if (this.LayoutMode == LayoutMode.WithTabs)
					BindBlocks(block, 0);
			}
		}

		/// <summary>
		/// Checks the block visibility.
		/// </summary>
		/// <param name="block">The block.</param>
		/// <returns></returns>
		private bool CheckBlockVisibility(XPathNavigator block)
		{
			// Same rules as the object model overload, but a single loop over all descendant
			// Control elements, so the first visible control ends the whole scan. With
			// CheckVisibleTab set, the handler type is the type attribute of the first
			// EnableHandler child with Param children as parameters; without it, the handler type
			// is the text of EnableHandler.
			string blockId = block.GetAttribute("id", string.Empty);
			bool isVisible = false;

			if (this.CheckVisibleTab != null)
			{
				// Если прошли просмотр всех
				if (!isVisible)
					foreach (XPathNavigator control in block.Select(".//Control"))
					{
						string enableHandler = GetValueFromAttribute(control, "EnableHandler", "type");

						// Check Enable Handler first
						if (!string.IsNullOrEmpty(enableHandler))
						{
							Dictionary<string, string> additionalParams = new Dictionary<string, string>();
							foreach (XPathNavigator param in control.Select("EnableHandler/Param"))
							{
								string key = param.GetAttribute("key", string.Empty);
								string val = param.GetAttribute("value", string.Empty);
								// A repeated key makes Dictionary.Add throw.
								additionalParams.Add(key, val);
							}

							ICommandEnableHandler handler = AssemblyUtil.LoadObject(enableHandler) as ICommandEnableHandler;
							if (handler != null)
							{
								isVisible = handler.IsEnable(this, new CommandParameters(String.Empty, additionalParams));
								if (!isVisible)
									continue;
							}
						}

						string controlType = control.GetAttribute("type", string.Empty);
						string path = control.GetAttribute("path", string.Empty);

						Control c = null;
						if (!String.IsNullOrEmpty(controlType))
						{
							c = (Control)AssemblyUtil.LoadObject(controlType);
						}
						else if (!String.IsNullOrEmpty(path))
						{
							c = this.Page.LoadControl(path);
						}

						if (c != null)
						{
							if (c is MCDataBoundControl)
							{
								Type type = c.GetType();

								// Set properties
								foreach (XPathNavigator prop in control.SelectChildren("Property", string.Empty))
								{
									string propertyName = prop.GetAttribute("name", string.Empty);
									string propertyValue = prop.GetAttribute("value", string.Empty);
									if (!String.IsNullOrEmpty(propertyName) && !String.IsNullOrEmpty(propertyValue))
									{
										PropertyInfo pi = type.GetProperty(propertyName);
										Object value = AssemblyUtil.GetValueFromString(pi.PropertyType, propertyValue);
										pi.SetValue(c, value, null);
									}
								}

								// Check visibility
								isVisible = ((MCDataBoundControl)c).CheckVisibility(this.CheckVisibleTab);
							}
							else
								isVisible = true;

							if (isVisible)
								break;
						}
					}

				// Store ViewState cache
				ViewState["XmlFormBuilder_" + blockId] = isVisible;
			}
			else
			{
				// Если не проверяем на видимость блоки, то проверяем только на энэйбл хэндлеры

				// Проверяем если мы уже кэшировали результат - просто отдаем результат из кэша
				if (ViewState["XmlFormBuilder_" + blockId] != null)
				{
					isVisible = (bool)ViewState["XmlFormBuilder_" + blockId];
				}
				else
				{
					// Если прошли просмотр всех
					if (!isVisible)
						foreach (XPathNavigator control in block.Select(".//Control"))
						{
							string enableHandler = GetValue(control, "EnableHandler");

							// Check Enable Handler first
							if (!string.IsNullOrEmpty(enableHandler))
							{
								ICommandEnableHandler handler = AssemblyUtil.LoadObject(enableHandler) as ICommandEnableHandler;
								if (handler == null)
									continue;

								isVisible = handler.IsEnable(this, null);
								if (!isVisible)
									continue;
								break;
							}

							// Control does not contain enablehandler - so it means that it's always visible
							isVisible = true;
							break;
						}

					// Store ViewState cache
					ViewState["XmlFormBuilder_" + blockId] = isVisible;
				}
			}

			return isVisible;
		}

		/// <summary>
		/// Fills the table from Placeholder and Control child elements as the object model overload
		/// does, then removes rows left empty.
		/// </summary>
		private void BindBlock(XPathNavigator block, Table blockTable)
		{
			foreach (XPathNavigator placeNode in block.SelectChildren("Placeholder", string.Empty))
			{
				string placeId = placeNode.GetAttribute("id", string.Empty);

				// Добавляем контролы
				foreach (XPathNavigator controlNode in placeNode.SelectChildren("Control", string.Empty))
				{
					bool enabled = true;
					// Dots become underscores: Item.Title gives Item_Title.
					string controlId = controlNode.GetAttribute("id", string.Empty).Replace(".", "_");
					// The type attribute is tried as an enable handler first; only when it is
					// empty does the text of the EnableHandler child serve. If type names a
					// handler, it decides, and unless it is also a Control nothing is added for
					// it.
					string controlName = controlNode.GetAttribute("type", string.Empty);
					if (string.IsNullOrEmpty(controlName))
						controlName = GetValue(controlNode, "EnableHandler");

					if (!string.IsNullOrEmpty(controlName))
					{
						ICommandEnableHandler handler = AssemblyUtil.LoadObject(controlName) as ICommandEnableHandler;
						if (handler != null)
						{
							enabled = handler.IsEnable(this, null);
							if (!enabled)
								continue;
						}
					}

					string type = controlNode.GetAttribute("type", string.Empty);
					string path = controlNode.GetAttribute("path", string.Empty);

					Control control = null;


					if (!String.IsNullOrEmpty(type))
					{
						control = AssemblyUtil.LoadObject(type) as Control;
					}

					// A path overrides any object loaded from type.
					if (!String.IsNullOrEmpty(path))
					{
						control = this.Page.LoadControl(path);
					}

					if (control != null)
					{
						if (control is MCDataBoundControl && this.CheckVisibleTab != null)
						{
							Type t = control.GetType();

							// Set properties
							foreach (XPathNavigator prop in controlNode.SelectChildren("Property", string.Empty))
							{
								string propertyName = prop.GetAttribute("name", string.Empty);
								string propertyValue = prop.GetAttribute("value", string.Empty);
								if (!String.IsNullOrEmpty(propertyName) && !String.IsNullOrEmpty(propertyValue))
								{
									PropertyInfo pi = t.GetProperty(propertyName);
									Object value = AssemblyUtil.GetValueFromString(pi.PropertyType, propertyValue);
									pi.SetValue(control, value, null);
								}
							}

							// Check visibility
							enabled = ((MCDataBoundControl)control).CheckVisibility(this.CheckVisibleTab);
						}

						if (enabled)
						{
							BindControl(control, controlId, controlNode, blockTable, placeId);

							GetContainerByPlaceName(blockTable, placeId).Controls.Add(control);
						}
					}
				}
			}

			// Delete rows with empty cells
			if (blockTable.Rows[2].Cells[0].Controls.Count == 0)
				blockTable.Rows.RemoveAt(2);

			// Rows are checked bottom-up so indexes stay valid after each removal. Row 1 goes only
			// if both cells are empty, row 0 only while another row remains, so an empty block
			// keeps one row. With controls only in Placeholder_2, rows 2 and then 0 are removed,
			// leaving the middle row.
			if (blockTable.Rows[1].Cells[0].Controls.Count == 0
				&& blockTable.Rows[1].Cells[1].Controls.Count == 0)
				blockTable.Rows.RemoveAt(1);

			if (blockTable.Rows[0].Cells[0].Controls.Count == 0
				&& blockTable.Rows.Count > 1)
				blockTable.Rows.RemoveAt(0);
		}

		/// <summary>
		/// Same as the object model overload, reading name and value attributes of Property child
		/// elements.
		/// </summary>
		private static void BindControl(Control control, String controlId, XPathNavigator controlNode, Table blockTable, string placeId)
		{
			if (control != null)
			{
				control.ID = controlId;
				Type controlType = control.GetType();
				foreach (XPathNavigator property in controlNode.SelectChildren("Property", string.Empty))
				{
					string propertyName = property.GetAttribute("name", string.Empty);
					string propertyValue = property.GetAttribute("value", string.Empty);
					if (!String.IsNullOrEmpty(propertyName) && !String.IsNullOrEmpty(propertyValue))
					{
						PropertyInfo pi = controlType.GetProperty(propertyName);
						Object value = AssemblyUtil.GetValueFromString(pi.PropertyType, propertyValue);
						pi.SetValue(control, value, null);
					}
				}
			}
		}

		/// <summary>
		/// Returns a full-width table of three rows: a top cell spanning two columns, a middle row
		/// of two 50% cells and a bottom cell spanning two columns. GetContainerByPlaceName and the
		/// row removal in BindBlock rely on this layout.
		/// </summary>
		private static Table GetBlockTable(String CssClass)
		{
			Table blockTable = new Table();
			blockTable.CellPadding = 0;
			blockTable.CellSpacing = 0;
			blockTable.CssClass = CssClass;
			blockTable.Width = Unit.Percentage(100);
			TableRow tr1 = new TableRow();
			TableRow tr2 = new TableRow();
			TableRow tr3 = new TableRow();
			TableCell td1 = new TableCell();
			td1.ColumnSpan = 2;
			td1.VerticalAlign = VerticalAlign.Top;
			TableCell td2 = new TableCell();
			td2.Width = Unit.Percentage(50);
			td2.VerticalAlign = VerticalAlign.Top;
			TableCell td3 = new TableCell();
			td3.Width = Unit.Percentage(50);
			td3.VerticalAlign = VerticalAlign.Top;
			TableCell td4 = new TableCell();
			td4.ColumnSpan = 2;
			td4.VerticalAlign = VerticalAlign.Top;

			tr1.Cells.Add(td1);
			tr2.Cells.Add(td2);
			tr2.Cells.Add(td3);
			tr3.Cells.Add(td4);

			blockTable.Rows.Add(tr1);
			blockTable.Rows.Add(tr2);
			blockTable.Rows.Add(tr3);

			return blockTable;
		}

		/// <summary>
		/// Identical to the object model overload.
		/// </summary>
		private void GenerateMenuTable(XPathNavigator layout)
		{
			this.menuTable = new Table();
			this.menuTable.CellPadding = 0;
			this.menuTable.CellSpacing = 3;
			this.menuTable.Style.Add("table-layout", "fixed");
			this.menuTable.BackColor = System.Drawing.Color.FromArgb(0xD6, 0xE8, 0xFF);
			this.menuTable.Width = Unit.Percentage(100);

			// Создаем строку
			TableRow tr = new TableRow();

			// Создаем Ячейку
			TableCell tc = new TableCell();
			tc.ID = "LeftMenuCell";
			tc.Attributes.Add("mc_autoresizer", "1");
			tc.Attributes.Add("mc_autoresizer_generateDiv", "1");
			tc.Width = Unit.Pixel(MenuWidth);
			tc.VerticalAlign = VerticalAlign.Top;
			tc.BackColor = System.Drawing.Color.White;
			tc.BorderColor = System.Drawing.Color.FromArgb(187, 212, 246);
			tc.BorderStyle = BorderStyle.Solid;
			tc.BorderWidth = Unit.Pixel(1);
			tc.Style.Add(HtmlTextWriterStyle.Padding, "3px");
			tr.Cells.Add(tc);
			this.leftMenuCell = tc;

			TableCell tc2 = new TableCell();
			tc2.VerticalAlign = VerticalAlign.Top;
			tc2.BackColor = System.Drawing.Color.White;
			Table tabsContentTable = new Table();
			tabsContentTable.CellPadding = 0;
			tabsContentTable.CellSpacing = 0;
			tabsContentTable.Width = Unit.Percentage(100);
			TableRow tcRow = new TableRow();

			// Добавляем "таб"
			TableCell tcTab = new TableCell();
			tcTab.ID = "TopTabCell";
			tcTab.Style.Add("border-left", "1px solid #BBD4F6");
			tcTab.Style.Add("border-top", "1px solid #BBD4F6");
			tcTab.Style.Add("border-right", "1px solid #BBD4F6");
			tcTab.Style.Add(HtmlTextWriterStyle.Padding, "2px");
			tcTab.Style.Add(HtmlTextWriterStyle.FontFamily, "verdana");
			tcTab.Style.Add(HtmlTextWriterStyle.FontSize, "12px");

			tcTab.Font.Bold = true;
			tcTab.ForeColor = System.Drawing.Color.FromArgb(0xCE, 0x34, 0x31);
			tcTab.Wrap = false;
			tcRow.Cells.Add(tcTab);

			this.tabCell = tcTab;

			// Добавляем ячейку заполнитель до конца страницы
			TableCell tcTabFiller = new TableCell();
			tcTabFiller.Width = Unit.Percentage(100);
			tcTabFiller.Text = "&nbsp;";
			tcTabFiller.Style.Add("border-bottom", "1px solid #BBD4F6");
			tcTabFiller.BackColor = System.Drawing.Color.FromArgb(0xD6, 0xE8, 0xFF);
			tcRow.Cells.Add(tcTabFiller);

			tabsContentTable.Rows.Add(tcRow);

			TableRow tcTabs = new TableRow();
			TableCell cellEmpty = new TableCell();
			cellEmpty.ID = "ContentCell";
			cellEmpty.VerticalAlign = VerticalAlign.Top;
			cellEmpty.ColumnSpan = 2;
			cellEmpty.Style.Add("border-left", "1px solid #BBD4F6");
			cellEmpty.Style.Add("border-bottom", "1px solid #BBD4F6");
			cellEmpty.Style.Add("border-right", "1px solid #BBD4F6");
			tcTabs.Cells.Add(cellEmpty);
			this.contentCell = cellEmpty;

			tabsContentTable.Rows.Add(tcTabs);

			//Добавляем в таблицу вкладок в ячейку
			tc2.Controls.Add(tabsContentTable);

			// Добавляем <ячейку> != вкладки
			tr.Cells.Add(tc2);

			// Добавляем Строку в таблицу
			this.menuTable.Rows.Add(tr);

			return;
		}

		/// <summary>
		/// Keeps only the text after the last dot: Block1.Placeholder_3 gives Placeholder_3, the
		/// middle right cell; an id without a dot is used whole. Placeholder_1 to Placeholder_4 map
		/// to top, middle left, middle right and bottom, and any other id, empty included, falls
		/// back to the top cell. It must run before BindBlock removes rows.
		/// </summary>
		private static TableCell GetContainerByPlaceName(Table blockTable, string placeId)
		{
			placeId = placeId.Substring(placeId.LastIndexOf(".") + 1);
			switch (placeId)
			{
				case "Placeholder_1":
					return blockTable.Rows[0].Cells[0];

				case "Placeholder_2":
					return blockTable.Rows[1].Cells[0];

				case "Placeholder_3":
					return blockTable.Rows[1].Cells[1];

				case "Placeholder_4":
					return blockTable.Rows[2].Cells[0];
			}
			return blockTable.Rows[0].Cells[0];
		}

		/// <summary>
		/// Returns the string value of the first node matching name relative to node, or empty when
		/// none matches.
		/// </summary>
		private static string GetValue(XPathNavigator node, string name)
		{
			string value = string.Empty;
			XPathNavigator n = node.SelectSingleNode(name);
			if (n != null)
				value = n.Value;
			return value;
		}

		/// <summary>
		/// Returns the named attribute of the first node matching xpath, empty when either the node
		/// or the attribute is missing.
		/// </summary>
		private static string GetValueFromAttribute(XPathNavigator node, string xpath, string attrName)
		{
			string value = string.Empty;
			XPathNavigator n = node.SelectSingleNode(xpath);
			if (n != null)
				value = n.GetAttribute(attrName, string.Empty);
			return value;
		}
		#endregion


		#endregion

		/// <summary>
		/// Handles the inner data binding notification.
		/// </summary>
		public delegate void InnerDataBindEventHandler(object sender, EventArgs e);
	}
}
