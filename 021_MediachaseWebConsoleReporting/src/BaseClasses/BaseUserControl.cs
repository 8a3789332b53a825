using System;
using System.Collections.Specialized;
using System.Web;
using System.Web.UI;
using Mediachase.MetaDataPlus;

namespace Mediachase.Web.Console.BaseClasses
{
	/// <summary>
	/// Base class of the back office's user controls: the modules, tabs and primitives that the
	/// console loads into its views.
	/// </summary>
	public class BaseUserControl : UserControl
	{
		/// <summary>
		/// Gets or sets the meta-data context the control reads and writes meta objects with.
		/// </summary>
		public MetaDataContext MDContext { get; set; }

		/// <summary>
		/// Shows the error message to the user: the page alerts it when it loads.
		/// </summary>
		protected void DisplayErrorMessage(string message)
		{
			string text = (message ?? String.Empty).Replace("\\", "\\\\").Replace("'", "\\'").Replace("\r", String.Empty).Replace("\n", "\\n");
			Page.ClientScript.RegisterStartupScript(GetType(), ClientID + "_error", String.Format("alert('{0}');", text), true);
		}

		/// <summary>
		/// Throws <see cref="Mediachase.Commerce.Security.AccessDeniedException"/> unless the current principal holds the
		/// permission the selector picks from <see cref="Mediachase.Commerce.Permissions"/>.
		/// </summary>
		protected void ValidatePermission(Func<Mediachase.Commerce.Permissions, EPiServer.Security.PermissionType> permission)
		{
			Mediachase.Commerce.Security.PrincipalInfoExtensions.ValidatePermission(EPiServer.Security.PrincipalInfo.Current, permission);
		}

		private NameValueCollection _parameters;

		/// <summary>
		/// Gets or sets the parameters the console hands the control when it loads it (such as "cmd");
		/// until they are set, the values of the request's query string.
		/// </summary>
		public NameValueCollection Parameters
		{
			get
			{
				if (_parameters == null)
					_parameters = HttpContext.Current != null ? new NameValueCollection(HttpContext.Current.Request.QueryString) : new NameValueCollection();
				return _parameters;
			}
			set { _parameters = value; }
		}

		/// <summary>
		/// Gets the id of the console app ("_a") of the request, or an empty string.
		/// </summary>
		public string AppId
		{
			get { return Mediachase.Web.Console.Common.ManagementHelper.GetAppIdFromQueryString(); }
		}
	}

	/// <summary>
	/// Base class of the console's core controls (metadata editors, dictionaries, search).
	/// </summary>
	public class CoreBaseUserControl : BaseUserControl
	{
	}

	/// <summary>
	/// Base class of the order app's controls.
	/// </summary>
	public class OrderBaseUserControl : BaseUserControl
	{
	}

	/// <summary>
	/// Base class of the catalog app's controls.
	/// </summary>
	public class CatalogBaseUserControl : BaseUserControl
	{
	}
}
