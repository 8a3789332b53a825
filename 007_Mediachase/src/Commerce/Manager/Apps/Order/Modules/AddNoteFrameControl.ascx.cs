/*
 * Supplies a note text box for an IFrameFormControl host: nothing is loaded into it, and on save
 * its text is handed back as the only entry of a new dictionary, with no validation group.
 */
using System;
using System.Collections.Generic;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Mediachase.Commerce.Manager.Apps.Order.Modules
{
    public class AddNoteFrameControl : UserControl, Mediachase.Web.Console.Interfaces.IFrameFormControl
    {
        protected Literal Literal1;
        protected TextBox txtNote;

        protected void Page_Load(object sender, EventArgs e)
        {
        }

        #region IFrameFormControl Members

        public void LoadControlValues(object sender)
        {

        }

        public IDictionary<string, string> SaveControlValues(object sender)
        {
            IDictionary<string, string> retVals = new Dictionary<string, string>();

            // The text is passed on as typed, empty included, under this fixed key.
            retVals.Add("AddNoteFrameValue", txtNote.Text);

            return retVals;
        }

        public String ValidationGroup
        {
            get
            {
                return String.Empty;
            }
        }

        #endregion
    }
}
