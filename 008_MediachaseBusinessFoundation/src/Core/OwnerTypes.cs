/*
 * Owner kinds with explicit numbers: Undefined at zero, then Private and Public.
 */
namespace Mediachase.BusinessFoundation.Core
{
	public enum OwnerTypes
	{
		Undefined = 0,
		Private = 1,
		Public = 2
	}
}
