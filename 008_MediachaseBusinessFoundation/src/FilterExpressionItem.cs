/*
 * Renders one row of a filter expression tree as a composite web control: indentation images, add
 * and delete buttons, an And/Or selector for block rows, and for element or method rows a field
 * dropdown, an optional method dropdown with a parameter control, a condition dropdown and a
 * condition value editor. The node being edited is kept in view state as CurrentNode. The owning
 * FilterExpressionBuilder supplies the provider of fields, methods and conditions, and rebuilds
 * every row through PerformControls after a structural change. OnLoad forces the child controls
 * and data binding into existence, the postback handlers then change CurrentNode, and OnPreRender
 * copies the editors' values back into the node and sets image URLs and client-side show/hide
 * behaviour.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Web.UI;
using System.Web.UI.WebControls;
using Mediachase.BusinessFoundation;
using System.Web.UI.HtmlControls;
using Mediachase.BusinessFoundation.Core.Business;

namespace Mediachase.BusinessFoundation
{
    /// <summary>
    /// Needs a FilterExpressionBuilder at construction, because the builder is held only in a field
    /// and is never saved to view state; a postback must recreate the item with the same builder.
    /// </summary>
    public class FilterExpressionItem : CompositeDataBoundControl
    {
        /// <summary>
        /// Fixed keys that never come from the provider: the Or and And keys are ddFields item
        /// values that turn the row into a block, and chooseBlock is the placeholder "Choose" item
        /// and the key imgAdd_Click gives to new child nodes.
        /// </summary>
        public const string filterOrBlock = "CDCBED98-E548-4fe3-A5B0-59AD4F8FD5B8";
        public const string filterAndBlock = "34792D28-2B1C-4519-892C-0E7386364142";
        public const string chooseBlock = "F8BA7413-CB13-4077-B67A-F238BBFF3A02";

        /// <summary>
        /// Attribute stamped with value "1" on every dropdown placed directly in divMain by
        /// BindImageUrls, marking the dropdowns that are hidden behind a clickable label.
        /// </summary>
        public const string changeVisibilityAttr = "changeVisibility";

        #region Properties

        /// <summary>
        /// True for the row that adds a child: that row shows only imgAdd, gets no And/Or or field
        /// dropdowns, and is indented one level deeper by OutlineLevel. Missing from view state
        /// means false.
        /// </summary>
        public bool AddElement
        {
            get
            {
                if (ViewState["_AddElement"] == null) return false;
                else return Convert.ToBoolean(ViewState["_AddElement"].ToString(), System.Globalization.CultureInfo.InvariantCulture);
            }
            set { ViewState["_AddElement"] = value; }
        }

        FilterExpressionBuilder _controlContainer = null;

        FilterExpressionBuilder ControlContainer
        {
            get
            {
                return _controlContainer;
            }
            set
            {
                _controlContainer = value;
            }
        }

        /// <summary>
        /// Passed unchanged to every provider call, so the methods and conditions offered depend on
        /// it; an unset value reads as an empty string.
        /// </summary>
        public string ExpressionPlace
        {
            get
            {
                if (ViewState["ExpressionPlace"] == null)
                    return String.Empty;
                else
                    return ViewState["ExpressionPlace"].ToString();
            }
            set { ViewState["ExpressionPlace"] = value; }
        }

        /// <summary>
        /// Set by ddFields_SelectedIndexChanged and kept in view state; while it is true, the next
        /// ddConditions_SelectedIndexChanged only resets it to false instead of rebuilding the
        /// condition editor.
        /// </summary>
        private bool fieldChanged
        {
            get
            {
                if (ViewState["_fieldChanged"] == null) return false;
                else return Convert.ToBoolean(ViewState["_fieldChanged"].ToString(), System.Globalization.CultureInfo.InvariantCulture);
            }
            set { ViewState["_fieldChanged"] = value; }
        }

        /// <summary>
        /// Reading it throws when view state holds no node. The constructor always stores one, so
        /// the getter only fails if view state has lost it. Since the node sits in view state,
        /// FilterExpressionNode must be a type view state can persist.
        /// </summary>
        public FilterExpressionNode CurrentNode
        {
            get
            {
                if (ViewState["_CurrentNode"] == null)
                    throw new InvalidOperationException("No value for ViewState Key '_CurrentNode'");
                return (FilterExpressionNode)ViewState["_CurrentNode"];
            }
            set
            {
                ViewState["_CurrentNode"] = value;
            }
        }

        /// <summary>
        /// Recomputed from the builder on every read, based on this node's parent;
        /// ddFields_SelectedIndexChanged calls ClearNewElementsCollection on the builder after
        /// using it.
        /// </summary>
        public FilterExpressionNodeCollection NewElementsCollection
        {
            get { return ControlContainer.NewElementsCollection(CurrentNode.ParentNode); }
        }
        #endregion

        #region Constructor
        /// <summary>
        /// Starts with a new node keyed by a fresh GUID; callers can replace it through the public
        /// CurrentNode setter before the controls are built.
        /// </summary>
        public FilterExpressionItem(FilterExpressionBuilder container)
        {
            ControlContainer = container;
            CurrentNode = new FilterExpressionNode(Guid.NewGuid().ToString());
        }
        #endregion

        #region Events
        /// <summary>
        /// Child controls must exist by the end of Load, because postback change and click events
        /// are raised after Load and their handlers read ddFields, ddConditions, lblFields and the
        /// other fields that CreateChildControls assigns.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            EnableViewState = true;
            RequiresDataBinding = true;
            EnsureChildControls();
            EnsureDataBound();
        }

        /// <summary>
        /// Runs after the event handlers, so the value typed into the condition editor and the
        /// method parameters are written into CurrentNode and persist in view state. Either editor
        /// is null when the row did not create it.
        /// </summary>
        protected override void OnPreRender(EventArgs e)
        {
            if (ctrlCondition != null)
                CurrentNode.Value = ctrlCondition.Value;
            if (ctrlFuncParams != null)
                CurrentNode.Method.Params = ctrlFuncParams.Value;

            BindImageUrls();
        }
        #endregion

        #region Methods
        /// <summary>
        /// Must run after CreateChildControls, because it sets properties on controls created
        /// there. Every image comes from an embedded web resource of this type, and the add and
        /// delete buttons swap to a stronger image on mouseover and back on mouseout.
        /// </summary>
        private void BindImageUrls()
        {
            imgAdd.ImageUrl = Page.ClientScript.GetWebResourceUrl(GetType(), "Mediachase.BusinessFoundation.FilterExpression.Images.addLight.png");
            imgDelete.ImageUrl = Page.ClientScript.GetWebResourceUrl(GetType(), "Mediachase.BusinessFoundation.FilterExpression.Images.deleteLightGray.png");
            imgDelete.Attributes.Add("onmouseover", String.Format("this.src = '{0}';", Page.ClientScript.GetWebResourceUrl(GetType(), "Mediachase.BusinessFoundation.FilterExpression.Images.delete.png")));
            imgDelete.Attributes.Add("onmouseout", String.Format("this.src = '{0}';", Page.ClientScript.GetWebResourceUrl(GetType(), "Mediachase.BusinessFoundation.FilterExpression.Images.deleteLightGray.png")));
            imgAdd.Attributes.Add("onmouseover", String.Format("this.src = '{0}'; ", Page.ClientScript.GetWebResourceUrl(GetType(), "Mediachase.BusinessFoundation.FilterExpression.Images.add.png")));
            imgAdd.Attributes.Add("onmouseout", String.Format("this.src = '{0}';", Page.ClientScript.GetWebResourceUrl(GetType(), "Mediachase.BusinessFoundation.FilterExpression.Images.addLight.png")));
			imgCorner.ImageUrl = Page.ClientScript.GetWebResourceUrl(GetType(), "Mediachase.BusinessFoundation.FilterExpression.Images.corner.gif");

            // Corner images, including imgCorner whose ID is null, are skipped by the ID check;
            // the "corner_N" ones get the vertical line image. Each dropdown is hidden, and each
            // label div gets a click handler that shows its previous sibling and hides itself.
            // This works because CreateChildControls always adds a label directly after its
            // dropdown.
            foreach (Control ctrl in divMain.Controls)
            {
                if (ctrl is Image)
                {
                    if (ctrl.ID != null && ctrl.ID.StartsWith("corner"))
                    {
						((Image)ctrl).ImageUrl = Page.ClientScript.GetWebResourceUrl(GetType(), "Mediachase.BusinessFoundation.FilterExpression.Images.cornerv.gif");
                    }
                }
                if (ctrl is DropDownList)
                {
                    ((DropDownList)ctrl).Style.Add(HtmlTextWriterStyle.Display, "none");
                    ((DropDownList)ctrl).CssClass = "dropLabelSize";
                    ((DropDownList)ctrl).Attributes.Add(FilterExpressionItem.changeVisibilityAttr, "1");
                }
                // Read-only nodes get no click handler, so their labels can never be swapped for
                // the dropdown.
                if (ctrl is HtmlGenericControl && !CurrentNode.ReadOnly)
                {
                    ((HtmlGenericControl)ctrl).Attributes.Add("onclick", "this.previousSibling.style.display = 'inline'; this.style.display = 'none';");
                    ((HtmlGenericControl)ctrl).TagName = "div";
                    ((HtmlGenericControl)ctrl).Style.Add(HtmlTextWriterStyle.Display, "inline");
                }
            }

            // A placeholder row created by imgAdd_Click shows its field dropdown open at once,
            // since there is no chosen value yet to show as a label.
            if (CurrentNode.Key == chooseBlock && ddFields != null)
            {
                ddFields.Style.Add(HtmlTextWriterStyle.Display, "inline");
                lblFields.Style.Add(HtmlTextWriterStyle.Display, "none");
            }
            if (CurrentNode.ReadOnly)
                imgDelete.Visible = false;
        }

        /// <summary>
        /// Ignores dataSource and builds everything from CurrentNode and AddElement. The order in
        /// which controls are added to divMain matters to BindImageUrls and to the rendered layout.
        /// Returns 1 as the item count.
        /// </summary>
        protected override int CreateChildControls(System.Collections.IEnumerable dataSource, bool dataBinding)
        {
            // Build Child Controls, for Collection (depends on node level) of images
            divMain = new Panel();
            divMain.ID = "divMain";
            divMain.Style.Add(HtmlTextWriterStyle.Height, "20px");
            
            // One corner image per indentation level; for example, a node with two ancestors gets
            // corner_0 and corner_1, followed by imgCorner.
            for (int i = 0; i < OutlineLevel(CurrentNode); i++)
            {
                
                Image img = new Image();
                img.ID = String.Format("corner_{0}", i);
                divMain.Controls.Add(img);
            }

            imgCorner = new Image();
            divMain.Controls.Add(imgCorner);

            // Add images
            imgAdd = new ImageButton();
            imgAdd.ID = "imgAdd";
            imgAdd.CausesValidation = false;
            divMain.Controls.Add(imgAdd);

            imgDelete = new ImageButton();
            imgDelete.ID = "imgDelete";
            imgDelete.CausesValidation = false;

            divMain.Controls.Add(imgDelete);
            // Both buttons start hidden; the branches below make at most one of them visible.
            imgAdd.Visible = false;
            imgDelete.Visible = false;

            // Only block rows reach this branch, that is, nodes that are neither Element nor
            // MethodBlock and are not the add row; they get an And/Or selector and a delete
            // button.
            if (CurrentNode.NodeType != FilterExpressionNodeType.Element && !AddElement && CurrentNode.NodeType != FilterExpressionNodeType.MethodBlock)
            {
                ddAndOr = new DropDownList();
                ddAndOr.ID = "ddAndOr";
                ddAndOr.AutoPostBack = true;
                ddAndOr.CausesValidation = false;

                lblAndOr = new HtmlGenericControl();
                lblAndOr.ID = "lblAndOr";
                lblAndOr.TagName = "div";
                lblAndOr.Attributes.Add("class", "dropLabel dropLabelRed");

                // The And/Or choices are offered only when the builder enables blocks or when this
                // node has no parent.
                if(ControlContainer.BlockEnable || CurrentNode.ParentNode == null)
                {
                    ddAndOr.Items.Add(new ListItem(GlobalResource.GetString("{IbnFramework.Filter:ddBlockAnd}"), FilterExpressionNodeType.AndBlock.ToString()));
                    ddAndOr.Items.Add(new ListItem(GlobalResource.GetString("{IbnFramework.Filter:ddBlockOr}"), FilterExpressionNodeType.OrBlock.ToString()));
                }

                ddAndOr.DataBind();

                // Index 0 is AndBlock and index 1 is OrBlock, in the order the items were added,
                // so any block type other than AndBlock shows as Or.
                if (CurrentNode.NodeType == FilterExpressionNodeType.AndBlock)
                    ddAndOr.SelectedIndex = 0;
                else
                    ddAndOr.SelectedIndex = 1;
                lblAndOr.InnerText = ddAndOr.SelectedItem.Text;

                // The handler only changes the node type and the label text; it does not rebuild
                // the tree.
                ddAndOr.SelectedIndexChanged += new EventHandler(ddAnOr_SelectedIndexChanged);

                divMain.Controls.Add(ddAndOr);
                divMain.Controls.Add(lblAndOr);

                imgDelete.Visible = true;
            }
            else
            {
                // A non-add row whose key equals Guid.Empty gets a fixed And text and neither
                // button. Any other element or method row gets the delete button, and the add row
                // gets the add button.
                if(CurrentNode.Key == Guid.Empty.ToString() && !AddElement)
                {
                    LiteralControl ltr = new LiteralControl();
                    ltr.Text = GlobalResource.GetString("{IbnFramework.Filter:ddBlockAnd}");
                    divMain.Controls.Add(ltr);
                }
                else
                {
                    if (AddElement)
                        imgAdd.Visible = true;
                    else
                        imgDelete.Visible = true;
                }
            }

            // Methods 
            ddFunctions = new DropDownList();
            ddFunctions.ID = "ddFunctions";
            ddFunctions.DataTextField = "Name";
            ddFunctions.DataValueField = "Key";
            ddFunctions.AutoPostBack = true;
            ddFunctions.DataSource = ControlContainer.Provider.GetElementMethods(ExpressionPlace, CurrentNode);

            ddFunctions.Visible = CurrentNode.NodeType == FilterExpressionNodeType.MethodBlock;

            ddFunctions.DataBind();

            // Preselects the node's method by key; if no key matches, no item is marked selected
            // and the dropdown falls back to its first item.
            if (CurrentNode.Method != null)
            {
                foreach (ListItem item in ddFunctions.Items)
                {
                    item.Selected = false;
                    if (item.Value == CurrentNode.Method.Key)
                        item.Selected = true;
                }
            }
            if (CurrentNode.NodeType == FilterExpressionNodeType.MethodBlock)
            {
                divMain.Attributes.Add("class", "dropLabelMethod");
            }

            lblFunctions = new System.Web.UI.HtmlControls.HtmlGenericControl();
            lblFunctions.ID = "lblFunctions";
            lblFunctions.TagName = "div";
            lblFunctions.Visible = CurrentNode.NodeType == FilterExpressionNodeType.MethodBlock;
            lblFunctions.Attributes.Add("class", "dropLabel dropLabelGreen");
            if (ddFunctions.SelectedItem != null)
                lblFunctions.InnerText = ddFunctions.SelectedItem.Text;

            // Field, method and condition editing exists only on non-add rows of type Element or
            // MethodBlock; every other row leaves these fields null.
            if (!AddElement)
            {
                if (CurrentNode.NodeType == FilterExpressionNodeType.Element || CurrentNode.NodeType == FilterExpressionNodeType.MethodBlock)
                {
                    // Add element filter dropdown
                    ddFields = new DropDownList();
                    ddFields.ID = "ddFields";

                    lblFields = new System.Web.UI.HtmlControls.HtmlGenericControl();
                    lblFields.ID = "lblFields";
                    lblFields.TagName = "div";
                    lblFields.Attributes.Add("class", "dropLabel dropLabelBlue");

                    FilterExpressionNodeCollection newItems = new FilterExpressionNodeCollection();
                    // An unnamed node, such as a new placeholder, lists Choose, and And and Or
                    // when blocks are enabled, ahead of the elements available under its parent.
                    if (String.IsNullOrEmpty(CurrentNode.Name))
                    {
                        newItems.AddRange(generateBlockItems());
                    }
                    newItems.AddRange(NewElementsCollection);

                    foreach (FilterExpressionNode node in newItems)
                    {
                        ListItem newItem = new ListItem(node.Name, node.Key);
                        // Elements that are method blocks are shown in bold in the list.
                        if (node.NodeType == FilterExpressionNodeType.MethodBlock)
                        {
                            newItem.Attributes.CssStyle.Add("font-weight", "bold");
                        }
                        ddFields.Items.Add(newItem);
                    }
                    
                    ddFields.CausesValidation = false;

                    // With blocks enabled, items 0 to 2 are Choose, And and Or, so Choose is shown
                    // in italics and the two block entries in bold. The count check avoids
                    // indexing past a short list.
                    if (String.IsNullOrEmpty(CurrentNode.Name) && ddFields.Items.Count > 2)
                    {
                        ddFields.Items[0].Attributes.CssStyle.Add(HtmlTextWriterStyle.FontStyle, "italic");
                        if (ControlContainer.BlockEnable)
                        {
                            ddFields.Items[1].Attributes.CssStyle.Add(HtmlTextWriterStyle.FontWeight, "bold");
                            ddFields.Items[2].Attributes.CssStyle.Add(HtmlTextWriterStyle.FontWeight, "bold");
                        }
                    }

                    // Selection is matched on the display text against CurrentNode.Name, and the
                    // first match wins. If nothing matches, every item is cleared and the dropdown
                    // shows its first item, which for an unnamed node is Choose.
                    ddFields.SelectedIndex = 0;

                    foreach (ListItem item in ddFields.Items)
                    {
                        item.Selected = false;
                        if (item.Text == CurrentNode.Name)
                        {
                            item.Selected = true;
                            break;
                        }
                    }

                    lblFields.InnerText = ddFields.SelectedItem.Text;

                    ddFields.AutoPostBack = true;

                    divMain.Controls.Add(ddFields);
                    divMain.Controls.Add(lblFields);

                    // Add Methods
                    if (CurrentNode.NodeType == FilterExpressionNodeType.MethodBlock && !AddElement)
                    {                        
                        divMain.Controls.Add(ddFunctions);
                        divMain.Controls.Add(lblFunctions);
                    }

                    // Element Conditions
                    {
                        ddConditions = new DropDownList();
                        ddConditions.ID = "ddConditions";
                        ddConditions.CausesValidation = false;

                        lblConditions = new System.Web.UI.HtmlControls.HtmlGenericControl();
                        lblConditions.ID = "lblConditions";
                        lblConditions.TagName = "div";
                        lblConditions.Attributes.Add("class", "dropLabel dropLabelGreen");
                        // A method block without a method takes the one matching the current
                        // ddFunctions selection, looked up by key in the provider's collection.
                        if (CurrentNode.NodeType == FilterExpressionNodeType.MethodBlock && CurrentNode.Method == null)
                        {
                            CurrentNode.Method = ControlContainer.Provider.GetElementMethods(ExpressionPlace, CurrentNode)[ddFunctions.SelectedValue];
                        }

                        // While the placeholder is selected, no conditions are loaded and the
                        // condition dropdown stays empty. A method block asks with the node
                        // itself, and an element asks with a fresh node keyed by the selected
                        // field.
                        if (ddFields.SelectedValue != chooseBlock)
                        {
                            if (CurrentNode.NodeType == FilterExpressionNodeType.MethodBlock)
                            {
                                ddConditions.DataSource = ControlContainer.Provider.GetElementConditions(ExpressionPlace, CurrentNode);
                            }
                            else
                            {
                                ddConditions.DataSource = ControlContainer.Provider.GetElementConditions(ExpressionPlace, new FilterExpressionNode(ddFields.SelectedValue));
                            }
                            ddConditions.DataTextField = "Name";
                            ddConditions.DataValueField = "Key";
                            ddConditions.DataBind();
                        }

                        // Restores the stored condition by key; if the key is missing, the
                        // dropdown again falls back to its first item.
                        if (CurrentNode.Condition != null)
                        {
                            ddConditions.SelectedIndex = 0;

                            foreach (ListItem item in ddConditions.Items)
                            {
                                item.Selected = false;
                                if (item.Value == CurrentNode.Condition.Key)
                                    item.Selected = true;
                            }
                        }

                        if (ddConditions.SelectedItem != null)
                        {
                            lblConditions.InnerText = ddConditions.SelectedItem.Text;
                            // A row without a condition adopts the provider's ConditionElement
                            // whose key matches the shown selection, normally the first one. If
                            // several have that key, the last one wins.
                            if (CurrentNode.Condition == null)
                            {
                                ConditionElementCollection conditions = null;
                                if (CurrentNode.NodeType == FilterExpressionNodeType.MethodBlock)
                                {
                                    conditions = ControlContainer.Provider.GetElementConditions(ExpressionPlace, CurrentNode);
                                }
                                else
                                {
                                    conditions = ControlContainer.Provider.GetElementConditions(ExpressionPlace, new FilterExpressionNode(ddFields.SelectedValue));
                                }
                                foreach (ConditionElement condition in conditions)
                                {
                                    if (condition.Key == ddConditions.SelectedValue)
                                        CurrentNode.Condition = condition;
                                }
                            }
                        }

                        ddConditions.AutoPostBack = true;

                        // The parameter control is added to divMain before its Value is set from
                        // the node's method parameters; OnPreRender copies the value back.
                        if (CurrentNode.NodeType == FilterExpressionNodeType.MethodBlock)
                        {
                            // Add params control
                            ctrlFuncParams = new FilterExpressionFunctionParams(ControlContainer, CurrentNode);
                            ctrlFuncParams.ID = "ctrlFuncParams";
                            divMain.Controls.Add(ctrlFuncParams);
                            ctrlFuncParams.Value = CurrentNode.Method.Params;
                        }

                        divMain.Controls.Add(ddConditions);
                        divMain.Controls.Add(lblConditions);

                        // The editor's ID combines this item's ID with the condition type, for
                        // example "item1_condition_X", so that ClearConditionalHandler can find it
                        // again with the same format.
                        if (CurrentNode.Condition != null)
                        {
                            ctrlCondition = new FilterExpressionConditionalHandler(CurrentNode.Condition, CurrentNode, ControlContainer);
                            ctrlCondition.Value = CurrentNode.Value;
                            ctrlCondition.ID = String.Format("{0}_condition_{1}", ID, CurrentNode.Condition.Type);
                            divMain.Controls.Add(ctrlCondition);
                        }
                    }

                    // These handlers are attached only on rows that built the field editors, so
                    // they can rely on ddFields, ddConditions and the labels being non-null.
                    ddFields.SelectedIndexChanged += new EventHandler(ddFields_SelectedIndexChanged);
                    ddConditions.SelectedIndexChanged += new EventHandler(ddConditions_SelectedIndexChanged);
                    ddFunctions.SelectedIndexChanged += new EventHandler(ddFunctions_SelectedIndexChanged);
                }

            }


            Controls.Add(divMain);

            imgAdd.Click += new ImageClickEventHandler(imgAdd_Click);
            imgDelete.Click += new ImageClickEventHandler(imgDelete_Click);
            // The browser asks for confirmation first, and returning false from the click cancels
            // the delete postback.
            imgDelete.Attributes.Add("onclick", String.Format("return confirm('{0}');", GlobalResource.GetString("{IbnFramework.Filter:Delete}")));
            return 1;
        }

        /// <summary>
        /// Builds the placeholder entries from the fixed keys: Choose always, and And and Or only
        /// when the builder enables blocks. ddFields_SelectedIndexChanged recognises these keys
        /// rather than looking them up among the available elements.
        /// </summary>
        private FilterExpressionNodeCollection generateBlockItems()
        {
            FilterExpressionNodeCollection res = new FilterExpressionNodeCollection();

            FilterExpressionNode blockChoose = new FilterExpressionNode(chooseBlock);
            blockChoose.Name = GlobalResource.GetString("{IbnFramework.Filter:Choose}");
            res.Add(blockChoose);

            if(ControlContainer.BlockEnable)
            {
                FilterExpressionNode blockAnd = new FilterExpressionNode(filterAndBlock);
                blockAnd.Name = GlobalResource.GetString("{IbnFramework.Filter:ddBlockAnd}");
                blockAnd.NodeType = FilterExpressionNodeType.AndBlock;
                res.Add(blockAnd);

                FilterExpressionNode blockOr = new FilterExpressionNode(filterOrBlock);
                blockOr.Name = GlobalResource.GetString("{IbnFramework.Filter:ddBlockOr}");
                blockOr.NodeType = FilterExpressionNodeType.OrBlock;
                res.Add(blockOr);
            }

            return res;
        }

        /// <summary>
        /// Counts the node's ancestors and adds one for the add row; for example, a child of a root
        /// node is level 1, and the add row beneath that child is level 2.
        /// </summary>
        private int OutlineLevel(FilterExpressionNode node)
        {           
            int level = 0;
            if (AddElement)
                level++;
            FilterExpressionNode tmp_node = node;
            while (tmp_node.ParentNode != null)
            {
                tmp_node = tmp_node.ParentNode;
                level++;
            }
            return level;
        }

        /// <summary>
        /// Assigned in CreateChildControls; each stays null on rows that skip its branch.
        /// </summary>
        protected DropDownList ddFields = null;
        protected DropDownList ddConditions = null;
        protected DropDownList ddFunctions = null;

        protected ImageButton imgAdd;
        protected ImageButton imgDelete;
        protected System.Web.UI.WebControls.Image imgCorner;

        protected HtmlGenericControl lblFields;
        protected HtmlGenericControl lblConditions;
        protected HtmlGenericControl lblFunctions;

        protected Panel divMain;
        protected Panel divAdditional;

        protected DropDownList ddAndOr;
        protected HtmlGenericControl lblAndOr = null;

        protected FilterExpressionConditionalHandler ctrlCondition;
        protected FilterExpressionFunctionParams ctrlFuncParams;


        /// <summary>
        /// Removes this node from its parent's children, then has the builder rebuild every row
        /// from the changed tree.
        /// </summary>
        void imgDelete_Click(object sender, ImageClickEventArgs e)
        {
            CurrentNode.ParentNode.ChildNodes.Remove(CurrentNode);
            ControlContainer.PerformControls();
        }

        /// <summary>
        /// Appends a placeholder child keyed chooseBlock, creating the child collection when it is
        /// null. After the rebuild the new row is unnamed, so it offers Choose/And/Or with its
        /// field dropdown already open.
        /// </summary>
        void imgAdd_Click(object sender, ImageClickEventArgs e)
        {
            FilterExpressionNode newNode = new FilterExpressionNode(chooseBlock);
            if (CurrentNode.ChildNodes == null)
                CurrentNode.ChildNodes = new FilterExpressionNodeCollection();
            CurrentNode.ChildNodes.Add(newNode);
            ControlContainer.PerformControls();
        }

        /// <summary>
        /// Replaces the node's method with the newly selected one and rebinds the conditions for
        /// it. An existing condition is swapped for the provider's object whose key matches the
        /// shown selection, and then the rows are rebuilt.
        /// </summary>
        void ddFunctions_SelectedIndexChanged(object sender, EventArgs e)
        {
            CurrentNode.Method = ControlContainer.Provider.GetElementMethods(ExpressionPlace, CurrentNode)[ddFunctions.SelectedValue]; 

            ddConditions.DataSource = ControlContainer.Provider.GetElementConditions(ExpressionPlace, CurrentNode);
            ddConditions.DataTextField = "Name";
            ddConditions.DataValueField = "Key";
            ddConditions.DataBind();

            if (CurrentNode.Condition != null)
            {
                ConditionElementCollection conditions = null;
                if (CurrentNode.NodeType == FilterExpressionNodeType.MethodBlock)
                {
                    conditions = ControlContainer.Provider.GetElementConditions(ExpressionPlace, CurrentNode);
                }
                else
                {
                    conditions = ControlContainer.Provider.GetElementConditions(ExpressionPlace, new FilterExpressionNode(ddFields.SelectedValue));
                }
                foreach (ConditionElement condition in conditions)
                {
                    if (condition.Key == ddConditions.SelectedValue)
                        CurrentNode.Condition = condition;
                }
            }

            

            // And once again recreate control
            ControlContainer.PerformControls();
        }

        void ddAnOr_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The item values are enum names, as written in CreateChildControls, so Enum.Parse
            // turns them straight back into AndBlock or OrBlock.
            FilterExpressionNodeType nodetype = (FilterExpressionNodeType)Enum.Parse(typeof(FilterExpressionNodeType), ddAndOr.SelectedValue);

            CurrentNode.NodeType = nodetype;
            lblAndOr.InnerText = ddAndOr.SelectedItem.Text;
        }

        /// <summary>
        /// Applies a new field choice. The And and Or keys turn the node into a block with an empty
        /// child list. Any other key copies the name, key, attributes, description, type and method
        /// from the matching available element, and an unknown key other than the placeholder
        /// throws ArgumentException.
        /// </summary>
        void ddFields_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Set first so that a condition change raised in the same flow does not rebuild the
            // editor for the old field.
            fieldChanged = true;


            if (ddFields.SelectedValue == filterOrBlock)
            {
                CurrentNode.NodeType = FilterExpressionNodeType.OrBlock;
                CurrentNode.ChildNodes = new FilterExpressionNodeCollection();
            }
            else if (ddFields.SelectedValue == filterAndBlock)
            {
                CurrentNode.NodeType = FilterExpressionNodeType.AndBlock;
                CurrentNode.ChildNodes = new FilterExpressionNodeCollection();
            }
            else
            {
                foreach (ListItem item in ddFields.Items)
                {
                    if (item.Value == ddFields.SelectedValue)
                    {
                        CurrentNode.Name = item.Text;
                        CurrentNode.Key = item.Value;

                        FilterExpressionNode node = NewElementsCollection.Find(item.Value);
                        if (node != null)
                        {
                            CurrentNode.Attributes = node.Attributes;
                            CurrentNode.Description = node.Description;
                            CurrentNode.NodeType = node.NodeType;
                            CurrentNode.Method = node.Method;

                            // A method block starts with an empty child list.
                            if (CurrentNode.NodeType == FilterExpressionNodeType.MethodBlock)
                            {
                                CurrentNode.ChildNodes = new FilterExpressionNodeCollection();
                            }
                        }
                        else if (ddFields.SelectedValue != chooseBlock && ddFields.SelectedValue != filterOrBlock && ddFields.SelectedValue != filterAndBlock)
                            throw new ArgumentException(String.Format("No element with key: {0}", item.Value));
                    }
                }
                // Conditions are rebound for the new node unless the placeholder was chosen.
                if (ddFields.SelectedValue != chooseBlock)
                {
                    ddConditions.DataTextField = "Name";
                    ddConditions.DataValueField = "Key";
                    ddConditions.DataSource = ControlContainer.Provider.GetElementConditions(ExpressionPlace, CurrentNode);
                    ddConditions.DataBind();
                    ddConditions.Visible = true;
                }
            }

			// Drops the old condition editor, condition and value, so the rebuild adopts the first
			// condition offered for the new field.
			ClearConditionalHandler();

            // Update widget with changes                
            if (ddConditions.SelectedItem != null)
            {
                lblConditions.InnerText = ddConditions.SelectedItem.Text;
            }
            
            lblFields.InnerText = ddFields.SelectedItem.Text;     
       
            // Clears the builder's cached list of available elements before the rebuild reads it
            // again.
            ControlContainer.ClearNewElementsCollection();

            ControlContainer.PerformControls();
        }

        /// <summary>
        /// When fieldChanged is set, this call only resets the flag. Otherwise it replaces the
        /// condition with the provider's entry matching the selected key and adds a new editor
        /// directly to divMain without rebuilding the tree. The editor starts from the value
        /// cleared by ClearConditionalHandler.
        /// </summary>
        void ddConditions_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!fieldChanged)
            {
                ClearConditionalHandler();

                foreach (ListItem item in ddConditions.Items)
                {
                    if (item.Selected)
                    {
                        foreach (ConditionElement cond in ControlContainer.Provider.GetElementConditions(ExpressionPlace, CurrentNode))
                        {
                            if (cond.Key == item.Value)
                                CurrentNode.Condition = cond;
                        }
                        lblConditions.InnerText = ddConditions.SelectedItem.Text;
                    }
                }

                ctrlCondition = new FilterExpressionConditionalHandler(CurrentNode.Condition, CurrentNode, ControlContainer);
                ctrlCondition.ID = String.Format("{0}_condition_{1}", ID, CurrentNode.Condition.Type);
                ctrlCondition.Value = CurrentNode.Value;
                divMain.Controls.Add(ctrlCondition);
            }
            else
                fieldChanged = false;
        }

        /// <summary>
        /// Finds the editor by the same ID format used when it was created, then clears both the
        /// value and the condition. It does nothing when the node has no condition.
        /// </summary>
        private void ClearConditionalHandler()
        {
            if (CurrentNode.Condition != null)
            {
                Control ctrl = divMain.FindControl(String.Format("{0}_condition_{1}", ID, CurrentNode.Condition.Type));
                if (ctrl != null)
                    divMain.Controls.Remove(ctrl);
                CurrentNode.Value = null;
                CurrentNode.Condition = null;
            }
        }
        #endregion
    }
}
