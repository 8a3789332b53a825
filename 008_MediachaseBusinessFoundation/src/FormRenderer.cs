using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.SqlTypes;
using System.Drawing.Design;
using System.Linq;
using System.Security.Principal;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Xml.Serialization;
using Mediachase.BusinessFoundation.Core;
using Mediachase.BusinessFoundation.Core.Layout;
using Mediachase.BusinessFoundation.Data;
using Mediachase.BusinessFoundation.Data.Business;
using Mediachase.BusinessFoundation.Data.Meta.Management;
using Mediachase.BusinessFoundation.Data.Validation;
using FormMeta = Mediachase.BusinessFoundation.Data.Meta;

namespace Mediachase.BusinessFoundation
{
	/// <summary>
	/// Data-bound composite control that turns a stored form document into a two-level layout: a
	/// TableLayout of sections, each of which may hold a SmartTableLayout of field items bound to
	/// DataItem.
	/// </summary>
	public class FormRenderer : CompositeDataBoundControl
	{
		#region private const string _emptyColumnUnit = "*";
		private const string _emptyColumnUnit = "*";
		#endregion
		#region private const string _cssGuid = "973068B4-791A-4901-868B-6C9AA1FFE082";
		private const string _cssGuid = "973068B4-791A-4901-868B-6C9AA1FFE082";
		#endregion
		#region private ITemplate _sectionHeaderTemplate = null;
		private ITemplate _sectionHeaderTemplate = null;
		#endregion

		#region private FormDocument formDocumentData = null;
		private FormDocument formDocumentData = null;
		/// <summary>
		/// Gets or sets the form document data.
		/// Should be used only for designer. At runtime it is loaded automatically based 
		/// on ClassName and FormName properties.
		/// </summary>
		/// <value>The form document data.</value>
		public FormDocument FormDocumentData
		{
			get
			{
				// The document is restored from view state only in Designer mode, because the
				// setter stores it only in that mode; in View mode it must be set again or
				// reloaded from ClassName and FormName on each request.
				if (formDocumentData == null && TableLayoutMode == TableLayoutModeType.Designer && ViewState["FormDocumentData"] != null)
					formDocumentData = (FormDocument)ViewState["FormDocumentData"];

				return formDocumentData;
			}
			set 
			{
				// View state is written before the field so a designer postback can rebuild the
				// same layout without reloading it by name.
				if (TableLayoutMode == TableLayoutModeType.Designer)
					ViewState["FormDocumentData"] = value;
				
				formDocumentData = value; 
				if (formDocumentData != null)
				{
					// Setting a document overwrites ClassName and FormName, so they always
					// describe the document in use; assigning null leaves the previous names in
					// place.
					ClassName = formDocumentData.MetaClassName;
					FormName = formDocumentData.Name;
				}
			}
		}
		#endregion

		#region public FormType FormType
		/// <summary>
		/// Gets or sets the type of the form.
		/// </summary>
		/// <value>The type of the form.</value>
		public FormType FormType
		{
			get
			{
				if (ViewState["_FormType"] == null)
					return FormType.NotAssigned;
				else
					return (FormType)ViewState["_FormType"];
			}
			set
			{
				ViewState["_FormType"] = value;
			}
		}
		#endregion

		#region public TableLayoutModeType TableLayoutMode
		/// <summary>
		/// Modes the in which control is rendered. View or Designer.
		/// </summary>
		/// <value>The mode.</value>
		public TableLayoutModeType TableLayoutMode
		{
			get
			{
				// Reading the mode for the first time stores View, so later reads and designer
				// checks see a fixed value rather than a default.
				if (ViewState["_TableLayoutMode"] == null)
					ViewState["_TableLayoutMode"] = TableLayoutModeType.View;

				return ((TableLayoutModeType)ViewState["_TableLayoutMode"]);
			}
			set
			{
				ViewState["_TableLayoutMode"] = value;
			}
		}
		#endregion

		#region public string TableContainer
		/// <summary>
		/// Gets or sets the table layout table container.
		/// </summary>
		/// <value>The table container.</value>
		public string TableContainer
		{
			get
			{
				if (ViewState["_TableContainer"] != null)
					return ViewState["_TableContainer"].ToString();
				else return String.Empty;
			}
			set
			{
				ViewState["_TableContainer"] = value;
			}
		}
		#endregion

