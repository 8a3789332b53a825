using System;
using System.Web;
using System.Web.Security;
using System.Web.UI.WebControls;
using Mediachase.BusinessFoundation;

namespace Mediachase.Ibn.Web.UI
{
	/// <summary>
	/// Helpers of the back office's controls and command handlers: request-scoped flags and
	/// values that a command hands on to the controls that bind after it, resource strings,
	/// list selection and messages.
	/// </summary>
	public static class CHelper
	{
		/// <summary>
		/// The context key that marks a request as the printer version of a list.
		/// </summary>
		public const string PrinterVersionKey = "PrinterVersion";

		private const string NeedToDataBindKey = "CHelper_NeedToDataBind";
		private const string NeedToBindGridKey = "CHelper_NeedToBindGrid";
		private const string ErrorMessageKey = "CHelper_ErrorMessage";

		#region Context
		/// <summary>
		/// Puts a value into the request's items, for the controls that bind later in the request.
		/// </summary>
		public static void AddToContext(string key, object value)
		{
			HttpContext.Current.Items[key] = value;
		}

		/// <summary>
		/// Gets a value from the request's items, or null.
		/// </summary>
		public static object GetFromContext(string key)
		{
			return HttpContext.Current != null ? HttpContext.Current.Items[key] : null;
		}

		/// <summary>
		/// Asks the controls of the page to bind their data again (after a command changed it).
		/// </summary>
		public static void RequireDataBind()
		{
			AddToContext(NeedToDataBindKey, true);
		}

		/// <summary>
		/// Tells whether a command asked for the data to be bound again in this request.
		/// </summary>
		public static bool NeedToDataBind()
		{
			return GetFromContext(NeedToDataBindKey) != null;
		}

		/// <summary>
		/// Asks the list grids of the page to bind again.
		/// </summary>
		public static void RequireBindGrid()
		{
			AddToContext(NeedToBindGridKey, true);
		}

		/// <summary>
		/// Tells whether a command asked the list grids to bind again in this request.
		/// </summary>
		public static bool NeedToBindGrid()
		{
			return GetFromContext(NeedToBindGridKey) != null;
		}

		/// <summary>
		/// Keeps an error message for the page to show; a later message is added on a new line.
		/// </summary>
		public static void RegisterErrorMessage(string message)
		{
			string previous = GetFromContext(ErrorMessageKey) as string;
			AddToContext(ErrorMessageKey, String.IsNullOrEmpty(previous) ? message : previous + Environment.NewLine + message);
		}

		/// <summary>
		/// Gets the error messages registered in this request, or null.
		/// </summary>
		public static string GetErrorMessage()
		{
			return GetFromContext(ErrorMessageKey) as string;
		}
		#endregion

		#region Resources and lists
		/// <summary>
		/// Resolves a "{Class:Key}" resource reference in the text.
		/// </summary>
		public static string GetResFileString(string resFileKey)
		{
			return UtilHelper.GetResFileString(resFileKey);
		}

		/// <summary>
		/// Selects the item with the value if the list has one; otherwise the selection stays.
		/// </summary>
		public static void SafeSelect(ListControl list, string value)
		{
			ListItem item = list.Items.FindByValue(value);
			if (item != null)
			{
				list.ClearSelection();
				item.Selected = true;
			}
		}
		#endregion

		#region Pages
		/// <summary>
		/// Ends a pop-up: writes the script that closes the window and ends the response.
		/// </summary>
		public static void CloseIt(HttpResponse response)
		{
			response.Write("<script type='text/javascript'>window.close();</script>");
			response.End();
		}

		/// <summary>
		/// Issues the forms-authentication cookie of the user, with the application name as its
		/// user data.
		/// </summary>
		public static void CreateAuthenticationCookie(string userName, string applicationName, bool remember)
		{
			HttpCookie cookie = FormsAuthentication.GetAuthCookie(userName, remember);
			FormsAuthenticationTicket ticket = FormsAuthentication.Decrypt(cookie.Value);
			FormsAuthenticationTicket newTicket = new FormsAuthenticationTicket(ticket.Version, ticket.Name, ticket.IssueDate, ticket.Expiration, ticket.IsPersistent, applicationName ?? String.Empty, ticket.CookiePath);
			cookie.Value = FormsAuthentication.Encrypt(newTicket);
			HttpContext.Current.Response.Cookies.Set(cookie);
		}

		/// <summary>
		/// Gets the client script that shows the list view of a meta class in the console.
		/// </summary>
		public static string GetClientScriptEntityList(string className)
		{
			return String.Format("CSManagementClient.ChangeBafView('{0}', 'List', '');", HttpUtility.JavaScriptStringEncode(className));
		}

		/// <summary>
		/// Gets the link of the list view of a meta class ("{class}-List") in the console app the
		/// request shows.
		/// </summary>
		public static string GetLinkEntityList(string className)
		{
			return String.Format("~/Apps/Shell/Pages/ContentFrame.aspx?_a={0}&_v={1}-List", HttpUtility.UrlEncode(Mediachase.Web.Console.Common.ManagementHelper.GetAppIdFromQueryString() ?? String.Empty), HttpUtility.UrlEncode(className));
		}
		#endregion

		/// <summary>
		/// The title of a business-foundation entity: the value of its class's title field, or the key when the class
		/// names none.
		/// </summary>
		public static string GetEntityTitle(string className, Mediachase.BusinessFoundation.Data.PrimaryKeyId primaryKeyId)
		{
			Mediachase.BusinessFoundation.Data.Meta.Management.MetaClass metaClass = Mediachase.BusinessFoundation.Data.DataContext.Current.GetMetaClass(className);
			Mediachase.BusinessFoundation.Data.Business.EntityObject entity = Mediachase.BusinessFoundation.Data.Business.BusinessManager.Load(className, primaryKeyId);
			object title = metaClass != null && !String.IsNullOrEmpty(metaClass.TitleFieldName) ? entity[metaClass.TitleFieldName] : null;
			return title == null ? primaryKeyId.ToString() : title.ToString();
		}
	}
}
