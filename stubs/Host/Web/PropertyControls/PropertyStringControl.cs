// Stands in for the CMS host framework: shows or edits a string property in a text box.
using System.Web.UI.WebControls;

namespace EPiServer.Web.PropertyControls
{
    public class PropertyStringControl : PropertyDataControl
    {
        private TextBox _editControl;

        public override void CreateEditControls()
        {
            _editControl = new TextBox { ID = "String", Text = PropertyData?.ToString() ?? string.Empty };
            Controls.Add(_editControl);
        }

        /// <summary>Saves the text box's text, when the edit controls were made.</summary>
        public override void ApplyChanges()
        {
            if (_editControl != null)
            {
                SetValue(_editControl.Text);
            }
        }
    }
}
