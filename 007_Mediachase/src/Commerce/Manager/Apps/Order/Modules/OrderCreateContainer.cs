/*
 * Hosts the order-creation control and, during an ASP.NET AJAX partial postback raised by the
 * page's command manager, reloads the whole page when the posted command is the reload command.
 * The customer id is not stored; it is read from the query string each time it is needed.
 */
namespace Mediachase.Commerce.Manager.Apps.Order.Modules
{
	using System;
	using System.Collections.Generic;
	using System.Web;
	using System.Web.Script.Serialization;
	using System.Web.UI;
	using System.Web.UI.HtmlControls;
	using System.Web.UI.WebControls;
	using System.Web.UI.WebControls.WebParts;
	using Mediachase.BusinessFoundation;
	using Mediachase.Commerce.Manager.Apps_Code.Order;
	using Mediachase.Commerce.Manager.Core;
	using Mediachase.Commerce.Markets;
	using Mediachase.Commerce.Orders;
	using Mediachase.Commerce.Shared;
	using Mediachase.Web.Console.Common;
	using Mediachase.Web.Console.Interfaces;
	using EPiServer.Commerce.Order;
	using EPiServer.Security;
	using Mediachase.Commerce.Security;

	/// <summary>
	///		Summary description for OrderCreateContainer.
	/// </summary>
	public class OrderCreateContainer : System.Web.UI.UserControl
	{
		/// <summary>
		/// Keys shared by the query string, the posted form and the JSON command argument; the
		/// reload command name is matched against the argument's CommandName entry.
		/// </summary>
		private static class Constants
		{
			public const string CustomerIdQSKey = "CustomerId";
			public const string EventTargetQSKey = "__EVENTTARGET";
			public const string EventAgrumentQSKey = "__EVENTARGUMENT";
			public const string CommandNameKey = "CommandName";
			public const string ReloadCmdName = "cmdNeedReload";
		}

		protected OrderCreate OrderCreateMain1;

		#region CustomerId
		/// <summary>
		/// Gets the customer id.
		/// </summary>
		/// <value>The customer id.</value>
		public Guid CustomerId
		{
			// Parsed from the query string on every read, so the value always follows the current
			// request's URL.
			get
			{
				return ManagementHelper.GetGuidFromQueryString(Constants.CustomerIdQSKey);
			}
		}
		#endregion

		protected void Page_Load(object sender, EventArgs e)
		{
			// Only partial postbacks whose source element id equals the command manager's id
			// exactly (case-sensitive compare) reach the reload check; full postbacks and other
			// async sources do nothing here.
			if (ScriptManager.GetCurrent(this.Page).IsInAsyncPostBack && string.Compare(ScriptManager.GetCurrent(this.Page).AsyncPostBackSourceElementID, CommandManager.GetCurrent(this.Page).ID, false) == 0)
			{
				// Process Ajax request
				object argObj = Request.Form[Constants.EventAgrumentQSKey];
				if (argObj != null)
				{
					// The event argument is expected to be a JSON object. Anything that does not
					// deserialize to a dictionary becomes null through the as cast and is ignored.
					Dictionary<string, object> ser = (new JavaScriptSerializer()).DeserializeObject(argObj.ToString()) as Dictionary<string, object>;

					// The command name is compared ignoring case, so "CMDNEEDRELOAD" also triggers
					// the reload.
					if (ser != null && ser.Count > 0 && string.Compare((string)ser[Constants.CommandNameKey], Constants.ReloadCmdName, true) == 0)
					{
						// Reloads the same absolute URL, query string included, so the page starts
						// again from a fresh request.
						Response.Redirect(Request.Url.AbsoluteUri);
					}
				}
			}
		}
	}
}