		#region public string PlaceName
		/// <summary>
		/// Gets or sets the name of the place.
		/// </summary>
		/// <value>The name of the place.</value>
		public string PlaceName
		{
			get
			{
				if (ViewState["_PlaceName"] != null)
					return (string)ViewState["_PlaceName"];
				else return String.Empty;
			}
			set
			{
				ViewState["_PlaceName"] = value;
			}
		}
		#endregion

		#region public string ClassName
		/// <summary>
		/// Gets or sets the name of the class.
		/// </summary>
		/// <value>The name of the class.</value>
		public string ClassName
		{
			get
			{
				if (ViewState["ClassName"] != null)
					return (string)ViewState["ClassName"];
				else return String.Empty;
			}
			set
			{
				ViewState["ClassName"] = value;
			}
		}
		#endregion

		#region public string FormName
		/// <summary>
		/// Gets or sets the form name. This is a MC_ Form MetaClass primary key (for example, [MC_BaseForm])
		/// </summary>
		/// <value>The name of the form.</value>
		public string FormName
		{
			get
			{
				if (ViewState["FormName"] != null)
					return (string)ViewState["FormName"];
				else return String.Empty;
			}
			set
			{
				ViewState["FormName"] = value;
			}
		}
		#endregion

		#region  [DefaultValue(null), TemplateContainer(typeof(TableLayoutItem)), PersistenceMode(PersistenceMode.InnerProperty), Browsable(false)] public ITemplate SectionHeaderTemplate
		/// <summary>
		/// Gets or sets the section header template.
		/// </summary>
		/// <value>The section header template.</value>
		[DefaultValue(null), TemplateContainer(typeof(TableLayoutItem)), PersistenceMode(PersistenceMode.InnerProperty), Browsable(false)]
		public ITemplate SectionHeaderTemplate
		{
			get { return _sectionHeaderTemplate; }
			set { _sectionHeaderTemplate = value; }
		}
		#endregion

		#region public string SectionTableCssClass
		/// <summary>
		/// Gets or sets the section table CSS class.
		/// </summary>
		/// <value>The section table CSS class.</value>
		public string SectionTableCssClass
		{
			get
			{
				if (ViewState["_SectionTableCssClass"] != null)
					return ViewState["_SectionTableCssClass"].ToString();
				else
					return "borderType1TableLayoutSection";
			}
			set
			{
				ViewState["_SectionTableCssClass"] = value;
			}
		}
		#endregion

		#region public string DesignPrimitiveCssClass
		/// <summary>
		/// Gets or sets the design primitive CSS class.
		/// </summary>
		/// <value>The design primitive CSS class.</value>
		public string DesignPrimitiveCssClass
		{
			get
			{
				if (ViewState["_DesignPrimitiveCssClass"] != null)
					return ViewState["_DesignPrimitiveCssClass"].ToString();
				else
					return "designSmartTableLayoutItem";
			}
			set
			{
				ViewState["_DesignPrimitiveCssClass"] = value;
			}
		}
		#endregion

		#region public string DesignSectionItemCssClass
		/// <summary>
		/// Gets or sets the design section item CSS class.
		/// </summary>
		/// <value>The design section item CSS class.</value>
		public string DesignSectionItemCssClass
		{
			get
			{
				if (ViewState["_DesignSectionItemCssClass"] != null)
					return ViewState["_DesignSectionItemCssClass"].ToString();
				else
					return "designTableLayoutItem";
			}
			set
			{
				ViewState["_DesignSectionItemCssClass"] = value;
			}
		}
		#endregion

		#region public string DesignTableLayoutCellCssClass
		/// <summary>
		/// Gets or sets the design table layout cell CSS class.
		/// </summary>
		/// <value>The design table layout cell CSS class.</value>
		public string DesignTableLayoutCellCssClass
		{
			get
			{
				if (ViewState["_DesignTableLayoutCellCssclass"] != null)
					return ViewState["_DesignTableLayoutCellCssclass"].ToString();
				else
					return "designTableLayoutCell";
			}
			set
			{
				ViewState["_DesignTableLayoutCellCssclass"] = value;
			}
		}
		#endregion

