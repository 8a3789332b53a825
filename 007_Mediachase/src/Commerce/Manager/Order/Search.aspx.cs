/*
 * An admin search page filters purchase orders, carts or payment plans by class, date range,
 * status, market, order or RMA number, customer name, phone and email. It shows the matches in a
 * paged, sortable list. Page_Load takes the class from the query string and redirects when the
 * class dropdown changes. On first load it fills the dropdowns, then calls InitDataSource, which
 * turns the form state into where clauses, paging and sort order on OrderListDataSource before
 * binding. The search, sort, paging and load-complete handlers all go back through InitDataSource
 * and share the _startRowIndex and _maximumRows fields, so every call rebuilds the filters from
 * the form.
 */
using EPiServer.ServiceLocation;
using Mediachase.BusinessFoundation;
using Mediachase.Commerce.Extensions;
using Mediachase.Commerce.Manager.Core.Controls;
using Mediachase.Commerce.Orders;
using Mediachase.Commerce.Orders.DataSources;
using Mediachase.Commerce.Website;
using Mediachase.Web.Console.BaseClasses;
using Mediachase.Web.Console.Common;
using Mediachase.Web.Console.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Mediachase.Commerce.Manager.Order
{
	/// <summary>
	/// Summary description for OrderSearch.
	/// </summary>
	public class OrderSearchList : OrderBaseUserControl
	{
		/// <summary>
		/// Resolved through the service locator; used only to check whether serialized carts are
		/// enabled, which hides the email and phone filters for cart searches.
		/// </summary>
		private Injected<Mediachase.Commerce.Core.Features.IFeatureSwitch> _featureSwitch;
		/// <summary>
		/// Page size passed to the data source; starts at 20 and is replaced by the list view's
		/// page size when it raises PagePropertiesChanging.
		/// </summary>
		private int _maximumRows = 20;
		/// <summary>
		/// Zero-based first row of the current page; set back to 0 whenever a new search, sort or
		/// rebind starts, so results begin on the first page.
		/// </summary>
		private int _startRowIndex;

		protected McDock DockTop;
		protected Panel pnlMain;
		protected Literal Literal1;
		protected DropDownList ClassType;
		protected Literal Literal4;
		protected DropDownList DateRange;
		protected Literal lbRmaDescr;
		protected TextBox tbRmaNUmber;
		protected Literal Literal5;
		protected TextBox CustomerKeyword;
		protected Literal Literal2;
		protected DropDownList OrderStatusList;
		protected CalendarDatePicker StartDate;
		protected Literal Literal3;
		protected TextBox OrderNumber;
		protected Literal Literal6;
		protected TextBox CustomerEmail;
		protected Button btnReset;
		protected Literal Literal8;
		protected DropDownList MarketsList;
		protected CalendarDatePicker EndDate;
		protected Literal Literal7;
		protected TextBox CustomerPhone;
		protected UpdatePanel upSearchButton;
		protected Button btnSearch;
		protected OrderDataSource OrderListDataSource;
		protected CalretecListViewControl MyListView;

		#region Event Handlers

		protected void Page_Load(object sender, EventArgs e)
		{
			// URL PARAMETERS
			// class = "PurchaseOrder", "ShoppingCart", "PaymentPlan"
			var orderClass = ManagementHelper.GetValueFromQueryString("class", "PurchaseOrder");
			// On postback the dropdown holds the user's choice, so a mismatch with the URL means
			// the class was just changed.
			if (IsPostBack)
			{
				//if the class has changed then reload the page with the new class
				if (!string.Equals(orderClass, ClassType.SelectedValue, StringComparison.OrdinalIgnoreCase))
				{
					// Copies the query string into an editable collection so only "class" is
					// replaced and other parameters survive, e.g. ?class=PurchaseOrder&x=1 with
					// ShoppingCart selected becomes ?class=ShoppingCart&x=1.
					var queryString = HttpUtility.ParseQueryString(Request.QueryString.ToString());
					queryString.Set("class", ClassType.SelectedValue);

					var url = Request.Url.AbsolutePath;
					var query = "?" + queryString;

					Response.Redirect(url + query);
				}
			}
			else
			{
				// apply search class
				ClassType.SelectedValue = orderClass;
			}

			// With serialized carts enabled, cart searches hide the email and phone inputs; the
			// limitation message is generated only on first load so postbacks don't repeat it.
			if (ClassType.SelectedValue == "ShoppingCart" && _featureSwitch.Service.IsSerializedCartsEnabled())
			{
				Literal6.Visible = false;
				CustomerEmail.Visible = false;
				Literal7.Visible = false;
				CustomerPhone.Visible = false;

				if (!IsPostBack)
				{
					ErrorManager.GenerateError(Resources.OrderStrings.SerializableCart_Limitations);
				}
			}

			// Selections are loaded on first load and again when the postback's __EVENTTARGET
			// equals the ID of the page's command manager; other postbacks keep the dropdown items
			// as posted.
			if (!IsPostBack || string.CompareOrdinal(Request.Form["__EVENTTARGET"], CommandManager.GetCurrent(Page).ID) == 0)
			{
				if (!IsPostBack)
				{
					//Setup for persist listview status
					MyListView.CurrentListView.PrimaryKeyId = Mediachase.Web.Console.Controls.CalretecListView.MakePrimaryKeyIdString("OrderGroupId", "CustomerId");
				}
				LoadSelections();
			}

			// Runs on every request so the data source carries the current filters before
			// DataBind; sort and paging handlers fire later and call InitDataSource again with
			// their own values.
			InitDataSource(_startRowIndex, _maximumRows, MyListView.CurrentListView.SortExpression);

			DataBind();
		}


		/// <summary>
		/// Called at the end of page load.
		/// </summary>
		/// <param name="source">Source object.</param>
		/// <param name="e">Event arguments.</param>
		private void Page_LoadComplete(object source, EventArgs e)
		{
			// When the bind-grid flag is set for this list view, results are rebuilt from the
			// first page and the list's update panel is refreshed so the new rows reach the
			// browser.
			if (IsPostBack && ManagementHelper.GetBindGridFlag(MyListView.CurrentListView.ID))
			{
				_startRowIndex = 0;
				InitDataSource(_startRowIndex, _maximumRows, MyListView.CurrentListView.SortExpression);
				DataBind();
                MyListView.MainUpdatePanel.Update();
			}
		}
		#endregion

		protected override void OnPreRender(EventArgs e)
		{
			base.OnPreRender(e);


			// allow only for purchase order types
			this.tbRmaNUmber.Enabled = ClassType.SelectedValue == "PurchaseOrder";

			// The date pickers are editable only for "customrange"; otherwise both are cleared so
			// no old custom range is left in them for the next InitDataSource call.
			bool enabled = DateRange.SelectedValue == "customrange";
			this.StartDate.Enabled = enabled;
			this.EndDate.Enabled = enabled;

			if (!this.StartDate.Enabled)
			{
				this.StartDate.Clear();
				this.EndDate.Clear();
			}
		}

		#region Private Methods

		/// <summary>
		/// Loads the selections.
		/// </summary>
		private void LoadSelections()
		{
			// The "[ Any ]" entry has an empty value, which InitDataSource treats as no status
			// condition.
			this.OrderStatusList.Items.Clear();
			this.OrderStatusList.Items.Add(new ListItem("[ Any ]", ""));
			foreach (OrderStatus status in OrderStatus.RegisteredStatuses)
			{
				// Display text comes from the shared resource key built by GetValueText, while the
				// item value stays the status name used in the Status condition.
				OrderStatusList.Items.Add(new ListItem(this.GetValueText(typeof(OrderStatus).Name, status.Name), status.Name));
			}

			// These values are the keys that InitDataSource and OnPreRender compare against; only
			// "customrange" enables the start and end pickers.
			DateRange.Items.Clear();
			DateRange.Items.Add(new ListItem(Resources.SharedStrings.All, ""));
			DateRange.Items.Add(new ListItem(Resources.SharedStrings.Today, "today"));
			DateRange.Items.Add(new ListItem(Resources.SharedStrings.This_Week, "thisweek"));
			DateRange.Items.Add(new ListItem(Resources.SharedStrings.Last_7_Days, "last7days"));
			DateRange.Items.Add(new ListItem(Resources.SharedStrings.This_Month, "thismonth"));
			DateRange.Items.Add(new ListItem(Resources.SharedStrings.Last_30_Days, "last30days"));
			DateRange.Items.Add(new ListItem(Resources.SharedStrings.Custom_Range, "customrange"));


			// The client click disables the button against double submits and posts back
			// explicitly with the button's UniqueID, because a disabled button is not sent with
			// the form; btnSearch_Click enables it again.
			StringBuilder sb = new StringBuilder($@"this.disabled = true;{'\r'}{'\n'}");
			sb.AppendFormat(@"__doPostBack('{0}', '');", this.btnSearch.UniqueID);
			this.btnSearch.OnClientClick = sb.ToString();

			// The "all" entry is inserted first, and InitDataSource skips the market condition for
			// it.
			var validMarkets = this.EnabledMarkets.Select(x => new { key = x.MarketId.Value, value = x.MarketName }).ToList();
			validMarkets.Insert(0, new { key = "all", value = "[ Any ]" });
			MarketsList.DataSource = validMarkets;
			MarketsList.DataBind();
		}

		#endregion

		#region Event Handlers

		/// <summary>
		/// Handles the OnClick event of the btnSearch control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		private void btnSearch_Click(object sender, EventArgs e)
		{
			// A new search restarts at row 0 and resets the list's page number so the pager
			// matches the results.
			_startRowIndex = 0;
			InitDataSource(_startRowIndex, _maximumRows, MyListView.CurrentListView.SortExpression);
			MyListView.ResetPageNumber();
			DataBind();
            MyListView.MainUpdatePanel.Update();
			// Enables the button again after its client script disabled it, and refreshes its
			// update panel so the enabled state reaches the browser.
			btnSearch.Enabled = true;
			upSearchButton.Update();
		}
		#endregion

		/// <summary>
		/// Called when [init].
		/// </summary>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		protected override void OnInit(EventArgs e)
		{
			// Handlers are attached in OnInit, before load, so list paging and sorting events, the
			// search click and the page's LoadComplete all reach this control.
			this.MyListView.CurrentListView.PagePropertiesChanged += this.CurrentListView_PagePropertiesChanged;
			this.MyListView.CurrentListView.PagePropertiesChanging += this.CurrentListView_PagePropertiesChanging;
			this.MyListView.CurrentListView.Sorting += this.CurrentListView_Sorting;
			this.btnSearch.Click += this.btnSearch_Click;
			this.Page.LoadComplete += this.Page_LoadComplete;

			base.OnInit(e);
		}

		#region MyListView_Sorting
		/// <summary>
		/// Handles the Sorting event of the CurrentListView control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.Web.UI.WebControls.ListViewSortEventArgs"/> instance containing the event data.</param>
		private void CurrentListView_Sorting(object sender, ListViewSortEventArgs e)
		{
			//get column by order number
			foreach (Mediachase.Web.Console.Config.ViewColumn column in MyListView.CurrentListView.GetAdminView().Columns)
			{
				// Applies only to a column that allows sorting and whose expression matches the
				// request, ignoring case; the direction is appended, e.g. "OrderGroupId"
				// descending gives "OrderGroupId DESC".
				if (column.AllowSorting && string.Compare(column.GetSortExpression(), e.SortExpression, true) == 0)
				{
					_startRowIndex = 0;
					string sortExp = e.SortExpression + " " + (e.SortDirection == System.Web.UI.WebControls.SortDirection.Descending ? "DESC" : "ASC");
					InitDataSource(_startRowIndex, _maximumRows, sortExp);
				}
			}
		}
		#endregion

		#region CurrentListView_PagePropertiesChanging
		/// <summary>
		/// Handles the PagePropertiesChanging event of the CurrentListView control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.Web.UI.WebControls.PagePropertiesChangingEventArgs"/> instance containing the event data.</param>
		private void CurrentListView_PagePropertiesChanging(object sender, PagePropertiesChangingEventArgs e)
		{
			// Stores the new page window for PagePropertiesChanged, which passes it to
			// InitDataSource; e.g. page 3 with 20 rows gives StartRowIndex 40.
			_maximumRows = e.MaximumRows;
			_startRowIndex = e.StartRowIndex;
		}
		#endregion

		#region CurrentListView_PagePropertiesChanged
		/// <summary>
		/// Handles the PagePropertiesChanged event of the CurrentListView control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		private void CurrentListView_PagePropertiesChanged(object sender, EventArgs e)
		{
			InitDataSource(_startRowIndex, _maximumRows, MyListView.CurrentListView.SortExpression);

		}
		#endregion


		#region InitDataSource
		/// <summary>
		/// Initializes the data source.
		/// </summary>
		private void InitDataSource(int startRowIndex, int recordsCount, string orderByClause)
		{
			// Binds the list to this page's data source each time, so DataBind reads the options
			// set below.
			MyListView.DataSourceID = OrderListDataSource.ID;

			// Setup date filter
			string dateFilter = DateRange.SelectedValue;

			// A custom range with no start date falls back to today, and a missing end date falls
			// back to the start date, so both bounds are set before the filter is built.
			if (dateFilter == "customrange")
			{
				if (StartDate.Value == DateTime.MinValue)
				{
					StartDate.Value = DateTime.Today;
				}

				if (EndDate.Value == DateTime.MinValue)
				{
					EndDate.Value = StartDate.Value;
				}
			}

			string fil = GetDateFilter(dateFilter, StartDate.Value, EndDate.Value);
			// A date filter is written to the meta where clause; the purchase-order number filter
			// below assigns that same property after it.
			if (!String.IsNullOrEmpty(fil))
			{
				OrderListDataSource.Parameters.SqlMetaWhereClause = fil;
				SetDateFilter(dateFilter, OrderListDataSource, StartDate.Value, EndDate.Value);
			}

			// setup rma filter
			string rmaNumber = tbRmaNUmber.Text;
			string orderClass = ClassType.SelectedValue;
			// Limits results to the selected class; the RMA number is applied only to purchase
			// orders.
			OrderListDataSource.Options.Classes.Add(orderClass);

			// RMA number, define only for purhase order types
			if (!String.IsNullOrEmpty(rmaNumber) && orderClass == "PurchaseOrder")
			{
				OrderListDataSource.RMANumber = rmaNumber;
			}

			// setup other filters
			StringBuilder builder = new StringBuilder("(1=1)");
			string metaFilter = string.Empty;
			int orderGroupId;
			// For carts and payment plans, a positive numeric order number filters on
			// OrderGroupId; for purchase orders any non-blank text matches TrackingNumber instead,
			// with "*" turned into "%", so "PO*" becomes "TrackingNumber like 'PO%'".
			if (int.TryParse(OrderNumber.Text, out orderGroupId) && orderGroupId > 0 && ClassType.SelectedValue != "PurchaseOrder")
			{
				builder.AppendFormat(" AND (OrderGroupId = {0})", orderGroupId);
				OrderListDataSource.OrderGroupId = orderGroupId;
			}
			else if (!String.IsNullOrEmpty(OrderNumber.Text.Trim()) && ClassType.SelectedValue == "PurchaseOrder")
			{
				metaFilter = string.Format(@"TrackingNumber like '{0}'",
					ManagementHelper.MakeSafeSearchFilter(OrderNumber.Text.Trim()).Replace("*", "%"));
			}

			string status = OrderStatusList.SelectedValue;
			if (!string.IsNullOrEmpty(status))
			{
				builder.AppendFormat(" AND (Status = '{0}')", status);
			}

			string marketId = MarketsList.SelectedValue;

			if (!string.IsNullOrEmpty(marketId) && marketId != "all")
			{
				builder.AppendFormat(" AND (MarketId = '{0}')", marketId);
				OrderListDataSource.MarketId = marketId;
			}

			// With no sort requested, the highest order group IDs come first.
			if (string.IsNullOrEmpty(orderByClause))
			{
				orderByClause = "OrderGroupId DESC";
			}

			// The N prefix makes the name pattern a Unicode literal, and "*" becomes the "%"
			// wildcard.
			if (!string.IsNullOrEmpty(CustomerKeyword.Text))
			{
				builder.AppendFormat(" AND (CustomerName LIKE N'{0}')", ManagementHelper.MakeSafeSearchFilter(CustomerKeyword.Text).Replace("*", "%"));
			}

			string phone = ManagementHelper.MakeSafeSearchFilter(CustomerPhone.Text);
			string email = ManagementHelper.MakeSafeSearchFilter(CustomerEmail.Text);

			// Phone and email conditions are joined with AND inside one OrderGroupAddress
			// subquery, so a single address row must match both; the phone may match the daytime
			// or the evening number.
			var subFilters = new List<string>();
			bool shouldQueryContactInfo = false;

			if (!string.IsNullOrEmpty(phone))
			{
				subFilters.Add((string.Format(@"((DaytimePhoneNumber like '{0}') OR (EveningPhoneNumber like '{0}'))",
					phone)).Replace("*", "%"));
				shouldQueryContactInfo = true;
			}

			if (!string.IsNullOrEmpty(email))
			{
				subFilters.Add((string.Format(@"Email like '{0}'",
					email)).Replace("*", "%"));
				shouldQueryContactInfo = true;
			}

			if (shouldQueryContactInfo)
			{
				builder.AppendFormat(" AND (OrderGroupId in (Select OrderGroupId from OrderGroupAddress where {0}))",
									 string.Join(" AND ", subFilters));
			}

			// The where clause always holds at least "(1=1)", even with every filter empty.
			OrderListDataSource.Parameters.SqlWhereClause = builder.ToString();
			if (!string.IsNullOrEmpty(metaFilter))
			{
				OrderListDataSource.Parameters.SqlMetaWhereClause = metaFilter;
			}

			OrderListDataSource.Options.Namespace = "Mediachase.Commerce.Orders";

			// The list's columns are those of the class searched, the place of its view.
			MyListView.PlaceName = orderClass;

			// The data member is chosen by class, ignoring case; any class other than ShoppingCart
			// or PaymentPlan reads PurchaseOrders.
			if (String.Compare(orderClass, "ShoppingCart", StringComparison.OrdinalIgnoreCase) == 0)
			{
				MyListView.DataMember = "Carts";
			}
			else if (String.Compare(orderClass, "PaymentPlan", StringComparison.OrdinalIgnoreCase) == 0)
			{
				MyListView.DataMember = "PaymentPlans";
			}
			else
			{
				MyListView.DataMember = "PurchaseOrders";
			}

			// The paging window comes from the arguments, so each caller controls which rows are
			// fetched.
			OrderListDataSource.Options.RecordsToRetrieve = recordsCount;
			OrderListDataSource.Options.StartingRecord = startRowIndex;
			OrderListDataSource.Parameters.OrderByClause = orderByClause;
		}
		#endregion


		#region btnReset_OnClick
		/// <summary>
		/// Handles the OnClick event of the btnReset control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		protected void btnReset_OnClick(object sender, EventArgs e)
		{
			// Reloads the same URL with a GET, so the form inputs return to their defaults while
			// the class in the query string is kept.
			Response.Redirect(Request.RawUrl);
		}
		#endregion

		private string GetValueText(string typeName, object value)
		{
			// Doubled braces are literal braces, so type "OrderStatus" and value "X" give
			// "{SharedStrings:OrderStatus_X}", which UtilHelper.GetResFileString then resolves.
			string res = string.Format("{{SharedStrings:{0}_{1}}}", typeName, value);
			return UtilHelper.GetResFileString(res);
		}
	}
}
