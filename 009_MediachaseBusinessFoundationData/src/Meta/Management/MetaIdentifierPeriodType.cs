/*
 * Identifier period choices, from None (0) through Year, Quarter and Month to Day (4).
 */
namespace Mediachase.BusinessFoundation.Data.Meta.Management
{
	public enum MetaIdentifierPeriodType
	{
		None = 0,
		Year = 1,
		Quarter = 2,
		Month = 3,
		Day = 4
	}
}