		#region public string PrimitiveLabelCssClass
		/// <summary>
		/// Gets or sets the primitive label CSS class.
		/// </summary>
		/// <value>The primitive label CSS class.</value>
		public string PrimitiveLabelCssClass
		{
			get
			{
				if (ViewState["_PrimitiveLabelCssClass"] != null)
					return ViewState["_PrimitiveLabelCssClass"].ToString();
				else
					return "labelSmartTableLayoutItem";
			}
			set
			{
				ViewState["_PrimitiveLabelCssClass"] = value;
			}
		}
		#endregion

		#region public bool ShowDescription
		/// <summary>
		/// Gets or sets a value indicating whether to show primitive description (obtained from the metaclass "Description" attribute).
		/// </summary>
		/// <value><c>true</c> if [show description]; otherwise, <c>false</c>.</value>
		public bool ShowDescription
		{
			get
			{
				// The default false is written into view state on first read, so it survives
				// postbacks even when never set.
				if (ViewState["ShowDescription"] == null)
					ViewState["ShowDescription"] = false;
				return (bool)ViewState["ShowDescription"];
			}
			set { ViewState["ShowDescription"] = value; }
		}
		#endregion

		#region public string DescriptionCssClass
		/// <summary>
		/// Gets or sets the primitive description CSS class.
		/// </summary>
		/// <value>The CSS class.</value>
		public string DescriptionCssClass
		{
			get
			{
				if (ViewState["DescriptionCssClass"] == null)
					ViewState["DescriptionCssClass"] = "";
				return ViewState["DescriptionCssClass"].ToString();
			}
			set { ViewState["DescriptionCssClass"] = value; }
		}
		#endregion

		#region public string DescriptionAttribute
		/// <summary>
		/// Holds the attribute name that function as primitive description text. ShowDescription should be set to true for this to take affect.
		/// </summary>
		/// <value>The description attribute.</value>
		public string DescriptionAttribute
		{
			get
			{
				if (ViewState["DescriptionAttribute"] == null)
					ViewState["DescriptionAttribute"] = "Description";
				return ViewState["DescriptionAttribute"].ToString();
			}
			set { ViewState["DescriptionAttribute"] = value; }
		}
		#endregion

		#region public object DataItem
		private object _dataItem;
		/// <summary>
		/// Gets or sets the data item.
		/// </summary>
		/// <value>The data item.</value>
		public object DataItem
		{
			get { return _dataItem; }
			set { _dataItem = value; }
		}
		#endregion

