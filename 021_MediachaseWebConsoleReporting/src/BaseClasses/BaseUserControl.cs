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
		/// <summary>
		/// Gets the meta-field filter of the order lists' date range ("today", "thisweek", "last7days", "thismonth",
		/// "last30days" or "customrange" from the start date's day to the end date's): the order groups created from
		/// @StartDate until before @EndDate, whose values <see cref="SetDateFilter"/> gives the data source; empty
		/// for any other range (all dates).
		/// </summary>
		protected string GetDateFilter(string dateFilter, DateTime startDate, DateTime endDate)
		{
			DateTime from, to;
			return GetDateRange(dateFilter, startDate, endDate, out from, out to) ? "(Created >= @StartDate AND Created < @EndDate)" : String.Empty;
		}

		/// <summary>
		/// Gives the data source the first moment of the date range and the moment after it, in universal time as the
		/// orders keep their dates; a range that is no date filter leaves it as it is.
		/// </summary>
		protected void SetDateFilter(string dateFilter, Mediachase.Commerce.Orders.DataSources.OrderDataSource dataSource, DateTime startDate, DateTime endDate)
		{
			DateTime from, to;
			if (GetDateRange(dateFilter, startDate, endDate, out from, out to))
			{
				dataSource.StartDate = from.ToUniversalTime();
				dataSource.EndDate = to.ToUniversalTime();
			}
		}

		/// <summary>
		/// Gets the local days of the range, up to the end of today (of the end date for a custom range).
		/// </summary>
		private static bool GetDateRange(string dateFilter, DateTime startDate, DateTime endDate, out DateTime from, out DateTime to)
		{
			DateTime today = DateTime.Today;
			to = today.AddDays(1);
			switch (dateFilter)
			{
				case "today":
					from = today;
					return true;
				case "thisweek":
					from = today.AddDays(-(((int)today.DayOfWeek - (int)System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.FirstDayOfWeek + 7) % 7));
					return true;
				case "last7days":
					from = today.AddDays(-6);
					return true;
				case "thismonth":
					from = new DateTime(today.Year, today.Month, 1, 0, 0, 0, DateTimeKind.Local);
					return true;
				case "last30days":
					from = today.AddDays(-29);
					return true;
				case "customrange":
					from = startDate.Date;
					to = endDate.Date.AddDays(1);
					return true;
				default:
					from = to;
					return false;
			}
		}
		/// <summary>
		/// Gets the markets that are enabled, which the order lists filter by.
		/// </summary>
		protected System.Collections.Generic.IEnumerable<Mediachase.Commerce.IMarket> EnabledMarkets
		{
			get { return System.Linq.Enumerable.Where(EPiServer.ServiceLocation.ServiceLocator.Current.GetInstance<Mediachase.Commerce.Markets.IMarketService>().GetAllMarkets(), market => market.IsEnabled); }
		}
	}

	/// <summary>
	/// Base class of the catalog app's controls.
	/// </summary>
	public class CatalogBaseUserControl : BaseUserControl
	{
	}
}
