/*
 * A page control that binds its child controls only on the first request, not on postbacks. When
 * the save control raises its SaveChanges event, the handler saves the edit view's changes. It
 * sets the event's RunScript flag to false when the page fails validation or when saving throws.
 */
using System;
using System.Web;
using System.Web.UI;
using Mediachase.BusinessFoundation.Data.Meta.Management;
using Mediachase.BusinessFoundation.Data;
using Mediachase.Commerce.Manager.Core;
using Mediachase.Web.Console.BaseClasses;
using Mediachase.BusinessFoundation.Data.Business;

namespace Mediachase.Commerce.Manager.Content.Dictionaries
{
	public class LanguageEdit : BaseUserControl
	{
		protected Mediachase.Commerce.Manager.Core.Controls.EditViewControl ViewControl;
		protected SaveControl EditSaveControl;

		protected void Page_Load(object sender, EventArgs e)
		{
			if (!IsPostBack)
			{
				DataBind();
			}
		}

		protected override void OnInit(EventArgs e)
		{
			base.OnInit(e);
			// Hooked up in OnInit so the handler is attached before any postback events are
			// raised.
			EditSaveControl.SaveChanges += this.EditSaveControl_SaveChanges;
		}

		void EditSaveControl_SaveChanges(object sender, Mediachase.Commerce.Manager.Core.SaveControl.SaveEventArgs e)
		{
			if (!Page.IsValid)
			{
				// Clearing RunScript stops the save control's script; the exception path below
				// does the same and also shows the error message.
				e.RunScript = false;
				return;
			}

			try
			{
				ViewControl.SaveChanges(null);
			}
			catch (Exception ex)
			{
				e.RunScript = false;
				DisplayErrorMessage(ex.Message);
			}
		}
	}
}