		#region protected override int CreateChildControls(System.Collections.IEnumerable dataSource, bool dataBinding)
		/// <summary>
		/// Returns 1 when a form document was found and the layout built, 0 otherwise; the table
		/// layout control is added in both cases.
		/// </summary>
		protected override int CreateChildControls(System.Collections.IEnumerable dataSource, bool dataBinding)
		{
			// table layout
			TableLayout tl = new TableLayout();
			tl.ID = "_tLayout";
			this.Controls.Add(tl);
			// The layout's client ID is kept in view state so the designer can locate the rendered
			// table after postback; it is written on every pass, including when no form document
			// loads.
			TableContainer = tl.ClientID; // need to hold this value for designer
			tl.DesignCellCssClass = DesignTableLayoutCellCssClass;
			tl.DesignItemCssClass = DesignSectionItemCssClass;

			// first, load form document if it is not set
			if (FormDocumentData == null && ClassName != null && FormName != null)
			{
				// load form document
				FormDocumentData = FormController.LoadFormDocument(ClassName, FormName);
			}

			if (FormDocumentData != null)
			{
				Core.Layout.FormTable formatT = FormDocumentData.FormTable;

				//init table layout
				tl.ItemCreated += new TableLayout.ItemCreatedEventHandler(tLayout_ItemCreated);
				tl.TableLayoutMode = TableLayoutMode;
				// Zero or negative padding keeps the layout's own default rather than forcing no
				// padding.
				if (formatT.CellPadding > 0) tl.TableLayoutCellPadding = formatT.CellPadding;
				tl.TableLayoutStyle = new TableStyle();
				if (!String.IsNullOrEmpty(formatT.Width)) tl.TableLayoutStyle.Width = Unit.Parse(formatT.Width);

				// prepare columns
				string[] colArr = formatT.Columns.Split(new string[] { ";" }, StringSplitOptions.RemoveEmptyEntries);
				List<Unit> cols = new List<Unit>();
				for (int i = 0; i < colArr.Length; i++)
				{
					string colVal = colArr[i];
					Unit newColWidth = Unit.Empty;
					if (!colVal.Equals(_emptyColumnUnit))
					{
						newColWidth = Unit.Parse(colVal);
					}
					cols.Add(newColWidth);
				}
				tl.TableLayoutColumns = cols;

				//prepare rows
				List<string> rows = new List<string>();
				// Each row is encoded as a semicolon list of cell column spans, for example cells
				// with spans 1, 2 and 1 give "1;2;1".
				foreach (FormRow row in formatT.Rows)
				{
					List<string> tcols = new List<string>();
					foreach (FormCell cell in row.Cells)
					{
						tcols.Add(cell.ColSpan.ToString());
					}
					rows.Add(String.Join(";", tcols.ToArray()));
				}
				tl.TableLayoutRows = rows;

				// create datasource
				FormController fc = new FormController(FormDocumentData);
				tl.DataSource =  fc.GetTableLayoutDataSource();
			
				// bind data
				if (dataBinding)
				{
					// Binding only when dataBinding is true; on postback the structure is
					// recreated from view state and the ItemCreated handler fills each section
					// again.
					tl.DataBind();
				}

				return 1;
			}
			else
				return 0;
		}
		#endregion
		#region private void tLayout_ItemCreated(TableLayoutItemEventArgs e)
		/// <summary>
		/// Called for each section cell. A new controller is built per call, and sections whose Uid
		/// is not in the document are skipped.
		/// </summary>
		private void tLayout_ItemCreated(TableLayoutItemEventArgs e)
		{
			Guid _sectionUid = e.Item.Uid;
			FormController fc = new FormController(FormDocumentData);

			// then extract current section
			FormSection currentSection = fc.GetSectionByUid(_sectionUid);
			if (currentSection == null) return;

			// init section props
			ITemplate headerTemplate = SectionHeaderTemplate;
			if (headerTemplate == null || currentSection.BorderType == (int)BorderType.None)
			{
				// create group header
				if (TableLayoutMode == TableLayoutModeType.Designer)
					headerTemplate = new TableLayoutHeaderDesignerTemplate(); // Designer text
				else
					headerTemplate = new TableLayoutHeaderDefaultTemplate(); //No text
			}

			headerTemplate.InstantiateIn(e.Item);

			// A section without a control still gets its header but no nested layout.
			if (currentSection.Control == null) return;

			// load first control 
			if (currentSection.Control.Type.Equals("SmartTableLayout"))
			{
				SmartTableLayout stl = new SmartTableLayout();
				stl.ItemCreated += new SmartTableLayout.ItemCreatedEventHandler(stl_ItemCreated);
				// The ID is derived from the section Uid so it stays stable across postbacks and
				// view state maps back to the same nested layout.
				stl.ID = "smartTL_" + _sectionUid.ToString("N");
				e.Item.Controls.Add(stl);

				// Init nested layout
				stl.TableLayoutMode = TableLayoutMode;
				stl.DesignItemCssClass = DesignPrimitiveCssClass;

				if (currentSection.Control.CellPadding > 0) stl.TableLayoutCellPadding = currentSection.Control.CellPadding;
				if (!String.IsNullOrEmpty(currentSection.Control.Width)) stl.TableLayoutStyle.Width = Unit.Parse(currentSection.Control.Width);
				if (currentSection.BorderType == (int)BorderType.TemplateBorder) stl.TableLayoutStyle.CssClass = SectionTableCssClass;
				// prepare columns
				string[] colArr = currentSection.Control.Columns.Split(new string[] { ";" }, StringSplitOptions.RemoveEmptyEntries);
				List<Unit> cols = new List<Unit>();
				for (int i = 0; i < colArr.Length; i++)
				{
					string colVal = colArr[i];
					Unit newColWidth = Unit.Empty;
					if (!colVal.Equals(_emptyColumnUnit))
					{
						newColWidth = Unit.Parse(colVal);
					}
					cols.Add(newColWidth);
				}
				stl.SmartTableLayoutColumns = cols;

				// create datasource
				stl.DataSource = fc.GetSmartTableLayoutDataSource(new Guid(currentSection.Uid));
			}
		}
		#endregion

