/*
 * Passes the ViewUid and ClassName command arguments, along with the current user's profile, to
 * EntityList.SetProfileName. It then redirects to the request's raw URL so the same page loads
 * again.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using Mediachase.BusinessFoundation;
using Mediachase.Commerce.Customers.Profile;
using Mediachase.Commerce.Security;
using Mediachase.Ibn.Web.UI.MetaUIEntity.Modules;

namespace Mediachase.Ibn.Web.UI.MetaUIEntity.CommandHandlers
{
	/// <summary>
	/// EntityEdit On Save Handler
	/// </summary>
	public class ProfileEditedHandler : ICommand
	{
		#region ICommand Members
		/// <summary>
		/// Метод вызывается при выполнении обработчика
		/// </summary>
		/// <param name="Sender">ссылка на страницу</param>
		/// <param name="Element">параметры</param>
		public void Invoke(Object Sender, Object Element)
		{
			if (Element is CommandParameters)
			{
                CommandParameters p = (Element as CommandParameters);
                string viewUid = p.CommandArguments["ViewUid"];
                string className = p.CommandArguments["ClassName"];

                // The as cast gives null when the current user profile is not a
                // CustomerProfileWrapper, and that null is passed on unchanged.
                EntityList.SetProfileName(SecurityContext.Current.CurrentUserProfile as CustomerProfileWrapper, className, viewUid);

                ((Control)Sender).Page.Response.Redirect(((Control)Sender).Page.Request.RawUrl);
			}
		}
		#endregion
	}
}
