using System.Web.UI;
using Mediachase.BusinessFoundation.Data.Business;
using Mediachase.BusinessFoundation.Data.Meta.Management;
using Mediachase.BusinessFoundation.Data.Modules;
using Mediachase.Web.Console.BaseClasses;
using Mediachase.Commerce.Manager;

namespace Mediachase.Ibn.Web.UI.MetaUIEntity.Modules
{
	/// <summary>
	/// Numbering starts at 1, so default(ExportMode) matches no member.
	/// </summary>
	public enum ExportMode
	{
		Excel = 1,
		Xml = 2,
		Vcf = 3,
	}
}