		#region private void stl_ItemCreated(SmartTableLayoutItemEventArgs e)
		/// <summary>
		/// Called for each field cell inside a section. Only "MetaPrimitive" and "CustomControl"
		/// items produce content; any other type leaves the cell empty.
		/// </summary>
		private void stl_ItemCreated(SmartTableLayoutItemEventArgs e)
		{
			Guid _itemUid = e.Item.Uid;

			FormController fc = new FormController(FormDocumentData);

			// then extract current item
			FormItem currentItem = fc.GetSTLItemByUid(_itemUid);
			if (currentItem == null) return;

			// The form type is resolved once and cached in FormType, so the first item decides the
			// type for the whole form.
			string finalFormType = this.DefineFormType(FormDocumentData.MetaUITypeId);

			Control contentControl = null;
			// load primitive control for the detail item. label will be shown automatically by item
			if (currentItem.Control.Type.Equals("MetaPrimitive"))
			{
				string fieldName = currentItem.Control.Source;
				string subFieldName = string.Empty;
				MetaField meta_field = null;
				MetaClass meta_class = MetaDataWrapper.GetMetaClassByName(FormDocumentData.MetaClassName);
				MetaField meta_subfield = null;
				MetaClass meta_subclass = null;

				// detect dot notation
				if (fieldName.Contains("."))
				{
					// hasdot notation

					string[] notArr = fieldName.Split(new string[] { "." }, StringSplitOptions.RemoveEmptyEntries);
					fieldName = notArr[0];
					subFieldName = notArr[1];

					// prepare meta field
					if (!meta_class.Fields.Contains(fieldName))
						meta_class = meta_class.CardOwner;

					meta_field = meta_class.Fields[fieldName];

					if (meta_field.IsAggregation)
					{
						//prepare subclass
						string reference = ((object)meta_field.Attributes["MetaClassName"]).ToString();
						meta_subclass = MetaDataWrapper.GetMetaClassByName(reference);

						// prepare subfield
						if (!meta_subclass.Fields.Contains(subFieldName))
							meta_subclass = meta_subclass.CardOwner;

						meta_subfield = meta_subclass.Fields[subFieldName];
					}
				}
				else
				{
					// A field not found on a card class is looked up on its owner, because a card
					// adds fields on top of the owner class.
					if (!meta_class.Fields.Contains(fieldName) && meta_class.IsCard)
						meta_class = meta_class.CardOwner;

					if (meta_class != null)
						meta_field = meta_class.Fields[fieldName];
				}
				// evaluate if thus field exists
				if (meta_field == null)
					// no field found, just exit
					return;

				// 1. Must have label. Create layout for creating label and control.
				if (currentItem.ShowLabel || TableLayoutMode == TableLayoutModeType.Designer)
				{
					Table tbl = new Table();
					e.Item.Controls.Add(tbl);
					tbl.CellPadding = 0;
					tbl.CellSpacing = 0;
					tbl.Width = Unit.Percentage(100);

					TableRow tr = new TableRow();
					tbl.Rows.Add(tr);
					TableCell tc = new TableCell();
					tr.Cells.Add(tc);
					tc.VerticalAlign = VerticalAlign.Top;
					if (!String.IsNullOrEmpty(currentItem.LabelWidth))
						tc.Width = Unit.Parse(currentItem.LabelWidth);
					if (!currentItem.ShowLabel && TableLayoutMode == TableLayoutModeType.Designer)
					{
						//Label: text= [fieldname]{ItemType}
						// instead of label, we insert name of the attribute
						tc.Style.Add("color", "#aeaeae");
						string labelResValueLocal = string.Empty;

						if (meta_subfield != null)
							labelResValueLocal = string.Format("{0} - {1}",
								CHelper.GetResFileString(meta_field.FriendlyName),
								CHelper.GetResFileString(meta_subfield.FriendlyName));
						else
							labelResValueLocal = CHelper.GetResFileString(meta_field.FriendlyName);

						tc.Text = string.Format("&lt;{0}&gt;", labelResValueLocal);
					}
					else
					{
						if (currentItem.Labels.Count > 0)
						{
							string labelText = currentItem.Labels[0].Title;
							// The default label marker is replaced by the field's friendly name
							// plus a colon; outside Designer mode a sub-field shows only its own
							// name.
							if (labelText == "[MC_DefaultLabel]")
							{
								if (meta_subfield != null)
								{
									if (TableLayoutMode == TableLayoutModeType.Designer)
										labelText = string.Format("{0} - {1}",
											CHelper.GetResFileString(meta_field.FriendlyName),
											CHelper.GetResFileString(meta_subfield.FriendlyName));
									else
										labelText = CHelper.GetResFileString(meta_subfield.FriendlyName);
								}
								else
									labelText = CHelper.GetResFileString(meta_field.FriendlyName);

								// need to add ':' if there are no label
								labelText += ":";
							}
							else
								labelText = CHelper.GetResFileString(labelText);

							tc.Text = labelText;
							tc.CssClass = PrimitiveLabelCssClass;
						}
					}

					tc = new TableCell();
					tr.Cells.Add(tc);
					tc.VerticalAlign = VerticalAlign.Top;

					contentControl = tc;
				}
				else contentControl = e.Item;


				if (contentControl != null)
				{
					//load primitive control designated by source attribute
					int row_span = currentItem.RowSpan;
					// The control path depends on form type, class, field source and PlaceName, so
					// the same field can load a different control per form kind.
					string controlPath = FormController.GetControlPath(finalFormType, FormDocumentData.MetaClassName, currentItem.Control.Source, PlaceName);
					if (!String.IsNullOrEmpty(controlPath))
					{
						Control ctrl = Page.LoadControl(controlPath);

						if (ctrl != null)
						{
							// The ID comes from the item Uid so posted values reach the same
							// control on postback.
							ctrl.ID = "Cntrl_" + currentItem.Uid;
							contentControl.Controls.Add(ctrl);

							IEditControl bet = null;
							if (ctrl is IEditControl)
							{
								bet = ctrl as IEditControl;
								bet.FieldName = currentItem.Control.Source;
								// A row span above 1 is passed as the row count, letting multi-row
								// fields such as text areas fill the spanned height.
								if (row_span > 1)
									bet.RowCount = row_span;

								MetaField _metaField = FormController.GetMetaField(FormDocumentData.MetaClassName, currentItem.Control.Source);
								bet.AllowNulls = _metaField.IsNullable;

								bet.BindData(_metaField);

								bet.ReadOnly = (TableLayoutMode == TableLayoutModeType.Designer || currentItem.Control.ReadOnly);

								// File fields and primary key fields are forced read-only whatever
								// the layout says.
								if (_metaField.GetOriginalMetaType().McDataType == McDataType.File
									|| _metaField.InPrimaryKey) // can't edit primary key attributes
									bet.ReadOnly = true;

								bet.TabIndex = currentItem.TabIndex;

								// check dataitem propertyes
								if (DataItem != null)
								{
									if (DataItem is Mediachase.BusinessFoundation.Data.Meta.MetaObject)
									{
										if (meta_subfield == null)
										{
											object itemValue = ((Mediachase.BusinessFoundation.Data.Meta.MetaObject)(DataItem)).Properties[currentItem.Control.Source].Value;

											bet.Value = itemValue;
										}
										else
										{
											bet.Value = ((Mediachase.BusinessFoundation.Data.Meta.MetaObject)((Mediachase.BusinessFoundation.Data.Meta.MetaObject)DataItem)[fieldName])[subFieldName];
										}
									}
									else if (DataItem is Mediachase.BusinessFoundation.Data.Business.EntityObject)
									{
										if (meta_subfield == null)
										{
											Mediachase.BusinessFoundation.Data.Business.EntityObject _eoItem = (Mediachase.BusinessFoundation.Data.Business.EntityObject)DataItem;
											// For entities the primary key is read from
											// PrimaryKeyId rather than the property collection.
											bet.Value = (_metaField.InPrimaryKey) ? (object)_eoItem.PrimaryKeyId : (object)_eoItem.Properties[currentItem.Control.Source].Value;
										}
										else
											bet.Value = ((Mediachase.BusinessFoundation.Data.Business.EntityObject)((Mediachase.BusinessFoundation.Data.Business.EntityObject)DataItem)[fieldName])[subFieldName];
									}
								}
								else if (TableLayoutMode == TableLayoutModeType.Designer)
									bet.Value = Mediachase.BusinessFoundation.Data.Meta.DefaultValue.Evaluate(FormController.GetMetaField(FormDocumentData.MetaClassName, currentItem.Control.Source));
		
								//DescriptionAttribute
								if (ShowDescription && _metaField.Attributes.ContainsKey(DescriptionAttribute))
								{
									HtmlGenericControl description = new HtmlGenericControl("div");
									contentControl.Controls.Add(description);
									description.InnerText = CHelper.GetResFileString(((object)_metaField.Attributes[DescriptionAttribute]).ToString());
									if (!String.IsNullOrEmpty(DescriptionCssClass))
										description.Attributes.Add("class", DescriptionCssClass);
								}

							}
							else if (ctrl is BaseType)
							{
								BaseType bt = ctrl as BaseType;
								bt.FieldName = String.IsNullOrEmpty(subFieldName) ? fieldName : subFieldName;

								bt.ShowLabel = currentItem.ShowLabel;

								bt.Label = "";
								if (DataItem != null && DataItem is FormMeta.MetaObject)
								{
									if (meta_subfield == null)
										bt.DataItem = (FormMeta.MetaObject)DataItem;
									else
										bt.DataItem = (FormMeta.MetaObject)((FormMeta.MetaObject)DataItem)[fieldName];

									bt.DataBind();
								}
							}
							else if (ctrl is BaseEntityType)
							{
								BaseEntityType bet2 = ctrl as BaseEntityType;
								bet2.FieldName = String.IsNullOrEmpty(subFieldName) ? fieldName : subFieldName;

								bet2.ShowLabel = currentItem.ShowLabel;
								bet2.Label = "";

								if (DataItem != null && DataItem is EntityObject)
								{
									if (meta_subfield == null)
										bet2.DataItem = (EntityObject)DataItem;
									else
									{
										EntityObject _oItem = ((EntityObject)DataItem)[fieldName] as EntityObject;
										meta_field = MetaDataWrapper.GetMetaFieldByName(FormDocumentData.MetaClassName, fieldName);
										// The aggregated entity is given the class name from the
										// field's "MetaClassName" attribute so the bound control
										// can resolve its fields.
										_oItem.MetaClassName = meta_field.Attributes.GetValue<string>("MetaClassName");
										bet2.DataItem = _oItem;
									}
									bet2.DataBind();
								}
							}
						}
					}
				}
			}
			else if (currentItem.Control.Type.Equals("CustomControl"))
			{
				#region CustomControl

				// 1. Must have label. Create layout for creating label and control.
				if (currentItem.ShowLabel || TableLayoutMode == TableLayoutModeType.Designer)
				{
					Table tbl = new Table();
					e.Item.Controls.Add(tbl);
					tbl.CellPadding = 0;
					tbl.CellSpacing = 0;
					tbl.Width = Unit.Percentage(100);

					TableRow tr = new TableRow();
					tbl.Rows.Add(tr);
					TableCell tc = new TableCell();
					tr.Cells.Add(tc);
					tc.VerticalAlign = VerticalAlign.Top;
					if (!String.IsNullOrEmpty(currentItem.LabelWidth))
						tc.Width = Unit.Parse(currentItem.LabelWidth);
					if (!currentItem.ShowLabel && TableLayoutMode == TableLayoutModeType.Designer)
					{
						// custom control names will be displayed instead...
						tc.Style.Add("color", "#aeaeae");
						string labelResValueLocal = CHelper.GetResFileString(currentItem.Control.Type);

						tc.Text = string.Format("&lt;{0}&gt;", labelResValueLocal);
					}
					else
					{
						if (currentItem.Labels.Count > 0)
						{
							string labelText = FormController.GetCurrentCultureLabel(currentItem);
							labelText = CHelper.GetResFileString(labelText);

							tc.Text = labelText;
							tc.CssClass = PrimitiveLabelCssClass;
						}
					}

					tc = new TableCell();
					tr.Cells.Add(tc);
					tc.VerticalAlign = VerticalAlign.Top;

					contentControl = tc;
				}
				else contentControl = e.Item;


				if (contentControl != null)
				{
					// For custom controls the user control path is stored in the item's property
					// data rather than resolved by form type.
					string controlPath = currentItem.Control.Property.Data;
					if (!String.IsNullOrEmpty(controlPath))
					{
						Control ctrl = Page.LoadControl(controlPath);

						if (ctrl != null)
						{
							ctrl.ID = "Cntrl_" + currentItem.Uid;
							contentControl.Controls.Add(ctrl);

							if (ctrl is IFormDocumentControl)
							{
								IFormDocumentControl _fCtrl_ = ctrl as IFormDocumentControl;
								_fCtrl_.LoadControlValues(this.DataItem);
							}
						}
					}
				}

				#endregion
			}
		}
		#endregion

