/*
 * Wraps one server text box as an ITextEditorControl; Text, Height and Width each read and write
 * the matching property of that box.
 */
using Mediachase.Web.Console.Interfaces;
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;


namespace PathIdent.UI.Modules.Editors.Simple
{
    public class EditorControl : System.Web.UI.UserControl, ITextEditorControl
    {
        /// <summary>
        /// Filled from the control's markup; every property below uses it directly, so they all
        /// depend on it being set.
        /// </summary>
        protected System.Web.UI.WebControls.TextBox HtmlTextBoxCtrl;

        protected void Page_Load(object sender, EventArgs e)
        { }

        /// <summary>
        /// Text comes back as the box holds it, with no encoding or trimming here.
        /// </summary>
        public string Text
        {
            get { return this.HtmlTextBoxCtrl.Text; }
            set { this.HtmlTextBoxCtrl.Text = value; }
        }

        public System.Web.UI.WebControls.Unit Height
        {
            get
            {
                return this.HtmlTextBoxCtrl.Height;
            }
            set
            {
                this.HtmlTextBoxCtrl.Height = value;
            }
        }

        public System.Web.UI.WebControls.Unit Width
        {
            get
            {
                return this.HtmlTextBoxCtrl.Width;
            }
            set
            {
                this.HtmlTextBoxCtrl.Width = value;
            }
        }

    }
}
