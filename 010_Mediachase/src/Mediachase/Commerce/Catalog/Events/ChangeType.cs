/*
 * Kinds of change with explicit values: Added 0, Modified 1, Deleted 2.
 */
namespace Mediachase.Commerce.Catalog.Events
{
	public enum ChangeType
	{
		Added = 0,
		Modified = 1,
		Deleted = 2
	}
}
