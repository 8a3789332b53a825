/*
 * A user control that puts a CuteEditor.Editor behind the ITextEditorControl and ITextControl
 * interfaces, so callers can read and set its text and size without knowing the editor type. Each
 * property passes its get and set straight to the editor field, and Page_Load does nothing.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Mediachase.Web.Console.Interfaces;

public class Module_Editors_CuteEditor_EditorControl : System.Web.UI.UserControl, ITextEditorControl, ITextControl
{
    /// <summary>
    /// Every accessor below reads this field, so it must be non-null before any property is used.
    /// </summary>
    protected CuteEditor.Editor HtmlTextBoxCtrl;

	protected void Page_Load(object sender, EventArgs e)
	{

	}

    #region ITextEditorControl Members

    /// <summary>
    /// One property serves as Text for both implemented interfaces.
    /// </summary>
    public string Text
    {
        get
        {
            return HtmlTextBoxCtrl.Text;
        }
        set
        {
            HtmlTextBoxCtrl.Text = value;
        }
    }

    #endregion

    #region ITextEditorControl Members

    public System.Web.UI.WebControls.Unit Height
    {
        get
        {
            return HtmlTextBoxCtrl.Height;
        }
        set
        {
            HtmlTextBoxCtrl.Height = value; 
        }
    }

    /// <summary>
    /// Width keeps its Unit type unchanged, so pixel and percentage values pass through as given.
    /// </summary>
    public System.Web.UI.WebControls.Unit Width
    {
        get
        {
            return HtmlTextBoxCtrl.Width;
        }
        set
        {
            HtmlTextBoxCtrl.Width = value; 
        }
    }

    #endregion
}
