/*
 * Supplies design-time support for the FileUploadActions control. The designer adds a smart-tag
 * action list that exposes four paired settings, each made of a display flag and its text, for the
 * show, hide, upload and cancel actions. It enables template editing and offers the four matching
 * text templates in one template group. The action list, its items and the template groups are
 * built lazily and cached per designer instance. All reads and writes to the control go through
 * TypeDescriptor property descriptors, found by property name.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Web.UI;
using System.Web.UI.Design;
using System.Web.UI.Design.WebControls;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

namespace Mediachase.FileUploader.Web.UI.Design
{
    public class FileUploadActionsDesigner : CompositeControlDesigner
    {
        /// <summary>
        /// Filled on the first read of ActionLists and returned unchanged afterwards.
        /// </summary>
        private DesignerActionListCollection _actionLists = null;

        public override DesignerActionListCollection ActionLists
        {
            get
            {
                if (_actionLists == null)
                {
                    _actionLists = new DesignerActionListCollection();
                    // The base lists are added first, so the standard designer actions come before
                    // the control-specific list.
                    _actionLists.AddRange(base.ActionLists);
                    _actionLists.Add(new ActionList(this));
                }
                return _actionLists;
            }
        }

        /// <summary>
        /// Smart-tag list whose public properties stand in for properties of the FileUploadActions
        /// control. Each one forwards to the control's property of the same name.
        /// </summary>
        public class ActionList : DesignerActionList
        {
            private FileUploadActionsDesigner _parent = null;
            private DesignerActionItemCollection _items = null;

            /// <summary>
            /// The base constructor is given the designed component, and the designer itself is
            /// kept so that each accessor can reach that component through _parent.
            /// </summary>
            public ActionList(FileUploadActionsDesigner parent)
                : base(parent.Component)
            {
                _parent = parent;
            }

            #region ADDITIONAL PROPERTIES
            #region ShowActions
            public bool DisplayShow
            {
                get
                {
                    // The descriptor is looked up by name. If FileUploadActions has no public
                    // property with that name, the indexer returns null and the call throws. This
                    // holds for every accessor in this list.
                    FileUploadActions _control = (FileUploadActions)_parent.Component;
                    return (bool)TypeDescriptor.GetProperties(_control)["DisplayShow"].GetValue(_control);
                }
                set
                {
                    FileUploadActions _control = (FileUploadActions)_parent.Component;
                    PropertyDescriptor pd = TypeDescriptor.GetProperties(_control)["DisplayShow"];
                    bool _newValue = (bool)pd.GetValue(_control);
                    pd.SetValue(_control, !_newValue);
                }
            }

            public string ShowActionText
            {
                get
                {
                    FileUploadActions _control = (FileUploadActions)_parent.Component;
                    // The text properties return whatever string the control holds, with no
                    // conversion or default applied here.
                    return (string)TypeDescriptor.GetProperties(_control)["ShowActionText"].GetValue(_control);
                }
                set
                {
                    FileUploadActions _control = (FileUploadActions)_parent.Component;
                    // Writing through the descriptor, rather than assigning the control's property
                    // directly, lets the design host be told about the change.
                    TypeDescriptor.GetProperties(_control)["ShowActionText"].SetValue(_control, value);
                }
            }
            #endregion
            #region HideActions
            public bool DisplayHide
            {
                get
                {
                    FileUploadActions _control = (FileUploadActions)_parent.Component;
                    return (bool)TypeDescriptor.GetProperties(_control)["DisplayHide"].GetValue(_control);
                }
                set
                {
                    FileUploadActions _control = (FileUploadActions)_parent.Component;
                    PropertyDescriptor pd = TypeDescriptor.GetProperties(_control)["DisplayHide"];
                    bool _newValue = (bool)pd.GetValue(_control);
                    pd.SetValue(_control, !_newValue);
                }
            }

            public string HideActionText
            {
                get
                {
                    FileUploadActions _control = (FileUploadActions)_parent.Component;
                    return (string)TypeDescriptor.GetProperties(_control)["HideActionText"].GetValue(_control);
                }
                set
                {
                    FileUploadActions _control = (FileUploadActions)_parent.Component;
                    TypeDescriptor.GetProperties(_control)["HideActionText"].SetValue(_control, value);
                }
            }
            #endregion
            #region UploadActions
            public bool DisplayUpload
            {
                get
                {
                    FileUploadActions _control = (FileUploadActions)_parent.Component;
                    return (bool)TypeDescriptor.GetProperties(_control)["DisplayUpload"].GetValue(_control);
                }
                set
                {
                    FileUploadActions _control = (FileUploadActions)_parent.Component;
                    PropertyDescriptor pd = TypeDescriptor.GetProperties(_control)["DisplayUpload"];
                    bool _newValue = (bool)pd.GetValue(_control);
                    pd.SetValue(_control, !_newValue);
                }
            }

            public string UploadActionText
            {
                get
                {
                    FileUploadActions _control = (FileUploadActions)_parent.Component;
                    return (string)TypeDescriptor.GetProperties(_control)["UploadActionText"].GetValue(_control);
                }
                set
                {
                    FileUploadActions _control = (FileUploadActions)_parent.Component;
                    TypeDescriptor.GetProperties(_control)["UploadActionText"].SetValue(_control, value);
                }
            }
            #endregion
            #region CancelActions
            public bool DisplayCancel
            {
                get
                {
                    FileUploadActions _control = (FileUploadActions)_parent.Component;
                    return (bool)TypeDescriptor.GetProperties(_control)["DisplayCancel"].GetValue(_control);
                }
                set
                {
                    FileUploadActions _control = (FileUploadActions)_parent.Component;
                    PropertyDescriptor pd = TypeDescriptor.GetProperties(_control)["DisplayCancel"];
                    bool _newValue = (bool)pd.GetValue(_control);
                    pd.SetValue(_control, !_newValue);
                }
            }

            public string CancelActionText
            {
                get
                {
                    FileUploadActions _control = (FileUploadActions)_parent.Component;
                    return (string)TypeDescriptor.GetProperties(_control)["CancelActionText"].GetValue(_control);
                }
                set
                {
                    FileUploadActions _control = (FileUploadActions)_parent.Component;
                    TypeDescriptor.GetProperties(_control)["CancelActionText"].SetValue(_control, value);
                }
            }
            #endregion
            #endregion

            /// <summary>
            /// Builds the items once and caches them. The panel shows them in the order they are
            /// added, with each display flag followed by its text. The first argument of each item
            /// must name a public property of this ActionList, not of the control.
            /// </summary>
            public override DesignerActionItemCollection GetSortedActionItems()
            {
                if (_items == null)
                {
                    _items = new DesignerActionItemCollection();

                    _items.Add(new DesignerActionPropertyItem("DisplayShow", "Display Show Text"));
                    _items.Add(new DesignerActionPropertyItem("ShowActionText", "Show Action Text"));

                    _items.Add(new DesignerActionPropertyItem("DisplayHide", "Display Hide Text"));
                    _items.Add(new DesignerActionPropertyItem("HideActionText", "Hide Action Text"));

                    _items.Add(new DesignerActionPropertyItem("DisplayUpload", "Display Upload Text"));
                    _items.Add(new DesignerActionPropertyItem("UploadActionText", "Upload Action Text"));

                    _items.Add(new DesignerActionPropertyItem("DisplayCancel", "Display Cancel Text"));
                    _items.Add(new DesignerActionPropertyItem("CancelActionText", "Cancel Action Text"));
                }

                return _items;
            }
        }

        public override void OnComponentChanged(object sender, ComponentChangedEventArgs ce)
        {
            // The incoming ce is replaced with new arguments that carry only this designer's
            // component, with the member, old value and new value all null. The base handling
            // therefore gets no detail about which member changed.
            base.OnComponentChanged(sender, new ComponentChangedEventArgs(this.Component, null, null, null));
        }

        public override void Initialize(System.ComponentModel.IComponent component)
        {
            base.Initialize(component);
            // The TemplateEditing view flag must be set after base initialization so that the
            // design surface offers the templates listed in TemplateGroups.
            SetViewFlags(ViewFlags.TemplateEditing, true);
        }

        /// <summary>
        /// Cache for TemplateGroups. It stays null until the first request.
        /// </summary>
        private TemplateGroupCollection _tgc = null;
        public override TemplateGroupCollection TemplateGroups
        {
            get
            {
                if (_tgc == null)
                {
                    // Starts from the groups the base designer supplies and appends one group.
                    // Because the result is cached, the control is cast and the definitions are
                    // built only on the first request.
                    _tgc = base.TemplateGroups;

                    TemplateGroup tg = new TemplateGroup("Upload actions templates");
                    TemplateDefinition td;
                    FileUploadActions ctrl = (FileUploadActions)this.Component;

                    // The second argument is the caption shown in the designer. The last argument
                    // names the template property on the control that this definition edits, and
                    // it must match a property of FileUploadActions.
                    td = new TemplateDefinition(this, "Show Text Template", ctrl, "ShowTextTemplate");
                    tg.AddTemplateDefinition(td);

                    td = new TemplateDefinition(this, "Hide Text Template", ctrl, "HideTextTemplate");
                    tg.AddTemplateDefinition(td);

                    td = new TemplateDefinition(this, "Upload Text Template", ctrl, "UploadTextTemplate");
                    tg.AddTemplateDefinition(td);

                    td = new TemplateDefinition(this, "Cancel Text Template", ctrl, "CancelTextTemplate");
                    tg.AddTemplateDefinition(td);

                    // The new group is added to the same collection object that was taken from the
                    // base, and that object is what gets cached and returned.
                    _tgc.Add(tg);
                }
                return _tgc;
            }
        }
    }
}
