/*
 * Supplies design-time support for the FileUploadProgress control. It adds a smart-tag list with
 * two color settings, which edit colors inside the control's progress bar Style objects rather
 * than properties of the control itself. It turns on template editing and exposes the wait and
 * info templates as one group. The action lists, items and template groups are created on first
 * request and cached for the life of the designer.
 */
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
    public class FileUploadProgressDesigner : CompositeControlDesigner
    {
        private DesignerActionListCollection _actionLists = null;

        public override DesignerActionListCollection ActionLists
        {
            get
            {
                // Built on first access: the base action lists come first, followed by this
                // control's list.
                if (_actionLists == null)
                {
                    _actionLists = new DesignerActionListCollection();
                    _actionLists.AddRange(base.ActionLists);
                    _actionLists.Add(new ActionList(this));
                }
                return _actionLists;
            }
        }

        public class ActionList : DesignerActionList
        {
            private FileUploadProgressDesigner _parent = null;
            private DesignerActionItemCollection _items = null;

            public ActionList(FileUploadProgressDesigner parent)
                : base(parent.Component)
            {
                _parent = parent;
            }

            public override DesignerActionItemCollection GetSortedActionItems()
            {
                if (_items == null)
                {
                    _items = new DesignerActionItemCollection();

                    // Each item's name must match a property of this ActionList. BarBackColor and
                    // BarBorderColor are mapped onto two different style properties of the
                    // control.
                    _items.Add(new DesignerActionPropertyItem("BarBackColor", "Background Color"));
                    _items.Add(new DesignerActionPropertyItem("BarBorderColor", "Border Color"));
                }

                return _items;
            }

            public System.Drawing.Color BarBackColor
            {
                get
                {
                    FileUploadProgress _control = (FileUploadProgress)_parent.Component;
                    // The back color is read from the ProgressBarStyle style, while the border
                    // color below comes from the separate ProgressBarBoundaryStyle. If the control
                    // returns a null style, the cast result is null and the property access
                    // throws.
                    return ((Style)TypeDescriptor.GetProperties(_control)["ProgressBarStyle"].GetValue(_control)).BackColor;
                }
                set
                {
                    FileUploadProgress _control = (FileUploadProgress)_parent.Component;

                    PropertyDescriptor pd = TypeDescriptor.GetProperties(_control)["ProgressBarStyle"];
                    // The current Style is fetched first, so that setting one color keeps every
                    // other style attribute unchanged.
                    Style style = (Style)pd.GetValue(_control);

                    style.BackColor = value;

                    // The changed Style object is written back through the descriptor, so the
                    // design host is told about a change that would otherwise only alter the
                    // object in place.
                    pd.SetValue(_control, style);
                }
            }

            public System.Drawing.Color BarBorderColor
            {
                get
                {
                    FileUploadProgress _control = (FileUploadProgress)_parent.Component;
                    return ((Style)TypeDescriptor.GetProperties(_control)["ProgressBarBoundaryStyle"].GetValue(_control)).BorderColor;
                }
                set
                {
                    FileUploadProgress _control = (FileUploadProgress)_parent.Component;

                    PropertyDescriptor pd = TypeDescriptor.GetProperties(_control)["ProgressBarBoundaryStyle"];
                    Style style = (Style)pd.GetValue(_control);

                    style.BorderColor = value;

                    // Same read, change and write-back sequence as BarBackColor, but applied to
                    // BorderColor on the boundary style.
                    pd.SetValue(_control, style);
                }
            }
        }

        public override void OnComponentChanged(object sender, ComponentChangedEventArgs ce)
        {
            // Forwards new arguments that name only this designer's component, with no member and
            // no old or new value, in place of ce.
            base.OnComponentChanged(sender, new ComponentChangedEventArgs(this.Component, null, null, null));
        }

        public override void Initialize(System.ComponentModel.IComponent component)
        {
            base.Initialize(component);
            // Enables template editing after base initialization so that the wait and info
            // templates can be edited on the design surface.
            SetViewFlags(ViewFlags.TemplateEditing, true);
        }

        private TemplateGroupCollection _tgc = null;
        public override TemplateGroupCollection TemplateGroups
        {
            get
            {
                if (_tgc == null)
                {
                    // Appends one group to the base groups only on the first call. Later calls
                    // return the cached collection unchanged.
                    _tgc = base.TemplateGroups;

                    TemplateGroup tg = new TemplateGroup("Upload progress templates");
                    TemplateDefinition td;
                    FileUploadProgress ctrl = (FileUploadProgress)this.Component;

                    // The last argument must name the control's template property, here
                    // WaitTemplate. The caption is only what the designer displays.
                    td = new TemplateDefinition(this, "Wait Template", ctrl, "WaitTemplate");
                    tg.AddTemplateDefinition(td);

                    td = new TemplateDefinition(this, "Info Template", ctrl, "InfoTemplate");
                    tg.AddTemplateDefinition(td);

                    _tgc.Add(tg);
                }
                return _tgc;
            }
        }
    }
}
