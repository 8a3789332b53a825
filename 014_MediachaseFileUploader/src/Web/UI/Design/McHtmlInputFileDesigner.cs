/*
 * Supplies design-time support for the McHtmlInputFile control. It adds a smart-tag list for
 * switching multi-file upload and setting the maximum file count. Both values are read from and
 * written to the control through TypeDescriptor property descriptors. Unlike the other designers,
 * it derives from ControlDesigner and defines no template groups.
 */
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Web.UI;
using System.Web.UI.Design;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace Mediachase.FileUploader.Web.UI.Design
{
    public class McHtmlInputFileDesigner : ControlDesigner
    {
        private DesignerActionListCollection _actionLists = null;

        /// <summary>
        /// Created on first access by combining the base lists with this control's list, then
        /// cached for later calls.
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
            private McHtmlInputFileDesigner _parent = null;
            private DesignerActionItemCollection _items = null;

            public ActionList(McHtmlInputFileDesigner parent)
                : base(parent.Component)
            {
                _parent = parent;
            }

            public override DesignerActionItemCollection GetSortedActionItems()
            {
                if (_items == null)
                {
                    _items = new DesignerActionItemCollection();
                    // Item names must match the ActionList properties declared below. The captions
                    // are what the smart-tag panel shows.
                    _items.Add(new DesignerActionPropertyItem("MultiFileUpload", "Allow multiple files upload"));
                    // The caption says 0 means unlimited. This list passes the integer through
                    // unchanged, so that limit is applied by the control, not here.
                    _items.Add(new DesignerActionPropertyItem("MultiFileCount", "Max files count (0 - unlimited)"));
                }

                return _items;
            }

            public bool MultiFileUpload
            {
                get
                {
                    McHtmlInputFile _control = (McHtmlInputFile)_parent.Component;

                    // Fails with a null reference if McHtmlInputFile has no public property named
                    // MultiFileUpload.
                    return (bool)TypeDescriptor.GetProperties(_control)["MultiFileUpload"].GetValue(_control);
                }
                set
                {
                    McHtmlInputFile _control = (McHtmlInputFile)_parent.Component;
                    PropertyDescriptor pd = TypeDescriptor.GetProperties(_control)["MultiFileUpload"];
                    bool _newValue = (bool)pd.GetValue(_control);
                    pd.SetValue(_control, !_newValue);
                }
            }

            public int MultiFileCount
            {
                get
                {
                    McHtmlInputFile _control = (McHtmlInputFile)_parent.Component;
                    // The count is read and written through the descriptor as an int. No range
                    // check is done here, so negative values reach the control as given.
                    return (int)TypeDescriptor.GetProperties(_control)["MultiFileCount"].GetValue(_control);
                }
                set
                {
                    McHtmlInputFile _control = (McHtmlInputFile)_parent.Component;
                    TypeDescriptor.GetProperties(_control)["MultiFileCount"].SetValue(_control, value);
                }
            }
        }

        public override void OnComponentChanged(object sender, ComponentChangedEventArgs ce)
        {
            // Replaces ce with arguments that name only this designer's component and leave the
            // member, old value and new value null.
            base.OnComponentChanged(sender, new ComponentChangedEventArgs(this.Component, null, null, null));
        }
    }
}
