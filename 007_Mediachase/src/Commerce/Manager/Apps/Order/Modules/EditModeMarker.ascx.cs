/*
 * Shows an attention block when the purchase order named by the "id" query value is locked for
 * editing, with text that depends on who holds the lock. OnInit sets up the button holder from the
 * "_v" query value before the base init runs. OnPreRender calls IsEditMode for visibility and,
 * when another contact holds the lock, GetEditUserName for that contact's full name. An "id" of 0
 * counts as a new order, so the block shows with the current-user text.
 */
using System;
using Mediachase.BusinessFoundation;
using Mediachase.Commerce.Customers;
using Mediachase.Commerce.Manager.Apps_Code.Order;
using Mediachase.Commerce.Manager.Apps.Core.Controls;
using Mediachase.Commerce.Security;
using Mediachase.Web.Console.Common;
using EPiServer.Security;

namespace Mediachase.Commerce.Manager.Apps.Order.Modules
{
	/// <summary>
	/// Control that marks if Purchase order is in edit mode
	/// </summary>
	public class EditModeMarker : MCDataBoundControl
	{
		protected System.Web.UI.HtmlControls.HtmlGenericControl mainDiv;
		protected System.Web.UI.WebControls.Literal ltrAttentionText;
		protected ButtonsHolder btnHolder;

		#region Events
		protected override void OnInit(EventArgs e)
		{
			this.btnHolder.ViewName = Request.QueryString["_v"];
			this.btnHolder.ClassName = "OrderShipment";
			this.btnHolder.PlaceName = "ButtonsHolder";
			this.btnHolder.HolderMode = ButtonsHolder.Mode.ListViewUI;
			this.btnHolder.Direction = System.Web.UI.WebControls.RepeatDirection.Horizontal;
			base.OnInit(e);
		}
		protected void Page_Load(object sender, EventArgs e)
		{
		}
		protected override void OnPreRender(EventArgs e)
		{
			bool isByCurrentUser;
			// The text is set even when the block is hidden; when no lock exists isByCurrentUser
			// is false, so the else branch runs and GetEditUserName returns an empty name.
			this.mainDiv.Visible = IsEditMode(out isByCurrentUser);
			if (isByCurrentUser)
			{
				this.ltrAttentionText.Text = UtilHelper.GetResFileString("{OrderStrings:Order_Is_In_Edit_Mode}");
			}
			else
			{
				string userName = GetEditUserName();
				// The editor's name is appended in parentheses followed by a period.
				this.ltrAttentionText.Text = UtilHelper.GetResFileString("{OrderStrings:Order_Edit_By_Another} ") + string.Format("({0}).", userName);
			}

			base.OnPreRender(e);
		}
		#endregion		
		#region Methods

		public override void DataBind()
		{
		}

		/// <summary>
		/// Checks the lock again for the query "id" and returns the lock holder's full name, or an
		/// empty string when the order is not locked.
		/// </summary>
		private string GetEditUserName()
		{
			string retVal = string.Empty;
			int orderGroupId = ManagementHelper.GetIntFromQueryString("id");
			Guid? userId;
			if (OrderHelper.IsPurchaseOrderInEditMode(orderGroupId, out userId))
			{
				// When a lock is reported, its user ID is taken to have a value and a matching
				// contact is expected.
				retVal = CustomerContext.Current.GetContactById(userId.Value).FullName;
			}

			return retVal;
		}

		/// <summary>
		/// Returns true only for a new order (id 0) or a locked order; isByCurrentUser is true when
		/// the lock holder equals the current principal's contact ID.
		/// </summary>
		private bool IsEditMode(out bool isByCurrentUser)
		{
			bool inEditMode = false;
			isByCurrentUser = false;
			int orderGroupId = ManagementHelper.GetIntFromQueryString("id");
			Guid userId = PrincipalInfo.CurrentPrincipal.GetContactId();
			// if there's no order - than user can edit it
			if (orderGroupId == 0)
			{
				isByCurrentUser = true;
				return true;
			}
			Guid? changedByUserID;
			if (OrderHelper.IsPurchaseOrderInEditMode(orderGroupId, out changedByUserID))
			{
				inEditMode = true;
				// Lifted comparison of Guid? with Guid: a null lock holder compares as false.
				isByCurrentUser = changedByUserID == userId;
			}

			return inEditMode;
		}
		#endregion
	}
}
