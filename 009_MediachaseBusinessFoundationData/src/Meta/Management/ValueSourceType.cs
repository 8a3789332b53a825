/*
 * Value source kinds; None is zero, so an unset value reads as None.
 */
namespace Mediachase.BusinessFoundation.Data.Meta.Management
{
	public enum ValueSourceType
	{
		None = 0,
		Field = 1,
		Function = 2,
		Custom = 3
	}
}
