/*
 * Data source for meta UI types: Default, which is zero, or History.
 */
namespace Mediachase.BusinessFoundation.Core.Configuration
{
	public enum MetaUITypeDataSource
	{
		Default,
		History
	}
}
