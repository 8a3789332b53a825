/*
 * Extends change tracking with an integer key, the names of changed fields and each field's
 * original value.
 */
namespace Mediachase.BusinessFoundation.Data.Meta
{
	public interface IMetaObjectChangeTracking : IChangeTracking
	{
		int PrimaryKeyId { get; }
		string[] GetChangedFields();
		bool IsFieldChanged(string fieldName);
		object GetOriginalValue(string fieldName);
	}
}