		#region private string DefineFormType(string metaUITypeId)
		/// <summary>
		/// Returns an explicitly set type unchanged. Otherwise Designer mode uses a view type, and
		/// at runtime view form identifiers map to View or ViewEntity depending on whether DataItem
		/// is an entity; every other identifier, including unknown ones, gives Edit.
		/// </summary>
		private string DefineFormType(string metaUITypeId)
		{
			if (this.FormType != FormType.NotAssigned)
				return this.FormType.ToString();
			else if (TableLayoutMode == TableLayoutModeType.Designer)
			{
				if (DataItem is EntityObject)
					this.FormType = FormType.ViewEntity;
				else
					this.FormType = FormType.View;
				return this.FormType.ToString();
			}
			else
			{
				FormType result = FormType.Edit;

				switch (metaUITypeId)
				{
					case "[MC_ShortViewForm]":
					case "[MC_GeneralViewForm]":
					case "[MC_GeneralViewForm_History]":
						if (DataItem is EntityObject)
							result = FormType.ViewEntity;
						else
							result = FormType.View;
						break;
					case "[MC_CreateForm]":
						result = FormType.Edit;
						break;
					case "[MC_BaseForm]":
						result = FormType.Edit;
						break;
					case "[MC_PublicEditForm]":
						result = FormType.Edit;
						break;
				}

				this.FormType = result;
				return this.FormType.ToString();
			}
		}
		#endregion

		#region protected override void OnLoad(EventArgs e)
		/// <summary>
		/// Handles load event for a control
		/// </summary>
		/// <param name="e">The <see cref="T:System.EventArgs"/> object that contains the event data.</param>
		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
		}
		#endregion 

		#region protected override void OnPreRender(EventArgs e)
		/// <summary>
		/// Handles prerendering event of a control
		/// </summary>
		/// <param name="e">The <see cref="T:System.EventArgs"/> object that contains the event data.</param>
		protected override void OnPreRender(EventArgs e)
		{
			RegisterScripts();

			base.OnPreRender(e);
		}
		#endregion 
			
		#region private void RegisterScripts()
		private void RegisterScripts()
		{
			// The stylesheet link is registered once per page under a fixed key, so several
			// renderers on one page add it only once.
			if (!Page.ClientScript.IsClientScriptBlockRegistered(Page.GetType(), _cssGuid))
				Page.ClientScript.RegisterClientScriptBlock(Page.GetType(), _cssGuid, string.Format("<link type='text/css' rel='stylesheet' href='{0}' />", Page.ClientScript.GetWebResourceUrl(this.GetType(), "Mediachase.BusinessFoundation.MetaForm.TableLayoutStyle.css")));
		}
		#endregion
	}
}
