/*
 * Builds a data-bound web form from a FormDocument: an outer TableLayout holds the sections, and
 * each section that uses a "SmartTableLayout" gets a nested layout whose items each load a user
 * control bound to DataItem. Control flow runs CreateChildControls, then tLayout_ItemCreated for
 * every section item, then stl_ItemCreated for every smart-layout item, each building a fresh
 * FormController over the same document. Mode, names, CSS classes and the resolved form type live
 * in ViewState; the document itself is kept there only in Designer mode and otherwise is reloaded
 * by ClassName and FormName. TableLayoutMode must be set before FormDocumentData, because the
 * document setter checks the mode.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Web.UI;
using System.Web.UI.WebControls;
using Mediachase.BusinessFoundation.Core;
using Mediachase.BusinessFoundation.Data.Business;
using Mediachase.BusinessFoundation.Data.Meta;
using Mediachase.BusinessFoundation.Data.Meta.Management;

namespace Mediachase.BusinessFoundation.MetaForm
{
    public class FormRenderer : CompositeDataBoundControl
    {
        // Constants
        private const string _emptyColumnUnit = "*";

        /// <summary>
        /// Key under which the stylesheet link block is registered, so RegisterScripts adds it only
        /// once per page type.
        /// </summary>
        private const string _cssGuid = "973068B4-791A-4901-868B-6C9AA1FFE082";

        // Private Variables
        private ITemplate _sectionHeaderTemplate = null;

        /// <summary>
        /// Backing field for the current document; outside Designer mode it lasts only for the
        /// current request.
        /// </summary>
        FormDocument formDocumentData = null;

        #region FormDocumentData
        /// <summary>
        /// The getter refills the field from ViewState only in Designer mode and only while the
        /// field is null. The setter stores the value in ViewState only in Designer mode, and
        /// copies the document's Owner and Name into ClassName and FormName so a later request can
        /// reload the same document by name.
        /// </summary>
        public FormDocument FormDocumentData
        {
            get
            {
                if (formDocumentData == null && this.TableLayoutMode == TableLayoutModeType.Designer)
                {
                    if (this.ViewState[@"FormDocumentData"] != null)
                    {
                        formDocumentData = (FormDocument)this.ViewState[@"FormDocumentData"];
                    }
                }
                return formDocumentData;
            }
            set
            {
                if (this.TableLayoutMode == TableLayoutModeType.Designer)
                {
                    this.ViewState[@"FormDocumentData"] = value;
                }
                formDocumentData = value;

                // Load ClassName and Form Name based on FormDocumentData
                if (formDocumentData != null)
                {
                    this.ClassName = formDocumentData.Owner;
                    this.FormName = formDocumentData.Name;
                }
            }
        }
        #endregion

        #region FormType
        /// <summary>
        /// Reads NotAssigned while nothing is stored. DefineFormType writes the value it works out
        /// back here, so after the first item it is reused for the life of the ViewState.
        /// </summary>
        public FormType FormType
        {
            get
            {
                if (this.ViewState[@"_FormType"] == null)
                {
                    return FormType.NotAssigned;
                }
                return (FormType)this.ViewState[@"_FormType"];
            }
            set
            {
                this.ViewState[@"_FormType"] = value;
            }
        }
        #endregion

        #region TableLayoutMode
        /// <summary>
        /// The first read stores View in ViewState, so an unset mode behaves as View from then on.
        /// </summary>
        public TableLayoutModeType TableLayoutMode
        {
            get
            {
                if (this.ViewState[@"_TableLayoutMode"] == null)
                {
                    this.ViewState[@"_TableLayoutMode"] = TableLayoutModeType.View;
                }
                return (TableLayoutModeType)this.ViewState[@"_TableLayoutMode"];
            }
            set
            {
                this.ViewState[@"_TableLayoutMode"] = value;
            }
        }
        #endregion

        #region TableContainer
        /// <summary>
        /// Set by CreateChildControls to the client ID of the inner TableLayout; reads as an empty
        /// string until the child controls are built.
        /// </summary>
        public string TableContainer
        {
            get
            {
                if (this.ViewState[@"_TableContainer"] != null)
                    return this.ViewState[@"_TableContainer"].ToString();

                return string.Empty;
            }
            set
            {
                this.ViewState[@"_TableContainer"] = value;
            }
        }
        #endregion

        #region PlaceName
        /// <summary>
        /// Passed to FormController.GetControlPath when the user control path for a "MetaPrimitive"
        /// item is resolved.
        /// </summary>
        public string PlaceName
        {
            get
            {
                if (this.ViewState[@"_PlaceName"] != null)
                    return this.ViewState[@"_PlaceName"] as string;

                return string.Empty;
            }
            set
            {
                this.ViewState[@"_PlaceName"] = value;
            }
        }
        #endregion

        #region ClassName
        /// <summary>
        /// Together with FormName, it names the document that CreateChildControls loads when none
        /// is held. The getter returns an empty string, never null, when unset.
        /// </summary>
        public string ClassName
        {
            get
            {
                if (this.ViewState[@"ClassName"] != null)
                    return this.ViewState[@"ClassName"] as string;

                return string.Empty;
            }
            set
            {
                this.ViewState[@"ClassName"] = value;
            }
        }
        #endregion

        #region FormName
        public string FormName
        {
            get
            {
                if (this.ViewState[@"FormName"] != null)
                    return this.ViewState[@"FormName"] as string;

                return string.Empty;
            }
            set
            {
                this.ViewState[@"FormName"] = value;
            }
        }
        #endregion



        #region SectionHeaderTemplate

        /// <summary>
        /// Instantiated into each section item, but replaced by a built-in designer or default
        /// header template when it is null or the section's BorderType is 0.
        /// </summary>
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [Browsable(false)]
        [DefaultValue(null)]
        [TemplateContainer(typeof(TableLayoutItem))]
        public ITemplate SectionHeaderTemplate
        {
            get
            {
                return _sectionHeaderTemplate;
            }
            set
            {
                _sectionHeaderTemplate = value;
            }
        }



        #endregion

        #region SectionTableCssClass

        /// <summary>
        /// Applied to a section's nested smart table only when that section's BorderType is 1.
        /// </summary>
        public string SectionTableCssClass
        {
            get
            {
                if (this.ViewState[@"_SectionTableCssClass"] != null)
                    return this.ViewState[@"_SectionTableCssClass"].ToString();

                return "borderType1TableLayoutSection";
            }
            set
            {
                this.ViewState[@"_SectionTableCssClass"] = value;
            }
        }

        #endregion

        #region DesignPrimitiveCssClass

        /// <summary>
        /// Given to every nested SmartTableLayout as its DesignItemCssClass.
        /// </summary>
        public string DesignPrimitiveCssClass
        {
            get
            {
                if (this.ViewState[@"_DesignPrimitiveCssClass"] != null)
                    return this.ViewState[@"_DesignPrimitiveCssClass"].ToString();

                return "designSmartTableLayoutItem";
            }
            set
            {
                this.ViewState[@"_DesignPrimitiveCssClass"] = value;
            }
        }

        #endregion

        #region DesignSectionItemCssClass

        /// <summary>
        /// Given to the outer TableLayout as its DesignItemCssClass.
        /// </summary>
        public string DesignSectionItemCssClass
        {
            get
            {
                if (this.ViewState[@"_DesignSectionItemCssClass"] != null)
                    return this.ViewState[@"_DesignSectionItemCssClass"].ToString();

                return "designTableLayoutItem";
            }
            set
            {
                this.ViewState[@"_DesignSectionItemCssClass"] = value;
            }
        }

        #endregion

        #region DesignTableLayoutCellCssClass

        /// <summary>
        /// Given to the outer TableLayout as its DesignCellCssClass.
        /// </summary>
        public string DesignTableLayoutCellCssClass
        {
            get
            {
                if (this.ViewState[@"_DesignTableLayoutCellCssclass"] != null)
                    return this.ViewState[@"_DesignTableLayoutCellCssclass"].ToString();

                return "designTableLayoutCell";
            }
            set
            {
                this.ViewState[@"_DesignTableLayoutCellCssclass"] = value;
            }
        }

        #endregion

        #region PrimitiveLabelCssClass

        /// <summary>
        /// Set on the label cell whenever a label text from the item's Labels is shown.
        /// </summary>
        public string PrimitiveLabelCssClass
        {
            get
            {
                if (this.ViewState[@"_PrimitiveLabelCssClass"] != null)
                    return this.ViewState[@"_PrimitiveLabelCssClass"].ToString();

                return "labelSmartTableLayoutItem";
            }
            set
            {
                this.ViewState[@"_PrimitiveLabelCssClass"] = value;
            }
        }

        #endregion

        #region ShowDescription

        /// <summary>
        /// When true, each edit control whose meta field has the attribute named by
        /// DescriptionAttribute gets a div with that text after it; the first read stores false.
        /// </summary>
        public bool ShowDescription
        {
            get
            {
                if (this.ViewState[@"ShowDescription"] == null)
                    this.ViewState[@"ShowDescription"] = false;

                return (bool)this.ViewState[@"ShowDescription"];
            }
            set
            {
                this.ViewState[@"ShowDescription"] = value;
            }
        }

        #endregion

        #region DescriptionCssClass

        /// <summary>
        /// Added as the class of the description div only when non-empty; the first read stores an
        /// empty string.
        /// </summary>
        public string DescriptionCssClass
        {
            get
            {
                if (this.ViewState[@"DescriptionCssClass"] == null)
                    this.ViewState[@"DescriptionCssClass"] = @"";

                return this.ViewState[@"DescriptionCssClass"].ToString();
            }
            set
            {
                this.ViewState[@"DescriptionCssClass"] = value;
            }
        }

        #endregion

        #region DescriptionAttribute

        /// <summary>
        /// Key looked up in the meta field's Attributes for the description text; defaults to
        /// "Description" on first read.
        /// </summary>
        public string DescriptionAttribute
        {
            get
            {
                if (this.ViewState[@"DescriptionAttribute"] == null)
                    this.ViewState[@"DescriptionAttribute"] = @"Description";

                return this.ViewState[@"DescriptionAttribute"].ToString();
            }
            set
            {
                this.ViewState[@"DescriptionAttribute"] = value;
            }
        }

        #endregion

        private object _dataItem;
        /// <summary>
        /// Object whose values fill the loaded controls; the MetaObject and EntityObject branches
        /// below are chosen by its runtime type, and it also decides between View and ViewEntity.
        /// It is a plain field, not ViewState, so after a postback it is null unless assigned
        /// again.
        /// </summary>
        public object DataItem
        {
            get { return _dataItem; }
            set { _dataItem = value; }
        }

        /// <summary>
        /// Returns 1 when a document was found and laid out, 0 otherwise; the dataSource argument
        /// is not used. CompositeDataBoundControl keeps this count and, on a later postback, calls
        /// the method again with dataBinding false to rebuild the control tree.
        /// </summary>
        protected override int CreateChildControls(IEnumerable dataSource, bool dataBinding)
        {
            #region " TableLayout "

            TableLayout tLayout = new TableLayout();
            tLayout.ID = "_tLayout";
            // The layout is added before its ClientID is read, so the stored ID includes the
            // prefix of this control's naming container.
            this.Controls.Add(tLayout);

            // Add control ID to Parent
            this.TableContainer = tLayout.ClientID;

            // Design mode css classes
            tLayout.DesignCellCssClass = DesignTableLayoutCellCssClass;
            tLayout.DesignItemCssClass = DesignSectionItemCssClass;

            #endregion

            // Loads the document by ClassName and FormName when none is held, or when the held one
            // has no FormTable or no column list. The setter used here also refreshes ClassName
            // and FormName from the loaded document.
            if ((this.FormDocumentData == null && this.ClassName != null && this.FormName != null) || 
                (this.FormDocumentData.FormTable == null || this.FormDocumentData.FormTable.Columns == null))
            {
                this.FormDocumentData = FormController.LoadFormDocument(this.ClassName, this.FormName);
            }

            // With no document, only the empty TableLayout is left in the tree.
            if(this.FormDocumentData != null)
            {
                FormTable formTable = this.FormDocumentData.FormTable;
                
                // Attach ItemCreated event to TableLayout
                tLayout.ItemCreated += new TableLayout.ItemCreatedEventHandler(tLayout_ItemCreated);
                tLayout.TableLayoutMode = this.TableLayoutMode;

                // Padding is applied only when positive; zero or a negative value leaves the
                // TableLayout's own setting.
                if (formTable.CellPadding > 0)
                {
                    tLayout.TableLayoutCellPadding = formTable.CellPadding;
                }
                // A new style is assigned on every build; Width is parsed with Unit.Parse only
                // when non-empty, so "100%" becomes a percentage unit.
                tLayout.TableLayoutStyle = new TableStyle();
                if (!string.IsNullOrEmpty(formTable.Width))
                {
                    tLayout.TableLayoutStyle.Width = Unit.Parse(formTable.Width);
                }
                // Columns is a semicolon-separated list; empty entries are dropped, so "50%;;50%"
                // yields two columns, and "*" gives an empty width.
                string[] columnWidthsStr = formTable.Columns.Split(new string[] { @";" }, StringSplitOptions.RemoveEmptyEntries);
                List<Unit> columns = new List<Unit>();
                for (int i = 0; i < columnWidthsStr.Length; i++)
                {
                    string width = columnWidthsStr[i];
                    Unit colWidth = Unit.Empty;
                    if (!width.Equals(FormRenderer._emptyColumnUnit))
                    {
                        colWidth = Unit.Parse(width);
                    }
                    columns.Add(colWidth);
                }

                tLayout.TableLayoutColumns = columns;

                // Each row is passed as its cells' ColSpan values joined by semicolons; a row
                // whose cells span 1 and 2 columns becomes "1;2".
                List<string> rows = new List<string>();
                foreach (FormRow row in formTable.Rows)
                {
                    List<string> theRow = new List<string>();
                    foreach (FormCell cell in row.Cells)
                    {
                        theRow.Add(cell.ColSpan.ToString());
                    }

                    rows.Add(string.Join(@";", theRow.ToArray()));
                }

                tLayout.TableLayoutRows = rows;

                // The data source items carry section Uids, which tLayout_ItemCreated uses to find
                // the section each item belongs to.
                FormController ctrl = new FormController(this.FormDocumentData);

                tLayout.DataSource = ctrl.GetTableLayoutDataSource();

                // Binding runs only on a data-binding pass; on the rebuild pass the data source is
                // assigned but DataBind is not called here.
                if (dataBinding)
                {
                    tLayout.DataBind();
                }
                return 1;
            }

            return 0;
        }

        /// <summary>
        /// Handles each section item of the outer layout. It finds the section by the item's Uid
        /// and leaves the item empty when the section is missing or its handler reports it
        /// disabled. Otherwise it adds the header, and for a "SmartTableLayout" control it builds a
        /// nested layout that raises stl_ItemCreated for its items.
        /// </summary>
        private void tLayout_ItemCreated(TableLayoutItemEventArgs e)
        {
            Guid sectionUid = e.Item.Uid;

            FormController controller = new FormController(this.FormDocumentData);
            FormSection section = controller.GetSectionByUid(sectionUid);
            if (section == null)
                return;

            // A handler name that resolves to null leaves the section visible; only a resolved
            // handler whose IsEnable returns false hides it.
            if(!string.IsNullOrEmpty(section.HandlerName))
            {
                // Resolve Handler
                IFormHanlder handler = FormDocument.ResolveHandler(this.FormDocumentData, section.HandlerName);

                if(handler!=null && !handler.IsEnable(this.FormDocumentData))
                {
                    // Do not show this section
                    return;
                }
            }


            // Initialize Header Template for section
            ITemplate headerTemplate = this.SectionHeaderTemplate;
            // The built-in templates are used when no template was supplied or the section has no
            // border; the mode decides between the designer and the default one.
            if (headerTemplate == null || section.BorderType == 0)
            {
                if (this.TableLayoutMode == TableLayoutModeType.Designer)
                {
                    headerTemplate = new TableLayoutHeaderDesignerTemplate();
                }
                else
                {
                    headerTemplate = new TableLayoutHeaderDefaultTemplate();
                }
            }

            // Instantiate template in section
            headerTemplate.InstantiateIn(e.Item);

            // A section without a control keeps only its header.
            if (section.Control == null)
                return;

            // Any other control type also leaves the section with only its header.
            if (section.Control.Type.Equals("SmartTableLayout"))
            {
                SmartTableLayout stl = new SmartTableLayout();
                stl.ItemCreated += new SmartTableLayout.ItemCreatedEventHandler(stl_ItemCreated);
                // The section Uid in "N" format, 32 hex digits with no hyphens, gives each nested
                // layout a distinct ID within the page.
                stl.ID = @"smartTL_" + sectionUid.ToString(@"N");
                e.Item.Controls.Add(stl);
                stl.TableLayoutMode = this.TableLayoutMode;
                stl.DesignItemCssClass = DesignPrimitiveCssClass;

                // As for the outer table, padding is applied only when positive.
                if (section.Control.CellPadding > 0)
                {
                    stl.TableLayoutCellPadding = section.Control.CellPadding;
                }
                if (!string.IsNullOrEmpty(section.Control.Width))
                {
                    stl.TableLayoutStyle.Width = Unit.Parse(section.Control.Width);
                }
                // Only border type 1 gets SectionTableCssClass on the nested table.
                if (section.BorderType == 1)
                {
                    stl.TableLayoutStyle.CssClass = this.SectionTableCssClass;
                }
                // Same parsing as the outer columns: semicolon-separated, empty entries dropped,
                // "*" giving an empty width.
                string[] columnWidthsStr = section.Control.Columns.Split(new string[] { @";" }, StringSplitOptions.RemoveEmptyEntries);
                List<Unit> columns = new List<Unit>();
                for (int i = 0; i < columnWidthsStr.Length; i++)
                {
                    string width = columnWidthsStr[i];
                    Unit colWidth = Unit.Empty;
                    if (!width.Equals(FormRenderer._emptyColumnUnit))
                    {
                        colWidth = Unit.Parse(width);
                    }
                    columns.Add(colWidth);
                }
                stl.SmartTableLayoutColumns = columns;

                // Items for this section come from the controller, keyed by the section's Uid
                // parsed from its string form.
                stl.DataSource = controller.GetSmartTableLayoutDataSource(new Guid(section.Uid));                
            }
        }

        /// <summary>
        /// Handles each item of a nested layout. It finds the FormItem by Uid, honours its handler,
        /// works out the form type, and then, for a "MetaPrimitive" or "CustomControl" item,
        /// optionally builds a one-row label table and loads a user control into the control cell
        /// or straight into the item. Other control types add nothing.
        /// </summary>
        private void stl_ItemCreated(SmartTableLayoutItemEventArgs e)
        {
            Guid uid = e.Item.Uid;

            FormController controller = new FormController(this.FormDocumentData);
            FormItem item = controller.GetSTLItemByUid(uid);
            if (item == null)
                return;

            // Check if handler is enabled
            if (!string.IsNullOrEmpty(item.HandlerName))
            {
                // Resolve Handler
                IFormHanlder handler = FormDocument.ResolveHandler(this.FormDocumentData, item.HandlerName);

                if (handler != null && !handler.IsEnable(this.FormDocumentData))
                {
                    // Do not show this item
                    return;
                }
            }

            // Called for every item, but DefineFormType returns the stored FormType once it has
            // been set.
            string formType = DefineFormType(FormDocumentData.DocumentType);

            Control targetControl = null;

            // Control.Source names a meta field of the owner class, or "owner.embedded" for a
            // field of an aggregated class.
            if (item.Control.Type.Equals("MetaPrimitive"))
            {
                string controlName = item.Control.Source;
                string embeddedControlName = string.Empty;
                // Support For Aggregation
                MetaField ownerField = null;
                // Handle Dotted Notation for Aggregations
                MetaClass metaClass = MetaDataWrapper.GetMetaClassByName(this.FormDocumentData.Owner);
                MetaField embedField = null;
                MetaClass embedClass = null;
                // Splits a dotted source such as "Address.City" into controlName "Address" and
                // embeddedControlName "City"; any further parts are ignored.
                if (controlName.Contains(@"."))
                {
                    string[] parts = controlName.Split(new string[] { "." }, StringSplitOptions.RemoveEmptyEntries);
                    controlName = parts[0];
                    embeddedControlName = parts[1];

                    // A field not declared on the owner class is looked up on its CardOwner
                    // instead.
                    if(!metaClass.Fields.Contains(controlName))
                    {
                        // Check all cards based on owner 
                        metaClass = metaClass.CardOwner;
                    }

                    ownerField = metaClass.Fields[controlName];

                    // For an aggregation, the embedded field is found in the class named by the
                    // owner field's "MetaClassName" attribute, or in that class's CardOwner.
                    if(ownerField.IsAggregation)
                    {
                        embedClass = MetaDataWrapper.GetMetaClassByName(ownerField.Attributes["MetaClassName"].ToString());
                        if(!embedClass.Fields.Contains(embeddedControlName))
                        {
                            embedClass = embedClass.CardOwner;
                        }
                        embedField = embedClass.Fields[embeddedControlName];
                    }
                }
                else
                {
                    // For FK
                    if (!metaClass.Fields.Contains(controlName))
                    {
                        // Check all cards based on owner 
                        if (metaClass.IsCard)
                        {
                            metaClass = metaClass.CardOwner;
                        }
                    }

                    if (metaClass != null)
                    {
                        // Populate ownerField
                        ownerField = metaClass.Fields[controlName];

                        // Usually Primary Keys are skipped, thus we need to process values for them manually
                        if (ownerField != null && ownerField.InPrimaryKey)
                        {
                            // set PK for entity
                            EntityObject entity = this.DataItem as EntityObject;
                            if (entity != null)
                            {
                                // Copies PrimaryKeyId into the property named after the key field,
                                // so reads of that field by name return the key.
                                entity[ownerField.Name] = entity.PrimaryKeyId;
                            }
                        }
                    }
                }


                // Without a resolved owner field, the item is left empty.
                if (ownerField == null)
                    return;

                // With a label shown, or in Designer mode, the item gets a full-width one-row
                // table of a label cell and a control cell; otherwise the control goes straight
                // into the item.
                if (item.ShowLabel || this.TableLayoutMode == TableLayoutModeType.Designer)
                {
                    Table itemTable = new Table();
                    e.Item.Controls.Add(itemTable);
                    itemTable.CellPadding = 0;
                    itemTable.CellSpacing = 0;
                    itemTable.Width = Unit.Percentage(100);
                    TableRow labelRow = new TableRow();
                    itemTable.Rows.Add(labelRow);

                    // Label Cell
                    TableCell labelCell = new TableCell();
                    labelRow.Cells.Add(labelCell);
                    labelCell.VerticalAlign = VerticalAlign.Top;
                    if (!string.IsNullOrEmpty(item.LabelWidth))
                    {
                        labelCell.Width = Unit.Parse(item.LabelWidth);
                    }
                    // In Designer mode a hidden label is shown as a placeholder built from the
                    // friendly names in angle brackets, written as HTML entities, such as "<Owner
                    // - Embedded>".
                    if (!item.ShowLabel && this.TableLayoutMode == TableLayoutModeType.Designer)
                    {
                        labelCell.Style.Add(@"color", @"#aeaeae");
                        string labelText = string.Empty;
                        if (embedField != null)
                            labelText = String.Format(@"{0} - {1}", CHelper.GetResFileString(ownerField.FriendlyName), CHelper.GetResFileString(embedField.FriendlyName));
                        else
                            labelText = CHelper.GetResFileString(ownerField.FriendlyName);

                        labelCell.Text = string.Format(@"&lt;{0}&gt;", labelText);
                    }
                    else
                    {
                        // With no labels, the label cell stays empty but still takes space.
                        if (item.Labels.Count > 0)
                        {
                            string itemLabel = item.Labels[0].Title;
                            // The "[MC_DefaultLabel]" title is replaced by the field's friendly
                            // name plus a colon; for an embedded field, Designer mode shows "owner
                            // - embedded" and other modes only the embedded name. Any other title
                            // goes through CHelper.GetResFileString.
                            if (itemLabel == @"[MC_DefaultLabel]")
                            {
                                if (embedField != null)
                                {
                                    if (this.TableLayoutMode == TableLayoutModeType.Designer)
                                        itemLabel = String.Format(@"{0} - {1}", CHelper.GetResFileString(ownerField.FriendlyName), CHelper.GetResFileString(embedField.FriendlyName));
                                    else
                                        itemLabel = CHelper.GetResFileString(embedField.FriendlyName);
                                }
                                else
                                {
                                    itemLabel = CHelper.GetResFileString(ownerField.FriendlyName);
                                }
                                itemLabel += @":";
                            }
                            else
                            {
                                itemLabel = CHelper.GetResFileString(itemLabel);
                            }

                            labelCell.Text = itemLabel;
                            labelCell.CssClass = this.PrimitiveLabelCssClass;
                        }
                    }

                    // Control Cell
                    TableCell controlCell = new TableCell();
                    labelRow.Cells.Add(controlCell);
                    controlCell.VerticalAlign = VerticalAlign.Top;
                    targetControl = controlCell;
                }
                else
                {
                    targetControl = e.Item;
                }

                if (targetControl != null)
                {
                    // The path comes from the form type name, owner class, item source and
                    // PlaceName; an empty path leaves the cell without a control.
                    string controlPath = FormController.GetControlPath(formType, this.FormDocumentData.Owner, item.Control.Source, this.PlaceName);
                    if (!string.IsNullOrEmpty(controlPath))
                    {
                        Control ctrl = this.Page.LoadControl(controlPath);

                        if (ctrl != null)
                        {
                            // The ID is built from the item's uid, so each loaded control in the
                            // form gets its own name.
                            ctrl.ID = @"Cntrl_" + item.Uid;
                            targetControl.Controls.Add(ctrl);

                            // Three kinds of loaded control are configured: IEditControl, BaseType
                            // and BaseEntityType; any other control is only added.
                            if (ctrl is IEditControl)
                            {
                                IEditControl editControl = ctrl as IEditControl;
                                // Gets the full source, including a dotted embedded part.
                                editControl.FieldName = item.Control.Source;
                                if (item.RowSpan > 1)
                                    editControl.RowCount = item.RowSpan;
                                MetaField metaField = FormController.GetMetaField(this.FormDocumentData.Owner, item.Control.Source);
                                editControl.AllowNulls = metaField.IsNullable;
                                editControl.BindData(metaField);
                                // Read-only in Designer mode or when the item's control says so;
                                // file fields and primary key fields are then forced read-only
                                // whatever those settings were.
                                editControl.ReadOnly = this.TableLayoutMode == TableLayoutModeType.Designer || item.Control.ReadOnly;
                                if (metaField.GetOriginalMetaType().McDataType == McDataType.File || metaField.InPrimaryKey)
                                {
                                    editControl.ReadOnly = true;
                                }
                                editControl.TabIndex = item.TabIndex;
                                // A MetaObject is read through Properties by source name or
                                // through the nested object for an embedded field. An EntityObject
                                // is read the same way, except that a primary key field takes
                                // PrimaryKeyId.
                                if (this.DataItem != null)
                                {
                                    if (this.DataItem is MetaObject)
                                    {
                                        if (embedField == null)
                                        {
                                            editControl.Value = ((MetaObject)this.DataItem).Properties[item.Control.Source].Value;
                                        }
                                        else
                                        {
                                            // The owner field's value is taken as the nested
                                            // MetaObject, then indexed by the embedded field name.
                                            MetaObject embedMo = (MetaObject)((MetaObject)this.DataItem)[controlName];
                                            editControl.Value = embedMo[embeddedControlName];
                                        }
                                    }
                                    else if (this.DataItem is EntityObject)
                                    {
                                        if (embedField == null)
                                        {
                                            EntityObject eo = (EntityObject)this.DataItem;
                                            editControl.Value = !metaField.InPrimaryKey ? eo.Properties[item.Control.Source].Value : eo.PrimaryKeyId;
                                        }
                                        else
                                        {
                                            EntityObject embedEo = (EntityObject)((EntityObject)this.DataItem)[controlName];
                                            editControl.Value = embedEo[embeddedControlName];
                                        }
                                    }
                                }
                                else if (this.TableLayoutMode == TableLayoutModeType.Designer)
                                {
                                    editControl.Value = DefaultValue.Evaluate(FormController.GetMetaField(this.FormDocumentData.Owner, item.Control.Source));
                                }

                                if (this.ShowDescription)
                                {
                                    // The description div follows the control in the same target
                                    // and appears only when the attribute exists.
                                    if (metaField.Attributes.ContainsKey(this.DescriptionAttribute))
                                    {
                                        System.Web.UI.HtmlControls.HtmlGenericControl lbl = new System.Web.UI.HtmlControls.HtmlGenericControl(@"div");
                                        targetControl.Controls.Add(lbl);

                                        // InnerText HTML-encodes the text, so markup in the
                                        // description is shown literally.
                                        lbl.InnerText = CHelper.GetResFileString(metaField.Attributes[this.DescriptionAttribute].ToString());
                                        if (!string.IsNullOrEmpty(this.DescriptionCssClass))
                                        {
                                            lbl.Attributes.Add(@"class", this.DescriptionCssClass);
                                        }
                                    }
                                }
                            }
                            else if (ctrl is BaseType)
                            {
                                // FieldName is the embedded name for a dotted source and the owner
                                // field name otherwise; the label text is emptied and ShowLabel
                                // copied from the item.
                                BaseType bt = ctrl as BaseType;
                                bt.FieldName = string.IsNullOrEmpty(embeddedControlName) ? controlName : embeddedControlName;
                                bt.ShowLabel = item.ShowLabel;
                                bt.Label = @"";
                                // Binds only to a MetaObject; for an embedded field the nested
                                // object is bound instead of the data item.
                                if (this.DataItem != null && this.DataItem is MetaObject)
                                {
                                    if (embedField == null)
                                    {
                                        bt.DataItem = (MetaObject)this.DataItem;
                                    }
                                    else
                                    {
                                        bt.DataItem = (MetaObject)((MetaObject)this.DataItem)[controlName];
                                    }
                                    bt.DataBind();
                                }
                            }
                            else if (ctrl is BaseEntityType)
                            {
                                BaseEntityType bt = ctrl as BaseEntityType;
                                bt.FieldName = string.IsNullOrEmpty(embeddedControlName) ? controlName : embeddedControlName;
                                bt.ShowLabel = item.ShowLabel;
                                bt.Label = @"";
                                // Binds only to an EntityObject; for an embedded field the nested
                                // entity first gets its MetaClassName from the owner field's
                                // "MetaClassName" attribute.
                                if (this.DataItem != null && this.DataItem is EntityObject)
                                {
                                    if (embedField == null)
                                    {
                                        bt.DataItem = (EntityObject)this.DataItem;
                                    }
                                    else
                                    {
                                        EntityObject eo = ((EntityObject)this.DataItem)[controlName] as EntityObject;
                                        MetaField metaField = MetaDataWrapper.GetMetaFieldByName(this.FormDocumentData.Owner, controlName);
                                        eo.MetaClassName = metaField.Attributes.GetValue<string>("MetaClassName");
                                        bt.DataItem = eo;
                                    }
                                    bt.DataBind();
                                }
                            }
                        }
                    }
                }
            }
            else if (item.Control.Type.Equals("CustomControl"))
            {
                // Same label table as for a meta primitive, but the designer placeholder shows the
                // control type and the label text comes from the current-culture label.
                if (item.ShowLabel || this.TableLayoutMode == TableLayoutModeType.Designer)
                {
                    Table itemTable = new Table();
                    e.Item.Controls.Add(itemTable);
                    itemTable.CellPadding = 0;
                    itemTable.CellSpacing = 0;
                    itemTable.Width = Unit.Percentage(100);
                    TableRow labelRow = new TableRow();
                    itemTable.Rows.Add(labelRow);

                    // Label Cell
                    TableCell labelCell = new TableCell();
                    labelRow.Cells.Add(labelCell);
                    labelCell.VerticalAlign = VerticalAlign.Top;
                    if (!string.IsNullOrEmpty(item.LabelWidth))
                    {
                        labelCell.Width = Unit.Parse(item.LabelWidth);
                    }
                    if (!item.ShowLabel && this.TableLayoutMode == TableLayoutModeType.Designer)
                    {
                        labelCell.Style.Add(@"color", @"#aeaeae");
                        string labelText = CHelper.GetResFileString(item.Control.Type);
                        labelCell.Text = string.Format(@"&lt;{0}&gt;", labelText);
                    }
                    else
                    {
                        if (item.Labels.Count > 0)
                        {
                            string itemLabel = BaseFormController.GetCurrentCultureLabel(item);
                            itemLabel = CHelper.GetResFileString(itemLabel);

                            labelCell.Text = itemLabel;
                            labelCell.CssClass = this.PrimitiveLabelCssClass;
                        }
                    }

                    // Control Cell
                    TableCell controlCell = new TableCell();
                    labelRow.Cells.Add(controlCell);
                    controlCell.VerticalAlign = VerticalAlign.Top;
                    targetControl = controlCell;
                }
                else
                {
                    targetControl = e.Item;
                }

                if (targetControl != null)
                {
                    // The user control path is stored directly in the item's control property
                    // data, with no lookup.
                    string controlPath = item.Control.Property.Data;
                    if (!string.IsNullOrEmpty(controlPath))
                    {
                        Control ctrl = this.Page.LoadControl(controlPath);

                        if (ctrl != null)
                        {
                            ctrl.ID = @"Cntrl_" + item.Uid;
                            targetControl.Controls.Add(ctrl);

                            // An IFormDocumentControl loads its own values from DataItem, which
                            // may be null.
                            if (ctrl is IFormDocumentControl)
                            {
                                ((IFormDocumentControl)ctrl).LoadControlValues(this.DataItem);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the form type name used to resolve control paths. An assigned FormType is
        /// returned as is. In Designer mode the type is View, or ViewEntity for an EntityObject.
        /// Otherwise the three view ids map the same way and every other id, known or not, gives
        /// Edit; "[MC_GeneralViewForm]" with an EntityObject returns "ViewEntity". The result is
        /// stored in FormType, so later calls return it at once.
        /// </summary>
        private string DefineFormType(string metaUITypeId)
        {
            if (this.FormType != FormType.NotAssigned)
            {
                return this.FormType.ToString();
            }

            if (this.TableLayoutMode == TableLayoutModeType.Designer)
            {
                if (this.DataItem is EntityObject)
                {
                    this.FormType = FormType.ViewEntity;
                }
                else
                {
                    this.FormType = FormType.View;
                }

                return this.FormType.ToString();
            }

            FormType formType = FormType.Edit;
            switch (metaUITypeId)
            {
                case @"[MC_ShortViewForm]":
                case @"[MC_GeneralViewForm]":
                case @"[MC_GeneralViewForm_History]":
                    if (this.DataItem is EntityObject)
                    {
                        formType = FormType.ViewEntity;
                    }
                    else
                    {
                        formType = FormType.View;
                    }
                    break;
                case @"[MC_CreateForm]":
                case @"[MC_PublicEditForm]":
                default:
                    formType = FormType.Edit;
                    break;
            }

            this.FormType = formType;

            return this.FormType.ToString();
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
        }

        protected override void OnPreRender(EventArgs e)
        {
            // Scripts are registered before the base pre-render step, while the page can still
            // accept client script blocks.
            RegisterScripts();
            base.OnPreRender(e);
        }

        private void RegisterScripts()
        {
            // ************** CSS StyleSheet Block **************
            if (!this.Page.ClientScript.IsClientScriptBlockRegistered(this.Page.GetType(), FormRenderer._cssGuid))
            {
                // The link points at the stylesheet embedded in this control's assembly, served
                // through a web resource URL.
                this.Page.ClientScript.RegisterClientScriptBlock(this.Page.GetType(), FormRenderer._cssGuid,
                                            String.Format(@"<link type='text/css' rel='stylesheet' href='{0}' />",
                                            this.Page.ClientScript.GetWebResourceUrl(this.GetType(), @"Mediachase.BusinessFoundation.MetaForm.TableLayoutStyle.css")));
            }
        }
    }
}
