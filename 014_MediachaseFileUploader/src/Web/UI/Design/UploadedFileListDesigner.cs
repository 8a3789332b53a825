/*
 * Supplies design-time support for the UploadedFileList control. It enables template editing and
 * adds a single template group with the delete command template. It also registers its own action
 * list after the base action lists. Both the action lists and the template groups are built once
 * and cached.
 */
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Web.UI.Design;
using System.Web.UI.Design.WebControls;
using System.Web.UI.WebControls;

namespace Mediachase.FileUploader.Web.UI.Design
{
    public class UploadedFileListDesigner : CompositeControlDesigner
    {
        private DesignerActionListCollection _actionLists = null;

        /// <summary>
        /// Cached after the first call. The base lists come first, followed by this designer's
        /// list.
        /// </summary>
        public override DesignerActionListCollection ActionLists
        {
            get
            {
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
            /// <summary>
            /// Passes the designed component to the base class and keeps no reference to the
            /// designer.
            /// </summary>
            public ActionList(UploadedFileListDesigner parent)
                : base(parent.Component)
            {
            }

            public override DesignerActionItemCollection GetSortedActionItems()
            {
                return null;
            }
        }

        public override void OnComponentChanged(object sender, ComponentChangedEventArgs ce)
        {
            // Sends arguments carrying only this designer's component, with member, old value and
            // new value all null, in place of ce.
            base.OnComponentChanged(sender, new ComponentChangedEventArgs(this.Component, null, null, null));
        }

        public override void Initialize(System.ComponentModel.IComponent component)
        {
            base.Initialize(component);
            // TemplateEditing is set after base initialization so that the delete command template
            // in TemplateGroups can be edited.
            SetViewFlags(ViewFlags.TemplateEditing, true);
        }

        private TemplateGroupCollection _tgc = null;
        public override TemplateGroupCollection TemplateGroups
        {
            get
            {
                if (_tgc == null)
                {
                    // The base groups are reused and one group is appended on the first call only.
                    // Every later call returns the same cached collection.
                    _tgc = base.TemplateGroups;

                    TemplateGroup tg = new TemplateGroup("Files view templates");
                    TemplateDefinition td;
                    UploadedFileList ctrl = (UploadedFileList)this.Component;

                    // DeleteCommandTemplate must name a template property of UploadedFileList. The
                    // caption is only what the designer displays.
                    td = new TemplateDefinition(this, "Delete Command Template", ctrl, "DeleteCommandTemplate");
                    tg.AddTemplateDefinition(td);

                    _tgc.Add(tg);
                }
                return _tgc;
            }
        }
    }
}
