/*
 * Declares a class whose only member is a protected edit view control field, with no behavior.
 */
using System.Web;
using System.Web.UI;

using Mediachase.BusinessFoundation.Data;
using Mediachase.BusinessFoundation.Data.Meta.Management;
using Mediachase.Commerce.Manager.Core;

namespace Mediachase.Commerce.Manager.Market
{
	public class MarketExport
	{
		protected Mediachase.Commerce.Manager.Core.Controls.EditViewControl ViewControl;
	}
}
