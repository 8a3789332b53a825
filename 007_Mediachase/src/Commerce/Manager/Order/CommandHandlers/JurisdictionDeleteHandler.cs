/*
 * Deletes the jurisdictions selected in a list view, one load and one save per item. The "type"
 * query-string value chooses between tax and shipping jurisdictions. That choice decides which
 * delete permission the user needs before the command is enabled.
 */
using EPiServer.Security;
using Mediachase.Commerce.Manager.Apps.Core.CommandHandlers.Common;
using Mediachase.Commerce.Orders.Dto;
using Mediachase.Commerce.Orders.Managers;
using Mediachase.Commerce.Security;
using Mediachase.Web.Console.Common;
using Mediachase.Web.Console.Controls;
using System;

namespace Mediachase.Commerce.Manager.Order.CommandHandlers
{
	public class JurisdictionDeleteHandler : CalretecListViewSelectionHandlerBase
	{
		/// <summary>
		/// Defaults to ShippingJurisdiction when "type" is empty or is not a valid enum value. The
		/// empty catch keeps a parse failure from escaping, so "Foo" gives ShippingJurisdiction and
		/// "TaxJurisdiction" gives TaxJurisdiction.
		/// </summary>
		public JurisdictionManager.JurisdictionType JurisdictionType
		{
			get
			{
				JurisdictionManager.JurisdictionType result = JurisdictionManager.JurisdictionType.ShippingJurisdiction;
				string valueFromQueryString = ManagementHelper.GetValueFromQueryString("type", string.Empty);
				if (!string.IsNullOrEmpty(valueFromQueryString))
				{
					try
					{
						result = (JurisdictionManager.JurisdictionType)Enum.Parse(typeof(JurisdictionManager.JurisdictionType), valueFromQueryString);
					}
					catch
					{
					}
				}
				return result;
			}
		}

		public override bool IsEnable(object sender, object element)
		{
			bool isEnabled = base.IsEnable(sender, element);
			if (isEnabled)
			{
				// Tax jurisdictions need the TaxesDelete permission and every other type needs
				// ShippingJurDelete; this check runs only if the base handler already allows the
				// command.
				isEnabled = ((JurisdictionType == JurisdictionManager.JurisdictionType.TaxJurisdiction) ? PrincipalInfoExtensions.IsPermitted(PrincipalInfo.Current, (Permissions x) => x.Order.TaxesDelete) : PrincipalInfoExtensions.IsPermitted(PrincipalInfo.Current, (Permissions x) => x.Order.ShippingJurDelete));
			}
			return isEnabled;
		}

		protected override void ProcessSelectedItems(string[] items)
		{
			for (int i = 0; i < items.Length; i++)
			{
				string[] primaryKeyIdStringItems = CalretecListView.GetPrimaryKeyIdStringItems(items[i]);
				if (primaryKeyIdStringItems != null)
				{
					// Each id gets its own DTO, so a failure partway leaves earlier items already
					// deleted and saved.
					JurisdictionDto jurisdiction = JurisdictionManager.GetJurisdiction(int.Parse(primaryKeyIdStringItems[0]));
					if (jurisdiction != null && jurisdiction.Jurisdiction.Count > 0)
					{
						// The delete is applied to a copy of the loaded DTO, and only that copy is
						// passed to SaveJurisdiction.
						JurisdictionDto jurisdictionDto = jurisdiction.Copy() as JurisdictionDto;
						jurisdictionDto.Jurisdiction[0].Delete();
						JurisdictionManager.SaveJurisdiction(jurisdictionDto);
					}
				}
			}
		}
	}
}
