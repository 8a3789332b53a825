/*
 * Enables a view-mode command only when the base handler allows it and the "id" query string names
 * an order. It is also disabled while that purchase order is in edit mode.
 */
using Mediachase.Commerce.Manager.Apps.Core.CommandHandlers.Common;
using Mediachase.Commerce.Manager.Apps_Code.Order;
using Mediachase.Commerce.Security;
using Mediachase.Commerce.Shared;
using Mediachase.Web.Console.Common;
using System;

namespace Mediachase.Commerce.Manager.Order.CommandHandlers
{
	public class ViewModeEnableHandler : CommandHandlerBase
	{
		public override bool IsEnable(object sender, object element)
		{
			bool isEnabled = base.IsEnable(sender, element);
			if (isEnabled)
			{
				// An id of 0 disables the command without checking edit mode.
				int intFromQueryString = ManagementHelper.GetIntFromQueryString("id");
				PrincipalExtensions.GetContactId(EPiServer.Security.PrincipalInfo.CurrentPrincipal);
				Guid? enteredBy;
				// The short-circuit means IsPurchaseOrderInEditMode runs only for a nonzero id;
				// enteredBy is filled but not used here.
				if (intFromQueryString == 0 || OrderHelper.IsPurchaseOrderInEditMode(intFromQueryString, out enteredBy))
				{
					isEnabled = false;
				}
			}
			return isEnabled;
		}
	}
}
