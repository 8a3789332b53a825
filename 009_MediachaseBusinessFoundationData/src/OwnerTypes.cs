/*
 * Three owner kinds: Undefined (zero, the default), Private and Public.
 */
namespace Mediachase.BusinessFoundation.Data
{
	public enum OwnerTypes
	{
		Undefined,
		Private,
		Public
	}
}
