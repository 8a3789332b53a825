/*
 * Exposes an object's PrimaryKeyId and whether it is marked deleted.
 */
namespace Mediachase.BusinessFoundation.Data.Meta
{
	public interface IMetaObjectDeleteTracking
	{
		PrimaryKeyId PrimaryKeyId { get; }
		bool IsDeleted { get; }
	}
}
